// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel: one worksheet of a workbook, over an NPOI sheet.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using NPOI.SS;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// A worksheet: its name, its cells reached through ranges, and the number formats given to
    /// whole columns.
    /// </summary>
    public class Worksheet
    {
        private Workbook m_Workbook;
        private ISheet m_Sheet;
        private List<KeyValuePair<int[], string>> m_ColumnFormats = new List<KeyValuePair<int[], string>>();

        internal Worksheet(Workbook workbook, ISheet sheet)
        {
            m_Workbook = workbook;
            m_Sheet = sheet;
        }

        internal ISheet Sheet
        {
            get { return m_Sheet; }
        }

        internal Workbook Workbook
        {
            get { return m_Workbook; }
        }

        /// <summary>
        /// Gets or sets the sheet's name; a name another sheet of the workbook has, or one Excel
        /// does not allow, is refused.
        /// </summary>
        public string Name
        {
            get { return m_Sheet.SheetName; }
            set
            {
                IWorkbook book = m_Workbook.Book;
                int index = book.GetSheetIndex(m_Sheet);
                int other = value == null ? -1 : book.GetSheetIndex(value);
                if (other >= 0 && other != index)
                {
                    throw new COMException("The sheet name '" + value + "' is taken.", Workbook.ExcelError);
                }
                try
                {
                    book.SetSheetName(index, value);
                }
                catch (ArgumentException ex)
                {
                    throw new COMException(ex.Message, Workbook.ExcelError);
                }
                m_Workbook.Changed();
            }
        }

        /// <summary>
        /// Gets all the sheet's columns as one range.
        /// </summary>
        public Range Columns
        {
            get
            {
                SpreadsheetVersion version = Workbook.VersionOf(m_Workbook.Book);
                return new Range(this, 0, 0, version.LastRowIndex, version.LastColumnIndex, true);
            }
        }

        /// <summary>
        /// Gets the range Cell1 names ("B2" or "A1:D10"), or the one from Cell1 to Cell2.
        /// </summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            string reference = Convert.ToString(Cell1);
            if (Cell2 is string)
            {
                reference += ":" + (string)Cell2;
            }
            Match match = Regex.Match(reference.Replace("$", string.Empty).Trim(), @"^([A-Za-z]+)(\d+)(?::([A-Za-z]+)(\d+))?$");
            if (!match.Success)
            {
                throw new COMException("Not a cell reference: " + reference, Workbook.ExcelError);
            }
            int firstRow = int.Parse(match.Groups[2].Value) - 1;
            int firstColumn = ColumnIndex(match.Groups[1].Value);
            int lastRow = firstRow;
            int lastColumn = firstColumn;
            if (match.Groups[3].Success)
            {
                lastRow = int.Parse(match.Groups[4].Value) - 1;
                lastColumn = ColumnIndex(match.Groups[3].Value);
            }
            return new Range(this, Math.Min(firstRow, lastRow), Math.Min(firstColumn, lastColumn),
                Math.Max(firstRow, lastRow), Math.Max(firstColumn, lastColumn), false);
        }

        /// <summary>
        /// Records a number format given to whole columns, for the cells written there later.
        /// </summary>
        internal void SetColumnFormat(int firstColumn, int lastColumn, string format)
        {
            m_ColumnFormats.Add(new KeyValuePair<int[], string>(new int[] { firstColumn, lastColumn }, format));
        }

        /// <summary>
        /// Gives the number format last given to the column, or null.
        /// </summary>
        internal string ColumnFormat(int column)
        {
            string format = null;
            foreach (KeyValuePair<int[], string> span in m_ColumnFormats)
            {
                if (column >= span.Key[0] && column <= span.Key[1])
                {
                    format = span.Value;
                }
            }
            return format;
        }

        /// <summary>
        /// Column letters to a column index from 0: A is 0, Z 25, AA 26.
        /// </summary>
        private static int ColumnIndex(string letters)
        {
            int index = 0;
            foreach (char letter in letters.ToUpperInvariant())
            {
                index = index * 26 + (letter - 'A' + 1);
            }
            return index - 1;
        }
    }
}
