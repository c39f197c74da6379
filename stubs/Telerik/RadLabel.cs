// Replacement for Telerik's RadLabel (Telerik.WinControls, a commercial control library that no
// registry serves): the WinForms Label.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A text label.
    /// </summary>
    public class RadLabel : Label
    {
    }
}
