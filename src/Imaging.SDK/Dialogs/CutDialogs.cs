/*
 * Dialogs for cropping, border cutting, borders, drop shadows and canvas size. CropDialog and
 * CropFreeDialog override Apply to run a Crop action, so DialogBase shows their result in the
 * preview and applies it to Element.Image on OK; Border and DropShadow pass their fields to
 * filters and keep them as presets. BorderCutting and CanvasEdit do no image work: the caller
 * reads Data, Relative, the side properties and Absolute after the dialog closes. CropFreeDialog
 * keeps its four numeric fields and a rectangle dragged in the preview in step through SetArea.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Imaging.SDK.Actions;
using Imaging.SDK.Actions.LL;

namespace Imaging.SDK.Dialogs
{
    // Zuschneiden auf ein festes Seitenverhältnis aus der Mitte
    public class CropDialog : DialogBase
    {
        /// <summary>
        /// Rows are width:height pairs in the same order as the _ratio choice items, indexed by
        /// SelectedIndex.
        /// </summary>
        private static readonly int[,] Ratios = { { 1, 1 }, { 4, 3 }, { 3, 2 }, { 16, 9 }, { 3, 4 }, { 2, 3 }, { 9, 16 } };
        private ComboBox _ratio;

        public CropDialog()
        {
            TitleKey = "_standard_formats";
            _ratio = AddChoice("_ratio", "1:1", "4:3", "3:2", "16:9", "3:4", "2:3", "9:16");
        }

        protected override Bitmap Apply(Bitmap img)
        {
            int rw = Ratios[_ratio.SelectedIndex, 0], rh = Ratios[_ratio.SelectedIndex, 1];
            Crop crop = new Crop();
            crop.CenterMode = CenterModes.Center;
            // The largest area of the ratio that fits the image.
            crop.Width = Math.Min(img.Width, img.Height * rw / rh);
            crop.Height = Math.Min(img.Height, crop.Width * rh / rw);
            return crop.DoAction(img);
        }
    }

    // Freies Zuschneiden über Felder oder einen Rahmen in der Vorschau
    public class CropFreeDialog : DialogBase
    {
        private NumericUpDown _left, _top, _width, _height;
        /// <summary>
        /// Start corner of a drag in image coordinates, set on MouseDown and read while the left
        /// button moves.
        /// </summary>
        private Point _dragStart;

        public CropFreeDialog()
        {
            TitleKey = "_free_cropping";
            _left = AddNumber("_left", 0, 20000, 0, 0);
            _top = AddNumber("_top", 0, 20000, 0, 0);
            _width = AddNumber("_width", 1, 20000, 1, 0);
            _height = AddNumber("_height", 1, 20000, 1, 0);
            preview.MouseDown += (s, e) => _dragStart = ToImage(e.Location);
            preview.MouseMove += (s, e) =>
            {
                if (e.Button != MouseButtons.Left) return;
                Point p = ToImage(e.Location);
                // Builds the rectangle from the two corners whatever the drag direction; a click
                // without movement gives zero size, which SetArea ignores.
                SetArea(Rectangle.FromLTRB(Math.Min(_dragStart.X, p.X), Math.Min(_dragStart.Y, p.Y),
                    Math.Max(_dragStart.X, p.X), Math.Max(_dragStart.Y, p.Y)));
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            // Element must be set before showing. The fields start at the whole image; this runs
            // before base.OnLoad, while the preview is still hidden, so these field changes don't
            // build a preview yet.
            SetArea(new Rectangle(0, 0, Element.Image.Width, Element.Image.Height));
            base.OnLoad(e);
        }

        private Rectangle Area
        {
            get
            {
                // The area never reaches past the image.
                return Rectangle.Intersect(new Rectangle((int)_left.Value, (int)_top.Value, (int)_width.Value, (int)_height.Value),
                    new Rectangle(0, 0, Element.Image.Width, Element.Image.Height));
            }
        }

        private void SetArea(Rectangle r)
        {
            r.Intersect(new Rectangle(0, 0, Element.Image.Width, Element.Image.Height));
            // After clipping to the image, anything smaller than 1 x 1 is dropped and the fields
            // keep their values; the fields are then set one by one, each raising a preview
            // update.
            if (r.Width < 1 || r.Height < 1) return;
            _left.Value = r.X; _top.Value = r.Y; _width.Value = r.Width; _height.Value = r.Height;
        }

        // Punkt der Vorschau in Bildkoordinaten
        private Point ToImage(Point p)
        {
            Bitmap img = Element.Image;
            // Reverses the preview's zoom: the image is scaled by the smaller fit factor and
            // centred, so for a 300 x 300 preview and a 600 x 300 image f = 0.5, oy = 75 and the
            // point (150, 150) maps to (300, 150). Points beside the image map outside it and
            // SetArea clips them.
            double f = Math.Min((double)preview.ClientSize.Width / img.Width, (double)preview.ClientSize.Height / img.Height);
            double ox = (preview.ClientSize.Width - img.Width * f) / 2, oy = (preview.ClientSize.Height - img.Height * f) / 2;
            return new Point((int)((p.X - ox) / f), (int)((p.Y - oy) / f));
        }

        // Die Vorschau zeigt das Bild mit dem Rahmen des Ausschnitts
        protected override Bitmap PreviewImage(Bitmap thumb)
        {
            // Draws on a copy so the shared thumbnail stays clean; UpdatePreview disposes this
            // copy when the next preview replaces it.
            Bitmap b = new Bitmap(thumb);
            // The same factor maps the image-space area onto thumbnail pixels, as the thumbnail is
            // the image scaled by about this factor on both sides.
            double f = (double)thumb.Width / Element.Image.Width;
            Rectangle a = Area;
            using (Graphics g = Graphics.FromImage(b))
            using (Pen pen = new Pen(Color.Red, 2))
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                g.DrawRectangle(pen, (float)(a.X * f), (float)(a.Y * f), (float)(a.Width * f), (float)(a.Height * f));
            }
            return b;
        }

        protected override Bitmap Apply(Bitmap img)
        {
            Crop crop = new Crop();
            crop.CropArea = Area;
            return crop.DoAction(img);
        }
    }

    /// <summary>
    /// Values follow the order of the _mode choice items in BorderCutting, because Data casts
    /// SelectedIndex to this type.
    /// </summary>
    public enum BorderCutModes
    {
        EntireImage,
        TopLeft,
        BottomRight,
        Pixel
    }

    // Werte des Randbeschnitts
    public class BorderCutData
    {
        private BorderCutModes _bordercutmode = BorderCutModes.EntireImage;
        public BorderCutModes BorderCutMode
        {
            get { return _bordercutmode; }
            set { _bordercutmode = value; }
        }

        private RemoveTypes _removetype = RemoveTypes.All;
        public RemoveTypes RemoveType
        {
            get { return _removetype; }
            set { _removetype = value; }
        }

        private int _tolerance = 0;
        public int Tolerance
        {
            get { return _tolerance; }
            set { _tolerance = value; }
        }

        private int _pixel = 0;
        public int Pixel
        {
            get { return _pixel; }
            set { _pixel = value; }
        }
    }

    // Randbeschnitt: Modus, Seiten, Toleranz und Pixel; das Schneiden macht der Aufrufer
    public class BorderCutting : DialogBase
    {
        private ComboBox _mode;
        private CheckBox _left, _top, _right, _bottom;
        private NumericUpDown _tolerance, _pixel;

        public BorderCutting()
        {
            TitleKey = "_border_cut";
            _mode = AddChoice("_mode", "_entire_image", "_top_left", "_bottom_right", "_pixels");
            _left = AddCheck("_left", true);
            _top = AddCheck("_top", true);
            _right = AddCheck("_right", true);
            _bottom = AddCheck("_bottom", true);
            _tolerance = AddNumber("_tolerance", 0, 255, 0, 0);
            _pixel = AddNumber("_pixel", 0, 5000, 10, 0);
        }

        public BorderCutData Data
        {
            get
            {
                BorderCutData d = new BorderCutData();
                d.BorderCutMode = (BorderCutModes)_mode.SelectedIndex;
                // Starts with no side, so unchecking all four boxes leaves the value 0.
                RemoveTypes sides = 0;
                if (_left.Checked) sides |= RemoveTypes.Left;
                if (_top.Checked) sides |= RemoveTypes.Top;
                if (_right.Checked) sides |= RemoveTypes.Right;
                if (_bottom.Checked) sides |= RemoveTypes.Bottom;
                // All four sides together are reported as RemoveTypes.All rather than as the
                // combined flags.
                d.RemoveType = sides == (RemoveTypes.Left | RemoveTypes.Top | RemoveTypes.Right | RemoveTypes.Bottom) ? RemoveTypes.All : sides;
                d.Tolerance = (int)_tolerance.Value;
                d.Pixel = (int)_pixel.Value;
                return d;
            }
        }
    }

    // Rahmen: Breite und Farbe, die letzten Werte bleiben unter PresetPath
    public class Border : DialogBase
    {
        private NumericUpDown _width;
        private ImageColorPicker.ColorPicker _color;

        public Border()
        {
            TitleKey = "_border";
            PresetFile = "border.dat";
            _width = AddNumber("_width", 1, 500, 10, 0);
            _color = AddColor("_color", Color.White);
        }

        protected override Bitmap Apply(Bitmap img)
        {
            return _Border.Border(img, (int)_width.Value, _color.Color);
        }
    }

    // Schlagschatten: Versatz, Weichheit und Farbe, die letzten Werte bleiben unter PresetPath
    public class DropShadow : DialogBase
    {
        private NumericUpDown _offset, _softness;
        private ImageColorPicker.ColorPicker _color;

        public DropShadow()
        {
            TitleKey = "_drop_shadow";
            PresetFile = "dropShadow.dat";
            _offset = AddNumber("_offset", 0, 200, 10, 0);
            _softness = AddNumber("_softness", 0, 50, 5, 0);
            _color = AddColor("_color", Color.Black);
        }

        protected override Bitmap Apply(Bitmap img)
        {
            return _DropShadow.DropShadow(img, (int)_offset.Value, (int)_softness.Value, _color.Color);
        }
    }

    // Leinwand ändern: je Seite oder als neue Größe
    public class CanvasEdit : DialogBase
    {
        /// <summary>
        /// Both radio buttons sit on the same form, so Windows Forms keeps only one of them checked
        /// at a time.
        /// </summary>
        private RadioButton _relative = new RadioButton(), _absolute = new RadioButton();
        private NumericUpDown _left, _right, _top, _bottom, _width, _height;

        public CanvasEdit()
        {
            TitleKey = "_canvas_edit";
            _relative.Checked = true;
            AddRow("_relative", _relative);
            _left = AddNumber("_left", -20000, 20000, 0, 0);
            _right = AddNumber("_right", -20000, 20000, 0, 0);
            _top = AddNumber("_top", -20000, 20000, 0, 0);
            _bottom = AddNumber("_bottom", -20000, 20000, 0, 0);
            AddRow("_absolute", _absolute);
            _width = AddNumber("_width", 1, 20000, 1, 0);
            _height = AddNumber("_height", 1, 20000, 1, 0);
        }

        public bool Relative
        {
            get { return _relative.Checked; }
        }

        /// <summary>
        /// Hides Control.Left, as Right, Top and Bottom below hide their members, so these field
        /// values are read only through a CanvasEdit reference.
        /// </summary>
        public new int Left
        {
            get { return (int)_left.Value; }
        }

        public new int Right
        {
            get { return (int)_right.Value; }
        }

        public new int Top
        {
            get { return (int)_top.Value; }
        }

        public new int Bottom
        {
            get { return (int)_bottom.Value; }
        }

        // Rein: die aktuelle Leinwand, raus: die neue Größe
        public Size Absolute
        {
            get { return new Size((int)_width.Value, (int)_height.Value); }
            // Each side must lie within 1..20000, else NumericUpDown throws.
            set { _width.Value = value.Width; _height.Value = value.Height; }
        }
    }
}
