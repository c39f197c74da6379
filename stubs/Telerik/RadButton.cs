// Replacement for Telerik's RadButton (Telerik.WinControls, a commercial control library that no
// registry serves): the WinForms Button.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A push button.
    /// </summary>
    public class RadButton : Button
    {
    }
}
