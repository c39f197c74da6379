// Replacement for Telerik's RadTextBox (Telerik.WinControls, a commercial control library that no
// registry serves): the WinForms TextBox.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A text box.
    /// </summary>
    public class RadTextBox : TextBox
    {
    }
}
