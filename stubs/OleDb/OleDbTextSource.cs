// Replacement for the Jet 4.0 / ACE 12.0 OLE DB providers (Windows only) behind System.Data.OleDb,
// compiled into the program as source: a folder of delimited text files as the text ISAM reads
// it, each file being a table ([file.csv] or [file#csv]).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace System.Data.OleDb
{
    /// <summary>
    /// The text files (.txt, .csv, .tab, .asc, .htm, .html) of a folder. FMT gives the delimiter:
    /// Delimited and CSVDelimited (also when missing) a comma, TabDelimited a tab, Delimited(x) the
    /// character x; fields may be quoted with '"'. FMT=Fixed needs the widths of a schema.ini
    /// file, which is not read here. The first 25 data rows give each column's type: int, double,
    /// DateTime where all their values read so (int and double together as double), else string.
    /// </summary>
    internal class OleDbTextSource : OleDbSource
    {
        #region Private Members

        private const int ScanRows = 25;
        private static readonly string[] Extensions = new string[] { ".txt", ".csv", ".tab", ".asc", ".htm", ".html" };

        private string m_Folder;
        private bool m_Header;
        private string m_Format;

        #endregion

        #region Constructor

        internal OleDbTextSource(string folder, bool header, string format)
        {
            if (!Directory.Exists(folder))
            {
                throw new OleDbException("'" + folder + "' is not a folder that can be read.");
            }
            m_Folder = folder;
            m_Header = header;
            m_Format = format ?? string.Empty;
        }

        #endregion

        #region OleDbSource Members

        /// <summary>
        /// Each text file of the folder, its name with '.' as '#' (data.csv is data#csv).
        /// </summary>
        internal override List<string> TableNames()
        {
            List<string> names = new List<string>();
            foreach (string file in Directory.GetFiles(m_Folder))
            {
                if (Array.IndexOf(Extensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                {
                    names.Add(Path.GetFileName(file).Replace('.', '#'));
                }
            }
            names.Sort(StringComparer.OrdinalIgnoreCase);
            return names;
        }

        /// <summary>
        /// Reads the file the table name (data.csv or data#csv) stands for.
        /// </summary>
        internal override DataTable ReadTable(string tableName)
        {
            string path = Path.Combine(m_Folder, tableName.Trim());
            if (!File.Exists(path))
            {
                path = Path.Combine(m_Folder, tableName.Trim().Replace('#', '.'));
            }
            if (!File.Exists(path))
            {
                throw new OleDbException("The folder '" + m_Folder + "' has no file '" + tableName + "'.");
            }
            if (Array.IndexOf(Extensions, Path.GetExtension(path).ToLowerInvariant()) < 0)
            {
                throw new OleDbException("'" + Path.GetFileName(path) + "' does not have the extension of a text file.");
            }
            char delimiter = ',';
            if (m_Format.Equals("TabDelimited", StringComparison.OrdinalIgnoreCase))
            {
                delimiter = '\t';
            }
            else if (m_Format.StartsWith("Delimited(", StringComparison.OrdinalIgnoreCase) && m_Format.Length > 10)
            {
                delimiter = m_Format[10];
            }
            else if (m_Format.Equals("Fixed", StringComparison.OrdinalIgnoreCase))
            {
                throw new OleDbException("FMT=Fixed needs the column widths of a schema.ini file, which is not read here.");
            }
            List<object[]> cells = Parse(File.ReadAllText(path, Encoding.UTF8), delimiter);
            int width = 0;
            for (int row = 0; row < cells.Count && row <= ScanRows; row++)
            {
                width = Math.Max(width, cells[row].Length);
            }
            for (int row = 0; row < cells.Count; row++)
            {
                object[] values = new object[width];
                Array.Copy(cells[row], values, Math.Min(width, cells[row].Length));
                cells[row] = values;
            }
            return BuildTable(cells, width, m_Header, ScanRows, false);
        }

        protected override Type KindOf(object raw)
        {
            string text = raw as string;
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            int whole;
            double number;
            DateTime date;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out whole))
            {
                return typeof(int);
            }
            if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number))
            {
                return typeof(double);
            }
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                return typeof(DateTime);
            }
            return typeof(string);
        }

        protected override object ConvertValue(object raw, Type columnType)
        {
            string text = (string)raw;
            if (columnType == typeof(int))
            {
                int whole;
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out whole) ? (object)whole : DBNull.Value;
            }
            if (columnType == typeof(double))
            {
                double number;
                return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number) ? (object)number : DBNull.Value;
            }
            if (columnType == typeof(DateTime))
            {
                DateTime date;
                return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date) ? (object)date : DBNull.Value;
            }
            return text;
        }

        protected override string ToText(object raw)
        {
            return raw as string;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Splits the text into records of fields. A field in '"' may hold the delimiter, line
        /// breaks and doubled '"'; the line break after the last record makes no record.
        /// </summary>
        private static List<object[]> Parse(string text, char delimiter)
        {
            List<object[]> records = new List<object[]>();
            List<object> fields = new List<object>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            int index = 0;
            while (index < text.Length)
            {
                char letter = text[index];
                if (quoted)
                {
                    if (letter == '"' && index + 1 < text.Length && text[index + 1] == '"')
                    {
                        field.Append('"');
                        index++;
                    }
                    else if (letter == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(letter);
                    }
                }
                else if (letter == '"')
                {
                    quoted = true;
                }
                else if (letter == delimiter)
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else if (letter == '\r' || letter == '\n')
                {
                    if (letter == '\r' && index + 1 < text.Length && text[index + 1] == '\n')
                    {
                        index++;
                    }
                    fields.Add(field.ToString());
                    field.Length = 0;
                    records.Add(fields.ToArray());
                    fields.Clear();
                }
                else
                {
                    field.Append(letter);
                }
                index++;
            }
            if (field.Length > 0 || fields.Count > 0)
            {
                fields.Add(field.ToString());
                records.Add(fields.ToArray());
            }
            return records;
        }

        #endregion
    }
}
