using System;
using System.Windows.Forms;

namespace MyDialogs
{
    /// <summary>
    /// Asks with Yes, No and Cancel; Info is the caption.
    /// </summary>
    public class TriState : cForm
    {
        // Überschrift
        public string Info
        {
            get { return Text; }
            set { Text = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            SetButtons(DialogResult.Yes, DialogResult.No, DialogResult.Cancel);
            base.OnLoad(e);
        }
    }
}
