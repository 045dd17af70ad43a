using System;
using System.Drawing;
using System.Windows.Forms;

namespace MyDialogs
{
    /// <summary>
    /// Message box of the editor: an icon, a message and a row of buttons labelled through the
    /// language file. ConfirmForm and TriState build on it; InfoBox shows it with one OK button.
    /// </summary>
    public class cForm : Form
    {
        protected Label messageLabel = new Label();
        protected PictureBox iconBox = new PictureBox();
        protected FlowLayoutPanel buttonPanel = new FlowLayoutPanel();

        public cForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Font = new Font("Arial", 9F);
            ClientSize = new Size(380, 150);
            iconBox.SetBounds(15, 20, 32, 32);
            messageLabel.SetBounds(60, 20, 305, 80);
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.SetBounds(10, 108, 360, 34);
            Controls.AddRange(new Control[] { iconBox, messageLabel, buttonPanel });
        }

        // Sprachdatei
        private string _langfile = @".\language\de\imageeditor.ini";
        public string LangFile
        {
            get { return _langfile; }
            set { _langfile = value; }
        }

        // Meldungstext
        public string Message
        {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }

        // Symbol
        private ConfirmIcons _confirmicon = ConfirmIcons.None;
        public ConfirmIcons ConfirmIcon
        {
            get { return _confirmicon; }
            set
            {
                _confirmicon = value;
                iconBox.Image = IconFor(value);
            }
        }

        private static Image IconFor(ConfirmIcons icon)
        {
            switch (icon)
            {
                case ConfirmIcons.Warnung: return SystemIcons.Warning.ToBitmap();
                case ConfirmIcons.Question: return SystemIcons.Question.ToBitmap();
                case ConfirmIcons.Error: return SystemIcons.Error.ToBitmap();
                case ConfirmIcons.Info:
                case ConfirmIcons.ÎnfoText: return SystemIcons.Information.ToBitmap();
                default: return null;
            }
        }

        // Schaltflächen nach der Sprachdatei (_yes, _no, _ok, _cancel), die erste ist die Vorgabe
        protected void SetButtons(params DialogResult[] results)
        {
            LangCtrl.LangCtrl lg = new LangCtrl.LangCtrl(_langfile);
            buttonPanel.Controls.Clear();
            for (int i = results.Length - 1; i >= 0; i--)
            {
                Button b = new Button();
                b.Text = lg.GetMessages("_" + results[i].ToString().ToLowerInvariant());
                b.DialogResult = results[i];
                b.TabIndex = i;
                buttonPanel.Controls.Add(b);
                if (i == 0)
                {
                    AcceptButton = b;
                    ActiveControl = b;
                }
                if (results[i] == DialogResult.Cancel || results.Length == 1) CancelButton = b;
            }
        }

        // Hinweis mit einer OK-Schaltfläche
        public static void InfoBox(string message, ConfirmIcons icon)
        {
            using (cForm box = new cForm())
            {
                box.Text = new LangCtrl.LangCtrl(box.LangFile).GetMessages("_info");
                box.Message = message;
                box.ConfirmIcon = icon;
                box.SetButtons(DialogResult.OK);
                box.ShowDialog();
            }
        }
    }
}
