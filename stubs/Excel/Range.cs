// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel: a block of cells of a worksheet, written through NPOI.
using System;
using System.Globalization;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// A rectangle of cells (rows and columns counted from 0, last ones included).
    /// </summary>
    public class Range
    {
        private Worksheet m_Worksheet;
        private int m_FirstRow;
        private int m_FirstColumn;
        private int m_LastRow;
        private int m_LastColumn;
        private bool m_WholeColumns;
        private object m_NumberFormat;

        internal Range(Worksheet worksheet, int firstRow, int firstColumn, int lastRow, int lastColumn, bool wholeColumns)
        {
            m_Worksheet = worksheet;
            m_FirstRow = firstRow;
            m_FirstColumn = firstColumn;
            m_LastRow = lastRow;
            m_LastColumn = lastColumn;
            m_WholeColumns = wholeColumns;
        }

        /// <summary>
        /// Gets or sets the number format of the range's cells. "@" (text) makes every value
        /// written there afterwards a text cell, as Excel does.
        /// </summary>
        public object NumberFormat
        {
            get { return m_NumberFormat; }
            set
            {
                m_NumberFormat = value;
                string format = Convert.ToString(value);
                if (m_WholeColumns)
                {
                    m_Worksheet.SetColumnFormat(m_FirstColumn, m_LastColumn, format);
                }
                ICellStyle style = m_Worksheet.Workbook.StyleFor(format);
                ISheet sheet = m_Worksheet.Sheet;
                for (int rowIndex = Math.Max(m_FirstRow, sheet.FirstRowNum); rowIndex <= Math.Min(m_LastRow, sheet.LastRowNum); rowIndex++)
                {
                    IRow row = sheet.GetRow(rowIndex);
                    if (row == null)
                    {
                        continue;
                    }
                    foreach (ICell cell in row.Cells)
                    {
                        if (cell.ColumnIndex >= m_FirstColumn && cell.ColumnIndex <= m_LastColumn)
                        {
                            cell.CellStyle = style;
                        }
                    }
                }
                m_Worksheet.Workbook.Changed();
            }
        }

        /// <summary>
        /// Sets the range's values: a two-dimensional array fills the cells from its first element,
        /// cells past the array's end get #N/A, and any other value fills every cell. Null, DBNull
        /// and empty text leave a cell empty.
        /// </summary>
        public object Value2
        {
            set
            {
                Array array = value as Array;
                if (array != null && array.Rank != 2)
                {
                    array = null;
                }
                ISheet sheet = m_Worksheet.Sheet;
                for (int rowIndex = m_FirstRow; rowIndex <= m_LastRow; rowIndex++)
                {
                    IRow row = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);
                    for (int columnIndex = m_FirstColumn; columnIndex <= m_LastColumn; columnIndex++)
                    {
                        if (array == null)
                        {
                            WriteCell(row, columnIndex, value);
                            continue;
                        }
                        int i = rowIndex - m_FirstRow + array.GetLowerBound(0);
                        int j = columnIndex - m_FirstColumn + array.GetLowerBound(1);
                        if (i > array.GetUpperBound(0) || j > array.GetUpperBound(1))
                        {
                            row.CreateCell(columnIndex).SetCellErrorValue(FormulaError.NA.Code);
                        }
                        else
                        {
                            WriteCell(row, columnIndex, array.GetValue(i, j));
                        }
                    }
                }
                m_Worksheet.Workbook.Changed();
            }
        }

        /// <summary>
        /// Writes one value: as text in a text-formatted column, else as a number, a truth value,
        /// a date or text after its type.
        /// </summary>
        private void WriteCell(IRow row, int columnIndex, object value)
        {
            ICell old = row.GetCell(columnIndex);
            if (old != null)
            {
                row.RemoveCell(old);
            }
            if (value == null || value is DBNull || (value is string && ((string)value).Length == 0))
            {
                return;
            }
            ICell cell = row.CreateCell(columnIndex);
            string format = m_Worksheet.ColumnFormat(columnIndex);
            if (format != null)
            {
                cell.CellStyle = m_Worksheet.Workbook.StyleFor(format);
            }
            if (format == "@")
            {
                cell.SetCellValue(ToText(value));
            }
            else if (value is bool)
            {
                cell.SetCellValue((bool)value);
            }
            else if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                cell.SetCellValue(date);
                if (format == null)
                {
                    cell.CellStyle = m_Worksheet.Workbook.StyleFor(date.TimeOfDay == TimeSpan.Zero ? "m/d/yyyy" : "m/d/yyyy h:mm");
                }
            }
            else if (value is double || value is float || value is decimal || value is int || value is long
                || value is short || value is byte || value is uint || value is ulong || value is ushort || value is sbyte)
            {
                cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            else
            {
                cell.SetCellValue(Convert.ToString(value, CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// A value as Excel shows it in a text cell.
        /// </summary>
        private static string ToText(object value)
        {
            if (value is bool)
            {
                return (bool)value ? "TRUE" : "FALSE";
            }
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return date.TimeOfDay == TimeSpan.Zero ? date.ToShortDateString() : date.ToString(CultureInfo.CurrentCulture);
            }
            if (value is double || value is float)
            {
                return Convert.ToDouble(value).ToString("G15", CultureInfo.CurrentCulture);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
