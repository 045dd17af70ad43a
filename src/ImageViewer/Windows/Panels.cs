using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixvolio.Windows;

namespace ImageViewer.Windows
{
    /// <summary>
    /// Base of the tool panels: a small tool window owned by the editor that follows the active
    /// document.
    /// </summary>
    public class PanelBase : Form
    {
        protected LangCtrl.LangCtrl Lg = new LangCtrl.LangCtrl(WindowInterface.Languagefile);

        public PanelBase()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            Font = new Font("Arial", 8.25F);
            ClientSize = new Size(270, 150);
            WindowInterface.ViewerChanged += OnViewerChanged;
        }

        // Aktives Dokument des Editors
        protected Viewer ActiveViewer
        {
            get
            {
                Form owner = Owner;
                Viewer v = owner == null ? null : owner.ActiveMdiChild as Viewer;
                return v != null && !v.IsDisposed ? v : null;
            }
        }

        private void OnViewerChanged(object sender, EventArgs e)
        {
            if (!IsDisposed) Refill();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Refill();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            WindowInterface.ViewerChanged -= OnViewerChanged;
            base.OnFormClosed(e);
        }

        protected virtual void Refill()
        {
        }
    }

    /// <summary>
    /// Lists the layers of the active document, topmost first: selecting a row selects the layer,
    /// the check boxes show or hide and lock it.
    /// </summary>
    public class LayerControl : PanelBase
    {
        private List<Control[]> _rows = new List<Control[]>();
        private bool _filling = false;

        public LayerControl()
        {
            Text = Lg.GetMessages("_layer_ctrl");
        }

        protected override void Refill()
        {
            Viewer v = ActiveViewer;
            List<ImageItem> layers = v == null ? new List<ImageItem>() : v.GetAllLayers();
            _filling = true;
            if (_rows.Count != layers.Count)
            {
                foreach (Control[] row in _rows) foreach (Control c in row) c.Dispose();
                _rows.Clear();
                for (int i = 0; i < layers.Count; i++) _rows.Add(NewRow(i));
            }
            for (int i = 0; i < layers.Count; i++)
            {
                // Row 0 shows the topmost layer.
                ImageItem item = layers[layers.Count - 1 - i];
                Control[] row = _rows[i];
                row[0].Text = item.Name;
                ((RadioButton)row[0]).Checked = v.GetSelectedLayerIndex() == item.LayerIndex;
                ((CheckBox)row[1]).Checked = item.Visible;
                ((CheckBox)row[2]).Checked = item.Locked;
            }
            _filling = false;
        }

        private Control[] NewRow(int row)
        {
            RadioButton name = new RadioButton();
            CheckBox visible = new CheckBox();
            CheckBox locked = new CheckBox();
            name.SetBounds(8, 8 + row * 28, 110, 22);
            name.AutoCheck = false;
            visible.SetBounds(122, 8 + row * 28, 65, 22);
            visible.Text = Lg.GetMessages("_visible");
            locked.SetBounds(188, 8 + row * 28, 78, 22);
            locked.Text = Lg.GetMessages("_locked");
            name.Click += delegate { Act(row, item => ActiveViewer.SelectLayer(item.LayerIndex)); };
            visible.CheckedChanged += delegate { Act(row, item => item.Visible = visible.Checked); };
            locked.CheckedChanged += delegate { Act(row, item => item.Locked = locked.Checked); };
            Controls.AddRange(new Control[] { name, visible, locked });
            return new Control[] { name, visible, locked };
        }

        // Änderung an der Ebene einer Zeile, danach neu zeichnen
        private void Act(int row, Action<ImageItem> change)
        {
            Viewer v = ActiveViewer;
            if (_filling || v == null) return;
            List<ImageItem> layers = v.GetAllLayers();
            change(layers[layers.Count - 1 - row]);
            v.LayerDraw();
        }
    }

    /// <summary>
    /// Shows the active document's canvas size, zoom, the selected layer and the selection box.
    /// </summary>
    public class InfoControl : PanelBase
    {
        private Label _info = new Label();

        public InfoControl()
        {
            Text = Lg.GetMessages("_infoCtrl");
            _info.Dock = DockStyle.Fill;
            _info.Padding = new Padding(6);
            Controls.Add(_info);
        }

        protected override void Refill()
        {
            Viewer v = ActiveViewer;
            if (v == null)
            {
                _info.Text = "";
                return;
            }
            Size canvas = v.GetCanvas();
            string text = Lg.GetMessages("_canvas") + ": " + canvas.Width + " x " + canvas.Height + Environment.NewLine
                + Lg.GetMessages("_zoom") + ": " + v.GetZoom() + " %" + Environment.NewLine;
            ImageItem item = v.GetSelectedLayer();
            if (item != null)
            {
                text += Lg.GetMessages("_layer") + ": " + item.Name + Environment.NewLine
                    + Lg.GetMessages("_position") + ": " + item.Work_X + ", " + item.Work_Y + Environment.NewLine
                    + Lg.GetMessages("_size") + ": " + item.SourceImage.Width + " x " + item.SourceImage.Height + Environment.NewLine;
            }
            Rectangle box = v.SelectBox;
            if (!box.IsEmpty)
            {
                text += Lg.GetMessages("_selection") + ": " + box.X + ", " + box.Y + " / " + box.Width + " x " + box.Height;
            }
            _info.Text = text;
        }
    }
}
