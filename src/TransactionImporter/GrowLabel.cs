using System;
using System.Drawing;
using System.Windows.Forms;

namespace TransactionImporter
{
    /// <summary>
    /// A label that keeps its width and grows or shrinks in height to show all of its text,
    /// wrapped at that width; the main window shows the connected company file path in one.
    /// </summary>
    public class GrowLabel : Label
    {
        #region Constructor
        public GrowLabel()
        {
            this.AutoSize = false;
        }
        #endregion

        #region Overrides
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ResizeLabel();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ResizeLabel();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ResizeLabel();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Sets the height to that of the text wrapped at the current width.
        /// </summary>
        private void ResizeLabel()
        {
            if (this.Width <= 0)
            {
                return;
            }
            Size proposed = new Size(this.Width, int.MaxValue);
            int height = TextRenderer.MeasureText(this.Text, this.Font, proposed, TextFormatFlags.WordBreak).Height + this.Padding.Vertical;
            if (height != this.Height)
            {
                this.Height = height;
            }
        }
        #endregion
    }
}
