/*
 * Dialogs for colour, rotation, threshold, size and opacity settings, each built on DialogBase by
 * adding its fields in the constructor. Most override Apply to pass the current field values to a
 * filter, which DialogBase runs on the preview thumbnail after each field change and on
 * Element.Image when OK closes the dialog. BlackWhite instead previews and changes one element of
 * a Canvas, while ImageSizeEdit and AdjustOpacity only expose their values and leave the work to
 * the caller.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Imaging.SDK.Actions.LL;
using Imaging.SDK.Elements;

namespace Imaging.SDK.Dialogs
{
    // Helligkeit und Kontrast
    public class AdjustBrightnessContrast : DialogBase
    {
        private NumericUpDown _brightness, _contrast;

        public AdjustBrightnessContrast()
        {
            TitleKey = "_brightness/contrast";
            // The arguments are key, minimum, maximum, start value and decimal places; both fields
            // run from -100 to 100 and start at 0.
            _brightness = AddNumber("_brightness", -100, 100, 0, 0);
            _contrast = AddNumber("_contrast", -100, 100, 0, 0);
        }

        protected override Bitmap Apply(Bitmap img)
        {
            return _BrightnessContrast.BrightnessContrast(img, (int)_brightness.Value, (int)_contrast.Value);
        }
    }

    // Gamma
    public class AdjustGamma : DialogBase
    {
        private NumericUpDown _gamma;

        public AdjustGamma()
        {
            TitleKey = "_gamma";
            // Two decimal places make DialogBase step this field by 0.1; the range is 0.1 to 5
            // with 1 as the start value.
            _gamma = AddNumber("_gamma", 0.1m, 5m, 1m, 2);
        }

        protected override Bitmap Apply(Bitmap img)
        {
            return _Gamma.Gamma(img, (double)_gamma.Value);
        }
    }

    // Sättigung
    public class AdjustSaturation : DialogBase
    {
        private NumericUpDown _saturation;

        public AdjustSaturation()
        {
            TitleKey = "_saturation";
            _saturation = AddNumber("_saturation", -100, 100, 0, 0);
        }

        protected override Bitmap Apply(Bitmap img)
        {
            return _Saturation.Saturation(img, (int)_saturation.Value);
        }
    }

    // Farbstufen Rot, Grün, Blau
    public class AdjustColor : DialogBase
    {
        private NumericUpDown _red, _green, _blue;

        public AdjustColor()
        {
            TitleKey = "_colorslevels";
            _red = AddNumber("_red", -100, 100, 0, 0);
            _green = AddNumber("_green", -100, 100, 0, 0);
            _blue = AddNumber("_blue", -100, 100, 0, 0);
        }

        protected override Bitmap Apply(Bitmap img)
        {
            return _ColorLevels.ColorLevels(img, (int)_red.Value, (int)_green.Value, (int)_blue.Value);
        }
    }

    // Einfärben; die letzten Werte bleiben unter PresetPath
    public class Tint : DialogBase
    {
        private ImageColorPicker.ColorPicker _color;
        private NumericUpDown _strength;

        public Tint()
        {
            TitleKey = "_tint";
            // With PresetFile set, DialogBase restores the color and strength from the last OK
            // under PresetPath and saves them again on OK.
            PresetFile = "tint.dat";
            _color = AddColor("_color", Color.FromArgb(112, 66, 20));
            _strength = AddNumber("_strength", 0, 100, 50, 0);
        }

        protected override Bitmap Apply(Bitmap img)
        {
            return _Tint.Tint(img, _color.Color, (int)_strength.Value);
        }
    }

    // Drehen um einen beliebigen Winkel
    public class Rotate : DialogBase
    {
        private NumericUpDown _angle;

        public Rotate()
        {
            TitleKey = "_rotate_man";
            _angle = AddNumber("_angle", -360, 360, 0, 1);
        }

        protected override Bitmap Apply(Bitmap img)
        {
            return _Rotate.Rotate(img, (double)_angle.Value);
        }
    }

    // Schwarzweiß mit Schwellwert; die Vorschau zeigt die ganze Leinwand
    public class BlackWhite : DialogBase
    {
        private NumericUpDown _threshold;

        public BlackWhite()
        {
            TitleKey = "_black_white";
            _threshold = AddNumber("_threshold", 0, 255, 128, 0);
        }

        private Canvas _canvas = new Canvas();
        public Canvas Canvas
        {
            get { return _canvas; }
            set { _canvas = value; }
        }

        private int _imageindex = 0;
        public int ImageIndex
        {
            get { return _imageindex; }
            set { _imageindex = value; }
        }

        private Size _canvassize;
        public Size CanvasSize
        {
            get { return _canvassize; }
            set { _canvassize = value; }
        }

        /// <summary>
        /// Returning true makes DialogBase show the preview even when Element is null, as this
        /// dialog draws its preview from the Canvas.
        /// </summary>
        protected override bool ShowsPreview
        {
            get { return true; }
        }

        /// <summary>
        /// The thumb is unused: the chosen element's image is swapped for the thresholded one just
        /// long enough to render the whole canvas, then put back before the thumbnail is made, so
        /// the canvas stays unchanged until OK. ImageIndex must be a valid index into
        /// CanvasElements.
        /// </summary>
        protected override Bitmap PreviewImage(Bitmap thumb)
        {
            CanvasElement target = _canvas.CanvasElements[_imageindex];
            Bitmap original = target.Image;
            target.Image = _BlackWhite.BlackWhite(original, (int)_threshold.Value);
            Bitmap whole = _canvas.GetImage();
            target.Image = original;
            return Thumbnail(whole);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Base runs first so a cancel from Closing handlers is known; base's Apply step leaves
            // any Element image as it is, since Apply isn't overridden, and then the chosen canvas
            // element gets the thresholded image.
            base.OnFormClosing(e);
            if (!e.Cancel && DialogResult == DialogResult.OK)
            {
                CanvasElement target = _canvas.CanvasElements[_imageindex];
                target.Image = _BlackWhite.BlackWhite(target.Image, (int)_threshold.Value);
            }
        }
    }

    // Bildgröße: Breite, Höhe und Interpolation; die Größenänderung macht der Aufrufer
    public class ImageSizeEdit : DialogBase
    {
        private NumericUpDown _width, _height;
        private CheckBox _keepratio;
        private ComboBox _mode;
        /// <summary>
        /// Entries follow the order of the _interpolation choice items, so RedrawMode can index
        /// this array by SelectedIndex.
        /// </summary>
        private static readonly InterpolationMode[] Modes = { InterpolationMode.HighQualityBicubic,
            InterpolationMode.Bicubic, InterpolationMode.Bilinear, InterpolationMode.NearestNeighbor };
        /// <summary>
        /// Width divided by height, recomputed whenever the caller sets Width or Height; it is 1
        /// until then.
        /// </summary>
        private double _ratio = 1;
        /// <summary>
        /// Set while code changes one field, so the other field's ValueChanged handler does not
        /// link back and loop.
        /// </summary>
        private bool _linking = false;

        public ImageSizeEdit()
        {
            TitleKey = "_image_size";
            _width = AddNumber("_width", 1, 20000, 1, 0);
            _height = AddNumber("_height", 1, 20000, 1, 0);
            _keepratio = AddCheck("_keep_ratio", true);
            _mode = AddChoice("_interpolation", "_hq_bicubic", "_bicubic", "_bilinear", "_nearest_neighbor");
            _width.ValueChanged += delegate { Link(_width, _height, 1 / _ratio); };
            _height.ValueChanged += delegate { Link(_height, _width, _ratio); };
        }

        // Bei festem Seitenverhältnis folgt die andere Seite
        private void Link(NumericUpDown changed, NumericUpDown other, double factor)
        {
            if (_linking || !_keepratio.Checked) return;
            _linking = true;
            // Example with ratio 1.5 (300 x 200): changing the width to 600 sets the height to
            // round(600 / 1.5) = 400; the result is clamped to the other field's 1..20000 range.
            other.Value = Math.Max(other.Minimum, Math.Min(other.Maximum, (decimal)Math.Round((double)changed.Value * factor)));
            _linking = false;
        }

        /// <summary>
        /// Hides Form.Width, so code holding the dialog as a Form reads the form's width instead.
        /// The setter skips linking, then takes the ratio from both fields; the value must lie
        /// within 1..20000, else NumericUpDown throws.
        /// </summary>
        public new int Width
        {
            get { return (int)_width.Value; }
            set { _linking = true; _width.Value = value; _linking = false; _ratio = (double)_width.Value / (double)_height.Value; }
        }

        public new int Height
        {
            get { return (int)_height.Value; }
            set { _linking = true; _height.Value = value; _linking = false; _ratio = (double)_width.Value / (double)_height.Value; }
        }

        public InterpolationMode RedrawMode
        {
            get { return Modes[_mode.SelectedIndex]; }
        }
    }

    /// <summary>
    /// Opacity slider from 0 to 100; the caller previews through OpacityChanged, raised once when
    /// the dialog loads too, so that the layer holds a preview copy even if the slider stays.
    /// </summary>
    public class AdjustOpacity : DialogBase
    {
        public delegate void OpacityChangedHandler(object sender, int opacity);
        public event OpacityChangedHandler OpacityChanged;
        private TrackBar _opacity = new TrackBar();
        private Label _value = new Label();

        public AdjustOpacity()
        {
            TitleKey = "_adjust_opacity";
            _opacity.Minimum = 0;
            _opacity.Maximum = 100;
            _opacity.TickFrequency = 10;
            _opacity.Value = 100;
            // AddRow returns the label, whose text is set here so it shows the slider's start
            // value before any move.
            AddRow("_opacity", _value).Text = "100 %";
            AddRow(null, _opacity);
            // Subscribed after Value is set to 100, so building the dialog raises no event.
            _opacity.ValueChanged += delegate
            {
                _value.Text = _opacity.Value + " %";
                if (OpacityChanged != null) OpacityChanged(this, _opacity.Value);
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (OpacityChanged != null) OpacityChanged(this, _opacity.Value);
        }
    }
}
