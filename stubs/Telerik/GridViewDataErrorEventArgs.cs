// Replacement for Telerik's grid data-error event data (part of the RadGridView replacement), over
// the WinForms DataGridViewDataErrorEventArgs.
using System;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Data of RadGridView.DataError: the failed cell and the exception.
    /// </summary>
    public class GridViewDataErrorEventArgs : DataGridViewDataErrorEventArgs
    {
        public GridViewDataErrorEventArgs(Exception exception, int columnIndex, int rowIndex, DataGridViewDataErrorContexts context)
            : base(exception, columnIndex, rowIndex, context)
        {
        }
    }
}
