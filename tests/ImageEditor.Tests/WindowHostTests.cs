/*
 * Drives the real editor window through the Gui helper. Each test runs inside Gui.Run, creates a
 * fresh folder, starts the editor on it and opens or saves images there. It then triggers menu
 * items and tool buttons by control name and asserts on the MDI children, the panels and the
 * image. The panel references on WindowInterface are static and read between steps, so these tests
 * depend on the editor setting and clearing them. Modal dialogs are answered by handlers
 * registered with Gui.OnDialog before the action that raises them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ImageViewer;
using Ixvolio.Windows;
using Xunit;

namespace ImageEditor.Tests
{
    public class WindowHostTests
    {
        [Fact]
        public void DocumentsArrangeAndSwitchByMenuAndTab()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer a = Gui.Open(ed, dir, Gui.Solid(50, 40, Color.Red), "a.png");
                Viewer b = Gui.Open(ed, dir, Gui.Solid(50, 40, Color.Red), "b.png");
                // After tilehor both windows share a Top but not a Left. After cascade they differ
                // in both.
                Gui.Click(ed, "tilehorToolStripMenuItem");
                Assert.Equal(a.Top, b.Top);
                Assert.NotEqual(a.Left, b.Left);
                Gui.Click(ed, "cascadeToolStripMenuItem");
                Assert.True(a.Left != b.Left && a.Top != b.Top);
                // win1 activates a. After the tab strip toolStrip2 is shown, toolStripButton6
                // activates b and takes the check mark from toolStripButton5.
                Gui.Click(ed, "win1ToolStripMenuItem");
                Assert.Same(a, ed.ActiveMdiChild);
                Gui.Click(ed, "showtabsToolStripMenuItem");
                Assert.True(Gui.Get<ToolStrip>(ed, "toolStrip2").Visible);
                Gui.Click(ed, "toolStripButton6");
                Assert.Same(b, ed.ActiveMdiChild);
                Assert.True(Gui.Get<ToolStripButton>(ed, "toolStripButton6").Checked);
                Assert.False(Gui.Get<ToolStripButton>(ed, "toolStripButton5").Checked);
            });
        }

        [Fact]
        public void PanelsShowTheLayersAndComeBackWhereTheyWere()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                ImageEditor ed = Gui.Start(dir);
                Viewer v = Gui.Open(ed, dir, Gui.Solid(50, 40, Color.Red), "a.png");
                v.AddLayer(Gui.Solid(10, 10, Color.Blue), "blue");
                Gui.Click(ed, "layerControlToolStripMenuItem");
                Gui.Click(ed, "infoControlToolStripMenuItem");
                // The Window menu is opened while the Checked states of its items are read, then
                // closed again before the panels are inspected.
                Gui.Get<ToolStripMenuItem>(ed, "windowToolStripMenuItem").ShowDropDown();
                Assert.True(Gui.Get<ToolStripMenuItem>(ed, "layerControlToolStripMenuItem").Checked);
                Assert.True(Gui.Get<ToolStripMenuItem>(ed, "infoControlToolStripMenuItem").Checked);
                Gui.Get<ToolStripMenuItem>(ed, "windowToolStripMenuItem").HideDropDown();
                // The first label in the info panel reports the 50 x 40 size of the open image.
                Assert.Contains("50 x 40", Gui.All(WindowInterface.InfoPanel).OfType<Label>().First().Text);
                // The top row is the blue layer: untick visible, tick locked, select the red one.
                CheckBox[] boxes = Gui.All(WindowInterface.LayerPanel).OfType<CheckBox>().ToArray();
                boxes[0].Checked = false;
                boxes[1].Checked = true;
                // Index 1 is the blue layer, which sits in the panel's top row. The last radio
                // button selects index 0, the red base layer.
                Assert.False(v.GetAllLayers()[1].Visible);
                Assert.True(v.GetAllLayers()[1].Locked);
                Gui.All(WindowInterface.LayerPanel).OfType<RadioButton>().Last().PerformClick();
                Assert.Equal(0, v.GetSelectedLayerIndex());
                WindowInterface.LayerPanel.Location = new Point(33, 44);
                // The handler answers the TriState dialog raised by Close with No. After a pump
                // the static LayerPanel is null, and restarting on the same folder brings it back
                // at (33, 44).
                Gui.OnDialog<MyDialogs.TriState>(d => Gui.Press(d, DialogResult.No));
                ed.Close();
                Gui.Pump();
                Assert.Null(WindowInterface.LayerPanel);
                ed = Gui.Start(dir);
                Assert.Equal(new Point(33, 44), WindowInterface.LayerPanel.Location);
                Assert.NotNull(WindowInterface.InfoPanel);
                // Window reset forgets the place and reopens the panel at its default one.
                Gui.Click(ed, "windowResetToolStripMenuItem");
                Assert.NotEqual(new Point(33, 44), WindowInterface.LayerPanel.Location);
                // After the reset, no layerCtrl.dat is left in the presets folder.
                Assert.False(File.Exists(dir + "presets/layerCtrl.dat"));
            });
        }

        [Fact]
        public void HelpButtonShowsOnlyWithAHelpMode()
        {
            Gui.Run(() =>
            {
                ImageEditor ed = Gui.Start(Gui.NewFolder());
                // toolStripButton10 is unavailable with the default help mode. It becomes
                // available once the start callback sets HelpMode to Seldaria.
                Assert.False(Gui.Get<ToolStripButton>(ed, "toolStripButton10").Available);
                ed.Close();
                ed = Gui.Start(Gui.NewFolder(), "", e => e.HelpMode = HelpModes.Seldaria);
                Assert.True(Gui.Get<ToolStripButton>(ed, "toolStripButton10").Available);
            });
        }

        [Fact]
        public void EyeCatcherSaveHandsTheImageBackAndCloses()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                string file = Gui.SaveImage(dir, Gui.Solid(50, 40, Color.Red), "eye.png");
                // The editor is built by hand so its mode and paths are set before ShowDialog. The
                // handler runs once shown is true, records whether Open is hidden, then clicks
                // negative and save.
                ImageEditor ed = new ImageEditor();
                ed.ImageEditorMode = ImageEditorModes.EyeCatcher;
                ed.ImageFile = file;
                ed.PresetPath = dir + "presets/";
                ed.HistoryPath = dir + "history/";
                bool openHidden = false, shown = false;
                ed.Shown += delegate { shown = true; };
                Gui.OnDialog<ImageEditor>(e =>
                {
                    openHidden = !Gui.Get<ToolStripMenuItem>(e, "openToolStripMenuItem").Available;
                    Gui.Get<ToolStripItem>(e, "negativeToolStripMenuItem").PerformClick();
                    Gui.Get<ToolStripItem>(e, "saveToolStripMenuItem").PerformClick();
                }, e => shown);
                // Saving in EyeCatcher mode ends the dialog with OK and leaves the edited image in
                // Img at its original 50 x 40. Red 255,0,0 negated becomes cyan 0,255,255.
                Assert.Equal(DialogResult.OK, ed.ShowDialog());
                Assert.True(openHidden);
                Assert.Equal(new Size(50, 40), ed.Img.Size);
                Assert.Equal(Color.Cyan.ToArgb(), ed.Img.GetPixel(1, 1).ToArgb());
            });
        }

        [Fact]
        public void ALongFilterShowsTheWaitWindow()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                StandardDialogs.SettingsData sd = new StandardDialogs.SettingsData();
                sd.SizeCheck = false;
                Directory.CreateDirectory(dir + "presets");
                // The size check is switched off before the editor starts, so opening the 4000 x
                // 3000 image needs no size dialog.
                sd.SettingsSave(dir + "presets/prgData.dat");
                ImageEditor ed = Gui.Start(dir, Gui.SaveImage(dir, Gui.Solid(4000, 3000, Color.Red), "big.png"));
                bool seen = false;
                Thread watch = new Thread(() =>
                {
                    // The watcher polls Application.OpenForms every 5 ms, up to 400 times, while
                    // the UI thread runs the filter. InvalidOperationException from reading the
                    // form list while it changes is swallowed, and the watcher tries again.
                    for (int i = 0; i < 400 && !seen; i++)
                    {
                        try { seen = Application.OpenForms.OfType<Imaging.SDK.Dialogs.Wait>().Any(); } catch (InvalidOperationException) { }
                        Thread.Sleep(5);
                    }
                });
                watch.Start();
                Gui.Click(ed, "grayscaleToolStripMenuItem");
                // Join waits until the watcher has seen the Wait dialog or used up its 400 tries.
                watch.Join();
                Assert.True(seen);
            });
        }
    }
}
