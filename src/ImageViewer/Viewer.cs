/*
 * A document window that draws its layers on a canvas at a zoom. The mouse can select, move or
 * resize a layer, or draw a selection rectangle. Layers are painted in list order, so the last one
 * is on top. Positions are in canvas pixels and are converted through the zoom and the scroll
 * offset. Changes invalidate the ImageBox and notify WindowInterface. Adding, moving and resizing
 * a layer are recorded in the shared history under MyIndex, and UndoReDo calls the internal
 * methods to replay them, so MyIndex must be set for the window to be found.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Imaging.SDK.Actions;
using Ixvolio.Windows;

namespace ImageViewer
{
    /// <summary>
    /// The MDI child window of one document: a canvas with its layers, drawn at a zoom, and the
    /// mouse tools pointer, move, resize and rectangle selection.
    /// </summary>
    public class Viewer : Form
    {
        public delegate void IndexChangedHandler(object sender, IndexChangeArgs e);
        /// <summary>
        /// Raised with MyIndex when this window is activated or becomes the active MDI child.
        /// </summary>
        public event IndexChangedHandler IndexChanged;

        /// <summary>
        /// Fills the client area and shows the canvas; it scrolls when the canvas is larger.
        /// </summary>
        public ImageBox imageBox = new ImageBox();

        private List<ImageItem> _layers = new List<ImageItem>();
        /// <summary>
        /// Index of the selected layer, or -1 when none is selected.
        /// </summary>
        private int _selected = -1;
        /// <summary>
        /// Starts at 1 by 1 until MyClient or SetCanvas sets a real size.
        /// </summary>
        private Size _canvas = new Size(1, 1);
        private int _zoom = 100;
        private Timer _antsTimer = new Timer();
        /// <summary>
        /// Dash offset of the selection frame; it cycles through 0..7 on each tick while
        /// MarchingAnts is on and a selection exists.
        /// </summary>
        private float _antsOffset = 0;
        // Laufende Mausaktion
        private bool _dragging = false;
        private Point _dragStart;
        private Point _layerStart;
        /// <summary>
        /// The size shown for the selected layer during a resize drag; the image itself is scaled
        /// only when the mouse button is released.
        /// </summary>
        private Size _resizeSize = Size.Empty;

        public Viewer()
        {
            imageBox.Dock = DockStyle.Fill;
            imageBox.AutoScroll = true;
            imageBox.BackColor = SystemColors.AppWorkspace;
            imageBox.Paint += imageBox_Paint;
            imageBox.MouseDown += imageBox_MouseDown;
            imageBox.MouseMove += imageBox_MouseMove;
            imageBox.MouseUp += imageBox_MouseUp;
            Controls.Add(imageBox);
            ShowIcon = false;
            _antsTimer.Interval = 120;
            _antsTimer.Tick += delegate
            {
                if (!_marchingants || _selectbox.IsEmpty) return;
                _antsOffset = (_antsOffset + 1) % 8;
                imageBox.Invalidate();
            };
            _antsTimer.Start();
        }

        #region Properties
        private int _myindex = 0;
        public int MyIndex
        {
            get { return _myindex; }
            set
            {
                _myindex = value;
                // Also registers this window for the slot in WindowInterface, replacing any viewer
                // registered there before.
                WindowInterface.RegisterViewer(value, this);
            }
        }

        // Leinwandgröße beim Anlegen
        private Size _myclient;
        public Size MyClient
        {
            get { return _myclient; }
            set
            {
                _myclient = value;
                SetCanvas(value);
            }
        }

        // Titel und Dokumentname
        private string _mytitle = "";
        public string MyTitle
        {
            get { return _mytitle; }
            set
            {
                _mytitle = value;
                Text = value;
            }
        }

        private bool _marchingants = false;
        public bool MarchingAnts
        {
            get { return _marchingants; }
            set { _marchingants = value; }
        }

        private EditModes _editmode = EditModes.EditGraphics;
        public EditModes EditMode
        {
            get { return _editmode; }
            set
            {
                _editmode = value;
                imageBox.Cursor = value == EditModes.Move ? Cursors.SizeAll
                    : value == EditModes.RectangleSelection ? Cursors.Cross : Cursors.Default;
                imageBox.Invalidate();
            }
        }

        // Auswahlrechteck in Leinwandkoordinaten
        private Rectangle _selectbox = Rectangle.Empty;
        public Rectangle SelectBox
        {
            get { return _selectbox; }
            set
            {
                _selectbox = value;
                Changed();
            }
        }

        public bool CanCopy
        {
            get { return _selectbox.Width > 0 && _selectbox.Height > 0; }
        }
        #endregion

        #region Layers
        public void AddLayer(Bitmap image, string name)
        {
            ImageItem item = new ImageItem();
            item.Name = name;
            item.SourceImage = image;
            item.WorkImage = image;
            // New layers go on top, at the end of the list.
            item.LayerIndex = _layers.Count;
            InsertLayer(item);
            // Recorded as LayerAdded, so undo removes the layer and redo inserts it again from its
            // saved image.
            Record(name, "LayerAdded", item);
        }

        // Ebene an ihrer Stelle einfügen und auswählen
        internal void InsertLayer(ImageItem item)
        {
            // An index past the end puts the layer on top. Reindex then renumbers the layers, so
            // the selection taken from item.LayerIndex is the layer's actual list position.
            _layers.Insert(Math.Min(item.LayerIndex, _layers.Count), item);
            Reindex();
            _selected = item.LayerIndex;
            LayerDraw();
        }

        internal void RemoveLayer(int index)
        {
            _layers.RemoveAt(index);
            Reindex();
            // If the selection now points past the end, it moves to the last layer, or to -1 when
            // no layers remain.
            if (_selected >= _layers.Count) _selected = _layers.Count - 1;
            LayerDraw();
        }

        private void Reindex()
        {
            // LayerIndex must equal the list position, because history entries refer to layers by
            // it.
            for (int i = 0; i < _layers.Count; i++) _layers[i].LayerIndex = i;
        }

        internal void SelectLayer(int index)
        {
            _selected = index;
            LayerDraw();
        }

        internal void SetLayerImage(int index, Image image)
        {
            _layers[index].SourceImage = image;
            _layers[index].WorkImage = image;
            LayerDraw();
        }

        internal void MoveLayer(int index, int x, int y)
        {
            ImageItem item = _layers[index];
            item.Source_X = x;
            item.Work_X = x;
            item.Source_Y = y;
            item.Work_Y = y;
            LayerDraw();
        }

        public List<ImageItem> GetAllLayers()
        {
            // Returns the list itself, so the caller's changes act directly on this window.
            return _layers;
        }

        public int GetLayerCount()
        {
            return _layers.Count;
        }

        public ImageItem GetSelectedLayer()
        {
            return _selected < 0 ? null : _layers[_selected];
        }

        public int GetSelectedLayerIndex()
        {
            return _selected;
        }

        public Image GetSelectedImage()
        {
            return _selected < 0 ? null : _layers[_selected].SourceImage;
        }

        public void SetSelectedImage(Bitmap image, bool redraw)
        {
            // Requires a selected layer; with _selected at -1 the list index throws.
            _layers[_selected].SourceImage = image;
            _layers[_selected].WorkImage = image;
            if (redraw) LayerDraw();
        }

        public void SetLayer(int index, ImageItem item)
        {
            item.LayerIndex = index;
            // Replaces the layer without redrawing and without recording history.
            _layers[index] = item;
        }

        public void LayerDraw()
        {
            imageBox.Invalidate();
            Changed();
        }

        public void ViewerRedraw()
        {
            // The scroll size is the canvas scaled by the zoom, in whole pixels; for example, 1000
            // x 600 at 150 % gives 1500 x 900.
            imageBox.AutoScrollMinSize = new Size(_canvas.Width * _zoom / 100, _canvas.Height * _zoom / 100);
            LayerDraw();
        }
        #endregion

        #region Canvas and zoom
        public Size GetCanvas()
        {
            return _canvas;
        }

        public void SetCanvas(Size canvas)
        {
            _canvas = canvas;
            ViewerRedraw();
        }

        // Jede Seite wächst um ihren Betrag, die Ebenen rücken um links und oben
        public void ChangeCanvas(int left, int right, int top, int bottom)
        {
            foreach (ImageItem item in _layers)
            {
                // Only the left and top amounts shift the layers. Negative amounts shrink the
                // canvas and move the layers back, which undo relies on.
                item.Source_X += left;
                item.Work_X += left;
                item.Source_Y += top;
                item.Work_Y += top;
            }
            SetCanvas(new Size(_canvas.Width + left + right, _canvas.Height + top + bottom));
        }

        public int GetZoom()
        {
            return _zoom;
        }

        public void SetZoom(int percent)
        {
            _zoom = percent;
            ViewerRedraw();
        }
        #endregion

        #region Drawing
        private void imageBox_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The transform shifts for the scroll position first and then scales, so everything
            // after it is drawn in canvas pixels.
            g.TranslateTransform(imageBox.AutoScrollPosition.X, imageBox.AutoScrollPosition.Y);
            float f = _zoom / 100f;
            g.ScaleTransform(f, f);
            // Below 100 % the image is smoothed; at 100 % and above each pixel becomes a sharp
            // block.
            g.InterpolationMode = _zoom < 100 ? InterpolationMode.HighQualityBilinear : InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            Rectangle canvas = new Rectangle(Point.Empty, _canvas);
            using (HatchBrush checker = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.LightGray, Color.White))
                g.FillRectangle(checker, canvas);
            // Layers are clipped to the canvas; the frames drawn after ResetClip may reach beyond
            // it.
            g.SetClip(canvas);
            for (int i = 0; i < _layers.Count; i++)
            {
                ImageItem item = _layers[i];
                if (!item.Visible || item.SourceImage == null) continue;
                // During a resize drag the selected layer is stretched to the dragged size.
                Size size = (_dragging && _editmode == EditModes.Resize && i == _selected) ? _resizeSize : item.SourceImage.Size;
                g.DrawImage(item.SourceImage, new Rectangle(item.Work_X, item.Work_Y, size.Width, size.Height));
            }
            g.ResetClip();
            ImageItem sel = GetSelectedLayer();
            if (sel != null && sel.SourceImage != null && (_editmode == EditModes.Move || _editmode == EditModes.Resize))
            {
                // Frame of the selected layer, with the resize handle in resize mode.
                Size size = (_dragging && _editmode == EditModes.Resize) ? _resizeSize : sel.SourceImage.Size;
                // A pen width of 1/f keeps the frames one screen pixel wide at any zoom; for
                // example, at 200 % the pen is 0.5 canvas pixels wide.
                using (Pen pen = new Pen(Color.Blue, 1 / f))
                {
                    pen.DashStyle = DashStyle.Dot;
                    g.DrawRectangle(pen, sel.Work_X, sel.Work_Y, size.Width, size.Height);
                }
                if (_editmode == EditModes.Resize)
                {
                    // The handle is HandleSize screen pixels square and centred on the layer's
                    // lower right corner.
                    float h = HandleSize / f;
                    g.FillRectangle(Brushes.Blue, sel.Work_X + size.Width - h / 2, sel.Work_Y + size.Height - h / 2, h, h);
                }
            }
            if (!_selectbox.IsEmpty)
            {
                using (Pen white = new Pen(Color.White, 1 / f))
                using (Pen black = new Pen(Color.Black, 1 / f))
                {
                    black.DashStyle = DashStyle.Dash;
                    black.DashOffset = _marchingants ? _antsOffset : 0;
                    // A white line under the dashed black one keeps the frame visible on both dark
                    // and light images.
                    g.DrawRectangle(white, _selectbox);
                    g.DrawRectangle(black, _selectbox);
                }
            }
        }

        private const int HandleSize = 10;

        // Mausposition in Leinwandkoordinaten
        private Point ToCanvas(Point p)
        {
            // Reverses the paint transform with integer division. For example, at 200 % with
            // scroll position (-100, 0), a click at (300, 40) maps to canvas point (200, 20).
            return new Point((p.X - imageBox.AutoScrollPosition.X) * 100 / _zoom, (p.Y - imageBox.AutoScrollPosition.Y) * 100 / _zoom);
        }
        #endregion

        #region Mouse
        private void imageBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            Point p = ToCanvas(e.Location);
            ImageItem sel = GetSelectedLayer();
            _dragStart = p;
            switch (_editmode)
            {
                case EditModes.EditGraphics:
                    // The topmost visible layer under the cursor becomes the selected one.
                    for (int i = _layers.Count - 1; i >= 0; i--)
                    {
                        ImageItem item = _layers[i];
                        // The hit test uses the image size at the layer's position; locked layers
                        // can be selected, hidden ones cannot. This mode starts no drag.
                        if (item.Visible && new Rectangle(item.Work_X, item.Work_Y, item.SourceImage.Width, item.SourceImage.Height).Contains(p))
                        {
                            SelectLayer(i);
                            break;
                        }
                    }
                    break;
                case EditModes.Move:
                    // With no selected layer, or a locked one, the press is ignored and no drag
                    // starts.
                    if (sel == null || sel.Locked) return;
                    _layerStart = new Point(sel.Work_X, sel.Work_Y);
                    _dragging = true;
                    break;
                case EditModes.Resize:
                    if (sel == null || sel.Locked) return;
                    Point corner = new Point(sel.Work_X + sel.SourceImage.Width, sel.Work_Y + sel.SourceImage.Height);
                    // The handle's reach is HandleSize screen pixels in canvas pixels; for
                    // example, at 50 % zoom a press within 20 canvas pixels of the corner on both
                    // axes starts the resize.
                    int reach = HandleSize * 100 / _zoom;
                    if (Math.Abs(p.X - corner.X) > reach || Math.Abs(p.Y - corner.Y) > reach) return;
                    _resizeSize = sel.SourceImage.Size;
                    _dragging = true;
                    break;
                case EditModes.RectangleSelection:
                    _dragging = true;
                    // A new press clears the old selection before the drag draws the new one.
                    SelectBox = Rectangle.Empty;
                    break;
            }
        }

        private void imageBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_dragging) return;
            Point p = ToCanvas(e.Location);
            ImageItem sel = GetSelectedLayer();
            switch (_editmode)
            {
                case EditModes.Move:
                    // The new position is the start position plus the mouse travel, both in canvas
                    // pixels.
                    MoveLayer(_selected, _layerStart.X + p.X - _dragStart.X, _layerStart.Y + p.Y - _dragStart.Y);
                    break;
                case EditModes.Resize:
                    // Width and height never drop below 1, even when the mouse is left of or above
                    // the layer.
                    _resizeSize = new Size(Math.Max(1, p.X - sel.Work_X), Math.Max(1, p.Y - sel.Work_Y));
                    LayerDraw();
                    break;
                case EditModes.RectangleSelection:
                    // Taking the min and max corners gives a positive rectangle whatever the drag
                    // direction.
                    SelectBox = Rectangle.FromLTRB(Math.Min(p.X, _dragStart.X), Math.Min(p.Y, _dragStart.Y),
                        Math.Max(p.X, _dragStart.X), Math.Max(p.Y, _dragStart.Y));
                    imageBox.Invalidate();
                    break;
            }
        }

        private void imageBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (!_dragging) return;
            // The release point is applied as a last move, so the result matches where the button
            // went up.
            imageBox_MouseMove(sender, e);
            _dragging = false;
            ImageItem sel = GetSelectedLayer();
            // A move is recorded only when the position changed, so a click without travel adds no
            // step.
            if (_editmode == EditModes.Move && (sel.Work_X != _layerStart.X || sel.Work_Y != _layerStart.Y))
            {
                ImageMoved im = new ImageMoved();
                im.LayerIndex = _selected;
                im.oldPos_X = _layerStart.X;
                im.oldPos_Y = _layerStart.Y;
                im.Pos_X = sel.Work_X;
                im.Pos_Y = sel.Work_Y;
                Record("_moved", "ImageMoved", im);
            }
            // The image is scaled once, on release, and only when the dragged size differs from
            // the current one.
            if (_editmode == EditModes.Resize && _resizeSize != sel.SourceImage.Size)
            {
                Resize resize = new Resize();
                resize.Width = _resizeSize.Width;
                resize.Height = _resizeSize.Height;
                resize.AspectRatio = AspectRatio.Free;
                Bitmap scaled = resize.DoAction((Bitmap)sel.SourceImage);
                // As the editor's FinModifyJob: WorkImage before, SourceImage after.
                ImageItem entry = sel.CopyWithout();
                entry.WorkImage = sel.SourceImage;
                entry.SourceImage = scaled;
                SetSelectedImage(scaled, true);
                Record("_resized", "ImageItem", entry);
            }
            LayerDraw();
        }
        #endregion

        // Verlaufseintrag für dieses Dokument
        private void Record(string name, string type, object entry)
        {
            // The current history slot is switched to this window first, so the step goes into
            // this document's history.
            WindowInterface.HistoryHandler.SetIndex(_myindex);
            WindowInterface.HistoryHandler.SetHistory(name, type, entry);
        }

        private void Changed()
        {
            WindowInterface.NotifyChanged(this);
        }

        private void RaiseIndexChanged()
        {
            if (IndexChanged == null) return;
            IndexChangeArgs args = new IndexChangeArgs();
            args.ActiveWindow = _myindex;
            IndexChanged(this, args);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The window opens at the canvas size, within the editor's area.
            if (MdiParent != null)
            {
                Size area = MdiParent.ClientSize;
                // For example, a 2000 x 500 canvas in a 1200 x 800 area opens at 900 x 520: the
                // canvas size plus 20, capped at three quarters of the area.
                ClientSize = new Size(Math.Min(_canvas.Width + 20, area.Width * 3 / 4), Math.Min(_canvas.Height + 20, area.Height * 3 / 4));
                MdiParent.MdiChildActivate += MdiParent_MdiChildActivate;
            }
            base.OnLoad(e);
        }

        private void MdiParent_MdiChildActivate(object sender, EventArgs e)
        {
            Form parent = (Form)sender;
            // Every activation change notifies the listeners, but only the newly active window
            // raises IndexChanged.
            if (parent.ActiveMdiChild == this) RaiseIndexChanged();
            Changed();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            RaiseIndexChanged();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The timer is stopped and the parent handler removed, so a closed window no longer
            // repaints or reacts to activations.
            _antsTimer.Stop();
            if (MdiParent != null) MdiParent.MdiChildActivate -= MdiParent_MdiChildActivate;
            base.OnFormClosed(e);
            // Passing null tells the listeners that a document window has closed.
            WindowInterface.NotifyChanged(null);
        }
    }

    /// <summary>
    /// The scrolling, double-buffered area that shows the canvas.
    /// </summary>
    public class ImageBox : Panel
    {
        public ImageBox()
        {
            // Double buffering with user painting keeps the canvas from flickering while the
            // selection frame animates and layers are dragged.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }
    }
}
