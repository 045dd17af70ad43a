/*
 * Checks the Image-menu operations on a document's selected layer. Direct filters and turns are
 * checked against expected pixels and widths, and undo must restore each. Adjustment dialogs
 * change only the top layer, Cancel leaves it untouched, and an opacity preview applies live.
 * Cropping and border-cut dialogs are checked in several modes, and border and drop shadow dialogs
 * must grow the layer and remember their last values. Most checks read single pixels through the
 * Pixel helper. Dialogs are answered through the Dialog helper, which queues the answer and then
 * clicks the menu item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Imaging.SDK.Dialogs;
using ImageViewer;
using Xunit;

namespace ImageEditor.Tests
{
    public class ImageMenuTests
    {
        // A document with a 4x2 layer, red at (0,0) and blue elsewhere.
        private static Viewer Open(ImageEditor ed, string dir)
        {
            // Red sits only at (0,0), so after a flip or turn the expected spot shows where that
            // corner went.
            Bitmap b = Gui.Solid(4, 2, Color.Blue);
            b.SetPixel(0, 0, Color.Red);
            return Gui.Open(ed, dir, b, "a.png");
        }

        private static Color Pixel(Viewer v, int x, int y)
        {
            // The pixel is read from the selected layer, not from the flattened canvas.
            return ((Bitmap)v.GetSelectedImage()).GetPixel(x, y);
        }

        // Answers the dialog that the menu item opens with OK after set.
        private static void Dialog<T>(ImageEditor ed, string item, Action<T> set) where T : Form
        {
            // The answer is queued before the click, because the modal dialog blocks Click until
            // the timer answers it.
            Gui.OnDialog<T>(d => { set(d); Gui.Press(d, DialogResult.OK); });
            Gui.Click(ed, item);
        }

        /// <summary>
        /// Each row gives the menu item, the layer width expected afterwards, a pixel position and
        /// the colour expected there.
        /// </summary>
        [Theory]
        [InlineData("grayscaleToolStripMenuItem", 4, 0, 0, 76, 76, 76)]
        [InlineData("sepiaToolStripMenuItem", 4, 0, 0, 100, 89, 69)]
        [InlineData("negativeToolStripMenuItem", 4, 0, 0, 0, 255, 255)]
        [InlineData("flipHorizontalToolStripMenuItem", 4, 3, 0, 255, 0, 0)]
        [InlineData("flipVerticalToolStripMenuItem", 4, 0, 1, 255, 0, 0)]
        [InlineData("rotate90ToolStripMenuItem", 2, 1, 0, 255, 0, 0)]
        [InlineData("rotate180ToolStripMenuItem", 4, 3, 1, 255, 0, 0)]
        [InlineData("rotate270ToolStripMenuItem", 2, 0, 3, 255, 0, 0)]
        public void DirectFilterChangesTheLayerAndUndoRestoresIt(string item, int width, int x, int y, int r, int g, int b)
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = Open(ed, dir);
                Gui.Click(ed, item);
                Assert.Equal(width, v.GetSelectedImage().Width);
                Assert.Equal(Color.FromArgb(r, g, b).ToArgb(), Pixel(v, x, y).ToArgb());
                Gui.Click(ed, "undoToolStripMenuItem");
                // A single undo restores both the red corner and the original width of 4.
                Assert.Equal(Color.Red.ToArgb(), Pixel(v, 0, 0).ToArgb());
                Assert.Equal(4, v.GetSelectedImage().Width);
            });
        }

        [Fact]
        public void AdjustmentDialogsChangeOnlyTheSelectedLayer()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = Open(ed, dir);
                // The grey layer is added on top; the test expects it to be the selected layer
                // that the Pixel helper then reads.
                v.AddLayer(Gui.Solid(4, 2, Color.FromArgb(100, 100, 100)), "grey");
                // The bottom layer's bitmap is kept as an object, so later the test can check that
                // it was never replaced.
                Bitmap bottom = (Bitmap)v.GetAllLayers()[0].SourceImage;
                // Each dialog below works on the result of the one before, so the expected values
                // build on each other.
                Dialog<AdjustBrightnessContrast>(ed, "brightnesscontrastToolStripMenuItem", d => Gui.Set(d, "_brightness", 50));
                Assert.Equal(228, Pixel(v, 0, 0).R);
                Dialog<AdjustGamma>(ed, "gammaToolStripMenuItem", d => Gui.Set(d, "_gamma", 2));
                Assert.Equal(241, Pixel(v, 0, 0).R);
                Dialog<AdjustColor>(ed, "colorslevelsToolStripMenuItem", d => Gui.Set(d, "_blue", -100));
                Assert.Equal(0, Pixel(v, 0, 0).B);
                Dialog<AdjustSaturation>(ed, "saturationToolStripMenuItem", d => Gui.Set(d, "_saturation", 100));
                Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), Pixel(v, 0, 0).ToArgb());
                Dialog<Tint>(ed, "tintToolStripMenuItem", d => { Gui.Get<ImageColorPicker.ColorPicker>(d, "_color").Color = Color.Red; Gui.Set(d, "_strength", 100); });
                Assert.Equal(0, Pixel(v, 0, 0).G);
                Dialog<BlackWhite>(ed, "blackwhiteToolStripMenuItem", d => Gui.Set(d, "_threshold", 50));
                Assert.Equal(Color.White.ToArgb(), Pixel(v, 0, 0).ToArgb());
                Dialog<Imaging.SDK.Dialogs.Rotate>(ed, "rotatemanuellToolStripMenuItem", d => Gui.Set(d, "_angle", 90));
                // A 90-degree manual turn makes the 4x2 layer 2x4.
                Assert.Equal(new Size(2, 4), v.GetSelectedImage().Size);
                // With the ratio unlocked, width 8 and _mode index 3, the 2x4 layer becomes 8x4
                // and the new corner pixel is expected to be white.
                Dialog<ImageSizeEdit>(ed, "imagesizeToolStripMenuItem", d => { Gui.Get<CheckBox>(d, "_keepratio").Checked = false; Gui.Set(d, "_width", 8); Gui.Get<ComboBox>(d, "_mode").SelectedIndex = 3; });
                Assert.Equal(new Size(8, 4), v.GetSelectedImage().Size);
                Assert.Equal(Color.White.ToArgb(), Pixel(v, 7, 3).ToArgb());
                // Cancel changes nothing; the other layer never changed; undo goes back step by step.
                Gui.OnDialog<AdjustGamma>(d => { Gui.Set(d, "_gamma", 3); Gui.Press(d, DialogResult.Cancel); });
                Gui.Click(ed, "gammaToolStripMenuItem");
                Assert.Equal(new Size(8, 4), v.GetSelectedImage().Size);
                Assert.Same(bottom, v.GetAllLayers()[0].SourceImage);
                // Eight undos match the eight dialogs applied with OK, from brightness to image
                // size, and bring back the plain grey 100,100,100.
                for (int i = 0; i < 8; i++) Gui.Click(ed, "undoToolStripMenuItem");
                Assert.Equal(Color.FromArgb(100, 100, 100).ToArgb(), Pixel(v, 0, 0).ToArgb());
            });
        }

        [Fact]
        public void OpacityPreviewsLiveKeepsOnOkAndRestoresOnCancel()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = Open(ed, dir);
                int preview = -1;
                Gui.OnDialog<AdjustOpacity>(d =>
                {
                    // Moving the slider changes the layer while the dialog is still open: 40
                    // percent of 255 is 102.
                    Gui.Get<TrackBar>(d, "_opacity").Value = 40;
                    preview = Pixel(v, 0, 0).A;
                    Gui.Press(d, DialogResult.Cancel);
                });
                Gui.Click(ed, "opacityToolStripMenuItem");
                Assert.Equal(102, preview);
                // Cancel restores full alpha.
                Assert.Equal(255, Pixel(v, 0, 0).A);
                // OK with the slider untouched keeps the layer as it was.
                Dialog<AdjustOpacity>(ed, "opacityToolStripMenuItem", d => { });
                Assert.Equal(Color.Red.ToArgb(), Pixel(v, 0, 0).ToArgb());
                Dialog<AdjustOpacity>(ed, "opacityToolStripMenuItem", d => Gui.Get<TrackBar>(d, "_opacity").Value = 50);
                // At 50 percent, 255*50/100 = 127.5, and the test expects 127.
                Assert.Equal(127, Pixel(v, 0, 0).A);
                Gui.Click(ed, "undoToolStripMenuItem");
                Assert.Equal(255, Pixel(v, 0, 0).A);
            });
        }

        [Fact]
        public void CuttingDialogsCropTheLayer()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Bitmap b = Gui.Solid(200, 100, Color.White);
                // The red block spans x 20..169 and y 10..79 inside a white 200x100 frame.
                using (Graphics g = Graphics.FromImage(b)) g.FillRectangle(Brushes.Red, 20, 10, 150, 70);
                Viewer v = Gui.Open(ed, dir, b, "frame.png");
                // _ratio index 0 is expected to give a 100x100 crop.
                Dialog<CropDialog>(ed, "standardformatsToolStripMenuItem", d => Gui.Get<ComboBox>(d, "_ratio").SelectedIndex = 0);
                Assert.Equal(new Size(100, 100), v.GetSelectedImage().Size);
                Gui.Click(ed, "undoToolStripMenuItem");
                // The free crop starts at the red block's corner (20,10), so the top-left pixel of
                // the 30x20 result is red.
                Dialog<CropFreeDialog>(ed, "freecroppingToolStripMenuItem", d => { Gui.Set(d, "_left", 20); Gui.Set(d, "_top", 10); Gui.Set(d, "_width", 30); Gui.Set(d, "_height", 20); });
                Assert.Equal(new Size(30, 20), v.GetSelectedImage().Size);
                Assert.Equal(Color.Red.ToArgb(), Pixel(v, 0, 0).ToArgb());
                Gui.Click(ed, "undoToolStripMenuItem");
                // Border cut: the top-left colour, within the tolerance, from all sides.
                Dialog<BorderCutting>(ed, "bordercutToolStripMenuItem", d => Gui.Get<ComboBox>(d, "_mode").SelectedIndex = 1);
                Assert.Equal(new Size(150, 70), v.GetSelectedImage().Size);
                Gui.Click(ed, "undoToolStripMenuItem");
                // Pixel mode, left and top only.
                Dialog<BorderCutting>(ed, "bordercutToolStripMenuItem", d =>
                {
                    Gui.Get<ComboBox>(d, "_mode").SelectedIndex = 3;
                    Gui.Get<CheckBox>(d, "_right").Checked = false;
                    Gui.Get<CheckBox>(d, "_bottom").Checked = false;
                    // Cutting 20 px from the left and top only leaves 200-20 by 100-20 = 180x80.
                    Gui.Set(d, "_pixel", 20);
                });
                Assert.Equal(new Size(180, 80), v.GetSelectedImage().Size);
                // Entire image: transparency from all sides; bottom-right colour.
                v.SetSelectedImage(Gui.Solid(50, 40, Color.Transparent), true);
                ((Bitmap)v.GetSelectedImage()).SetPixel(10, 5, Color.Red);
                ((Bitmap)v.GetSelectedImage()).SetPixel(20, 15, Color.Red);
                Dialog<BorderCutting>(ed, "bordercutToolStripMenuItem", d => Gui.Get<ComboBox>(d, "_mode").SelectedIndex = 0);
                // Cutting the transparent border leaves the box around the two red pixels: x
                // 10..20 and y 5..15, so 11x11.
                Assert.Equal(new Size(11, 11), v.GetSelectedImage().Size);
                v.SetSelectedImage(Gui.Solid(30, 20, Color.White), true);
                ((Bitmap)v.GetSelectedImage()).SetPixel(0, 0, Color.FromArgb(250, 250, 250));
                ((Bitmap)v.GetSelectedImage()).SetPixel(9, 4, Color.Red);
                // Mode 2 uses the white bottom-right colour with tolerance 5; the 250-grey corner
                // is within it and is cut, so only the red pixel at (9,4) remains.
                Dialog<BorderCutting>(ed, "bordercutToolStripMenuItem", d => { Gui.Get<ComboBox>(d, "_mode").SelectedIndex = 2; Gui.Set(d, "_tolerance", 5); });
                Assert.Equal(new Size(1, 1), v.GetSelectedImage().Size);
            });
        }

        [Fact]
        public void BorderAndDropShadowGrowTheLayerAndRememberTheirValues()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = Open(ed, dir);
                Dialog<Border>(ed, "borderToolStripMenuItem1", d => { Gui.Set(d, "_width", 3); Gui.Get<ImageColorPicker.ColorPicker>(d, "_color").Color = Color.Lime; });
                // A 3 px border on each side grows 4x2 to 4+6 by 2+6 = 10x8.
                Assert.Equal(new Size(10, 8), v.GetSelectedImage().Size);
                Assert.Equal(Color.Lime.ToArgb(), Pixel(v, 0, 0).ToArgb());
                // The original red corner moves by the border width, to (3,3).
                Assert.Equal(Color.Red.ToArgb(), Pixel(v, 3, 3).ToArgb());
                decimal remembered = 0;
                // Reopening the dialog must show the last width used, 3.
                Gui.OnDialog<Border>(d => { remembered = Gui.Get<NumericUpDown>(d, "_width").Value; Gui.Press(d, DialogResult.Cancel); });
                Gui.Click(ed, "borderToolStripMenuItem1");
                Assert.Equal(3, remembered);
                Dialog<DropShadow>(ed, "dropshadowToolStripMenuItem", d => { Gui.Set(d, "_offset", 4); Gui.Set(d, "_softness", 2); });
                // The drop shadow grows 10x8 to 16x14, six more each way with offset 4 and
                // softness 2.
                Assert.Equal(new Size(16, 14), v.GetSelectedImage().Size);
                // The top-left pixel stays the lime border, so the shadow lies toward the bottom
                // right, where (14,12) has some alpha.
                Assert.Equal(Color.Lime.ToArgb(), Pixel(v, 0, 0).ToArgb());
                Assert.True(Pixel(v, 14, 12).A > 0);
                Gui.OnDialog<DropShadow>(d => { remembered = Gui.Get<NumericUpDown>(d, "_offset").Value; Gui.Press(d, DialogResult.Cancel); });
                Gui.Click(ed, "dropshadowToolStripMenuItem");
                // The drop shadow dialog also reopens with its last offset, 4.
                Assert.Equal(4, remembered);
            });
        }
    }
}
