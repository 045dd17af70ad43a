using System.Drawing;
using System.Resources;

namespace ImageEditor.Properties
{
    /// <summary>
    /// The toolbar and menu images of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _resourcemanager;
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (_resourcemanager == null) _resourcemanager = new ResourceManager("ImageEditor.Properties.Resources", typeof(Resources).Assembly);
                return _resourcemanager;
            }
        }

        internal static Bitmap InsertPictureHS
        {
            get { return (Bitmap)ResourceManager.GetObject("InsertPictureHS"); }
        }

        internal static Bitmap saveHS
        {
            get { return (Bitmap)ResourceManager.GetObject("saveHS"); }
        }

        internal static Bitmap Edit_UndoHS
        {
            get { return (Bitmap)ResourceManager.GetObject("Edit_UndoHS"); }
        }

        internal static Bitmap Edit_RedoHS
        {
            get { return (Bitmap)ResourceManager.GetObject("Edit_RedoHS"); }
        }

        internal static Bitmap Question
        {
            get { return (Bitmap)ResourceManager.GetObject("Question"); }
        }

        internal static Bitmap PointerHS
        {
            get { return (Bitmap)ResourceManager.GetObject("PointerHS"); }
        }

        internal static Bitmap selector1
        {
            get { return (Bitmap)ResourceManager.GetObject("selector1"); }
        }

        internal static Bitmap HandMove_Kopie
        {
            get { return (Bitmap)ResourceManager.GetObject("HandMove_Kopie"); }
        }

        internal static Bitmap centerAll2
        {
            get { return (Bitmap)ResourceManager.GetObject("centerAll2"); }
        }

        internal static Bitmap centerHorizontal
        {
            get { return (Bitmap)ResourceManager.GetObject("centerHorizontal"); }
        }

        internal static Bitmap centerVertical
        {
            get { return (Bitmap)ResourceManager.GetObject("centerVertical"); }
        }

        internal static Bitmap alignTop
        {
            get { return (Bitmap)ResourceManager.GetObject("alignTop"); }
        }

        internal static Bitmap alignRight
        {
            get { return (Bitmap)ResourceManager.GetObject("alignRight"); }
        }

        internal static Bitmap alignBottom
        {
            get { return (Bitmap)ResourceManager.GetObject("alignBottom"); }
        }

        internal static Bitmap alignLeft
        {
            get { return (Bitmap)ResourceManager.GetObject("alignLeft"); }
        }

        internal static Bitmap ResizeHS
        {
            get { return (Bitmap)ResourceManager.GetObject("ResizeHS"); }
        }

        internal static Bitmap Datbase
        {
            get { return (Bitmap)ResourceManager.GetObject("Datbase"); }
        }

        internal static Bitmap ZoomHS
        {
            get { return (Bitmap)ResourceManager.GetObject("ZoomHS"); }
        }

        internal static Bitmap CopyHS
        {
            get { return (Bitmap)ResourceManager.GetObject("CopyHS"); }
        }

        internal static Bitmap PasteHS
        {
            get { return (Bitmap)ResourceManager.GetObject("PasteHS"); }
        }

        internal static Bitmap PropertiesHS
        {
            get { return (Bitmap)ResourceManager.GetObject("PropertiesHS"); }
        }

        internal static Bitmap Document2
        {
            get { return (Bitmap)ResourceManager.GetObject("Document2"); }
        }

        internal static Bitmap CascadeWindowsHS
        {
            get { return (Bitmap)ResourceManager.GetObject("CascadeWindowsHS"); }
        }

        internal static Bitmap tile_hori
        {
            get { return (Bitmap)ResourceManager.GetObject("tile_hori"); }
        }

        internal static Bitmap ArrangeWindowsHS
        {
            get { return (Bitmap)ResourceManager.GetObject("ArrangeWindowsHS"); }
        }
    }
}
