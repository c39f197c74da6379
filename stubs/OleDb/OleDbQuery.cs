// Replacement for the Jet 4.0 / ACE 12.0 OLE DB providers (Windows only) behind System.Data.OleDb,
// compiled into the program as source: the SELECT statements the providers are sent.
using System.Collections.Generic;
using System.Text;

namespace System.Data.OleDb
{
    /// <summary>
    /// A statement SELECT [TOP n] * | column [AS name], ... FROM table, names standing bare or in
    /// [] or ``. A column is found by its name whatever its case; one the table does not have
    /// fails, as the providers fail on a parameter that was given no value.
    /// </summary>
    internal class OleDbQuery
    {
        #region Private Members

        private string m_Text;
        private int m_Top = -1;
        private List<string> m_Columns;
        private List<string> m_Aliases = new List<string>();
        private string m_Table;

        #endregion

        private OleDbQuery(string text)
        {
            m_Text = text;
        }

        #region Internal Methods

        /// <summary>
        /// Reads the statement; fails on one of another form.
        /// </summary>
        internal static OleDbQuery Parse(string text)
        {
            OleDbQuery query = new OleDbQuery(text);
            List<string> tokens = Tokens(text);
            int index = 0;
            query.Expect(tokens, ref index, "SELECT");
            // Only TOP is read after SELECT. DISTINCT, which Jet SQL accepts, is taken here as a
            // column name, and the statement then fails when FROM is not found where it expects
            // it.
            if (index < tokens.Count && tokens[index].Equals("TOP", StringComparison.OrdinalIgnoreCase))
            {
                index++;
                int top;
                if (index >= tokens.Count || !int.TryParse(tokens[index], out top))
                {
                    throw query.SyntaxError();
                }
                query.m_Top = top;
                index++;
            }
            if (index < tokens.Count && tokens[index] == "*")
            {
                index++;
            }
            else
            {
                query.m_Columns = new List<string>();
                while (true)
                {
                    // Each column entry is a single name with an optional alias. An expression or
                    // aggregate that Jet SQL accepts, such as COUNT(*) or a+b, fails here: COUNT(*
                    // gives a syntax error, and a+b is looked up as a column of that name.
                    query.m_Columns.Add(query.Name(tokens, ref index));
                    string alias = null;
                    if (index < tokens.Count && tokens[index].Equals("AS", StringComparison.OrdinalIgnoreCase))
                    {
                        index++;
                        alias = query.Name(tokens, ref index);
                    }
                    query.m_Aliases.Add(alias);
                    if (index < tokens.Count && tokens[index] == ",")
                    {
                        index++;
                        continue;
                    }
                    break;
                }
            }
            query.Expect(tokens, ref index, "FROM");
            query.m_Table = query.Name(tokens, ref index);
            if (index < tokens.Count && tokens[index] == ";")
            {
                index++;
            }
            // After the table name only a ';' may follow. Any WHERE, GROUP BY or ORDER BY clause,
            // which the providers run, fails here as a syntax error. Rows therefore come back
            // unfiltered, in sheet or file order.
            if (index != tokens.Count)
            {
                throw query.SyntaxError();
            }
            return query;
        }

        /// <summary>
        /// Reads the statement's table from the source and gives the columns and rows it asks for.
        /// </summary>
        internal DataTable Run(OleDbSource source)
        {
            DataTable table = source.ReadTable(m_Table);
            DataTable result = new DataTable();
            List<int> ordinals = new List<int>();
            for (int index = 0; index < (m_Columns == null ? table.Columns.Count : m_Columns.Count); index++)
            {
                int ordinal = index;
                string name;
                if (m_Columns == null)
                {
                    name = table.Columns[ordinal].ColumnName;
                }
                else
                {
                    ordinal = -1;
                    for (int column = 0; column < table.Columns.Count && ordinal < 0; column++)
                    {
                        if (string.Equals(table.Columns[column].ColumnName, m_Columns[index], StringComparison.OrdinalIgnoreCase))
                        {
                            ordinal = column;
                        }
                    }
                    if (ordinal < 0)
                    {
                        throw new OleDbException("No value given for '" + m_Columns[index] + "': the table " + m_Table + " has no column of that name.");
                    }
                    name = m_Aliases[index] ?? table.Columns[ordinal].ColumnName;
                }
                string unique = name;
                for (int number = 1; result.Columns.Contains(unique); number++)
                {
                    unique = name + number;
                }
                result.Columns.Add(unique, table.Columns[ordinal].DataType);
                ordinals.Add(ordinal);
            }
            for (int row = 0; row < table.Rows.Count && (m_Top < 0 || row < m_Top); row++)
            {
                object[] values = new object[ordinals.Count];
                for (int index = 0; index < ordinals.Count; index++)
                {
                    values[index] = table.Rows[row][ordinals[index]];
                }
                result.Rows.Add(values);
            }
            return result;
        }

        #endregion

        #region Private Methods

        private void Expect(List<string> tokens, ref int index, string keyword)
        {
            if (index >= tokens.Count || !tokens[index].Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                throw SyntaxError();
            }
            index++;
        }

        /// <summary>
        /// Reads a name: a bracketed or quoted token loses its brackets, a keyword or a sign is
        /// not a name.
        /// </summary>
        private string Name(List<string> tokens, ref int index)
        {
            if (index >= tokens.Count)
            {
                throw SyntaxError();
            }
            string token = tokens[index];
            if (token == "," || token == "*" || token == ";" || token.Equals("FROM", StringComparison.OrdinalIgnoreCase)
                || token.Equals("AS", StringComparison.OrdinalIgnoreCase))
            {
                throw SyntaxError();
            }
            index++;
            if (token.Length >= 2 && (token[0] == '[' || token[0] == '`'))
            {
                return token.Substring(1, token.Length - 2);
            }
            return token;
        }

        private OleDbException SyntaxError()
        {
            return new OleDbException("Syntax error in the statement '" + m_Text + "'.");
        }

        /// <summary>
        /// Splits the statement into words, [names], `names`, and the signs ',', '*', ';'.
        /// </summary>
        private static List<string> Tokens(string text)
        {
            List<string> tokens = new List<string>();
            int index = 0;
            while (index < text.Length)
            {
                char letter = text[index];
                if (char.IsWhiteSpace(letter))
                {
                    index++;
                }
                else if (letter == '[' || letter == '`')
                {
                    char close = letter == '[' ? ']' : '`';
                    int end = text.IndexOf(close, index + 1);
                    if (end < 0)
                    {
                        tokens.Add(text.Substring(index) + close);
                        break;
                    }
                    tokens.Add(text.Substring(index, end - index + 1));
                    index = end + 1;
                }
                else if (letter == ',' || letter == '*' || letter == ';')
                {
                    tokens.Add(letter.ToString());
                    index++;
                }
                else
                {
                    StringBuilder word = new StringBuilder();
                    while (index < text.Length && !char.IsWhiteSpace(text[index]) && text[index] != ',' && text[index] != ';'
                        && text[index] != '[' && text[index] != '*')
                    {
                        word.Append(text[index]);
                        index++;
                    }
                    tokens.Add(word.ToString());
                }
            }
            return tokens;
        }

        #endregion
    }
}
