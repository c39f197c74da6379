// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel: the sheets of a workbook.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The worksheets of a workbook, in tab order, numbered from 1.
    /// </summary>
    public class Sheets
    {
        private Workbook m_Workbook;
        private List<Worksheet> m_Worksheets = new List<Worksheet>();
        private Worksheet m_Active;

        internal Sheets(Workbook workbook)
        {
            m_Workbook = workbook;
        }

        /// <summary>
        /// Gets the number of sheets.
        /// </summary>
        public int Count
        {
            get { return m_Workbook.Book.NumberOfSheets; }
        }

        /// <summary>
        /// Gets the sheet at a position counted from 1, or the sheet of that name.
        /// </summary>
        public object this[object Index]
        {
            get
            {
                IWorkbook book = m_Workbook.Book;
                int position = Index is string ? book.GetSheetIndex((string)Index) : Convert.ToInt32(Index) - 1;
                if (position < 0 || position >= book.NumberOfSheets)
                {
                    throw new COMException("No sheet " + Index + " in the workbook.", Workbook.ExcelError);
                }
                return Wrap(book.GetSheetAt(position));
            }
        }

        /// <summary>
        /// Adds Count new worksheets (one when missing) before the sheet Before, after the sheet
        /// After, or else before the active sheet; the last one added becomes active and is
        /// returned. Each is named SheetN after the workbook's count of sheets made.
        /// </summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            IWorkbook book = m_Workbook.Book;
            int position;
            if (Before is Worksheet)
            {
                position = book.GetSheetIndex(((Worksheet)Before).Sheet);
            }
            else if (After is Worksheet)
            {
                position = book.GetSheetIndex(((Worksheet)After).Sheet) + 1;
            }
            else
            {
                position = m_Active == null ? 0 : book.GetSheetIndex(m_Active.Sheet);
            }
            int count = Count == null || Count == System.Type.Missing ? 1 : Convert.ToInt32(Count);
            Worksheet added = null;
            for (int index = 0; index < count; index++)
            {
                added = AddNew(position + index);
            }
            m_Workbook.Changed();
            return added;
        }

        /// <summary>
        /// Makes a worksheet with the next default name at the position given (counted from 0).
        /// </summary>
        internal Worksheet AddNew(int position)
        {
            IWorkbook book = m_Workbook.Book;
            string name;
            do
            {
                name = "Sheet" + m_Workbook.NextSheetNumber();
            }
            while (book.GetSheetIndex(name) >= 0);
            ISheet sheet = book.CreateSheet(name);
            book.SetSheetOrder(name, position);
            m_Active = Wrap(sheet);
            return m_Active;
        }

        private Worksheet Wrap(ISheet sheet)
        {
            foreach (Worksheet worksheet in m_Worksheets)
            {
                if (worksheet.Sheet == sheet)
                {
                    return worksheet;
                }
            }
            Worksheet made = new Worksheet(m_Workbook, sheet);
            m_Worksheets.Add(made);
            return made;
        }
    }
}
