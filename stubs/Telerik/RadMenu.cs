// Replacement for Telerik's RadMenu (Telerik.WinControls, a commercial control library that no
// registry serves), built on the WinForms MenuStrip; its Items hold RadMenuItems.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A menu bar.
    /// </summary>
    public class RadMenu : MenuStrip
    {
    }
}
