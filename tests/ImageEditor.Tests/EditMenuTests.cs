/*
 * Checks the editor's Edit-menu features by driving the real window through the Gui helper: undo
 * and redo across several kinds of change, zoom steps and zoom-to-fit, copying a selection, and
 * the cap on layers per document. Each test starts a fresh editor in a new temporary folder and
 * opens a generated solid-colour image. It queues the answers for file dialogs and message boxes
 * before clicking the menu item that opens them. It then asserts on the document's canvas, layers
 * and pixels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ImageViewer;
using MyDialogs;
using Xunit;

namespace ImageEditor.Tests
{
    public class EditMenuTests
    {
        [Fact]
        public void UndoAndRedoEveryKindOfChange()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = Gui.Open(ed, dir, Gui.Solid(40, 20, Color.Red), "a.png");
                ToolStripItem undo = Gui.Get<ToolStripItem>(ed, "toolStripButton1");
                // A freshly opened document has no history, so the undo toolbar button starts
                // disabled.
                Assert.False(undo.Enabled);
                // Five recorded changes follow, in this order: negative, canvas grown by 10 px,
                // left alignment, a new 10x10 image layer, and canvas fitted to the image.
                Gui.Click(ed, "negativeToolStripMenuItem");
                Gui.Click(ed, "canvasincrease10pxToolStripMenuItem");
                Gui.Click(ed, "imagealiginleftToolStripMenuItem");
                // The answer has to be queued before the click, because the file dialog is modal
                // and Click does not return until the timer answers it.
                Gui.OnFileDialog(Gui.SaveImage(dir, Gui.Solid(10, 10, Color.Blue), "b.png"));
                Gui.Click(ed, "newimagelayerToolStripMenuItem");
                Gui.Click(ed, "adjustcanvaseoimageToolStripMenuItem");
                Assert.Equal(2, v.GetLayerCount());
                // The expected 40x30 fits the 40x20 base layer once it sits at y=10 after the
                // canvas grew and the layer was aligned left.
                Assert.Equal(new Size(40, 30), v.GetCanvas());
                Assert.True(undo.Enabled);
                // Each undo takes back one change, newest first.
                Gui.Click(ed, "toolStripButton1");
                // Undoing the fit brings back the grown 60x40 canvas, with the base layer still 10
                // px down.
                Assert.Equal(new Size(60, 40), v.GetCanvas());
                Assert.Equal(10, v.GetAllLayers()[0].Work_Y);
                Gui.Click(ed, "undoToolStripMenuItem");
                Assert.Equal(1, v.GetLayerCount());
                Gui.Click(ed, "undoToolStripMenuItem");
                // With the layer undone, the base layer is back at x=10, where it was before the
                // left alignment.
                Assert.Equal(10, v.GetAllLayers()[0].Work_X);
                Gui.Click(ed, "undoToolStripMenuItem");
                Assert.Equal(new Size(40, 20), v.GetCanvas());
                Assert.Equal(0, v.GetAllLayers()[0].Work_X);
                Gui.Click(ed, "undoToolStripMenuItem");
                // Undoing the negative brings back the original red pixel.
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)v.GetSelectedImage()).GetPixel(0, 0).ToArgb());
                // After all five undos the stack is empty, and the document no longer counts as
                // needing a save.
                Assert.False(undo.Enabled);
                Assert.False(Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(0));
                // Redo puts everything back.
                for (int i = 0; i < 5; i++) Gui.Click(ed, "redoToolStripMenuItem");
                // Redoing the negative gives cyan again: red (255,0,0) inverted is (0,255,255).
                Assert.Equal(Color.Cyan.ToArgb(), ((Bitmap)v.GetAllLayers()[0].SourceImage).GetPixel(0, 0).ToArgb());
                Assert.Equal(2, v.GetLayerCount());
                Assert.Equal(new Size(40, 30), v.GetCanvas());
                // Once every step has been redone, the redo button (toolStripButton2) is disabled.
                Assert.False(Gui.Get<ToolStripItem>(ed, "toolStripButton2").Enabled);
                // The buttons follow the active document.
                Gui.Open(ed, dir, Gui.Solid(10, 10, Color.Red), "c.png");
                // The undo button follows the active document: the new one has no history.
                Assert.False(undo.Enabled);
                // Switching back to the first document through its window menu item enables undo
                // again.
                Gui.Click(ed, "win1ToolStripMenuItem");
                Assert.True(undo.Enabled);
            });
        }

        [Fact]
        public void ZoomStepsAndFit()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = Gui.Open(ed, dir, Gui.Solid(1500, 1000, Color.Red), "big.png");
                // Zoom-in from 100 gives 105.
                Gui.Click(ed, "zoomToolStripMenuItem1");
                Assert.Equal(105, v.GetZoom());
                v.SetZoom(198);
                Gui.Click(ed, "zoomToolStripMenuItem1");
                // From 198 the test expects 200, not 203.
                Assert.Equal(200, v.GetZoom());
                v.SetZoom(12);
                Gui.Click(ed, "zoomToolStripMenuItem2");
                // Zoom-out from 12 is expected to land on 10.
                Assert.Equal(10, v.GetZoom());
                Gui.Click(ed, "zoom100ToolStripMenuItem");
                Assert.Equal(100, v.GetZoom());
                Gui.Click(ed, "zoomToFitToolStripMenuItem");
                // Zoom-to-fit must pick a percentage at which both scaled sides fit the image box,
                // with integer division as in the code.
                Assert.True(1500 * v.GetZoom() / 100 <= v.imageBox.Width && 1000 * v.GetZoom() / 100 <= v.imageBox.Height);
                // One percent more must overflow at least one side, so the chosen value is the
                // largest that fits.
                Assert.True(1500 * (v.GetZoom() + 1) / 100 > v.imageBox.Width || 1000 * (v.GetZoom() + 1) / 100 > v.imageBox.Height);
            });
        }

        [Fact]
        public void CopyTakesTheSelectionOrReportsItInvalid()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = Gui.Open(ed, dir, Gui.Solid(100, 80, Color.Red), "a.png");
                // toolStripButton12 is clicked first, so that the drag below makes a selection.
                Gui.Click(ed, "toolStripButton12");
                Gui.Drag(v.imageBox, new Point(10, 10), new Point(50, 40));
                // A drag from (10,10) to (50,40) gives a 40x30 rectangle anchored at the press
                // point.
                Assert.Equal(new Rectangle(10, 10, 40, 30), v.SelectBox);
                Clipboard.Clear();
                // The drop-down of bearbeitenToolStripMenuItem is shown before clicking copy and
                // hidden again at the end of the test.
                Gui.Get<ToolStripMenuItem>(ed, "bearbeitenToolStripMenuItem").ShowDropDown();
                Gui.Click(ed, "copyToolStripMenuItem");
                Assert.True(Clipboard.ContainsImage());
                // Too small: the invalid-selection box, and nothing copied.
                string message = null;
                // A drag from (10,10) to (15,40) makes a selection only 5 px wide, which copy
                // rejects.
                Gui.Drag(v.imageBox, new Point(10, 10), new Point(15, 40));
                // The cForm handler records the message and presses OK, so the modal box does not
                // block the click.
                Gui.OnDialog<cForm>(d => { message = d.Message; Gui.Press(d, DialogResult.OK); });
                Gui.Click(ed, "copyToolStripMenuItem");
                Assert.StartsWith("Die Auswahl ist ungültig", message);
                Gui.Get<ToolStripMenuItem>(ed, "bearbeitenToolStripMenuItem").HideDropDown();
            });
        }

        [Fact]
        public void AFifthLayerIsRefused()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = Gui.Open(ed, dir, Gui.Solid(20, 20, Color.Red), "a.png");
                string layer = Gui.SaveImage(dir, Gui.Solid(5, 5, Color.Blue), "l.png");
                // The base layer plus three added layers makes four.
                for (int i = 0; i < 3; i++)
                {
                    Gui.OnFileDialog(layer);
                    Gui.Click(ed, "newimagelayerToolStripMenuItem");
                }
                Assert.Equal(4, v.GetLayerCount());
                string message = null;
                Gui.OnDialog<cForm>(d => { message = d.Message; Gui.Press(d, DialogResult.OK); });
                // A fourth added layer would make five, so the editor shows a cForm message
                // instead.
                Gui.Click(ed, "newimagelayerToolStripMenuItem");
                Assert.StartsWith("Dieses Dokument hat bereits vier Ebenen", message);
                message = null;
                // Pasting the clipboard image through toolStripMenuItem2 runs into the same
                // four-layer limit.
                Clipboard.SetImage(Gui.Solid(5, 5, Color.Blue));
                Gui.OnDialog<cForm>(d => { message = d.Message; Gui.Press(d, DialogResult.OK); });
                Gui.Get<ToolStripMenuItem>(ed, "bearbeitenToolStripMenuItem").ShowDropDown();
                Gui.Click(ed, "toolStripMenuItem2");
                Gui.Get<ToolStripMenuItem>(ed, "bearbeitenToolStripMenuItem").HideDropDown();
                Assert.StartsWith("Dieses Dokument hat bereits vier Ebenen", message);
                // Neither refused attempt changed the layer count.
                Assert.Equal(4, v.GetLayerCount());
            });
        }
    }
}
