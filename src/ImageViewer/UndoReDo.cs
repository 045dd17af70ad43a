/*
 * Keeps one undo history per document slot in static fields, so every instance shares the
 * histories, the current slot and the HistoryChanged subscribers. SetHistory appends a step at the
 * current position; Undo and Redo move that position and replay the step. Because every step goes
 * to the current slot, SetIndex must be called before recording, as Viewer.Record does. Image
 * files are deleted whenever their step is dropped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Ixvolio.Windows;

namespace ImageViewer
{
    /// <summary>
    /// Undo and redo, one history per document slot. Every instance works on the same histories
    /// and the same current slot. The bitmaps of the entries are kept as files under
    /// WindowInterface.HistoryPath. Undo and redo act on the viewer registered for the current
    /// slot.
    /// </summary>
    public class UndoReDo
    {
        public delegate void HistoryChangedHandler(object sender, EventArgs e);
        /// <summary>
        /// The backing delegate is static, so a handler added through any instance is raised by
        /// every instance.
        /// </summary>
        private static HistoryChangedHandler _historychanged;
        public event HistoryChangedHandler HistoryChanged
        {
            add { _historychanged += value; }
            remove { _historychanged -= value; }
        }

        // Ein Schritt im Verlauf
        private class Step
        {
            public string Name;
            public string Type;
            public object Entry;
            public string SourceFile;
            public string WorkFile;
        }

        // Verlauf eines Dokuments
        private class History
        {
            public List<Step> Steps = new List<Step>();
            /// <summary>
            /// Position counts the applied steps: steps below it are done and the rest can be
            /// redone. Top is the last applied step, or null when none is applied.
            /// </summary>
            public int Position = 0;
            /// <summary>
            /// The step that was on top at the last save; null means the document was saved with no
            /// step applied.
            /// </summary>
            public Step Saved = null;

            public Step Top
            {
                get { return Position == 0 ? null : Steps[Position - 1]; }
            }
        }

        private static Dictionary<int, History> _histories = new Dictionary<int, History>();
        private static int _current = 0;

        private static History Slot(int slot)
        {
            History h;
            // A slot is created empty on first use, so queries on an unknown slot report no undo,
            // no redo and no unsaved change.
            if (!_histories.TryGetValue(slot, out h))
            {
                h = new History();
                _histories[slot] = h;
            }
            return h;
        }

        private void Changed()
        {
            if (_historychanged != null) _historychanged(this, EventArgs.Empty);
        }

        // Neuer, leerer Verlauf
        public void Init(int slot)
        {
            ClearHistory(slot);
        }

        public void SetIndex(int slot)
        {
            _current = slot;
            Changed();
        }

        public void ClearHistory(int slot)
        {
            foreach (Step s in Slot(slot).Steps) DeleteFiles(s);
            // The slot gets a fresh History, so its Saved mark is reset too.
            _histories[slot] = new History();
            Changed();
        }

        // Neuer Schritt; was wiederholt werden könnte, fällt weg
        public void SetHistory(string name, string type, object entry)
        {
            History h = Slot(_current);
            // For example, with 5 steps and Position 3, steps 4 and 5 are deleted with their
            // files, and the new step becomes step 4.
            while (h.Steps.Count > h.Position)
            {
                DeleteFiles(h.Steps[h.Position]);
                h.Steps.RemoveAt(h.Position);
            }
            Step step = new Step();
            step.Name = name;
            step.Type = type;
            step.Entry = entry;
            ImageItem item = entry as ImageItem;
            if (item != null)
            {
                // Only the layer's data stays in memory; its images go to files.
                step.Entry = item.CopyWithout();
                // A null image yields a null file name, and nothing is written.
                step.SourceFile = SaveImage(item.SourceImage);
                step.WorkFile = SaveImage(item.WorkImage);
            }
            h.Steps.Add(step);
            h.Position = h.Steps.Count;
            Changed();
        }

        public bool CanUndo()
        {
            return Slot(_current).Position > 0;
        }

        public bool CanRedo()
        {
            History h = Slot(_current);
            return h.Position < h.Steps.Count;
        }

        public void Undo()
        {
            if (!CanUndo()) return;
            History h = Slot(_current);
            // Undo replays the step just below Position in reverse; Redo replays the step at
            // Position forward.
            Apply(h.Steps[h.Position - 1], true);
            h.Position--;
            Changed();
        }

        public void Redo()
        {
            if (!CanRedo()) return;
            History h = Slot(_current);
            Apply(h.Steps[h.Position], false);
            h.Position++;
            Changed();
        }

        // Letzten Schritt verwerfen, ohne ihn rückgängig zu machen
        public void RemoveLast()
        {
            History h = Slot(_current);
            if (h.Steps.Count == 0) return;
            DeleteFiles(h.Steps[h.Steps.Count - 1]);
            h.Steps.RemoveAt(h.Steps.Count - 1);
            // If the removed step was applied, Position moves back by one; if it had been undone,
            // Position stays. The viewer itself is not changed.
            if (h.Position > h.Steps.Count) h.Position = h.Steps.Count;
            Changed();
        }

        public void SetSaved()
        {
            SetSaved(_current);
        }

        public void SetSaved(int slot)
        {
            History h = Slot(slot);
            h.Saved = h.Top;
            Changed();
        }

        // Hat sich der Verlauf seit dem Speichern bewegt?
        public bool MustSaved(int slot)
        {
            History h = Slot(slot);
            // Steps are compared by reference. Undoing one step and redoing it brings back the
            // saved Top, so MustSaved is false again; a new step recorded after an undo never
            // matches.
            return h.Top != h.Saved;
        }

        private void Apply(Step step, bool undo)
        {
            Viewer v = WindowInterface.GetViewer(_current);
            // Without a live viewer for the current slot nothing is replayed, but Undo and Redo
            // still move Position.
            if (v == null) return;
            switch (step.Type)
            {
                case "ImageItem":
                    ImageItem item = (ImageItem)step.Entry;
                    // Undo loads WorkFile, the image before the change; redo loads SourceFile, the
                    // image after it.
                    v.SetLayerImage(item.LayerIndex, LoadImage(undo ? step.WorkFile : step.SourceFile));
                    break;
                case "LayerAdded":
                    ImageItem layer = (ImageItem)step.Entry;
                    // Undoing an added layer removes it at its index; redo inserts a new copy
                    // whose image is loaded from the saved source file.
                    if (undo) v.RemoveLayer(layer.LayerIndex);
                    else
                    {
                        ImageItem restored = layer.CopyWithout();
                        restored.SourceImage = LoadImage(step.SourceFile);
                        restored.WorkImage = restored.SourceImage;
                        v.InsertLayer(restored);
                    }
                    break;
                case "ImageMoved":
                    ImageMoved im = (ImageMoved)step.Entry;
                    if (undo) v.MoveLayer(im.LayerIndex, im.oldPos_X, im.oldPos_Y);
                    else v.MoveLayer(im.LayerIndex, im.Pos_X, im.Pos_Y);
                    break;
                case "CanvasChanged":
                    CanvasChanged cc = (CanvasChanged)step.Entry;
                    // Undo applies the negated amounts. For example, a step with left 10 grows the
                    // canvas by 10 and moves the layers right by 10; its undo shrinks the canvas
                    // by 10 and moves them left by 10.
                    int f = undo ? -1 : 1;
                    v.ChangeCanvas(cc.Left * f, cc.Right * f, cc.Top * f, cc.Bottom * f);
                    break;
                case "CanvasAdjusted":
                    CanvasAdjusted ca = (CanvasAdjusted)step.Entry;
                    Point[] pos = undo ? new Point[] { ca.cPos_1, ca.cPos_2, ca.cPos_3, ca.cPos_4 }
                        : new Point[] { ca.nPos_1, ca.nPos_2, ca.nPos_3, ca.nPos_4 };
                    // Only as many positions as both the entry and the viewer have are applied;
                    // any layers after the fourth keep their positions.
                    for (int i = 0; i < Math.Min(pos.Length, v.GetLayerCount()); i++) v.MoveLayer(i, pos[i].X, pos[i].Y);
                    v.SetCanvas(undo ? ca.oCanvas : ca.nCanvas);
                    break;
            }
        }

        private static string SaveImage(Image img)
        {
            if (img == null) return null;
            string dir = WindowInterface.HistoryPath;
            Directory.CreateDirectory(dir);
            // A new GUID name for each image keeps the files of different steps apart.
            string file = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".png");
            using (FileStream fs = File.Create(file)) img.Save(fs, ImageFormat.Png);
            return file;
        }

        private static Bitmap LoadImage(string file)
        {
            using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(file)))
            using (Bitmap b = new Bitmap(ms))
            {
                // The returned copy no longer depends on the stream, so the stream can be closed
                // and the file deleted later.
                return new Bitmap(b);
            }
        }

        private static void DeleteFiles(Step s)
        {
            // An IOException during deletion is ignored, and the file stays behind.
            try
            {
                if (s.SourceFile != null) File.Delete(s.SourceFile);
                if (s.WorkFile != null) File.Delete(s.WorkFile);
            }
            catch (IOException) { }
        }
    }
}
