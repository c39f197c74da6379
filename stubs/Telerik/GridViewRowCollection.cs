// Replacement for Telerik's grid row collection (part of the RadGridView replacement), over the
// WinForms DataGridViewRowCollection.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The data rows of a RadGridView.
    /// </summary>
    public class GridViewRowCollection
    {
        private DataGridViewRowCollection m_Rows;

        internal GridViewRowCollection(DataGridViewRowCollection rows)
        {
            m_Rows = rows;
        }

        /// <summary>
        /// Gets the number of rows.
        /// </summary>
        public int Count
        {
            get { return m_Rows.Count; }
        }

        /// <summary>
        /// Gets the row at the index.
        /// </summary>
        public GridViewRowInfo this[int index]
        {
            get { return new GridViewRowInfo(m_Rows[index]); }
        }
    }
}
