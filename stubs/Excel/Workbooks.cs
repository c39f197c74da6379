// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel: the open workbooks of a session.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The workbooks a session has made or opened and not yet closed.
    /// </summary>
    public class Workbooks
    {
        private List<Workbook> m_Workbooks = new List<Workbook>();

        internal Workbooks()
        {
        }

        /// <summary>
        /// Gets the number of open workbooks.
        /// </summary>
        public int Count
        {
            get { return m_Workbooks.Count; }
        }

        /// <summary>
        /// Makes a new, unsaved workbook of one worksheet, Sheet1, whatever the template.
        /// </summary>
        public Workbook Add(object Template)
        {
            Workbook workbook = new Workbook(this);
            m_Workbooks.Add(workbook);
            return workbook;
        }

        /// <summary>
        /// Opens the .xls or .xlsx file at Filename; ReadOnly true keeps Close from writing back to
        /// it. The other arguments do not apply to workbook files.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            Workbook workbook = new Workbook(this, Filename, ReadOnly is bool && (bool)ReadOnly);
            m_Workbooks.Add(workbook);
            return workbook;
        }

        internal void Remove(Workbook workbook)
        {
            m_Workbooks.Remove(workbook);
        }

        internal void CloseAll()
        {
            while (m_Workbooks.Count > 0)
            {
                m_Workbooks[0].Close(false, System.Type.Missing, System.Type.Missing);
            }
        }
    }
}
