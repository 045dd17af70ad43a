/*
 * Static state shared by the editor, the document windows and the two tool panels. It holds the
 * history and preset folders, the language file path, one UndoReDo instance, the open layer and
 * info panels, and a map from document slot to Viewer. Each panel is open at most once. OpenPanel
 * places a panel, restores its saved position and clears its field when it closes, so the next
 * open call creates a new panel. Viewers register under their slot so undo and redo can find the
 * current document's window, and NotifyChanged passes document changes on to the listeners of
 * ViewerChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ImageViewer;
using ImageViewer.Windows;

namespace Ixvolio.Windows
{
    /// <summary>
    /// What the editor shares with the document windows and the layer and info panels: the
    /// paths, the common history and the open panels.
    /// </summary>
    public static class WindowInterface
    {
        /// <summary>
        /// These are relative paths, so they resolve against the working directory. The trailing
        /// backslash is needed because file names are appended by plain concatenation.
        /// </summary>
        private static string _historypath = @".\history\";
        public static string HistoryPath
        {
            get { return _historypath; }
            set { _historypath = value; }
        }

        private static string _presetpath = @".\presets\";
        public static string PresetPath
        {
            get { return _presetpath; }
            set { _presetpath = value; }
        }

        // Sprachdatei der Panels
        private static string _languagefile = @".\language\de\imageeditor.ini";
        public static string Languagefile
        {
            get { return _languagefile; }
            set { _languagefile = value; }
        }

        private static UndoReDo _historyhandler = new UndoReDo();
        public static UndoReDo HistoryHandler
        {
            get { return _historyhandler; }
        }

        public static bool CanUndo
        {
            // Refers to the history of the current slot, which is set by the last SetIndex call.
            get { return _historyhandler.CanUndo(); }
        }

        private static Form _layerpanel = null;
        public static Form LayerPanel
        {
            get { return _layerpanel; }
        }

        private static Form _infopanel = null;
        public static Form InfoPanel
        {
            get { return _infopanel; }
        }

        public static void LayerControlOpen(Form owner)
        {
            // A second call while the panel is open does nothing; place 0 puts the layer panel in
            // the top position.
            if (_layerpanel == null) _layerpanel = OpenPanel(new LayerControl(), owner, "layerCtrl.dat", 0);
        }

        public static void InfoPanelOpen(Form owner)
        {
            if (_infopanel == null) _infopanel = OpenPanel(new InfoControl(), owner, "infoCtrl.dat", 1);
        }

        public static void LayerPanelClose()
        {
            if (_layerpanel != null) _layerpanel.Close();
        }

        public static void InfoPanelClose()
        {
            if (_infopanel != null) _infopanel.Close();
        }

        // Panel an der gespeicherten oder der Standardstelle öffnen
        private static Form OpenPanel(Form panel, Form owner, string fileName, int place)
        {
            panel.Owner = owner;
            panel.StartPosition = FormStartPosition.Manual;
            // The default position is 30 pixels in from the owner's right edge and 120 below its
            // top, with each further place one panel height plus 10 pixels lower; for example, a
            // 200-pixel-high panel at place 1 sits 330 pixels below the owner's top.
            panel.Location = new Point(owner.Left + owner.Width - panel.Width - 30, owner.Top + 120 + place * (panel.Height + 10));
            string file = _presetpath + fileName;
            if (File.Exists(file))
            {
                // A saved position file replaces the default place with its stored Left and Top.
                winStateProperies state = (winStateProperies)Imaging.SDK.Utils.HashtableToObject(ImageUtilities.Utils.ReadFile(file), new winStateProperies());
                panel.Location = new Point(state.Left, state.Top);
            }
            panel.FormClosed += delegate
            {
                if (_layerpanel == panel) _layerpanel = null;
                if (_infopanel == panel) _infopanel = null;
            };
            panel.Show();
            return panel;
        }

        // Sichtbarkeit und Stelle eines Panels speichern
        public static void SaveDialogPosition(Form panel, string fileName)
        {
            winStateProperies state = new winStateProperies();
            if (panel != null)
            {
                state.Visible = panel.Visible;
                state.Left = panel.Left;
                state.Top = panel.Top;
            }
            // With a null panel the defaults are saved: hidden, at 0, 0.
            Imaging.SDK.Utils.SavePhpSerialized(Imaging.SDK.Utils.ObjectToHashtable(state), _presetpath + fileName);
        }

        // Dokumentfenster je Platz, für Rückgängig und Wiederholen
        private static Dictionary<int, Viewer> _viewers = new Dictionary<int, Viewer>();

        internal static void RegisterViewer(int slot, Viewer viewer)
        {
            _viewers[slot] = viewer;
        }

        internal static Viewer GetViewer(int slot)
        {
            Viewer v;
            // A closed window stays in the map but is reported as null, so undo and redo find no
            // viewer for its slot.
            return _viewers.TryGetValue(slot, out v) && !v.IsDisposed ? v : null;
        }

        // Die Panels folgen den Änderungen der Dokumente
        internal static event EventHandler ViewerChanged;

        internal static void NotifyChanged(Viewer viewer)
        {
            // The sender is the changed viewer, or null when a document window has closed.
            if (ViewerChanged != null) ViewerChanged(viewer, EventArgs.Empty);
        }
    }

    // Zustand eines Panels
    public class winStateProperies
    {
        private bool _visible = false;
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        private int _left = 0;
        public int Left
        {
            get { return _left; }
            set { _left = value; }
        }

        private int _top = 0;
        public int Top
        {
            get { return _top; }
            set { _top = value; }
        }
    }
}
