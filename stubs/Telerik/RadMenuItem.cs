// Replacement for Telerik's RadMenuItem (part of the RadMenu replacement), built on the WinForms
// ToolStripMenuItem: Text, Click.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// An item of a RadMenu.
    /// </summary>
    public class RadMenuItem : ToolStripMenuItem
    {
        public RadMenuItem()
        {
        }

        public RadMenuItem(string text)
            : base(text)
        {
        }
    }
}
