using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Imaging.SDK.Dialogs
{
    // Neues Dokument: Name, Leinwandgröße und ob das Bild der Zwischenablage eingefügt wird
    public class NewWindow : DialogBase
    {
        private TextBox _name = new TextBox();
        private NumericUpDown _width, _height;
        private CheckBox _autoinsert;

        public NewWindow()
        {
            TitleKey = "_new_window";
            AddRow("_name", _name);
            _width = AddNumber("_width", 1, 20000, 800, 0);
            _height = AddNumber("_height", 1, 20000, 600, 0);
            _autoinsert = AddCheck("_auto_insert", false);
            // Only an image on the clipboard can be inserted.
            _autoinsert.Enabled = Clipboard.ContainsImage();
        }

        public string WinName
        {
            get { return _name.Text; }
            set { _name.Text = value; }
        }

        public Size CanvasSize
        {
            get { return new Size((int)_width.Value, (int)_height.Value); }
            set { _width.Value = value.Width; _height.Value = value.Height; }
        }

        public bool AutoInsert
        {
            get { return _autoinsert.Checked && _autoinsert.Enabled; }
        }
    }

    // Daten eines Imports für das aufrufende Programm
    public class ImportArgv : EventArgs
    {
        private string _filename = "";
        public string FileName
        {
            get { return _filename; }
            set { _filename = value; }
        }

        private string _name = "";
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }

    /// <summary>
    /// Saves Element to a file as PNG, JPEG, GIF or BMP by its extension; in FromImportable mode
    /// it also offers the import, which writes a PNG under HistoryPath and raises ImportHandler.
    /// The last folder and format are kept under PresetPath.
    /// </summary>
    public class SaveImage : DialogBase
    {
        public enum SaveAsMode
        {
            ToFile,
            FromImportable
        }

        public delegate void ImportRequestHandler(object sender, ImportArgv e);
        public event ImportRequestHandler ImportHandler;
        private static readonly string[] Extensions = { ".png", ".jpg", ".gif", ".bmp" };
        private static readonly ImageFormat[] Formats = { ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Gif, ImageFormat.Bmp };
        private TextBox _file = new TextBox();
        private Button _browse = new Button();
        private ComboBox _format;
        private Button _import = new Button();

        public SaveImage()
        {
            TitleKey = "_save";
            AddRow("_file", _file);
            _browse.Tag = "_browse";
            AddRow(null, _browse);
            _format = AddChoice("_format", "PNG", "JPEG", "GIF", "BMP");
            _import.Tag = "_import";
            AddRow(null, _import);
            _browse.Click += delegate { Browse(); };
            _import.Click += delegate { Import(); };
        }

        private Bitmap _image;
        public new Bitmap Element
        {
            get { return _image; }
            set { _image = value; }
        }

        private string _historypath = "";
        public string HistoryPath
        {
            get { return _historypath; }
            set { _historypath = value; }
        }

        private string _importname = "";
        public string ImportName
        {
            get { return _importname; }
            set { _importname = value; }
        }

        private SaveAsMode _savemode = SaveAsMode.ToFile;
        public SaveAsMode SaveMode
        {
            get { return _savemode; }
            set { _savemode = value; }
        }

        protected override bool ShowsPreview
        {
            get { return true; }
        }

        protected override Bitmap PreviewImage(Bitmap thumb)
        {
            return Thumbnail(_image);
        }

        private string StateFile
        {
            get { return PresetPath == "" ? null : Path.Combine(PresetPath, "saveImage.dat"); }
        }

        protected override void OnLoad(EventArgs e)
        {
            _import.Visible = _savemode == SaveAsMode.FromImportable;
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (!Directory.Exists(folder)) folder = Directory.GetCurrentDirectory();
            if (StateFile != null && File.Exists(StateFile))
            {
                Hashtable ht = ImageUtilities.Utils.ReadFile(StateFile);
                if (ht["Folder"] is string && Directory.Exists((string)ht["Folder"])) folder = (string)ht["Folder"];
                if (ht["Format"] is int) _format.SelectedIndex = (int)ht["Format"];
            }
            string name = _importname == "" ? "image" : Path.GetFileNameWithoutExtension(_importname);
            _file.Text = Path.Combine(folder, name + Extensions[_format.SelectedIndex]);
            base.OnLoad(e);
        }

        private void Browse()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "PNG|*.png|JPEG|*.jpg;*.jpeg|GIF|*.gif|BMP|*.bmp";
                dlg.FilterIndex = _format.SelectedIndex + 1;
                dlg.InitialDirectory = Path.GetDirectoryName(_file.Text);
                dlg.FileName = Path.GetFileName(_file.Text);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    _file.Text = dlg.FileName;
                    _format.SelectedIndex = dlg.FilterIndex - 1;
                }
            }
        }

        // OK schreibt die Datei im Format ihrer Endung
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && !_imported)
            {
                string file = _file.Text.Trim();
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext == ".jpeg") ext = ".jpg";
                int idx = Array.IndexOf(Extensions, ext);
                if (idx < 0)
                {
                    idx = _format.SelectedIndex;
                    file += Extensions[idx];
                }
                try
                {
                    using (FileStream fs = File.Create(file)) _image.Save(fs, Formats[idx]);
                    if (StateFile != null)
                    {
                        Hashtable ht = new Hashtable();
                        ht["Folder"] = Path.GetDirectoryName(Path.GetFullPath(file));
                        ht["Format"] = idx;
                        Utils.SavePhpSerialized(ht, StateFile);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
            }
            base.OnFormClosing(e);
        }

        private bool _imported = false;

        // Import: PNG unter HistoryPath, dann ImportHandler
        private void Import()
        {
            Directory.CreateDirectory(_historypath);
            string name = _importname == "" ? "import" : Path.GetFileNameWithoutExtension(_importname);
            string file = Path.GetFullPath(Path.Combine(_historypath, name + ".png"));
            using (FileStream fs = File.Create(file)) _image.Save(fs, ImageFormat.Png);
            ImportArgv args = new ImportArgv();
            args.FileName = file;
            args.Name = _importname;
            if (ImportHandler != null) ImportHandler(this, args);
            _imported = true;
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Small borderless window shown while a long filter runs; Trigger moves its progress bar.
    /// </summary>
    public class Wait : Form
    {
        public Label label1 = new Label();
        private ProgressBar _progress = new ProgressBar();

        public Wait()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.White;
            ClientSize = new Size(240, 60);
            label1.SetBounds(10, 8, 220, 18);
            _progress.SetBounds(10, 32, 220, 16);
            _progress.Maximum = 50;
            Controls.Add(label1);
            Controls.Add(_progress);
        }

        public void Trigger()
        {
            _progress.Value = (_progress.Value + 1) % (_progress.Maximum + 1);
            Refresh();
            Application.DoEvents();
        }
    }
}
