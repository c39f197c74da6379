/* Stand-in for the MYOB ODBC driver (part of MYOB AccountRight, a host program that cannot run
 * here). stubs/MYOB/setup.sh registers this library with unixODBC under the driver names the
 * program asks for (MYOAU1001 and the others). The company file is an SQLite database: the
 * library is linked against the SQLite ODBC driver (libsqlite3odbc, Debian's libsqliteodbc), so
 * the driver manager finds every ODBC entry point there, DATABASE= of the connection string
 * names the file, and the lists and IMPORT_* tables are plain tables of it.
 * Only SQLExecDirect and SQLPrepare are its own: they turn the three MYOB statement forms that
 * SQLite does not take into SQLite's before handing the statement on:
 *   - a multi-row insert, written INSERT ... VALUES((...),(...)), loses its outer parentheses;
 *   - + next to a quoted string joins strings, so it becomes ||;
 *   - END TRANSACTION, which closes an import batch, has nothing left to do here (the
 *     transaction is committed or rolled back by the ODBC call for it), so it runs as a
 *     statement that changes nothing. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef void *SQLHSTMT;
typedef unsigned char SQLCHAR;
typedef int SQLINTEGER;
typedef short SQLRETURN;

#define SQL_NTS (-3)
#define SQL_ERROR (-1)

typedef SQLRETURN (*statement_call)(SQLHSTMT, SQLCHAR *, SQLINTEGER);

/* Index of the character after the quoted string that starts at i ('' is a quote inside). */
static size_t skip_quoted(const char *sql, size_t i, size_t length)
{
    for (i++; i < length; i++)
    {
        if (sql[i] == '\'')
        {
            if (i + 1 < length && sql[i + 1] == '\'')
                i++;
            else
                return i + 1;
        }
    }
    return length;
}

static size_t skip_spaces(const char *sql, size_t i, size_t length)
{
    while (i < length && isspace((unsigned char)sql[i]))
        i++;
    return i;
}

/* Removes the outer parentheses of VALUES((...),(...)). */
static void unwrap_multi_row_values(char *sql)
{
    size_t length = strlen(sql);
    size_t i = 0;
    while (i < length)
    {
        if (sql[i] == '\'')
        {
            i = skip_quoted(sql, i, length);
            continue;
        }
        if (strncasecmp(sql + i, "VALUES", 6) == 0 && (i == 0 || !isalnum((unsigned char)sql[i - 1])))
        {
            size_t outer = skip_spaces(sql, i + 6, length);
            size_t inner = outer < length ? skip_spaces(sql, outer + 1, length) : length;
            if (outer < length && sql[outer] == '(' && inner < length && sql[inner] == '(')
            {
                int depth = 0;
                size_t j = outer;
                while (j < length)
                {
                    if (sql[j] == '\'')
                    {
                        j = skip_quoted(sql, j, length);
                        continue;
                    }
                    if (sql[j] == '(')
                        depth++;
                    else if (sql[j] == ')' && --depth == 0)
                        break;
                    j++;
                }
                if (j < length)
                {
                    sql[outer] = ' ';
                    sql[j] = ' ';
                }
            }
            return;
        }
        i++;
    }
}

/* Writes the statement with each + that stands next to a quoted string turned into ||. */
static char *join_strings(const char *sql)
{
    size_t length = strlen(sql);
    char *result = malloc(length * 2 + 1);
    size_t i = 0, k = 0;
    if (result == NULL)
        return NULL;
    while (i < length)
    {
        if (sql[i] == '\'')
        {
            size_t end = skip_quoted(sql, i, length);
            memcpy(result + k, sql + i, end - i);
            k += end - i;
            i = end;
            continue;
        }
        if (sql[i] == '+')
        {
            size_t before = k;
            size_t after = skip_spaces(sql, i + 1, length);
            while (before > 0 && isspace((unsigned char)result[before - 1]))
                before--;
            if ((before > 0 && result[before - 1] == '\'') || (after < length && sql[after] == '\''))
            {
                result[k++] = '|';
                result[k++] = '|';
                i++;
                continue;
            }
        }
        result[k++] = sql[i++];
    }
    result[k] = '\0';
    return result;
}

static char *to_sqlite(const SQLCHAR *text, SQLINTEGER length)
{
    size_t size = length == SQL_NTS ? strlen((const char *)text) : (size_t)length;
    char *sql = malloc(size + 1);
    char *result;
    size_t start, end;
    if (sql == NULL)
        return NULL;
    memcpy(sql, text, size);
    sql[size] = '\0';
    start = skip_spaces(sql, 0, size);
    end = size;
    while (end > start && (isspace((unsigned char)sql[end - 1]) || sql[end - 1] == ';'))
        end--;
    if (end - start == 15 && strncasecmp(sql + start, "END TRANSACTION", 15) == 0)
    {
        free(sql);
        return strdup("SELECT 1 WHERE 0");
    }
    unwrap_multi_row_values(sql);
    result = join_strings(sql);
    free(sql);
    return result;
}

static SQLRETURN hand_on(const char *name, SQLHSTMT statement, SQLCHAR *text, SQLINTEGER length)
{
    statement_call sqlite_call = (statement_call)dlsym(RTLD_NEXT, name);
    char *sql;
    SQLRETURN result;
    if (sqlite_call == NULL || text == NULL)
        return SQL_ERROR;
    sql = to_sqlite(text, length);
    if (sql == NULL)
        return SQL_ERROR;
    result = sqlite_call(statement, (SQLCHAR *)sql, SQL_NTS);
    free(sql);
    return result;
}

SQLRETURN SQLExecDirect(SQLHSTMT statement, SQLCHAR *text, SQLINTEGER length)
{
    return hand_on("SQLExecDirect", statement, text, length);
}

SQLRETURN SQLPrepare(SQLHSTMT statement, SQLCHAR *text, SQLINTEGER length)
{
    return hand_on("SQLPrepare", statement, text, length);
}
