using System;
using System.Windows.Forms;

namespace MyDialogs
{
    /// <summary>
    /// Asks a question with Yes/No or OK/Cancel; DialogResult tells the answer.
    /// </summary>
    public class ConfirmForm : cForm
    {
        // Schaltflächensatz
        private ButtonSets _buttonset = ButtonSets.YesNo;
        public ButtonSets ButtonSet
        {
            get { return _buttonset; }
            set { _buttonset = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (_buttonset == ButtonSets.YesNo) SetButtons(DialogResult.Yes, DialogResult.No);
            else SetButtons(DialogResult.OK, DialogResult.Cancel);
            base.OnLoad(e);
        }
    }
}
