// Replacement for Telerik's RadGridView (Telerik.WinControls, a commercial control library that no
// registry serves), built on the WinForms DataGridView with the members the program calls.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A grid bound to a data source, whose columns are reached by name and whose rows are selected
    /// whole. Only data rows are counted: no new-row line is shown.
    /// </summary>
    public class RadGridView : DataGridView
    {
        #region Private Members

        private GridViewColumnCollection m_Columns;
        private GridViewRowCollection m_Rows;

        #endregion

        #region Constructor

        public RadGridView()
        {
            this.AllowUserToAddRows = false;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_Columns = new GridViewColumnCollection(base.Columns);
            m_Rows = new GridViewRowCollection(base.Rows);
            base.DataError += new DataGridViewDataErrorEventHandler(OnBaseDataError);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the grid's columns, reached by index or by name.
        /// </summary>
        public new GridViewColumnCollection Columns
        {
            get { return m_Columns; }
        }

        /// <summary>
        /// Gets the grid's data rows.
        /// </summary>
        public new GridViewRowCollection Rows
        {
            get { return m_Rows; }
        }

        /// <summary>
        /// Gets the rows the user or the program has selected.
        /// </summary>
        public new GridViewSelectedRowsCollection SelectedRows
        {
            get { return new GridViewSelectedRowsCollection(base.SelectedRows); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a cell value cannot be shown or stored.
        /// </summary>
        public new event GridViewDataErrorEventHandler DataError;

        private void OnBaseDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (DataError != null)
            {
                GridViewDataErrorEventArgs args = new GridViewDataErrorEventArgs(e.Exception, e.ColumnIndex, e.RowIndex, e.Context);
                DataError(this, args);
                e.ThrowException = args.ThrowException;
                e.Cancel = args.Cancel;
            }
            else
            {
                e.ThrowException = false;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// A column given a field name while the grid is bound shows that field at once.
        /// </summary>
        protected override void OnColumnDataPropertyNameChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDataPropertyNameChanged(e);
            object dataSource = this.DataSource;
            if (dataSource != null)
            {
                this.DataSource = null;
                this.DataSource = dataSource;
            }
        }

        #endregion
    }
}
