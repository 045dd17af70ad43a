using System;
using System.Drawing;
using System.Windows.Forms;

namespace Imaging.SDK.Controls
{
    /// <summary>
    /// A split button that can show a checked state like a checked ToolStripButton.
    /// </summary>
    public class ToolStripSplitButtonCheckable : ToolStripSplitButton
    {
        private bool _checked = false;
        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_checked)
            {
                // A light highlight and frame over the button part, as a checked button shows.
                // The button part starts at the item's left edge.
                Rectangle r = new Rectangle(Point.Empty, ButtonBounds.Size - new Size(1, 1));
                using (Brush b = new SolidBrush(Color.FromArgb(80, SystemColors.Highlight)))
                    e.Graphics.FillRectangle(b, r);
                e.Graphics.DrawRectangle(SystemPens.Highlight, r);
            }
        }
    }
}
