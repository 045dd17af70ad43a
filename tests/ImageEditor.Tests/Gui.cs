using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ImageEditor.Tests
{
    /// <summary>
    /// Drives the real editor: one UI thread runs every test body; menu items are reached by
    /// reflection and clicked; modal dialogs are answered from a timer.
    /// </summary>
    public static class Gui
    {
        private static BlockingCollection<Action> _work = new BlockingCollection<Action>();
        private static System.Collections.Generic.List<System.Windows.Forms.Timer> _timers = new System.Collections.Generic.List<System.Windows.Forms.Timer>();

        static Gui()
        {
            Thread t = new Thread(() => { foreach (Action a in _work.GetConsumingEnumerable()) a(); });
            t.IsBackground = true;
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        // Runs a test body on the UI thread and passes its failure on.
        public static void Run(Action body)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                _work.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { error = e; }
                    finally { CloseAll(); done.Set(); }
                });
                if (!done.Wait(TimeSpan.FromSeconds(60))) throw new TimeoutException("UI test hung");
            }
            if (error != null) throw new Exception("UI test failed", error);
        }

        // A fresh working folder with the language file; paths as the editor writes them.
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ietest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir + Path.DirectorySeparatorChar;
        }

        public static ImageEditor Start(string folder, string imageFile = "", Action<ImageEditor> setup = null)
        {
            ImageEditor ed = new ImageEditor();
            if (setup != null) setup(ed);
            ed.LangFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "language", "de", "imageeditor.ini");
            ed.PresetPath = folder + "presets" + Path.DirectorySeparatorChar;
            ed.HistoryPath = folder + "history" + Path.DirectorySeparatorChar;
            ed.ImageFile = imageFile;
            ed.Show();
            Pump();
            return ed;
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Get<T>(object o, string name)
        {
            Type t = o.GetType();
            while (t != null)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(o);
                t = t.BaseType;
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static void Click(Form f, string item)
        {
            ToolStripItem i = Get<ToolStripItem>(f, item);
            // A split button's own part raises ButtonClick.
            if (i is ToolStripSplitButton) ((ToolStripSplitButton)i).PerformButtonClick();
            else i.PerformClick();
            Pump();
        }

        // The next dialog of type T that opens is handed to answer, which sets it and closes it.
        public static void OnDialog<T>(Action<T> answer, Func<T, bool> match = null) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            _timers.Add(timer);
            timer.Interval = 50;
            timer.Tick += delegate
            {
                T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(d => d.Visible && (match == null || match(d)));
                if (dlg == null) return;
                timer.Stop();
                timer.Dispose();
                answer(dlg);
            };
            timer.Start();
        }

        // Answers the next open-file dialog with a file.
        public static void OnFileDialog(string file)
        {
            OnDialog<Form>(d =>
            {
                All(d).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                All(d).OfType<Button>().First(b => b.Text == "Open").PerformClick();
            }, d => d.GetType().Name == "DialogForm");
        }

        // Opens an image through File > open; gives its document.
        public static ImageViewer.Viewer Open(Form ed, string dir, Bitmap b, string name)
        {
            OnFileDialog(SaveImage(dir, b, name));
            Click(ed, "openToolStripMenuItem");
            return (ImageViewer.Viewer)ed.ActiveMdiChild;
        }

        // Sets a numeric field of a dialog.
        public static void Set(Form dlg, string field, decimal value)
        {
            Get<NumericUpDown>(dlg, field).Value = value;
        }

        // Clicks a tool button and gives the document's image box for the mouse.
        public static Control Choose(Form ed, ImageViewer.Viewer v, string tool)
        {
            Click(ed, tool);
            return v.imageBox;
        }

        // Presses the mouse at one canvas point, moves to another and releases.
        public static void Drag(Control c, Point from, Point to)
        {
            Mouse(c, "OnMouseDown", from);
            Mouse(c, "OnMouseMove", to);
            Mouse(c, "OnMouseUp", to);
            Pump();
        }

        private static void Mouse(Control c, string method, Point p)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
        }

        // Clicks the button of a dialog that gives the DialogResult.
        public static void Press(Form dlg, DialogResult result)
        {
            Button b = All(dlg).OfType<Button>().First(x => x.DialogResult == result);
            b.PerformClick();
        }

        public static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control g in All(child)) yield return g;
            }
        }

        public static string SaveImage(string folder, Bitmap b, string name)
        {
            string file = folder + name;
            b.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            return file;
        }

        public static Bitmap Solid(int w, int h, Color c)
        {
            Bitmap b = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
            return b;
        }

        private static void CloseAll()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                ImageEditor ed = f as ImageEditor;
                if (ed != null)
                {
                    // Changed documents would ask; the answer is No.
                    OnDialog<MyDialogs.TriState>(d => Press(d, DialogResult.No));
                }
            }
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f is ImageEditor) f.Close();
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            Pump();
            // Answers that no dialog asked for must not reach the next test.
            foreach (System.Windows.Forms.Timer t in _timers) t.Dispose();
            _timers.Clear();
            Clipboard.Clear();
        }
    }
}
