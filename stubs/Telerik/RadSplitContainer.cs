// Replacement for Telerik's RadSplitContainer (Telerik.WinControls, a commercial control library
// that no registry serves), built on the WinForms Panel: it lays its SplitPanels out in a row.
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Lays its SplitPanels out side by side (Vertical) or one above the other (Horizontal), in the
    /// order they were added: each keeps the width (or height) it was given but the last, which takes the rest.
    /// </summary>
    public class RadSplitContainer : Panel
    {
        private Orientation m_Orientation = Orientation.Vertical;

        /// <summary>
        /// Gets or sets the direction of the split line: Vertical puts the panels side by side.
        /// </summary>
        public Orientation Orientation
        {
            get { return m_Orientation; }
            set
            {
                m_Orientation = value;
                PerformLayout();
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Rectangle area = this.DisplayRectangle;
            int offset = 0;
            int last = -1;
            for (int index = 0; index < this.Controls.Count; index++)
            {
                if (this.Controls[index] is SplitPanel && this.Controls[index].Visible)
                {
                    last = index;
                }
            }
            for (int index = 0; index <= last; index++)
            {
                SplitPanel panel = this.Controls[index] as SplitPanel;
                if (panel == null || !panel.Visible)
                {
                    continue;
                }
                if (m_Orientation == Orientation.Vertical)
                {
                    int width = index == last ? area.Width - offset : panel.Extent.Width;
                    panel.Arrange(area.Left + offset, area.Top, width, area.Height);
                    offset += width;
                }
                else
                {
                    int height = index == last ? area.Height - offset : panel.Extent.Height;
                    panel.Arrange(area.Left, area.Top + offset, area.Width, height);
                    offset += height;
                }
            }
        }
    }
}
