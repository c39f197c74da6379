#!/bin/sh
# Stand-in for installing MYOB AccountRight and its ODBC driver (a host program that cannot run
# here). It
#   1. registers the stand-in driver (libmyobodbc.so, built from myob_odbc.c by stubs/Stubs.csproj)
#      with unixODBC under every driver name the program asks for;
#   2. makes the company file COMPANY_FILE, an SQLite database, from company.sql (an existing
#      file is replaced);
#   3. when DSN is given, adds a data source of that name for the company file, both for unixODBC
#      and in the registry where the program looks for data sources (Mono's registry of the user).
# Usage: setup.sh COMPANY_FILE [DSN]
# The driver library is looked for under stubs/bin; MYOB_DRIVER_LIB may name it instead.
# Needs root for the registration (odbcinst writes /etc/odbcinst.ini and /etc/odbc.ini), the
# Debian packages unixodbc, libsqliteodbc and sqlite3, and for a DSN mono's csharp.
set -e

here=$(cd "$(dirname "$0")" && pwd)
company_file=$1
dsn=$2
if [ -z "$company_file" ]; then
    echo "usage: $0 COMPANY_FILE [DSN]" >&2
    exit 2
fi

driver_lib=${MYOB_DRIVER_LIB:-$(ls -t "$here"/../bin/*/net48/libmyobodbc.so 2>/dev/null | head -n 1)}
if [ ! -f "$driver_lib" ]; then
    echo "$0: libmyobodbc.so not found; build stubs/Stubs.csproj first" >&2
    exit 1
fi
driver_lib=$(cd "$(dirname "$driver_lib")" && pwd)/$(basename "$driver_lib")

# The driver names of MYOBConnection.OpenConnectionMYOB, for every country and version.
for name in MYOAU0801 MYOAU0901 MYOAU1001 MYOB_ODBC_AU7 MYONZ0801 MYONZ1001 MYOB_ODBC_NZ7 \
            MYOB_ODBC_MY7 MYOHK0801 MYOHK1001 MYOUK0801 MYOUK1001 MYOB_ODBC \
            MYOUS0901 MYOUS1001 MYOB_US08; do
    printf '[%s]\nDescription=MYOB AccountRight stand-in (SQLite company file)\nDriver=%s\n' \
        "$name" "$driver_lib" | odbcinst -i -d -r > /dev/null
done

mkdir -p "$(dirname "$company_file")"
rm -f "$company_file"
sqlite3 "$company_file" < "$here/company.sql"
company_file=$(cd "$(dirname "$company_file")" && pwd)/$(basename "$company_file")

if [ -n "$dsn" ]; then
    driver_name=$(sqlite3 "$company_file" "SELECT DriverName FROM StandInSettings")
    printf '[%s]\nDriver=%s\nDatabase=%s\n' "$dsn" "$driver_name" "$company_file" \
        | odbcinst -i -s -l -r > /dev/null
    csharp -e "
        var sources = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@\"Software\\ODBC\\ODBC.INI\\ODBC Data Sources\");
        sources.SetValue(\"$dsn\", \"$driver_name\");
        sources.Close();
        var source = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@\"Software\\ODBC\\ODBC.INI\\$dsn\");
        source.SetValue(\"DataFile\", @\"$company_file\");
        source.Close();"
fi
echo "$company_file"
