/*
 * A dialog for the program settings, laid out through AddCheck, AddChoice, AddNumber and AddRow.
 * Setting MySettings copies a SettingsData object into the controls. When the form closes with OK,
 * the control values are copied back into that same object, the PresetPath folder is created if
 * needed, and the object is saved there as prgData.dat. On cancel the object keeps its values,
 * because the controls only write back when the form closes with OK.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Imaging.SDK.Dialogs;

namespace ImageEditor.StandardDialogs
{
    /// <summary>
    /// Program settings: the size check, its mode and limits, and the folder of custom images.
    /// OK saves them to PresetPath\prgData.dat.
    /// </summary>
    public class Settings : DialogBase
    {
        /// <summary>
        /// Combo box indexes 0 and 1 map to these stored strings, in the same order as the items
        /// added to the mode choice.
        /// </summary>
        private static readonly string[] Modes = { "ask", "auto" };
        private CheckBox _sizecheck;
        private ComboBox _mode;
        private NumericUpDown _width, _height;
        private TextBox _path = new TextBox();
        private Button _browse = new Button();

        public Settings()
        {
            TitleKey = "_program_settings";
            _sizecheck = AddCheck("_size_check", true);
            _mode = AddChoice("_size_check_mode", "_ask", "_auto");
            _width = AddNumber("_width", 1, 20000, 1920, 0);
            _height = AddNumber("_height", 1, 20000, 1920, 0);
            AddRow("_custom_image_path", _path);
            _browse.Tag = "_browse";
            AddRow(null, _browse);
            _browse.Click += delegate
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    dlg.SelectedPath = _path.Text;
                    if (dlg.ShowDialog(this) == DialogResult.OK) _path.Text = dlg.SelectedPath;
                }
            };
        }

        private SettingsData _mysettings = new SettingsData();
        public SettingsData MySettings
        {
            get { return _mysettings; }
            set
            {
                _mysettings = value;
                _sizecheck.Checked = value.SizeCheck;
                // Any stored mode other than "ask" selects the second entry, "auto".
                _mode.SelectedIndex = value.SizeCheckMode == "ask" ? 0 : 1;
                // Values are clamped into 1..20000, because NumericUpDown throws on values outside
                // its range; for example, a stored width of 0 shows as 1.
                _width.Value = Math.Max(_width.Minimum, Math.Min(_width.Maximum, value.Width));
                _height.Value = Math.Max(_height.Minimum, Math.Min(_height.Maximum, value.Height));
                _path.Text = value.CustomImagePath;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Nothing is saved when a handler cancelled the close or the dialog did not end with
            // OK.
            if (e.Cancel || DialogResult != DialogResult.OK) return;
            _mysettings.SizeCheck = _sizecheck.Checked;
            _mysettings.SizeCheckMode = Modes[_mode.SelectedIndex];
            _mysettings.Width = (int)_width.Value;
            _mysettings.Height = (int)_height.Value;
            _mysettings.CustomImagePath = _path.Text;
            Directory.CreateDirectory(PresetPath);
            _mysettings.SettingsSave(PresetPath + "\\prgData.dat");
        }
    }
}
