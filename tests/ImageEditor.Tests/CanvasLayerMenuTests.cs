using System;
using System.Drawing;
using System.Windows.Forms;
using Imaging.SDK.Dialogs;
using ImageViewer;
using Xunit;

namespace ImageEditor.Tests
{
    public class CanvasLayerMenuTests
    {
        // A 100x60 document with a 20x10 second layer at (5,5), selected.
        private static Viewer TwoLayers(ImageEditor ed, string dir)
        {
            Viewer v = Gui.Open(ed, dir, Gui.Solid(100, 60, Color.Red), "base.png");
            Gui.OnFileDialog(Gui.SaveImage(dir, Gui.Solid(20, 10, Color.Blue), "small.png"));
            Gui.Click(ed, "newimagelayerToolStripMenuItem");
            Gui.Drag(Gui.Choose(ed, v, "toolStripSplitButton1"), new Point(1, 1), new Point(6, 6));
            return v;
        }

        private static Point Place(ImageItem item)
        {
            return new Point(item.Work_X, item.Work_Y);
        }

        [Fact]
        public void CanvasItemsResizeTheCanvasAndMoveTheLayers()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = TwoLayers(ed, dir);
                Gui.Click(ed, "canvasincrease10pxToolStripMenuItem");
                Assert.Equal(new Size(120, 80), v.GetCanvas());
                Assert.Equal(new Point(15, 15), Place(v.GetAllLayers()[1]));
                Gui.Click(ed, "adjustcanvaseoimageToolStripMenuItem");
                Assert.Equal(new Size(100, 60), v.GetCanvas());
                Assert.Equal(new Point(5, 5), Place(v.GetAllLayers()[1]));
                Gui.Drag(v.imageBox, new Point(10, 10), new Point(110, 70));
                Gui.Click(ed, "canvastoshowallToolStripMenuItem");
                Assert.Equal(new Size(125, 75), v.GetCanvas());
                Gui.OnDialog<CanvasEdit>(d => { Gui.Set(d, "_left", -30); Gui.Set(d, "_bottom", 5); Gui.Press(d, DialogResult.OK); });
                Gui.Click(ed, "canvaschangeToolStripMenuItem");
                Assert.Equal(new Size(95, 80), v.GetCanvas());
                Assert.Equal(new Point(-30, 0), Place(v.GetAllLayers()[0]));
                Gui.OnDialog<CanvasEdit>(d => { Gui.Get<RadioButton>(d, "_absolute").Checked = true; Gui.Set(d, "_width", 50); Gui.Press(d, DialogResult.OK); });
                Gui.Click(ed, "canvaschangeToolStripMenuItem");
                Assert.Equal(new Size(50, 80), v.GetCanvas());
                Gui.OnDialog<CanvasEdit>(d => { Gui.Set(d, "_top", 99); Gui.Press(d, DialogResult.Cancel); });
                Gui.Click(ed, "canvaschangeToolStripMenuItem");
                Assert.Equal(new Size(50, 80), v.GetCanvas());
                for (int i = 0; i < 5; i++) Gui.Click(ed, "undoToolStripMenuItem");
                Assert.Equal(new Size(120, 80), v.GetCanvas());
                Assert.Equal(new Point(10, 10), Place(v.GetAllLayers()[0]));
            });
        }

        [Fact]
        public void ToolsSelectMoveResizeAndRespectTheLock()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = TwoLayers(ed, dir);
                Assert.Equal(new Point(5, 5), Place(v.GetAllLayers()[1]));
                Assert.True(Gui.Get<Imaging.SDK.Controls.ToolStripSplitButtonCheckable>(ed, "toolStripSplitButton1").Checked);
                // Pointer: a click selects the topmost visible layer under the cursor.
                Gui.Drag(Gui.Choose(ed, v, "toolStripButton9"), new Point(50, 50), new Point(50, 50));
                Assert.Equal(0, v.GetSelectedLayerIndex());
                Gui.Drag(v.imageBox, new Point(10, 10), new Point(10, 10));
                Assert.Equal(1, v.GetSelectedLayerIndex());
                // Resize: dragging the lower-right corner scales the layer.
                Gui.Drag(Gui.Choose(ed, v, "toolStripButton11"), new Point(25, 15), new Point(45, 25));
                Assert.Equal(new Size(40, 20), v.GetSelectedImage().Size);
                Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)v.GetSelectedImage()).GetPixel(39, 19).ToArgb());
                Gui.Click(ed, "undoToolStripMenuItem");
                Assert.Equal(new Size(20, 10), v.GetSelectedImage().Size);
                // A locked layer neither moves nor scales.
                v.GetSelectedLayer().Locked = true;
                Gui.Drag(v.imageBox, new Point(25, 15), new Point(45, 25));
                Gui.Drag(Gui.Choose(ed, v, "toolStripSplitButton1"), new Point(1, 1), new Point(30, 30));
                Assert.Equal(new Size(20, 10), v.GetSelectedImage().Size);
                Assert.Equal(new Point(5, 5), Place(v.GetSelectedLayer()));
            });
        }

        [Theory]
        [InlineData("centerToolStripMenuItem", 40, 25)]
        [InlineData("imagevercenterToolStripMenuItem", 5, 25)]
        [InlineData("imagehorcenterToolStripMenuItem", 40, 5)]
        [InlineData("imagealigntopToolStripMenuItem", 5, 0)]
        [InlineData("imagealignrightToolStripMenuItem", 80, 5)]
        [InlineData("imagealignbottomToolStripMenuItem", 5, 50)]
        [InlineData("imagealiginleftToolStripMenuItem", 0, 5)]
        public void AlignItemsPlaceTheSelectedLayer(string item, int x, int y)
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = TwoLayers(ed, dir);
                Gui.Click(ed, "toolStripButton9");
                Gui.Click(ed, item);
                Assert.Equal(new Point(x, y), Place(v.GetAllLayers()[1]));
                Assert.True(Gui.Get<Imaging.SDK.Controls.ToolStripSplitButtonCheckable>(ed, "toolStripSplitButton1").Checked);
                Gui.Click(ed, "undoToolStripMenuItem");
                Assert.Equal(new Point(5, 5), Place(v.GetAllLayers()[1]));
            });
        }
    }
}
