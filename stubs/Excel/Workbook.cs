// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel: a workbook held in memory as an NPOI workbook, read from and
// written to real .xls (Excel 97-2003) and .xlsx files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using NPOI.HSSF.UserModel;
using NPOI.SS;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// One open workbook. A new workbook is kept in the .xlsx form until it is saved; SaveAs writes
    /// the form the file format (or, when none is given, the workbook's own form) asks for.
    /// </summary>
    public class Workbook
    {
        #region Private Members

        /// <summary>
        /// The HRESULT Excel gives a call it cannot carry out.
        /// </summary>
        internal const int ExcelError = unchecked((int)0x800A03EC);

        private Workbooks m_Owner;
        private IWorkbook m_Book;
        private Sheets m_Sheets;
        private string m_FullName;
        private bool m_ReadOnly;
        private bool m_Saved;
        private bool m_SavedAsXls;
        private int m_SheetCounter;
        private Dictionary<string, ICellStyle> m_Styles = new Dictionary<string, ICellStyle>();

        #endregion

        #region Constructors

        /// <summary>
        /// A new workbook of one worksheet, Sheet1.
        /// </summary>
        internal Workbook(Workbooks owner)
        {
            m_Owner = owner;
            m_Book = new XSSFWorkbook();
            m_Sheets = new Sheets(this);
            m_Sheets.AddNew(0);
            m_Saved = true;
        }

        /// <summary>
        /// The workbook in the file at path.
        /// </summary>
        internal Workbook(Workbooks owner, string path, bool readOnly)
        {
            m_Owner = owner;
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    m_Book = WorkbookFactory.Create(stream);
                }
            }
            catch (Exception ex)
            {
                throw new COMException("Cannot open '" + path + "' as a workbook: " + ex.Message, ExcelError);
            }
            m_FullName = path;
            m_ReadOnly = readOnly;
            m_SavedAsXls = m_Book is HSSFWorkbook;
            m_SheetCounter = m_Book.NumberOfSheets;
            m_Sheets = new Sheets(this);
            m_Saved = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the workbook's sheets.
        /// </summary>
        public Sheets Sheets
        {
            get { return m_Sheets; }
        }

        internal IWorkbook Book
        {
            get { return m_Book; }
        }

        /// <summary>
        /// Marks the workbook changed since it was last saved.
        /// </summary>
        internal void Changed()
        {
            m_Saved = false;
        }

        /// <summary>
        /// Gives the workbook's cell style for a number format, made once per format.
        /// </summary>
        internal ICellStyle StyleFor(string format)
        {
            ICellStyle style;
            if (!m_Styles.TryGetValue(format, out style))
            {
                style = m_Book.CreateCellStyle();
                style.DataFormat = m_Book.CreateDataFormat().GetFormat(format);
                m_Styles[format] = style;
            }
            return style;
        }

        /// <summary>
        /// Gives the number of the next default sheet name (Sheet2, Sheet3 ...).
        /// </summary>
        internal int NextSheetNumber()
        {
            return ++m_SheetCounter;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Writes the workbook to Filename: as .xls when FileFormat is xlWorkbookNormal, in the
        /// workbook's own form when no format is given. The other arguments do not change the file.
        /// </summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            string path = Filename as string;
            if (string.IsNullOrEmpty(path))
            {
                throw new COMException("SaveAs needs a file name.", ExcelError);
            }
            bool asXls = FileFormat is XlFileFormat ? (XlFileFormat)FileFormat == XlFileFormat.xlWorkbookNormal : m_Book is HSSFWorkbook;
            Write(path, asXls);
            m_FullName = path;
            m_ReadOnly = false;
            m_SavedAsXls = asXls;
            m_Saved = true;
        }

        /// <summary>
        /// Closes the workbook. With SaveChanges true, changes made since the last save are written
        /// to Filename when given, else back to the workbook's own file unless it was opened
        /// read-only.
        /// </summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (m_Book == null)
            {
                return;
            }
            if (SaveChanges is bool && (bool)SaveChanges && !m_Saved)
            {
                string path = Filename as string;
                if (!string.IsNullOrEmpty(path))
                {
                    Write(path, m_SavedAsXls);
                }
                else if (m_FullName != null && !m_ReadOnly)
                {
                    Write(m_FullName, m_SavedAsXls);
                }
            }
            m_Book = null;
            m_Owner.Remove(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Writes the workbook to path in the .xls or the .xlsx form, copying it into that form
        /// first when it is held in the other.
        /// </summary>
        private void Write(string path, bool asXls)
        {
            IWorkbook book = m_Book;
            if (asXls != (m_Book is HSSFWorkbook))
            {
                book = asXls ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
                CopyCells(m_Book, book);
            }
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }
        }

        /// <summary>
        /// Copies every sheet's cells (values and number formats) from source to target, leaving
        /// out what lies beyond the target form's last row or column.
        /// </summary>
        private static void CopyCells(IWorkbook source, IWorkbook target)
        {
            int maxRow = VersionOf(target).LastRowIndex;
            int maxColumn = VersionOf(target).LastColumnIndex;
            Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
            for (int sheetIndex = 0; sheetIndex < source.NumberOfSheets; sheetIndex++)
            {
                ISheet from = source.GetSheetAt(sheetIndex);
                ISheet to = target.CreateSheet(from.SheetName);
                foreach (IRow fromRow in EnumerateRows(from))
                {
                    if (fromRow.RowNum > maxRow)
                    {
                        continue;
                    }
                    IRow toRow = to.CreateRow(fromRow.RowNum);
                    foreach (ICell fromCell in fromRow.Cells)
                    {
                        if (fromCell.ColumnIndex > maxColumn)
                        {
                            continue;
                        }
                        ICell toCell = toRow.CreateCell(fromCell.ColumnIndex);
                        CellType type = fromCell.CellType == CellType.Formula ? fromCell.CachedFormulaResultType : fromCell.CellType;
                        switch (type)
                        {
                            case CellType.Numeric:
                                toCell.SetCellValue(fromCell.NumericCellValue);
                                break;
                            case CellType.String:
                                toCell.SetCellValue(fromCell.StringCellValue);
                                break;
                            case CellType.Boolean:
                                toCell.SetCellValue(fromCell.BooleanCellValue);
                                break;
                            case CellType.Error:
                                toCell.SetCellErrorValue(fromCell.ErrorCellValue);
                                break;
                        }
                        string format = fromCell.CellStyle.GetDataFormatString();
                        if (!string.IsNullOrEmpty(format) && format != "General")
                        {
                            ICellStyle style;
                            if (!styles.TryGetValue(format, out style))
                            {
                                style = target.CreateCellStyle();
                                style.DataFormat = target.CreateDataFormat().GetFormat(format);
                                styles[format] = style;
                            }
                            toCell.CellStyle = style;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The grid size of the workbook's form: 65536 x 256 for .xls, larger for .xlsx.
        /// </summary>
        internal static SpreadsheetVersion VersionOf(IWorkbook book)
        {
            return book is HSSFWorkbook ? SpreadsheetVersion.EXCEL97 : SpreadsheetVersion.EXCEL2007;
        }

        private static IEnumerable<IRow> EnumerateRows(ISheet sheet)
        {
            System.Collections.IEnumerator rows = sheet.GetRowEnumerator();
            while (rows.MoveNext())
            {
                yield return (IRow)rows.Current;
            }
        }

        #endregion
    }
}
