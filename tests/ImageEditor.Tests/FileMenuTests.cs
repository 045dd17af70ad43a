/*
 * Checks the File-menu paths of the real editor. These cover starting with an image file, creating
 * new documents up to the limit of four, resizing large images on open according to saved
 * settings, and keeping settings across a restart. They also cover saving flattened layers,
 * handing an import to the host, and the save prompts on close and exit. Settings and presets live
 * in the per-test folder passed to Gui.Start. Tests that need a settings file write it there
 * before the editor starts. Dialog answers are always queued before the click that opens the
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Imaging.SDK.Dialogs;
using ImageViewer;
using MyDialogs;
using Xunit;

namespace ImageEditor.Tests
{
    public class FileMenuTests
    {
        [Fact]
        public void StartOpensImageFileIntoFirstDocument()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                string file = Gui.SaveImage(dir, Gui.Solid(40, 30, Color.Red), "red.png");
                // The second argument is the image the editor opens at start.
                ImageEditor ed = Gui.Start(dir, file);
                Viewer[] viewers = Gui.Get<Viewer[]>(ed, "Viewers");
                Assert.Equal(new Size(40, 30), viewers[0].GetCanvas());
                Assert.Equal("red.png", viewers[0].MyTitle);
                // Opening a file does not mark the document as changed.
                Assert.False(Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(0));
            });
        }

        [Fact]
        public void NewDocumentTakesNameAndSizeAndFifthIsRefused()
        {
            Gui.Run(() =>
            {
                ImageEditor ed = Gui.Start(Gui.NewFolder());
                // The first NewWindow dialog gets a name and a 300x200 canvas before OK.
                Gui.OnDialog<NewWindow>(d => { d.WinName = "Plakat"; d.CanvasSize = new Size(300, 200); Gui.Press(d, DialogResult.OK); });
                Gui.Click(ed, "newToolStripMenuItem");
                Viewer[] viewers = Gui.Get<Viewer[]>(ed, "Viewers");
                Assert.Equal(new Size(300, 200), viewers[0].GetCanvas());
                // The window menu entry for the first document shows the name typed in the dialog.
                Assert.Equal("Plakat", Gui.Get<ToolStripMenuItem>(ed, "win1ToolStripMenuItem").Text);
                // Three more documents are created with the dialog's defaults, filling all four
                // slots.
                for (int i = 1; i < 4; i++)
                {
                    Gui.OnDialog<NewWindow>(d => Gui.Press(d, DialogResult.OK));
                    Gui.Click(ed, "newToolStripMenuItem");
                }
                // The fourth default-named document is numbered 4 in its title.
                Assert.Equal("Unbenannt - 4", viewers[3].MyTitle);
                string message = null;
                Gui.OnDialog<NewWindow>(d => Gui.Press(d, DialogResult.OK));
                // The filter keeps this handler off any ConfirmForm, so only the plain message box
                // is answered here.
                Gui.OnDialog<cForm>(d => { message = d.Message; Gui.Press(d, DialogResult.OK); }, d => !(d is ConfirmForm));
                Gui.Click(ed, "newToolStripMenuItem");
                // The dialog still appears for the fifth request, but the editor then refuses it
                // with this message.
                Assert.StartsWith("Es sind bereits vier Dokumente", message);
            });
        }
    
        [Fact]
        public void OpenResizesLargeImagesAsTheSettingsSay()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                // A 100x100 size limit is saved to presets/prgData.dat before Start, so the editor
                // reads it when it starts.
                StandardDialogs.SettingsData sd = new StandardDialogs.SettingsData();
                sd.Width = 100;
                sd.Height = 100;
                Directory.CreateDirectory(dir + "presets");
                sd.SettingsSave(dir + "presets/prgData.dat");
                string file = Gui.SaveImage(dir, Gui.Solid(200, 100, Color.Red), "wide.png");
                ImageEditor ed = Gui.Start(dir);
                Viewer[] viewers = Gui.Get<Viewer[]>(ed, "Viewers");
                // Mode "ask": Yes resizes to the width limit, No keeps the size.
                Gui.OnFileDialog(file);
                // Yes scales the 200x100 image to the 100 px width limit: the factor is 100/200 =
                // 0.5, which gives a height of 100*0.5 = 50.
                Gui.OnDialog<ConfirmForm>(d => Gui.Press(d, DialogResult.Yes));
                Gui.Click(ed, "openToolStripMenuItem");
                Assert.Equal(new Size(100, 50), viewers[0].GetCanvas());
                Assert.Equal("wide.png", Gui.Get<ToolStripMenuItem>(ed, "win1ToolStripMenuItem").Text);
                Gui.OnFileDialog(file);
                Gui.OnDialog<ConfirmForm>(d => Gui.Press(d, DialogResult.No));
                Gui.Click(ed, "openToolStripMenuItem");
                // No keeps the original 200x100 in the second document slot.
                Assert.Equal(new Size(200, 100), viewers[1].GetCanvas());
                // Mode "auto", set in the settings dialog: resized without a question.
                Gui.OnDialog<StandardDialogs.Settings>(d => { Gui.Get<ComboBox>(d, "_mode").SelectedIndex = 1; Gui.Press(d, DialogResult.OK); });
                Gui.Click(ed, "settingsToolStripMenuItem1");
                bool asked = false;
                // This handler only records whether a ConfirmForm appeared; the assertion below
                // expects it never did.
                Gui.OnDialog<ConfirmForm>(d => { asked = true; Gui.Press(d, DialogResult.No); });
                Gui.OnFileDialog(file);
                Gui.Click(ed, "openToolStripMenuItem");
                Assert.False(asked);
                Assert.Equal(new Size(100, 50), viewers[2].GetCanvas());
                // A resize made while opening does not count as an unsaved change.
                Assert.False(Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(2));
            });
        }

        [Fact]
        public void SettingsAreSavedAndReadAtTheNextStart()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Gui.OnDialog<StandardDialogs.Settings>(d =>
                {
                    Gui.Get<CheckBox>(d, "_sizecheck").Checked = false;
                    // The size check is turned off, the width set to 640 and the custom path set
                    // to the test folder.
                    Gui.Set(d, "_width", 640);
                    Gui.Get<TextBox>(d, "_path").Text = dir;
                    Gui.Press(d, DialogResult.OK);
                });
                Gui.Click(ed, "settingsToolStripMenuItem1");
                // The editor is closed and a new one started on the same folder, so the values
                // must come back from the file written by the settings dialog.
                ed.Close();
                ed = Gui.Start(dir);
                StandardDialogs.SettingsData read = Gui.Get<StandardDialogs.SettingsData>(ed, "PrgSettings");
                Assert.False(read.SizeCheck);
                Assert.Equal(640, read.Width);
                Assert.Equal(dir, read.CustomImagePath);
            });
        }

        // A document of 60x40 with a red layer and a hidden blue one, and a green one at (10,5).
        private static Viewer ThreeLayers(ImageEditor ed, string dir)
        {
            // Red 60x40 base layer.
            Viewer v = Gui.Open(ed, dir, Gui.Solid(60, 40, Color.Red), "base.png");
            v.AddLayer(Gui.Solid(60, 40, Color.Blue), "blue");
            // The blue layer covers the whole base layer but is hidden, so a flattened save must
            // show red.
            v.GetAllLayers()[1].Visible = false;
            v.AddLayer(Gui.Solid(20, 10, Color.Lime), "green");
            // The chained assignment sets both the Work and the Source position to 10, and the
            // next line does the same for y with 5.
            v.GetAllLayers()[2].Work_X = v.GetAllLayers()[2].Source_X = 10;
            v.GetAllLayers()[2].Work_Y = v.GetAllLayers()[2].Source_Y = 5;
            return v;
        }

        [Fact]
        public void SaveWritesTheVisibleLayersAtTheirPlaces()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                ThreeLayers(ed, dir);
                Gui.OnDialog<SaveImage>(d => { Gui.Get<TextBox>(d, "_file").Text = dir + "out.png"; Gui.Press(d, DialogResult.OK); });
                // toolStripButton3 opens the SaveImage dialog, which gets the target file name
                // typed in before OK.
                Gui.Click(ed, "toolStripButton3");
                using (Bitmap b = new Bitmap(dir + "out.png"))
                {
                    Assert.Equal(new Size(60, 40), b.Size);
                    // At (5,5) the hidden blue layer is skipped and the green one does not reach,
                    // so red shows.
                    Assert.Equal(Color.Red.ToArgb(), b.GetPixel(5, 5).ToArgb());
                    // The green layer spans x 10..29 and y 5..14, so (12,7) lies inside it.
                    Assert.Equal(Color.Lime.ToArgb(), b.GetPixel(12, 7).ToArgb());
                }
                // Saving clears the unsaved-change flag.
                Assert.False(Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(0));
            });
        }

        [Fact]
        public void ImportHandsTheHostTheFlattenedFile()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                List<ImportArgv> got = new List<ImportArgv>();
                string file = Gui.SaveImage(dir, Gui.Solid(30, 20, Color.Red), "logo.png");
                // The setup callback runs before the paths are set and before Show; it enables
                // import and records each ImportArgv the editor raises.
                ImageEditor ed = Gui.Start(dir, file, e => { e.CanImport = true; e.ImportHandler += (s, a) => got.Add(a); });
                // The _import button is clicked instead of pressing a DialogResult button.
                Gui.OnDialog<SaveImage>(d => Gui.Get<Button>(d, "_import").PerformClick());
                Gui.Click(ed, "importToolStripMenuItem");
                Assert.Single(got);
                Assert.Equal("logo.png", got[0].Name);
                // The handed file holds the image at its original 30x20 size.
                using (Bitmap b = new Bitmap(got[0].FileName)) Assert.Equal(new Size(30, 20), b.Size);
            });
        }

        [Fact]
        public void ClosingAChangedDocumentAsksAndActsOnTheAnswer()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir, Gui.SaveImage(dir, Gui.Solid(30, 20, Color.Red), "a.png"));
                Viewer[] viewers = Gui.Get<Viewer[]>(ed, "Viewers");
                Viewer v = viewers[0];
                // The negative filter marks the document as changed, so closing it asks a TriState
                // question.
                Gui.Click(ed, "negativeToolStripMenuItem");
                // Cancel on the question keeps the document open in its slot.
                Gui.OnDialog<TriState>(d => Gui.Press(d, DialogResult.Cancel));
                v.Close();
                // Close is followed by Pump, so the close and its prompt run before the assertion.
                Gui.Pump();
                Assert.Same(v, viewers[0]);
                // Yes, then Cancel in the save dialog: nothing was saved, so it stays open.
                Gui.OnDialog<TriState>(d => Gui.Press(d, DialogResult.Yes));
                Gui.OnDialog<SaveImage>(d => Gui.Press(d, DialogResult.Cancel));
                v.Close();
                Gui.Pump();
                Assert.Same(v, viewers[0]);
                // No closes without saving and frees the slot.
                Gui.OnDialog<TriState>(d => Gui.Press(d, DialogResult.No));
                v.Close();
                Gui.Pump();
                Assert.Null(viewers[0]);
                // Exit: Yes saves first; the panel positions are written.
                ed.ImageFile = "";
                Gui.OnFileDialog(dir + "a.png");
                Gui.Click(ed, "openToolStripMenuItem");
                Gui.Click(ed, "negativeToolStripMenuItem");
                // Showing the layer control panel means its positions are written to
                // presets/layerCtrl.dat on exit.
                Gui.Click(ed, "layerControlToolStripMenuItem");
                // Exit cancelled at the prompts (the document's, then the editor's): the editor
                // stays and its undo data too.
                Gui.OnDialog<TriState>(d => { Gui.OnDialog<TriState>(d2 => Gui.Press(d2, DialogResult.Cancel), d2 => d2 != d); Gui.Press(d, DialogResult.Cancel); });
                Gui.Click(ed, "exitToolStripMenuItem");
                // A cancelled exit leaves the editor visible.
                Assert.True(ed.Visible);
                // Undo still works after the cancelled exit, and redo puts the negative back
                // before the real exit.
                Gui.Click(ed, "undoToolStripMenuItem");
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)viewers[0].GetSelectedImage()).GetPixel(1, 1).ToArgb());
                Gui.Click(ed, "redoToolStripMenuItem");
                // Yes on the prompt opens the SaveImage dialog, which saves to saved.png.
                Gui.OnDialog<TriState>(d => Gui.Press(d, DialogResult.Yes));
                Gui.OnDialog<SaveImage>(d => { Gui.Get<TextBox>(d, "_file").Text = dir + "saved.png"; Gui.Press(d, DialogResult.OK); });
                Gui.Click(ed, "exitToolStripMenuItem");
                Assert.True(ed.IsDisposed || !ed.Visible);
                // The saved file holds the negative: cyan where the original was red.
                using (Bitmap b = new Bitmap(dir + "saved.png")) Assert.Equal(Color.Cyan.ToArgb(), b.GetPixel(1, 1).ToArgb());
                Assert.True(File.Exists(dir + "presets/layerCtrl.dat"));
            });
        }
    }
}
