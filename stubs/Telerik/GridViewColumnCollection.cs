// Replacement for Telerik's grid column collection (part of the RadGridView replacement), over the
// WinForms DataGridViewColumnCollection.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The columns of a RadGridView, reached by index or by name.
    /// </summary>
    public class GridViewColumnCollection
    {
        private DataGridViewColumnCollection m_Columns;

        internal GridViewColumnCollection(DataGridViewColumnCollection columns)
        {
            m_Columns = columns;
        }

        /// <summary>
        /// Gets the number of columns.
        /// </summary>
        public int Count
        {
            get { return m_Columns.Count; }
        }

        /// <summary>
        /// Gets the column at the index.
        /// </summary>
        public GridViewDataColumn this[int index]
        {
            get { return new GridViewDataColumn(m_Columns[index]); }
        }

        /// <summary>
        /// Gets the column of that name, or null when the grid has none.
        /// </summary>
        public GridViewDataColumn this[string name]
        {
            get
            {
                DataGridViewColumn column = m_Columns[name];
                return column == null ? null : new GridViewDataColumn(column);
            }
        }

        /// <summary>
        /// Adds a text column with the name and header text given; it shows no field until its
        /// FieldName is set.
        /// </summary>
        public GridViewDataColumn Add(string name, string headerText)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            m_Columns.Add(column);
            return new GridViewDataColumn(column);
        }

        /// <summary>
        /// Removes every column.
        /// </summary>
        public void Clear()
        {
            m_Columns.Clear();
        }
    }
}
