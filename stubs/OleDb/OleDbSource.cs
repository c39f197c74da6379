// Replacement for the Jet 4.0 / ACE 12.0 OLE DB providers (Windows only) behind System.Data.OleDb,
// compiled into the program as source: what an open connection reads from (a workbook or a folder
// of text files), with the schema row sets and the column naming and typing the providers share.
using System.Collections.Generic;

namespace System.Data.OleDb
{
    /// <summary>
    /// The tables of an open connection. A table is read into a DataTable the way the providers
    /// read it: with a header row, columns take its texts (empty ones F1, F2 ... after their
    /// position, a repeated one a number after it, '.' as '#'); without one all columns are F1,
    /// F2 ...; each column takes the type its first rows agree on.
    /// </summary>
    internal abstract class OleDbSource
    {
        #region Abstract Members

        /// <summary>
        /// Gives the names of the tables, as the provider names them.
        /// </summary>
        internal abstract List<string> TableNames();

        /// <summary>
        /// Reads the table of that name; fails when there is none.
        /// </summary>
        internal abstract DataTable ReadTable(string tableName);

        /// <summary>
        /// Gives the type a raw value shows (double, int, DateTime, bool or string), or null for
        /// an empty value.
        /// </summary>
        protected abstract Type KindOf(object raw);

        /// <summary>
        /// Gives the raw value as a column of that type holds it, DBNull where it cannot.
        /// </summary>
        protected abstract object ConvertValue(object raw, Type columnType);

        /// <summary>
        /// Gives the raw value as text.
        /// </summary>
        protected abstract string ToText(object raw);

        #endregion

        #region Schema Row Sets

        /// <summary>
        /// One row a table: TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, TABLE_TYPE ("TABLE").
        /// </summary>
        internal DataTable TablesSchema(object[] restrictions)
        {
            DataTable schema = new DataTable("Tables");
            schema.Columns.Add("TABLE_CATALOG", typeof(string));
            schema.Columns.Add("TABLE_SCHEMA", typeof(string));
            schema.Columns.Add("TABLE_NAME", typeof(string));
            schema.Columns.Add("TABLE_TYPE", typeof(string));
            foreach (string name in TableNames())
            {
                if (Matches(restrictions, 2, name) && Matches(restrictions, 3, "TABLE"))
                {
                    schema.Rows.Add(DBNull.Value, DBNull.Value, name, "TABLE");
                }
            }
            return schema;
        }

        /// <summary>
        /// One row a column of each table: TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME,
        /// ORDINAL_POSITION, DATA_TYPE (the OLE DB type number), ordered by table and column name.
        /// </summary>
        internal DataTable ColumnsSchema(object[] restrictions)
        {
            DataTable schema = new DataTable("Columns");
            schema.Columns.Add("TABLE_CATALOG", typeof(string));
            schema.Columns.Add("TABLE_SCHEMA", typeof(string));
            schema.Columns.Add("TABLE_NAME", typeof(string));
            schema.Columns.Add("COLUMN_NAME", typeof(string));
            schema.Columns.Add("ORDINAL_POSITION", typeof(long));
            schema.Columns.Add("DATA_TYPE", typeof(int));
            foreach (string name in TableNames())
            {
                if (!Matches(restrictions, 2, name))
                {
                    continue;
                }
                DataTable table = ReadTable(name);
                foreach (DataColumn column in table.Columns)
                {
                    if (Matches(restrictions, 3, column.ColumnName))
                    {
                        schema.Rows.Add(DBNull.Value, DBNull.Value, name, column.ColumnName, (long)(column.Ordinal + 1), DataTypeOf(column.DataType));
                    }
                }
            }
            schema.DefaultView.Sort = "TABLE_NAME, COLUMN_NAME";
            return schema.DefaultView.ToTable();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Builds the table from its cells (rows of equal width, the first being the header row
        /// when header is true): the column types come from the first scanRows data rows; where
        /// they disagree the column is text when mixedAsText is true, else it takes the type most
        /// of them show (text on a tie). Values that do not fit the column's type are DBNull.
        /// </summary>
        protected DataTable BuildTable(List<object[]> cells, int width, bool header, int scanRows, bool mixedAsText)
        {
            DataTable table = new DataTable();
            int firstData = header && cells.Count > 0 ? 1 : 0;
            for (int column = 0; column < width; column++)
            {
                string name = firstData == 1 ? ToText(cells[0][column]) : null;
                name = string.IsNullOrEmpty(name) ? "F" + (column + 1) : CleanName(name);
                string unique = name;
                for (int number = 1; table.Columns.Contains(unique); number++)
                {
                    unique = name + number;
                }
                table.Columns.Add(unique, GuessType(cells, firstData, column, scanRows, mixedAsText));
            }
            for (int row = firstData; row < cells.Count; row++)
            {
                object[] values = new object[width];
                for (int column = 0; column < width; column++)
                {
                    object raw = cells[row][column];
                    values[column] = KindOf(raw) == null ? DBNull.Value : ConvertValue(raw, table.Columns[column].DataType);
                }
                table.Rows.Add(values);
            }
            return table;
        }

        #endregion

        #region Private Methods

        private Type GuessType(List<object[]> cells, int firstData, int column, int scanRows, bool mixedAsText)
        {
            Dictionary<Type, int> counts = new Dictionary<Type, int>();
            for (int row = firstData; row < cells.Count && row < firstData + scanRows; row++)
            {
                Type kind = KindOf(cells[row][column]);
                if (kind != null)
                {
                    int count;
                    counts.TryGetValue(kind, out count);
                    counts[kind] = count + 1;
                }
            }
            if (counts.ContainsKey(typeof(int)) && counts.ContainsKey(typeof(double)))
            {
                counts[typeof(double)] += counts[typeof(int)];
                counts.Remove(typeof(int));
            }
            if (counts.Count == 0)
            {
                return typeof(string);
            }
            if (counts.Count > 1 && mixedAsText)
            {
                return typeof(string);
            }
            Type best = typeof(string);
            int bestCount = -1;
            bool tie = false;
            foreach (KeyValuePair<Type, int> pair in counts)
            {
                if (pair.Value > bestCount)
                {
                    best = pair.Key;
                    bestCount = pair.Value;
                    tie = false;
                }
                else if (pair.Value == bestCount)
                {
                    tie = true;
                }
            }
            return tie ? typeof(string) : best;
        }

        /// <summary>
        /// The characters the providers do not keep in a column name: '.' becomes '#', '!' and
        /// '`' become '_', brackets become parentheses.
        /// </summary>
        private static string CleanName(string name)
        {
            return name.Replace('.', '#').Replace('!', '_').Replace('`', '_').Replace('[', '(').Replace(']', ')');
        }

        private static bool Matches(object[] restrictions, int index, string value)
        {
            if (restrictions == null || restrictions.Length <= index || restrictions[index] == null || restrictions[index] is DBNull)
            {
                return true;
            }
            return string.Equals(restrictions[index].ToString(), value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The OLE DB type number of a column type.
        /// </summary>
        private static int DataTypeOf(Type type)
        {
            if (type == typeof(double))
            {
                return 5;
            }
            if (type == typeof(int))
            {
                return 3;
            }
            if (type == typeof(DateTime))
            {
                return 7;
            }
            if (type == typeof(bool))
            {
                return 11;
            }
            return 130;
        }

        #endregion
    }
}
