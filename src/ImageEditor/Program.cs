using System;
using System.Windows.Forms;

namespace ImageEditor
{
    static class Program
    {
        // Start: ein erstes Argument wird als Bild geöffnet
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            ImageEditor editor = new ImageEditor();
            if (args.Length > 0) editor.ImageFile = args[0];
            Application.Run(editor);
        }
    }
}
