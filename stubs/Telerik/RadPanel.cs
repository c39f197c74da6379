// Replacement for Telerik's RadPanel (Telerik.WinControls, a commercial control library that no
// registry serves): the WinForms Panel.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A panel that holds other controls.
    /// </summary>
    public class RadPanel : Panel
    {
    }
}
