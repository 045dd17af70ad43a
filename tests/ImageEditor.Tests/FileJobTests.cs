using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ImageViewer;
using Xunit;

namespace ImageEditor.Tests
{
    public class FileJobTests
    {
        [Fact]
        public void StartOpensImageFileIntoFirstDocument()
        {
            Gui.Run(() =>
            {
                string dir = Gui.NewFolder();
                string file = Gui.SaveImage(dir, Gui.Solid(40, 30, Color.Red), "red.png");
                ImageEditor ed = Gui.Start(dir, file);
                Viewer[] viewers = Gui.Get<Viewer[]>(ed, "Viewers");
                Assert.Equal(new Size(40, 30), viewers[0].GetCanvas());
                Assert.Equal("red.png", viewers[0].MyTitle);
                Assert.False(Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(0));
            });
        }
    }
}
