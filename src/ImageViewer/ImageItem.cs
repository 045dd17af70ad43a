using System;
using System.Drawing;

namespace ImageViewer
{
    // Werkzeuge des Dokumentfensters
    public enum EditModes
    {
        EditGraphics,
        Move,
        Resize,
        RectangleSelection
    }

    /// <summary>
    /// One layer: its image and position. The editor keeps the Source and Work positions equal;
    /// in a history entry WorkImage is the image before a change and SourceImage the one after.
    /// </summary>
    public class ImageItem
    {
        private int _layerindex;
        public int LayerIndex
        {
            get { return _layerindex; }
            set { _layerindex = value; }
        }

        private string _name = "";
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private bool _locked = false;
        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        private bool _visible = true;
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        private Image _sourceimage;
        public Image SourceImage
        {
            get { return _sourceimage; }
            set { _sourceimage = value; }
        }

        private Image _workimage;
        public Image WorkImage
        {
            get { return _workimage; }
            set { _workimage = value; }
        }

        private int _source_x;
        public int Source_X
        {
            get { return _source_x; }
            set { _source_x = value; }
        }

        private int _source_y;
        public int Source_Y
        {
            get { return _source_y; }
            set { _source_y = value; }
        }

        private int _work_x;
        public int Work_X
        {
            get { return _work_x; }
            set { _work_x = value; }
        }

        private int _work_y;
        public int Work_Y
        {
            get { return _work_y; }
            set { _work_y = value; }
        }

        // Kopie ohne Bilder
        internal ImageItem CopyWithout()
        {
            ImageItem copy = (ImageItem)MemberwiseClone();
            copy._sourceimage = null;
            copy._workimage = null;
            return copy;
        }
    }

    // Aktives Dokumentfenster
    public class IndexChangeArgs : EventArgs
    {
        private int _activewindow;
        public int ActiveWindow
        {
            get { return _activewindow; }
            set { _activewindow = value; }
        }
    }

    // Verlaufseintrag: Ebene verschoben
    public class ImageMoved
    {
        private int _layerindex;
        public int LayerIndex
        {
            get { return _layerindex; }
            set { _layerindex = value; }
        }

        private int _oldpos_x;
        public int oldPos_X
        {
            get { return _oldpos_x; }
            set { _oldpos_x = value; }
        }

        private int _oldpos_y;
        public int oldPos_Y
        {
            get { return _oldpos_y; }
            set { _oldpos_y = value; }
        }

        private int _pos_x;
        public int Pos_X
        {
            get { return _pos_x; }
            set { _pos_x = value; }
        }

        private int _pos_y;
        public int Pos_Y
        {
            get { return _pos_y; }
            set { _pos_y = value; }
        }
    }

    // Verlaufseintrag: Leinwand je Seite geändert
    public class CanvasChanged
    {
        private int _left;
        public int Left
        {
            get { return _left; }
            set { _left = value; }
        }

        private int _right;
        public int Right
        {
            get { return _right; }
            set { _right = value; }
        }

        private int _top;
        public int Top
        {
            get { return _top; }
            set { _top = value; }
        }

        private int _bottom;
        public int Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }
    }

    /// <summary>
    /// History entry of a canvas set to a new size: both sizes and the positions of up to four
    /// layers before (cPos) and after (nPos). Fields, since the editor sets their X and Y.
    /// </summary>
    public class CanvasAdjusted
    {
        public Size oCanvas;
        public Size nCanvas;
        public Point cPos_1, cPos_2, cPos_3, cPos_4;
        public Point nPos_1, nPos_2, nPos_3, nPos_4;
    }
}
