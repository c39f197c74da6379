// Replacement for Telerik's SplitPanel (part of the RadSplitContainer replacement): the WinForms
// Panel, keeping the size it was given for its container's layout.
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// One pane of a RadSplitContainer.
    /// </summary>
    public class SplitPanel : Panel
    {
        private bool m_Arranging;
        private Size m_Extent;

        /// <summary>
        /// The size last given to the panel other than by its container's layout.
        /// </summary>
        internal Size Extent
        {
            get { return m_Extent; }
        }

        /// <summary>
        /// Places the panel for its container's layout, keeping its own size.
        /// </summary>
        internal void Arrange(int x, int y, int width, int height)
        {
            m_Arranging = true;
            try
            {
                SetBounds(x, y, width, height);
            }
            finally
            {
                m_Arranging = false;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (!m_Arranging && specified != BoundsSpecified.None)
            {
                m_Extent = new Size(width, height);
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }
    }
}
