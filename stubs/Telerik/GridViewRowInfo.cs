// Replacement for Telerik's grid row (part of the RadGridView replacement), over a WinForms
// DataGridViewRow.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// One row of a RadGridView: its cells, and whether it is selected.
    /// </summary>
    public class GridViewRowInfo
    {
        private DataGridViewRow m_Row;

        internal GridViewRowInfo(DataGridViewRow row)
        {
            m_Row = row;
        }

        /// <summary>
        /// Gets the row's cells, by column index: Value and Style as the grid shows them.
        /// </summary>
        public DataGridViewCellCollection Cells
        {
            get { return m_Row.Cells; }
        }

        /// <summary>
        /// Gets or sets whether the row is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return m_Row.Selected; }
            set { m_Row.Selected = value; }
        }
    }
}
