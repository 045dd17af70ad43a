/*
 * A Form that lays out labelled fields from top to bottom, translates their texts from a language
 * file, shows an optional preview and applies a result when OK closes it. A subclass adds its
 * fields in its constructor and overrides Apply, and the caller sets LangFile, Element and
 * PresetPath before showing. OnLoad translates, reads the preset, sizes the form and builds the
 * first preview; after that each field change runs PreviewImage on a thumbnail of Element.Image,
 * and a closing OK runs Apply on the full image and saves the preset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Imaging.SDK.Actions;
using Imaging.SDK.Elements;

namespace Imaging.SDK.Dialogs
{
    /// <summary>
    /// Base of the editor's dialogs: rows of labelled fields, an optional preview of Element and
    /// OK / Cancel. Texts come from LangFile by key when the dialog loads; a dialog with a preview
    /// overrides Apply, which OK runs on Element.Image.
    /// </summary>
    public class DialogBase : Form
    {
        protected LangCtrl.LangCtrl Lg;
        protected Button okButton = new Button();
        protected Button cancelButton = new Button();
        protected PictureBox preview = new PictureBox();
        /// <summary>
        /// Field controls by their label key, the set that LoadPreset and SavePreset walk; a
        /// repeated key keeps only the last control.
        /// </summary>
        private Dictionary<string, Control> _fields = new Dictionary<string, Control>();
        private List<Label> _labels = new List<Label>();
        private int _rowY = 12;
        /// <summary>
        /// Downscaled copy of Element.Image made in OnLoad; every preview starts from it.
        /// </summary>
        private Bitmap _thumb;

        public DialogBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Font = new Font("Arial", 8.25F);
            okButton.DialogResult = DialogResult.OK;
            cancelButton.DialogResult = DialogResult.Cancel;
            okButton.Tag = "_ok";
            cancelButton.Tag = "_cancel";
            AcceptButton = okButton;
            CancelButton = cancelButton;
            preview.SizeMode = PictureBoxSizeMode.Zoom;
            preview.BorderStyle = BorderStyle.FixedSingle;
            preview.Visible = false;
            Controls.AddRange(new Control[] { okButton, cancelButton, preview });
        }

        // Sprachdatei
        private string _langfile = @".\language\de\imageeditor.ini";
        public string LangFile
        {
            get { return _langfile; }
            set { _langfile = value; }
        }

        // Bild, auf das der Dialog wirkt
        private ImageElement _element = null;
        public ImageElement Element
        {
            get { return _element; }
            set { _element = value; }
        }

        // Ordner der gespeicherten Vorgaben
        private string _presetpath = "";
        public string PresetPath
        {
            get { return _presetpath; }
            set { _presetpath = value; }
        }

        // Titel aus der Sprachdatei
        private string _titlekey = "";
        protected string TitleKey
        {
            get { return _titlekey; }
            set { _titlekey = value; }
        }

        // Name der Vorgabendatei unter PresetPath, leer ohne Vorgaben
        private string _presetfile = "";
        protected string PresetFile
        {
            get { return _presetfile; }
            set { _presetfile = value; }
        }

        protected T AddRow<T>(string key, T control) where T : Control
        {
            if (key != null)
            {
                Label l = new Label();
                l.Tag = key;
                l.SetBounds(12, _rowY + 3, 130, 18);
                _labels.Add(l);
                Controls.Add(l);
                // Keyed rows put a 130-pixel label at x 12 and the control, 200 pixels wide, at x
                // 148; rows without a key span the full 336 pixels.
                control.SetBounds(148, _rowY, 200, control.Height);
                _fields[key] = control;
            }
            else
            {
                control.SetBounds(12, _rowY, 336, control.Height);
            }
            Controls.Add(control);
            // Each row takes at least 28 pixels, more for taller controls.
            _rowY += Math.Max(28, control.Height + 6);
            return control;
        }

        protected NumericUpDown AddNumber(string key, decimal min, decimal max, decimal value, int decimals)
        {
            NumericUpDown n = new NumericUpDown();
            n.Minimum = min;
            n.Maximum = max;
            n.DecimalPlaces = decimals;
            n.Increment = decimals > 0 ? 0.1m : 1;
            // Set after the range, so value must lie between min and max or NumericUpDown throws;
            // any decimals above 0 step by 0.1.
            n.Value = value;
            // Hooked up after the start value, so building the dialog triggers no preview.
            n.ValueChanged += delegate { OnFieldChanged(); };
            return AddRow(key, n);
        }

        protected CheckBox AddCheck(string key, bool value)
        {
            CheckBox c = new CheckBox();
            c.Checked = value;
            c.CheckedChanged += delegate { OnFieldChanged(); };
            return AddRow(key, c);
        }

        protected ComboBox AddChoice(string key, params string[] itemKeys)
        {
            ComboBox c = new ComboBox();
            c.DropDownStyle = ComboBoxStyle.DropDownList;
            // The item keys stay in Tag so OnLoad can replace the items with their translated
            // texts.
            c.Tag = itemKeys;
            c.Items.AddRange(itemKeys);
            c.SelectedIndex = 0;
            c.SelectedIndexChanged += delegate { OnFieldChanged(); };
            return AddRow(key, c);
        }

        protected ImageColorPicker.ColorPicker AddColor(string key, Color value)
        {
            ImageColorPicker.ColorPicker c = new ImageColorPicker.ColorPicker();
            c.Color = value;
            c.ColorChanged += delegate { OnFieldChanged(); };
            return AddRow(key, c);
        }

        protected override void OnLoad(EventArgs e)
        {
            Lg = new LangCtrl.LangCtrl(_langfile);
            Text = Lg.GetMessages(_titlekey);
            foreach (Label l in _labels) l.Text = Lg.GetMessages((string)l.Tag);
            foreach (Control c in Controls)
            {
                // Only buttons whose Tag is a string, here OK and Cancel, are translated; check
                // boxes and radio buttons added through AddCheck and AddRow carry no Tag.
                if (c is ButtonBase && c.Tag is string) c.Text = Lg.GetMessages((string)c.Tag);
                ComboBox cb = c as ComboBox;
                if (cb != null && cb.Tag is string[])
                {
                    // The selection is saved and put back because replacing item texts may reset
                    // it.
                    int sel = cb.SelectedIndex;
                    string[] keys = (string[])cb.Tag;
                    for (int i = 0; i < keys.Length; i++) cb.Items[i] = Lg.GetMessages(keys[i]);
                    cb.SelectedIndex = sel;
                }
            }
            // Preset values and the translation above may raise field changes, but the preview is
            // still hidden, so UpdatePreview returns early until the last line of this method.
            LoadPreset();
            int fieldsHeight = _rowY + 8;
            int width = 360;
            // With a preview the form is 670 pixels wide, fields on the left 360 and a 300 x 300
            // preview at x 360, and at least 322 pixels high above the buttons.
            if (_element != null || ShowsPreview)
            {
                preview.SetBounds(width, 12, 300, 300);
                preview.Visible = true;
                width += 310;
                fieldsHeight = Math.Max(fieldsHeight, 322);
                // With ShowsPreview but no Element the thumb is null, and a PreviewImage override
                // must not rely on it.
                _thumb = Thumbnail(_element != null ? _element.Image : null);
            }
            cancelButton.SetBounds(width - 90, fieldsHeight, 80, 26);
            okButton.SetBounds(width - 176, fieldsHeight, 80, 26);
            ClientSize = new Size(width, fieldsHeight + 36);
            base.OnLoad(e);
            UpdatePreview();
        }

        // Ein Feld hat sich geändert
        protected virtual void OnFieldChanged()
        {
            UpdatePreview();
        }

        protected virtual bool ShowsPreview
        {
            get { return false; }
        }

        protected void UpdatePreview()
        {
            if (!preview.Visible) return;
            Image old = preview.Image;
            preview.Image = PreviewImage(_thumb);
            // Old preview images are disposed unless they are the shared thumbnail, which the base
            // Apply hands back as is.
            if (old != null && old != _thumb) old.Dispose();
        }

        // Vorschau: das Ergebnis auf der verkleinerten Kopie
        protected virtual Bitmap PreviewImage(Bitmap thumb)
        {
            return thumb == null ? null : Apply(thumb);
        }

        // Wirkung des Dialogs auf ein Bild
        protected virtual Bitmap Apply(Bitmap img)
        {
            return img;
        }

        protected static Bitmap Thumbnail(Bitmap img)
        {
            if (img == null) return null;
            // Shrinks so the longer side is at most 300 pixels and never enlarges: 1200 x 800
            // gives f = 0.25 and 300 x 200; each side stays at least 1.
            double f = Math.Min(1.0, 300.0 / Math.Max(img.Width, img.Height));
            Resize r = new Resize();
            r.Width = Math.Max(1, (int)(img.Width * f));
            r.Height = Math.Max(1, (int)(img.Height * f));
            return r.DoAction(img);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Base first so Closing handlers can cancel; the image changes only on an uncancelled
            // OK.
            base.OnFormClosing(e);
            if (e.Cancel || DialogResult != DialogResult.OK) return;
            // Apply runs here on the full-size image, not the thumbnail, and its result replaces
            // Element.Image.
            if (_element != null) _element.Image = Apply(_element.Image);
            SavePreset();
        }

        private string PresetFileName
        {
            // Null unless both the file name and the folder are set, which turns presets off.
            get { return (_presetfile == "" || _presetpath == "") ? null : Path.Combine(_presetpath, _presetfile); }
        }

        // Letzte Werte lesen
        private void LoadPreset()
        {
            string file = PresetFileName;
            if (file == null || !File.Exists(file)) return;
            Hashtable ht = ImageUtilities.Utils.ReadFile(file);
            foreach (KeyValuePair<string, Control> f in _fields)
            {
                if (!ht.ContainsKey(f.Key)) continue;
                object v = ht[f.Key];
                if (f.Value is NumericUpDown)
                {
                    NumericUpDown n = (NumericUpDown)f.Value;
                    // Stored numbers are clamped to the field's current range; colors come back
                    // from ARGB ints and check boxes from booleans, while combo boxes are neither
                    // read nor saved.
                    n.Value = Math.Max(n.Minimum, Math.Min(n.Maximum, Convert.ToDecimal(v)));
                }
                else if (f.Value is ImageColorPicker.ColorPicker) ((ImageColorPicker.ColorPicker)f.Value).Color = Color.FromArgb((int)v);
                else if (f.Value is CheckBox) ((CheckBox)f.Value).Checked = (bool)v;
            }
        }

        // Werte für das nächste Mal speichern
        private void SavePreset()
        {
            string file = PresetFileName;
            if (file == null) return;
            Hashtable ht = new Hashtable();
            foreach (KeyValuePair<string, Control> f in _fields)
            {
                // Numbers are stored as double and read back through Convert.ToDecimal.
                if (f.Value is NumericUpDown) ht[f.Key] = (double)((NumericUpDown)f.Value).Value;
                else if (f.Value is ImageColorPicker.ColorPicker) ht[f.Key] = ((ImageColorPicker.ColorPicker)f.Value).Color.ToArgb();
                else if (f.Value is CheckBox) ht[f.Key] = ((CheckBox)f.Value).Checked;
            }
            Utils.SavePhpSerialized(ht, file);
        }
    }
}
