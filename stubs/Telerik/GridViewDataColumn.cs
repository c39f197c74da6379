// Replacement for Telerik's grid data column (part of the RadGridView replacement), over a WinForms
// DataGridViewColumn.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// One column of a RadGridView.
    /// </summary>
    public class GridViewDataColumn
    {
        private DataGridViewColumn m_Column;

        internal GridViewDataColumn(DataGridViewColumn column)
        {
            m_Column = column;
        }

        /// <summary>
        /// Gets the column's name.
        /// </summary>
        public string Name
        {
            get { return m_Column.Name; }
        }

        /// <summary>
        /// Gets or sets the name of the data source field the column shows.
        /// </summary>
        public string FieldName
        {
            get { return m_Column.DataPropertyName; }
            set { m_Column.DataPropertyName = value; }
        }

        /// <summary>
        /// Gets or sets whether the column is shown.
        /// </summary>
        public bool IsVisible
        {
            get { return m_Column.Visible; }
            set { m_Column.Visible = value; }
        }

        /// <summary>
        /// Gets or sets the column's width in pixels.
        /// </summary>
        public int Width
        {
            get { return m_Column.Width; }
            set { m_Column.Width = value; }
        }

        /// <summary>
        /// Gets or sets whether the user may not edit the column's cells.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_Column.ReadOnly; }
            set { m_Column.ReadOnly = value; }
        }
    }
}
