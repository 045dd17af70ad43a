// Stands in for the host application that embeds the editor; it is an example, not part of it.
// HostExample.exe [image] [--eyecatcher result.png]
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace HostExample
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            ImageEditor.ImageEditor editor = new ImageEditor.ImageEditor();
            // The first argument counts as an image file only when it is not an option, so
            // "--eyecatcher" alone opens an empty editor.
            if (args.Length > 0 && !args[0].StartsWith("--")) editor.ImageFile = args[0];
            editor.CanImport = true;
            editor.ImportHandler += (sender, e) => Console.WriteLine("Import: " + e.Name + " -> " + e.FileName);
            // eye is the option's index, or -1 when it is absent.
            int eye = Array.IndexOf(args, "--eyecatcher");
            if (eye >= 0) editor.ImageEditorMode = ImageEditor.ImageEditorModes.EyeCatcher;
            DialogResult result = editor.ShowDialog();
            // The image is written only when the dialog ended with OK and the editor holds an
            // image.
            if (eye >= 0 && result == DialogResult.OK && editor.Img != null)
            {
                // The argument after the option names the output file; without one the result goes
                // to eyecatcher.png in the working directory.
                string file = eye + 1 < args.Length ? args[eye + 1] : "eyecatcher.png";
                using (FileStream fs = File.Create(file)) editor.Img.Save(fs, ImageFormat.Png);
                Console.WriteLine("EyeCatcher: " + editor.Img.Width + " x " + editor.Img.Height + " -> " + file);
            }
        }
    }
}
