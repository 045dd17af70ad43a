/*
 * A flat button whose background is the chosen colour: a click opens the colour dialog preset to
 * that colour, and an OK result goes through the Color setter, which raises ColorChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageColorPicker
{
    /// <summary>
    /// A colour swatch button; a click opens the colour dialog and takes the chosen colour.
    /// </summary>
    public class ColorPicker : Button
    {
        public event EventHandler ColorChanged;

        public ColorPicker()
        {
            Size = new Size(60, 23);
            FlatStyle = FlatStyle.Flat;
            BackColor = Color.Black;
        }

        // Gewählte Farbe
        public Color Color
        {
            get { return BackColor; }
            set
            {
                // Alpha is forced to 255, so a transparent colour becomes opaque; ColorChanged
                // fires on every set, even when the colour is unchanged.
                BackColor = Color.FromArgb(255, value);
                if (ColorChanged != null) ColorChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (ColorDialog dlg = new ColorDialog())
            {
                dlg.Color = Color;
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK) Color = dlg.Color;
            }
        }
    }
}
