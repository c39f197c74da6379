// Replacement for Telerik's grid data-error handler type (part of the RadGridView replacement).
namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Handles RadGridView.DataError.
    /// </summary>
    public delegate void GridViewDataErrorEventHandler(object sender, GridViewDataErrorEventArgs e);
}
