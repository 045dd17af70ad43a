/*
 * Exercises the editor's non-GUI library code directly: the serialized settings reader and writer,
 * the settings object and its size check, the language lookup, the low-level pixel filters, the
 * resize and crop actions, canvas composition and the undo history. Tests that need scratch files
 * get names from TempFile, which records each one so that Dispose can delete it after the test.
 * Bmp builds solid 32-bit ARGB bitmaps. Px reads a pixel as a packed ARGB integer, so colours
 * compare as plain numbers. The undo tests show that changes made through one history instance are
 * visible through another, so those tests share state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading;
using ImageEditor.StandardDialogs;
using Imaging.SDK.Actions;
using Imaging.SDK.Actions.LL;
using Imaging.SDK.Elements;
using ImageViewer;
using Xunit;

namespace ImageEditor.Tests
{
    /// <summary>
    /// Non-GUI tests of the library rules the editor rests on.
    /// </summary>
    public class LibraryTests : IDisposable
    {
        /// <summary>
        /// Holds every name that TempFile has handed out to this test instance. xUnit creates a new
        /// class instance for each test, so this list never spans tests.
        /// </summary>
        private readonly List<string> _files = new List<string>();

        // A fresh temp file name, deleted after the test.
        private string TempFile()
        {
            // The GUID in "N" format is 32 hex digits with no dashes, so names cannot collide. The
            // file itself is not created here, which lets a test check what happens when the file
            // is missing.
            string f = Path.Combine(Path.GetTempPath(), "libtest_" + Guid.NewGuid().ToString("N") + ".dat");
            _files.Add(f);
            return f;
        }

        public void Dispose()
        {
            // File.Delete does nothing for a path that does not exist, so names that were never
            // written, such as the missing-file settings case, do not throw here.
            foreach (string f in _files) File.Delete(f);
        }

        private static Bitmap Bmp(int w, int h, Color fill)
        {
            // The format is set explicitly to 32bppArgb so that Color.Transparent and partial
            // alpha values survive in the bitmap.
            Bitmap b = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++) b.SetPixel(x, y, fill);
            return b;
        }

        private static int Px(Bitmap b, int x, int y)
        {
            // ToArgb packs the alpha, red, green and blue values into one int. Comparing these
            // ints checks the full colour, alpha included. Comparing Color values instead would
            // also compare known-colour names, so Color.Red would not equal the same values made
            // with FromArgb.
            return b.GetPixel(x, y).ToArgb();
        }

        // 1. PHP-serialized settings files

        [Fact]
        public void ReadFileParsesPhpArrayWithUtf8ByteLengths()
        {
            string file = TempFile();
            // "Bilder/Ä" is 8 characters but 9 UTF-8 bytes.
            File.WriteAllText(file, "a:4:{s:5:\"Width\";i:800;s:9:\"SizeCheck\";b:0;"
                + "s:4:\"Path\";s:9:\"Bilder/Ä\";s:5:\"Ratio\";d:0.5;}");
            // The reader must take the s:9 length of Path in UTF-8 bytes. If it took 9 characters
            // instead, the value would also swallow the closing quote of "Bilder/Ä".
            Hashtable t = ImageUtilities.Utils.ReadFile(file);
            Assert.Equal(4, t.Count);
            // The values come back with their types: i: as an int, b:0 as false and d: as a
            // double. Because the comparison runs on boxed objects, a long 800 would not count as
            // equal here.
            Assert.Equal(800, t["Width"]);
            Assert.Equal(false, t["SizeCheck"]);
            Assert.Equal("Bilder/Ä", t["Path"]);
            Assert.Equal(0.5, t["Ratio"]);
        }

        [Fact]
        public void SavePhpSerializedRoundTripsUnderAnyCulture()
        {
            string file = TempFile();
            Hashtable t = new Hashtable();
            t["Path"] = "Bilder/Ä";
            t["Width"] = -800;
            t["On"] = true;
            t["Ratio"] = 1.25;
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            // A comma culture must not leak into the file.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            // The culture is restored in finally, so a failing save cannot leave later code on
            // this thread running in de-DE.
            try { Imaging.SDK.Utils.SavePhpSerialized(t, file); }
            finally { Thread.CurrentThread.CurrentCulture = old; }
            // The writer must store the byte length 9, not the character count 8, because that is
            // what ReadFile expects.
            Assert.Contains("s:9:\"Bilder/Ä\";", File.ReadAllText(file));
            Hashtable r = ImageUtilities.Utils.ReadFile(file);
            Assert.Equal(4, r.Count);
            // Each original value must come back equal and of the same type: -800 as an int, true
            // as a bool and 1.25 as a double.
            foreach (DictionaryEntry de in t) Assert.Equal(de.Value, r[de.Key]);
        }

        // 2. Hashtable to object and the settings file

        [Fact]
        public void HashtableToObjectSetsOnlyNamedPropertiesConverted()
        {
            SettingsData target = new SettingsData();
            target.SizeCheckMode = "auto";
            target.Height = 77;
            Hashtable t = new Hashtable();
            // Width arrives as the string "640" and SizeCheck as the int 0. The asserts show both
            // are converted to the property types (the int 640 and false). The key Unknown is
            // ignored, and properties with no key keep their earlier values.
            t["Width"] = "640";
            t["SizeCheck"] = 0;
            t["Unknown"] = 5;
            object result = Imaging.SDK.Utils.HashtableToObject(t, target);
            // The target object is filled in place and then returned, not copied.
            Assert.Same(target, result);
            Assert.Equal(640, target.Width);
            Assert.False(target.SizeCheck);
            Assert.Equal("auto", target.SizeCheckMode);
            Assert.Equal(77, target.Height);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("a:1:{s:15:\"CustomImagePath\";s:1:\"x\";}")]
        public void SettingsReadKeepsDefaultsForMissingKeysOrFile(string content)
        {
            // With null, no file is written, so SettingsRead sees a missing file. With content,
            // only CustomImagePath is present. In both cases SizeCheck stays on, the mode stays
            // "ask" and the size stays 1920 x 1920.
            string file = TempFile();
            if (content != null) File.WriteAllText(file, content);
            SettingsData r = new SettingsData().SettingsRead(file);
            Assert.True(r.SizeCheck);
            Assert.Equal("ask", r.SizeCheckMode);
            Assert.Equal(1920, r.Width);
            Assert.Equal(1920, r.Height);
            Assert.Equal(content == null ? "" : "x", r.CustomImagePath);
        }

        // 3. Size check (never "ask" with an oversized image: that opens a modal dialog)

        [Theory]
        [InlineData(false, 5000, 100, true, true)]
        [InlineData(true, 2000, 100, false, true)]
        [InlineData(true, 100, 2000, false, false)]
        [InlineData(true, 1920, 1920, true, true)]
        [InlineData(true, 300, 400, true, false)]
        public void CheckSizeChangeRejectsOversizeWithoutAskAndTellsOrientation(
            bool check, int w, int h, bool valid, bool landscape)
        {
            SettingsData s = new SettingsData();
            s.SizeCheck = check;
            s.SizeCheckMode = "auto";
            // The "auto" mode keeps the oversized rows away from the dialog. With the check off,
            // 5000 x 100 is valid. With it on, 2000 x 100 and 100 x 2000 are invalid, while 1920 x
            // 1920 is valid, so the limit itself is allowed. A square counts as landscape, and 300
            // x 400 counts as portrait.
            ResizeCheckData d = s.CheckSizeChange(new Size(w, h), TempFile());
            Assert.Equal(valid, d.IsValid);
            Assert.Equal(landscape, d.IsLandscape);
        }

        // 4. Language file

        [Fact]
        public void LangCtrlReturnsValueOrKey()
        {
            string file = TempFile();
            // The file holds a section header, a line starting with ';', and key=value lines whose
            // keys contain a space, '%' and '/'.
            File.WriteAllText(file, "[imageeditor]\n; _comment=no\n_normal 100% = Normal 100 %\n"
                + "_brightness/contrast=Helligkeit/Kontrast\n");
            global::LangCtrl.LangCtrl lang = new global::LangCtrl.LangCtrl(file);
            // Keys are matched with their spaces and '/' intact. The ';' line gives no entry, so
            // that key comes back unchanged. So does an unknown key, and so does any key when the
            // language file is missing.
            Assert.Equal("Normal 100 %", lang.GetMessages("_normal 100%"));
            Assert.Equal("Helligkeit/Kontrast", lang.GetMessages("_brightness/contrast"));
            Assert.Equal("; _comment", lang.GetMessages("; _comment"));
            Assert.Equal("_missing", lang.GetMessages("_missing"));
            Assert.Equal("_normal 100%", new global::LangCtrl.LangCtrl(TempFile()).GetMessages("_normal 100%"));
        }

        // 5. Low-level filters

        [Fact]
        public void OpacityScalesAlphaAndNegativeInvertsColour()
        {
            Bitmap b = Bmp(4, 3, Color.FromArgb(200, 10, 20, 30));
            b.SetPixel(1, 2, Color.FromArgb(255, 1, 2, 3));
            // At 100 the result is still a new bitmap, with every pixel identical. At 50 the alpha
            // of 200 becomes 100 while the red, green and blue values stay the same.
            Bitmap same = _AdjustOpacity.AdjustOpacity(b, 100);
            Assert.NotSame(b, same);
            for (int y = 0; y < 3; y++)
                for (int x = 0; x < 4; x++) Assert.Equal(Px(b, x, y), Px(same, x, y));
            Assert.Equal(Color.FromArgb(100, 10, 20, 30).ToArgb(), Px(_AdjustOpacity.AdjustOpacity(b, 50), 0, 0));
            // Negative maps each colour channel c to 255 - c, so 10, 20, 30 becomes 245, 235, 225,
            // and it leaves the alpha at 200.
            Assert.Equal(Color.FromArgb(200, 245, 235, 225).ToArgb(), Px(_Negative.Negativ(b), 0, 0));
        }

        /// <summary>
        /// The opaque block spans x 2..3 and y 1..2. Left drops columns 0..1, giving 4 x 5 at
        /// offset (2,0). Top|Right drops row 0 and columns 4..5, giving 4 x 4 at (0,1). Bottom
        /// drops rows 3..4, giving 6 x 3. All leaves only the 2 x 2 block. The red pixel found at
        /// (2 - x, 1 - y) checks each offset.
        /// </summary>
        [Theory]
        [InlineData(RemoveTypes.Left, 2, 0, 4, 5)]
        [InlineData(RemoveTypes.Top | RemoveTypes.Right, 0, 1, 4, 4)]
        [InlineData(RemoveTypes.Bottom, 0, 0, 6, 3)]
        [InlineData(RemoveTypes.All, 2, 1, 2, 2)]
        public void RemoveTransparentCutsOnlyNamedSides(RemoveTypes sides, int x, int y, int w, int h)
        {
            // Opaque block at x 2..3, y 1..2 of a 6x5 transparent image.
            Bitmap b = Bmp(6, 5, Color.Transparent);
            b.SetPixel(2, 1, Color.Red);
            b.SetPixel(3, 2, Color.Blue);
            Bitmap r = _RemoveTransparent.RemoveTransparent(b, sides);
            Assert.Equal(new Size(w, h), r.Size);
            Assert.Equal(Color.Red.ToArgb(), Px(r, 2 - x, 1 - y));
        }

        [Fact]
        public void RemovePixelCutsRowsWithinToleranceOnly()
        {
            // Near-white border (diff 5 = tolerance), one red pixel, one pixel just beyond tolerance.
            Bitmap b = Bmp(5, 4, Color.FromArgb(250, 250, 250));
            b.SetPixel(2, 1, Color.Red);
            b.SetPixel(2, 3, Color.FromArgb(249, 250, 250));
            // Compared with white at tolerance 5, 250 differs by 5 and is cut, while 249 differs
            // by 6 and is kept. Only column 2 and rows 1..3 survive, giving 1 x 3 with red at the
            // top and the 249 pixel at the bottom.
            Bitmap r = _RemovePixel.RemovePixel(b, Color.White, 5, RemoveTypes.All);
            Assert.Equal(new Size(1, 3), r.Size);
            Assert.Equal(Color.Red.ToArgb(), Px(r, 0, 0));
            Assert.Equal(Color.FromArgb(249, 250, 250).ToArgb(), Px(r, 0, 2));
        }

        // 6. Resize and crop

        [Theory]
        [InlineData(AspectRatio.Landscape, 10, 999, 10, 5)]
        [InlineData(AspectRatio.Portrait, 999, 10, 20, 10)]
        [InlineData(AspectRatio.Free, 7, 9, 7, 9)]
        public void ResizeFollowsAspectRatio(AspectRatio mode, int w, int h, int ew, int eh)
        {
            // The source is 40 x 20, a ratio of 2:1. Landscape takes the width 10, ignores 999 and
            // gives 10 x 5. Portrait takes the height 10 and gives a width of 20. Free uses both
            // values as given.
            Resize rs = new Resize();
            rs.AspectRatio = mode;
            rs.Width = w;
            rs.Height = h;
            Assert.Equal(new Size(ew, eh), rs.DoAction(Bmp(40, 20, Color.Red)).Size);
        }

        [Fact]
        public void ResizeKeepsTheModeTheEdgesAndTheAlpha()
        {
            Bitmap b = Bmp(40, 30, Color.Red);
            // The left half is red and columns 20..39 are blue.
            using (Graphics g = Graphics.FromImage(b)) g.FillRectangle(Brushes.Blue, 20, 0, 20, 30);
            Resize rs = new Resize();
            rs.Width = 100;
            rs.Height = 25;
            rs.InterpolationMode = InterpolationMode.NearestNeighbor;
            Bitmap r = rs.DoAction(b);
            // With nearest neighbour, a 2.5x horizontal stretch splits exactly at x 50, with no
            // blended column between the colours.
            for (int y = 0; y < 25; y++)
                for (int x = 0; x < 100; x++) Assert.Equal((x < 50 ? Color.Red : Color.Blue).ToArgb(), Px(r, x, y));
            // Smooth modes keep an opaque border opaque and a translucent image's alpha as it was.
            rs.Width = 80;
            rs.Height = 60;
            rs.InterpolationMode = InterpolationMode.Bicubic;
            r = rs.DoAction(b);
            // Bicubic scaling to 80 x 60 must keep the corner pixels at their exact colours, with
            // no darkening at the edges.
            Assert.Equal(Color.Red.ToArgb(), Px(r, 0, 0));
            Assert.Equal(Color.Blue.ToArgb(), Px(r, 79, 59));
            r = rs.DoAction(Bmp(40, 30, Color.FromArgb(128, 0, 200, 0)));
            Assert.Equal(128, r.GetPixel(0, 0).A);
            // The width and height are still 80 x 60, so (40,30) is a middle pixel. The alpha must
            // stay 128 both there and at the corner.
            Assert.Equal(128, r.GetPixel(40, 30).A);
        }

        [Fact]
        public void CropTakesAreaOrCentre()
        {
            Bitmap b = Bmp(6, 4, Color.White);
            b.SetPixel(2, 1, Color.Red);
            Crop c = new Crop();
            c.CropArea = new Rectangle(2, 1, 3, 2);
            // The crop area starts at (2,1), so the red pixel lands at the origin of the 3 x 2
            // result.
            Bitmap r = c.DoAction(b);
            Assert.Equal(new Size(3, 2), r.Size);
            Assert.Equal(Color.Red.ToArgb(), Px(r, 0, 0));
            // Center ignores Left/Top: 2x2 from the middle of 6x4 starts at (2,1).
            c.CropArea = new Rectangle(0, 0, 2, 2);
            c.CenterMode = CenterModes.Center;
            r = c.DoAction(b);
            Assert.Equal(new Size(2, 2), r.Size);
            Assert.Equal(Color.Red.ToArgb(), Px(r, 0, 0));
        }

        // 7. Canvas and image elements

        [Fact]
        public void CanvasDrawsVisibleElementsInOrderOnTransparency()
        {
            Canvas cv = new Canvas();
            // With both flags off, the canvas keeps its 5 x 4 size and each element stays at its
            // own X and Y.
            cv.AutoSize = false;
            cv.AutoCenter = false;
            cv.Width = 5;
            cv.Height = 4;
            cv.Add(new CanvasElement { Image = Bmp(2, 2, Color.Red), X = 0, Y = 0 });
            cv.Add(new CanvasElement { Image = Bmp(2, 2, Color.Blue), X = 1, Y = 1 });
            cv.Add(new CanvasElement { Image = Bmp(2, 2, Color.Lime), X = 3, Y = 2, Visible = false });
            Bitmap r = cv.GetImage();
            Assert.Equal(new Size(5, 4), r.Size);
            Assert.Equal(PixelFormat.Format32bppArgb, r.PixelFormat);
            // Blue was added after red and wins where they overlap at (1,1), so later elements
            // draw on top. The hidden lime element would cover (4,3), but that pixel keeps alpha
            // 0, like (4,0), which no element touches.
            Assert.Equal(Color.Red.ToArgb(), Px(r, 0, 0));
            Assert.Equal(Color.Blue.ToArgb(), Px(r, 1, 1));
            Assert.Equal(Color.Blue.ToArgb(), Px(r, 2, 2));
            Assert.Equal(0, r.GetPixel(4, 0).A);
            Assert.Equal(0, r.GetPixel(4, 3).A);
        }

        [Theory]
        [InlineData(3, 2, true)]
        [InlineData(2, 3, false)]
        [InlineData(2, 2, true)]
        public void ImageElementIsEitherLandscapeOrPortrait(int w, int h, bool landscape)
        {
            // In these rows a square 2 x 2 counts as landscape, and IsPortrait is always the
            // opposite of IsLandscape.
            ImageElement e = new ImageElement(w, h);
            Assert.Equal(landscape, e.IsLandscape);
            Assert.Equal(!landscape, e.IsPortrait);
        }

        // 8. Undo history (slots 2 and 3 have no viewer here)

        [Fact]
        public void UndoHistoryTracksPositionAndSavedState()
        {
            UndoReDo h = new UndoReDo();
            h.Init(2);
            h.SetIndex(2);
            Assert.False(h.CanUndo());
            Assert.False(h.MustSaved(2));
            // Removing the last entry from an empty history leaves nothing to undo, nothing to
            // redo and nothing to save.
            h.RemoveLast();
            Assert.False(h.CanUndo() || h.CanRedo() || h.MustSaved(2));
            h.SetHistory("a", "CanvasChanged", new CanvasChanged { Left = 1 });
            Assert.True(h.CanUndo());
            Assert.True(h.MustSaved(2));
            // SetSaved clears the unsaved flag only for the current position. Moving back with
            // Undo makes the slot unsaved again.
            h.SetSaved();
            Assert.False(h.MustSaved(2));
            // Without a viewer the position still moves.
            h.Undo();
            Assert.True(h.CanRedo());
            Assert.False(h.CanUndo());
            Assert.True(h.MustSaved(2));
            // Adding a new entry after an undo discards the redo step.
            h.SetHistory("b", "CanvasChanged", new CanvasChanged { Top = 1 });
            Assert.False(h.CanRedo());
            Assert.True(h.CanUndo());
        }

        [Fact]
        public void UndoHistoryIsSharedByAllInstances()
        {
            UndoReDo a = new UndoReDo();
            UndoReDo b = new UndoReDo();
            // Instances a and b, and the static WindowInterface.HistoryHandler, all report the
            // same history. This test uses slot 3 so it does not touch the slot 2 entries from the
            // other test.
            a.Init(3);
            a.SetIndex(3);
            Assert.False(b.CanUndo());
            a.SetHistory("x", "CanvasChanged", new CanvasChanged { Right = 2 });
            Assert.True(b.CanUndo());
            Assert.True(Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(3));
        }
    }
}
