// Replacement for the Jet 4.0 / ACE 12.0 OLE DB providers (Windows only) behind System.Data.OleDb,
// compiled into the program as source: a workbook (.xls or .xlsx) read through NPOI, its
// worksheets being the tables Sheet1$, 'My Sheet$' ...
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace System.Data.OleDb
{
    /// <summary>
    /// A workbook as the Excel ISAM reads it. "Excel 8.0" reads Excel 97-2003 files only, "Excel
    /// 12.0 Xml" Open XML files only, "Excel 12.0" either. A sheet is read over its used range
    /// (from its first to its last row and column holding a cell); empty rows inside it come
    /// back as rows of DBNull. The first 8 data rows give each column's type: numbers are double,
    /// date-formatted numbers DateTime, TRUE/FALSE bool, text string; with IMEX=1 a column whose
    /// first rows mix types is text.
    /// </summary>
    internal class OleDbExcelSource : OleDbSource
    {
        #region Private Members

        private const int ScanRows = 8;

        private IWorkbook m_Book;
        private bool m_Header;
        private bool m_MixedAsText;

        #endregion

        #region Constructor

        internal OleDbExcelSource(string path, string isam, bool header, bool mixedAsText)
        {
            m_Header = header;
            m_MixedAsText = mixedAsText;
            if (!File.Exists(path))
            {
                throw new OleDbException("Cannot find the workbook '" + path + "'.");
            }
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    m_Book = WorkbookFactory.Create(stream);
                }
            }
            catch (IOException ex)
            {
                throw new OleDbException("Cannot open the workbook '" + path + "': " + ex.Message);
            }
            catch (Exception)
            {
                m_Book = null;
            }
            bool openXml = m_Book is XSSFWorkbook;
            string version = isam.ToUpperInvariant().Replace(" ", string.Empty);
            bool fits = m_Book != null
                && (version.StartsWith("EXCEL12.0")
                    ? (version == "EXCEL12.0" || openXml)
                    : m_Book is HSSFWorkbook);
            if (!fits)
            {
                throw new OleDbException("'" + path + "' is not a workbook in the form '" + isam + "' reads.");
            }
        }

        #endregion

        #region OleDbSource Members

        /// <summary>
        /// Each sheet as Name$ ('.' as '#'), in quotes when the name holds other than letters,
        /// digits and '_' or starts with a digit; in name order.
        /// </summary>
        internal override List<string> TableNames()
        {
            List<string> names = new List<string>();
            for (int index = 0; index < m_Book.NumberOfSheets; index++)
            {
                string name = TableName(m_Book.GetSheetName(index));
                bool plain = !char.IsDigit(name[0]);
                foreach (char letter in name)
                {
                    if (!char.IsLetterOrDigit(letter) && letter != '_' && letter != '$')
                    {
                        plain = false;
                    }
                }
                names.Add(plain ? name : "'" + name + "'");
            }
            names.Sort(StringComparer.OrdinalIgnoreCase);
            return names;
        }

        /// <summary>
        /// Reads the sheet the table name (Sheet1$ or 'My Sheet$') stands for.
        /// </summary>
        internal override DataTable ReadTable(string tableName)
        {
            string name = tableName.Trim();
            if (name.Length > 1 && name.StartsWith("'") && name.EndsWith("'"))
            {
                name = name.Substring(1, name.Length - 2);
            }
            ISheet sheet = null;
            for (int index = 0; index < m_Book.NumberOfSheets && sheet == null; index++)
            {
                string sheetName = m_Book.GetSheetName(index);
                if (string.Equals(name, TableName(sheetName), StringComparison.OrdinalIgnoreCase)
                    || string.Equals(name, sheetName + "$", StringComparison.OrdinalIgnoreCase))
                {
                    sheet = m_Book.GetSheetAt(index);
                }
            }
            if (sheet == null)
            {
                throw new OleDbException("The workbook has no table '" + tableName + "'.");
            }
            int firstRow = -1;
            int lastRow = -1;
            int firstColumn = int.MaxValue;
            int lastColumn = -1;
            System.Collections.IEnumerator rows = sheet.GetRowEnumerator();
            while (rows.MoveNext())
            {
                IRow row = (IRow)rows.Current;
                if (row.PhysicalNumberOfCells == 0)
                {
                    continue;
                }
                if (firstRow < 0)
                {
                    firstRow = row.RowNum;
                }
                lastRow = row.RowNum;
                firstColumn = Math.Min(firstColumn, row.FirstCellNum);
                lastColumn = Math.Max(lastColumn, row.LastCellNum - 1);
            }
            List<object[]> cells = new List<object[]>();
            if (firstRow < 0)
            {
                DataTable empty = new DataTable();
                empty.Columns.Add("F1", typeof(string));
                return empty;
            }
            int width = lastColumn - firstColumn + 1;
            for (int rowIndex = firstRow; rowIndex <= lastRow; rowIndex++)
            {
                IRow row = sheet.GetRow(rowIndex);
                object[] values = new object[width];
                for (int column = 0; column < width && row != null; column++)
                {
                    values[column] = RawValue(row.GetCell(firstColumn + column));
                }
                cells.Add(values);
            }
            return BuildTable(cells, width, m_Header, ScanRows, m_MixedAsText);
        }

        protected override Type KindOf(object raw)
        {
            return raw == null ? null : raw.GetType();
        }

        protected override object ConvertValue(object raw, Type columnType)
        {
            if (columnType == typeof(string))
            {
                return ToText(raw);
            }
            if (raw.GetType() == columnType)
            {
                return raw;
            }
            if (columnType == typeof(double) && raw is DateTime)
            {
                return ((DateTime)raw).ToOADate();
            }
            if (columnType == typeof(DateTime) && raw is double)
            {
                double serial = (double)raw;
                return serial > -657435.0 && serial < 2958466.0 ? (object)DateTime.FromOADate(serial) : DBNull.Value;
            }
            if (columnType == typeof(bool) && raw is double)
            {
                return (double)raw != 0;
            }
            return DBNull.Value;
        }

        /// <summary>
        /// Text as it stands; numbers with up to 15 significant digits; dates as short dates (with
        /// the time when there is one); TRUE or FALSE.
        /// </summary>
        protected override string ToText(object raw)
        {
            if (raw == null)
            {
                return null;
            }
            if (raw is double)
            {
                return ((double)raw).ToString("G15", CultureInfo.CurrentCulture);
            }
            if (raw is DateTime)
            {
                DateTime date = (DateTime)raw;
                return date.TimeOfDay == TimeSpan.Zero ? date.ToShortDateString() : date.ToString(CultureInfo.CurrentCulture);
            }
            if (raw is bool)
            {
                return (bool)raw ? "TRUE" : "FALSE";
            }
            return raw.ToString();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A sheet's table name: its name with '.' as '#', and '$' after it.
        /// </summary>
        private static string TableName(string sheetName)
        {
            return sheetName.Replace('.', '#') + "$";
        }

        /// <summary>
        /// A cell's value (a formula's last result): double, DateTime for a date-formatted number,
        /// bool, string; null for an empty, blank or error cell.
        /// </summary>
        private static object RawValue(ICell cell)
        {
            if (cell == null)
            {
                return null;
            }
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    double number = cell.NumericCellValue;
                    if (DateUtil.IsCellDateFormatted(cell) && DateUtil.IsValidExcelDate(number))
                    {
                        return DateTime.FromOADate(number);
                    }
                    return number;
                case CellType.String:
                    string text = cell.StringCellValue;
                    return string.IsNullOrEmpty(text) ? null : text;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                default:
                    return null;
            }
        }

        #endregion
    }
}
