// Replacement for Telerik's selected-rows collection (part of the RadGridView replacement), over the
// WinForms DataGridViewSelectedRowCollection.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The selected rows of a RadGridView.
    /// </summary>
    public class GridViewSelectedRowsCollection
    {
        private DataGridViewSelectedRowCollection m_Rows;

        internal GridViewSelectedRowsCollection(DataGridViewSelectedRowCollection rows)
        {
            m_Rows = rows;
        }

        /// <summary>
        /// Gets the number of selected rows.
        /// </summary>
        public int Count
        {
            get { return m_Rows.Count; }
        }

        /// <summary>
        /// Gets the selected row at the index.
        /// </summary>
        public GridViewRowInfo this[int index]
        {
            get { return new GridViewRowInfo(m_Rows[index]); }
        }
    }
}
