/* Stand-in for ODBC_VER_DETECT.dll, the native helper of MYOB AccountRight (a host program that
 * cannot run here) that tells the driver name, the country and the version of a company file.
 * The stand-in's company file is an SQLite database (made by stubs/MYOB/setup.sh), and these
 * answers are its settings: the one row of its table StandInSettings. Each function writes the
 * value into the caller's buffer and returns its length, or 0 when the file or the value cannot
 * be read. The callers pass a StringBuilder of the default capacity, so no more than 15
 * characters are written.
 * Built by stubs/Stubs.csproj into libODBC_VER_DETECT.so; the program's config maps the DLL
 * name to it. */
#include <stdio.h>
#include <string.h>
#include <sqlite3.h>

#define MAX_ANSWER 15

static long read_setting(const char *database, const char *column, char *answer)
{
    sqlite3 *db = NULL;
    sqlite3_stmt *stmt = NULL;
    char sql[64];
    long length = 0;

    if (database == NULL || answer == NULL)
        return 0;
    if (sqlite3_open_v2(database, &db, SQLITE_OPEN_READONLY, NULL) == SQLITE_OK)
    {
        snprintf(sql, sizeof sql, "SELECT %s FROM StandInSettings", column);
        if (sqlite3_prepare_v2(db, sql, -1, &stmt, NULL) == SQLITE_OK
            && sqlite3_step(stmt) == SQLITE_ROW
            && sqlite3_column_text(stmt, 0) != NULL)
        {
            const char *value = (const char *)sqlite3_column_text(stmt, 0);
            length = (long)strlen(value);
            if (length > MAX_ANSWER)
                length = MAX_ANSWER;
            memcpy(answer, value, (size_t)length);
            answer[length] = '\0';
        }
        sqlite3_finalize(stmt);
    }
    sqlite3_close(db);
    return length;
}

long GetDriverName(const char *sDataBase, char *sDriverName)
{
    return read_setting(sDataBase, "DriverName", sDriverName);
}

long GetCountry(const char *sDataBase, char *sCountry)
{
    return read_setting(sDataBase, "Country", sCountry);
}

long GetCompanyFileVersion(const char *sDataBase, char *sVersion)
{
    return read_setting(sDataBase, "CompanyFileVersion", sVersion);
}
