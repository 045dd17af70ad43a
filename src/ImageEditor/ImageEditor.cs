/*
 * Runs an MDI image editor that holds up to four Viewer child windows, each a layered document
 * whose slot in Viewers also serves as its index in WindowInterface.HistoryHandler. Most menu and
 * toolbar handlers take the selected layer of the active viewer (ActiveViewer, -1 when none). They
 * either run a filter directly or let a modal dialog edit a clone, then pass the old and new
 * bitmaps to FinModifyJob, which swaps the image in and records a history entry. Canvas and
 * alignment handlers change the viewer directly and push their own records. Saving draws the
 * visible layers onto one canvas and hands it to a save dialog; in EyeCatcher mode it returns the
 * result through Img instead. Properties are read when the form loads, and one FormClosing handler
 * serves both the editor and its viewers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using Imaging.SDK;
using Imaging.SDK.Actions;
using Imaging.SDK.Actions.LL;
using Imaging.SDK.Elements;
using Imaging.SDK.Dialogs;
using LangCtrl;
using ImageViewer;
using ImageViewer.Windows;
using ImageUtilities;
using MyDialogs;

namespace ImageEditor
{
    public class ImageEditor : Form
    {
        #region EventHandler
        /// <summary>
        /// save_ImportHandler has the same (sender, ImportArgv) shape as the save dialog's own
        /// handler type, so it can pass the dialog's argument on unchanged.
        /// </summary>
        public delegate void ImportRequestHandler(object sender, ImportArgv e);
        /// <summary>
        /// Backing delegate for ImportHandler; it stays null until someone subscribes, which
        /// save_ImportHandler checks before invoking it.
        /// </summary>
        private ImportRequestHandler importRequested = null;
        /// <summary>
        /// Explicit accessors only add to and remove from importRequested; the event is raised from
        /// save_ImportHandler, that is, while the import save dialog opened by DoImport is running.
        /// </summary>
        public event ImportRequestHandler ImportHandler
        {
            add
            {
                importRequested += value;
            }
            remove
            {
                importRequested -= value;
            }
        }
        #endregion
        #region Init
        /// <summary>
        /// Double buffering is switched on both through the property and through the control
        /// styles; AllPaintingInWmPaint makes erasing and painting happen in one WM_PAINT pass,
        /// which cuts flicker while the MDI children redraw.
        /// </summary>
        public ImageEditor()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
        /// <summary>
        /// Disposes the designer container when called from Dispose(); viewers, bitmaps and the
        /// wait worker held in fields are not touched here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer container; timer1 is created with it, so disposing the container also disposes
        /// the timer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Localized string source, created in LoadText from _langfile; every handler that calls
        /// Lg.GetMessages depends on the Load handler having run first.
        /// </summary>
        private LangCtrl.LangCtrl Lg;
        /// <summary>
        /// Last bitmap produced by LoadImage or the text-layer handler. Callers read it right after
        /// that call to add it as a layer, so it is shared scratch state rather than the image of
        /// any one document.
        /// </summary>
        private Bitmap originalImage = null;
        /// <summary>
        /// Last zoom percentage computed by the zoom step handlers, kept within 10..200 by their
        /// clamps.
        /// </summary>
        private int zoom = 100;
        private int zoomCurrent = 100;
        /// <summary>
        /// Document slots. A slot's number is also the viewer's MyIndex, its history index and the
        /// number of its window item and tab button: slot 0 goes with win1ToolStripMenuItem and
        /// toolStripButton5, slot 3 with win4ToolStripMenuItem and toolStripButton8.
        /// </summary>
        private Viewer[] Viewers = null;
        private Boolean autoFit = false;
        /// <summary>
        /// Length of Viewers. The closing, activation, tab and menu code spell out exactly four
        /// slots by hand, so changing this value means changing those blocks as well.
        /// </summary>
        private int ImageViewerMaxCount = 4;
        /// <summary>
        /// Most layers one document may hold; adding an image layer or pasting is refused with a
        /// message once GetAllLayers().Count has reached it.
        /// </summary>
        private int ImageViewerMaxLayers = 4;
        /// <summary>
        /// Localized text shown in the wait window; filled at the end of LoadText and read from the
        /// worker thread in wait_DoWork.
        /// </summary>
        private string MsgProcessing = "";
        /// <summary>
        /// Program settings such as the resize limits and a custom image folder. This instance is
        /// replaced by SettingsRead during Load, and by a clone when the settings dialog ends with
        /// OK.
        /// </summary>
        private global::ImageEditor.StandardDialogs.SettingsData PrgSettings = new global::ImageEditor.StandardDialogs.SettingsData();

        /// <summary>
        /// Slot of the document that has focus, or -1 when no document is open. Some handlers
        /// return early on -1; others index Viewers with it directly and rely on their menus being
        /// disabled while no document exists.
        /// </summary>
        private int ActiveViewer = -1;
        #endregion
        #region Designer
        /// <summary>
        /// Builds the menu bar, both tool strips, panel2 and timer1 and wires the click handlers.
        /// The Text values set here are overwritten by LoadText. Save, import, undo, redo, copy,
        /// paste and documents start disabled, and the window items and tab buttons start hidden
        /// until a document fills their slot.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageEditor));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bearbeitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.imageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.brightnesscontrastToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saturationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.colorslevelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stylizingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.blackwhiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.grayscaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sepiaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tintToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.negativeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transformingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.rotate90ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotate180ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotate270ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotatemanuellToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.standardformatsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.freecroppingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.bordercutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imagesizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pixelmanipulationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.opacityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.speceffectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.borderToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dropshadowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.canvasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.adjustcanvaseoimageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.canvasincrease10pxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.canvastoshowallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.canvaschangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.layersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newtextlayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.reducetoonelayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.layerControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.windowResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton10 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton9 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton12 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButton1 = new Imaging.SDK.Controls.ToolStripSplitButtonCheckable();
            this.centerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imagevercenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imagehorcenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.imagealigntopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imagealignrightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imagealignbottomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imagealiginleftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton11 = new System.Windows.Forms.ToolStripButton();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom100ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToFitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.newimagelayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.documentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tilehorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tilevertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showtabsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.win1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.win2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.win3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.win4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton4,
            this.toolStripButton3,
            this.toolStripSeparator2,
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripButton10,
            this.toolStripLabel1,
            this.toolStripSeparator6,
            this.toolStripButton9,
            this.toolStripButton12,
            this.toolStripSplitButton1,
            this.toolStripButton11,
            this.toolStripSeparator11});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(971, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(78, 22);
            this.toolStripLabel1.Text = "toolStripLabel1";
            this.toolStripLabel1.Visible = false;
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.bearbeitenToolStripMenuItem,
            this.imageToolStripMenuItem,
            this.canvasToolStripMenuItem,
            this.layersToolStripMenuItem,
            this.windowToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(971, 24);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.importToolStripMenuItem,
            this.toolStripSeparator15,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.newToolStripMenuItem.Text = "_new";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(118, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.exitToolStripMenuItem.Text = "_exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // bearbeitenToolStripMenuItem
            // 
            this.bearbeitenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoToolStripMenuItem,
            this.redoToolStripMenuItem,
            this.toolStripSeparator1,
            this.zoomToolStripMenuItem,
            this.toolStripSeparator10,
            this.copyToolStripMenuItem,
            this.toolStripMenuItem2,
            this.toolStripSeparator18,
            this.settingsToolStripMenuItem1});
            this.bearbeitenToolStripMenuItem.Name = "bearbeitenToolStripMenuItem";
            this.bearbeitenToolStripMenuItem.Size = new System.Drawing.Size(71, 20);
            this.bearbeitenToolStripMenuItem.Text = "Bearbeiten";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(126, 6);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(126, 6);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(126, 6);
            // 
            // imageToolStripMenuItem
            // 
            this.imageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.stylizingToolStripMenuItem,
            this.transformingToolStripMenuItem,
            this.toolStripSeparator9,
            this.toolStripMenuItem1,
            this.imagesizeToolStripMenuItem,
            this.pixelmanipulationToolStripMenuItem,
            this.toolStripSeparator12,
            this.speceffectsToolStripMenuItem});
            this.imageToolStripMenuItem.Name = "imageToolStripMenuItem";
            this.imageToolStripMenuItem.Size = new System.Drawing.Size(49, 20);
            this.imageToolStripMenuItem.Text = "Image";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.brightnesscontrastToolStripMenuItem,
            this.gammaToolStripMenuItem,
            this.saturationToolStripMenuItem,
            this.colorslevelsToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.settingsToolStripMenuItem.Text = "_settings";
            // 
            // brightnesscontrastToolStripMenuItem
            // 
            this.brightnesscontrastToolStripMenuItem.Name = "brightnesscontrastToolStripMenuItem";
            this.brightnesscontrastToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.brightnesscontrastToolStripMenuItem.Text = "_brightness/contrast";
            this.brightnesscontrastToolStripMenuItem.Click += new System.EventHandler(this.brightnesscontrastToolStripMenuItem_Click);
            // 
            // gammaToolStripMenuItem
            // 
            this.gammaToolStripMenuItem.Name = "gammaToolStripMenuItem";
            this.gammaToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.gammaToolStripMenuItem.Text = "_gamma";
            this.gammaToolStripMenuItem.Click += new System.EventHandler(this.gammaToolStripMenuItem_Click);
            // 
            // saturationToolStripMenuItem
            // 
            this.saturationToolStripMenuItem.Name = "saturationToolStripMenuItem";
            this.saturationToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.saturationToolStripMenuItem.Text = "_saturation";
            this.saturationToolStripMenuItem.Click += new System.EventHandler(this.saturationToolStripMenuItem_Click);
            // 
            // colorslevelsToolStripMenuItem
            // 
            this.colorslevelsToolStripMenuItem.Name = "colorslevelsToolStripMenuItem";
            this.colorslevelsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.colorslevelsToolStripMenuItem.Text = "_colorslevels";
            this.colorslevelsToolStripMenuItem.Click += new System.EventHandler(this.colorslevelsToolStripMenuItem_Click);
            // 
            // stylizingToolStripMenuItem
            // 
            this.stylizingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.blackwhiteToolStripMenuItem,
            this.toolStripSeparator3,
            this.grayscaleToolStripMenuItem,
            this.sepiaToolStripMenuItem,
            this.tintToolStripMenuItem,
            this.negativeToolStripMenuItem});
            this.stylizingToolStripMenuItem.Name = "stylizingToolStripMenuItem";
            this.stylizingToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.stylizingToolStripMenuItem.Text = "_stylizing";
            // 
            // blackwhiteToolStripMenuItem
            // 
            this.blackwhiteToolStripMenuItem.Name = "blackwhiteToolStripMenuItem";
            this.blackwhiteToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.blackwhiteToolStripMenuItem.Text = "_blackwhite";
            this.blackwhiteToolStripMenuItem.Click += new System.EventHandler(this.blackwhiteToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(138, 6);
            // 
            // grayscaleToolStripMenuItem
            // 
            this.grayscaleToolStripMenuItem.Name = "grayscaleToolStripMenuItem";
            this.grayscaleToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.grayscaleToolStripMenuItem.Text = "_grayscale";
            this.grayscaleToolStripMenuItem.Click += new System.EventHandler(this.grayscaleToolStripMenuItem_Click);
            // 
            // sepiaToolStripMenuItem
            // 
            this.sepiaToolStripMenuItem.Name = "sepiaToolStripMenuItem";
            this.sepiaToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.sepiaToolStripMenuItem.Text = "_sepia";
            this.sepiaToolStripMenuItem.Click += new System.EventHandler(this.sepiaToolStripMenuItem_Click);
            // 
            // tintToolStripMenuItem
            // 
            this.tintToolStripMenuItem.Name = "tintToolStripMenuItem";
            this.tintToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.tintToolStripMenuItem.Text = "_tint";
            this.tintToolStripMenuItem.Click += new System.EventHandler(this.tintToolStripMenuItem_Click);
            // 
            // negativeToolStripMenuItem
            // 
            this.negativeToolStripMenuItem.Name = "negativeToolStripMenuItem";
            this.negativeToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.negativeToolStripMenuItem.Text = "_negative";
            this.negativeToolStripMenuItem.Click += new System.EventHandler(this.negativeToolStripMenuItem_Click);
            // 
            // transformingToolStripMenuItem
            // 
            this.transformingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.flipHorizontalToolStripMenuItem,
            this.flipVerticalToolStripMenuItem,
            this.toolStripSeparator4,
            this.rotate90ToolStripMenuItem,
            this.rotate180ToolStripMenuItem,
            this.rotate270ToolStripMenuItem,
            this.rotatemanuellToolStripMenuItem});
            this.transformingToolStripMenuItem.Name = "transformingToolStripMenuItem";
            this.transformingToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.transformingToolStripMenuItem.Text = "_transforming";
            // 
            // flipHorizontalToolStripMenuItem
            // 
            this.flipHorizontalToolStripMenuItem.Name = "flipHorizontalToolStripMenuItem";
            this.flipHorizontalToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.flipHorizontalToolStripMenuItem.Text = "_flipHorizontal";
            this.flipHorizontalToolStripMenuItem.Click += new System.EventHandler(this.flipHorizontalToolStripMenuItem_Click);
            // 
            // flipVerticalToolStripMenuItem
            // 
            this.flipVerticalToolStripMenuItem.Name = "flipVerticalToolStripMenuItem";
            this.flipVerticalToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.flipVerticalToolStripMenuItem.Text = "_flipVertical";
            this.flipVerticalToolStripMenuItem.Click += new System.EventHandler(this.flipVerticalToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(154, 6);
            // 
            // rotate90ToolStripMenuItem
            // 
            this.rotate90ToolStripMenuItem.Name = "rotate90ToolStripMenuItem";
            this.rotate90ToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.rotate90ToolStripMenuItem.Text = "_rotate90";
            this.rotate90ToolStripMenuItem.Click += new System.EventHandler(this.rotate90ToolStripMenuItem_Click);
            // 
            // rotate180ToolStripMenuItem
            // 
            this.rotate180ToolStripMenuItem.Name = "rotate180ToolStripMenuItem";
            this.rotate180ToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.rotate180ToolStripMenuItem.Text = "_rotate180";
            this.rotate180ToolStripMenuItem.Click += new System.EventHandler(this.rotate180ToolStripMenuItem_Click);
            // 
            // rotate270ToolStripMenuItem
            // 
            this.rotate270ToolStripMenuItem.Name = "rotate270ToolStripMenuItem";
            this.rotate270ToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.rotate270ToolStripMenuItem.Text = "_rotate270";
            this.rotate270ToolStripMenuItem.Click += new System.EventHandler(this.rotate270ToolStripMenuItem_Click);
            // 
            // rotatemanuellToolStripMenuItem
            // 
            this.rotatemanuellToolStripMenuItem.Name = "rotatemanuellToolStripMenuItem";
            this.rotatemanuellToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.rotatemanuellToolStripMenuItem.Text = "_rotatemanuell";
            this.rotatemanuellToolStripMenuItem.Click += new System.EventHandler(this.rotatemanuellToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(176, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.standardformatsToolStripMenuItem,
            this.freecroppingToolStripMenuItem,
            this.toolStripSeparator14,
            this.bordercutToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(179, 22);
            this.toolStripMenuItem1.Text = "_cutting";
            // 
            // standardformatsToolStripMenuItem
            // 
            this.standardformatsToolStripMenuItem.Name = "standardformatsToolStripMenuItem";
            this.standardformatsToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.standardformatsToolStripMenuItem.Text = "_standard_formats";
            this.standardformatsToolStripMenuItem.Click += new System.EventHandler(this.standardformatsToolStripMenuItem_Click);
            // 
            // freecroppingToolStripMenuItem
            // 
            this.freecroppingToolStripMenuItem.Name = "freecroppingToolStripMenuItem";
            this.freecroppingToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.freecroppingToolStripMenuItem.Text = "_free_cropping";
            this.freecroppingToolStripMenuItem.Click += new System.EventHandler(this.freecroppingToolStripMenuItem_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(174, 6);
            // 
            // bordercutToolStripMenuItem
            // 
            this.bordercutToolStripMenuItem.Name = "bordercutToolStripMenuItem";
            this.bordercutToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.bordercutToolStripMenuItem.Text = "_border_cut";
            this.bordercutToolStripMenuItem.Click += new System.EventHandler(this.bordercutToolStripMenuItem_Click);
            // 
            // imagesizeToolStripMenuItem
            // 
            this.imagesizeToolStripMenuItem.Name = "imagesizeToolStripMenuItem";
            this.imagesizeToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.imagesizeToolStripMenuItem.Text = "_image_size";
            this.imagesizeToolStripMenuItem.Click += new System.EventHandler(this.imagesizeToolStripMenuItem_Click);
            // 
            // pixelmanipulationToolStripMenuItem
            // 
            this.pixelmanipulationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.opacityToolStripMenuItem});
            this.pixelmanipulationToolStripMenuItem.Name = "pixelmanipulationToolStripMenuItem";
            this.pixelmanipulationToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.pixelmanipulationToolStripMenuItem.Text = "_pixel_manipulation";
            // 
            // opacityToolStripMenuItem
            // 
            this.opacityToolStripMenuItem.Name = "opacityToolStripMenuItem";
            this.opacityToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.opacityToolStripMenuItem.Text = "_opacity";
            this.opacityToolStripMenuItem.Click += new System.EventHandler(this.opacityToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(176, 6);
            // 
            // speceffectsToolStripMenuItem
            // 
            this.speceffectsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.borderToolStripMenuItem1,
            this.dropshadowToolStripMenuItem});
            this.speceffectsToolStripMenuItem.Name = "speceffectsToolStripMenuItem";
            this.speceffectsToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.speceffectsToolStripMenuItem.Text = "_spec_effects";
            // 
            // borderToolStripMenuItem1
            // 
            this.borderToolStripMenuItem1.Name = "borderToolStripMenuItem1";
            this.borderToolStripMenuItem1.Size = new System.Drawing.Size(150, 22);
            this.borderToolStripMenuItem1.Text = "_border";
            this.borderToolStripMenuItem1.Click += new System.EventHandler(this.borderToolStripMenuItem1_Click);
            // 
            // dropshadowToolStripMenuItem
            // 
            this.dropshadowToolStripMenuItem.Name = "dropshadowToolStripMenuItem";
            this.dropshadowToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.dropshadowToolStripMenuItem.Text = "_dropshadow";
            this.dropshadowToolStripMenuItem.Click += new System.EventHandler(this.dropshadowToolStripMenuItem_Click);
            // 
            // canvasToolStripMenuItem
            // 
            this.canvasToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.adjustcanvaseoimageToolStripMenuItem,
            this.canvasincrease10pxToolStripMenuItem,
            this.canvastoshowallToolStripMenuItem,
            this.toolStripSeparator13,
            this.canvaschangeToolStripMenuItem});
            this.canvasToolStripMenuItem.Name = "canvasToolStripMenuItem";
            this.canvasToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.canvasToolStripMenuItem.Text = "canvas";
            // 
            // adjustcanvaseoimageToolStripMenuItem
            // 
            this.adjustcanvaseoimageToolStripMenuItem.Name = "adjustcanvaseoimageToolStripMenuItem";
            this.adjustcanvaseoimageToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.adjustcanvaseoimageToolStripMenuItem.Text = "_canvas_to_selected_image";
            this.adjustcanvaseoimageToolStripMenuItem.Click += new System.EventHandler(this.adjustcanvaseoimageToolStripMenuItem_Click);
            // 
            // canvasincrease10pxToolStripMenuItem
            // 
            this.canvasincrease10pxToolStripMenuItem.Name = "canvasincrease10pxToolStripMenuItem";
            this.canvasincrease10pxToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.canvasincrease10pxToolStripMenuItem.Text = "_canvas_increase_10px";
            this.canvasincrease10pxToolStripMenuItem.Click += new System.EventHandler(this.canvasincrease10pxToolStripMenuItem_Click);
            // 
            // canvastoshowallToolStripMenuItem
            // 
            this.canvastoshowallToolStripMenuItem.Name = "canvastoshowallToolStripMenuItem";
            this.canvastoshowallToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.canvastoshowallToolStripMenuItem.Text = "_canvas_to_show_all";
            this.canvastoshowallToolStripMenuItem.Click += new System.EventHandler(this.canvastoshowallToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(218, 6);
            // 
            // canvaschangeToolStripMenuItem
            // 
            this.canvaschangeToolStripMenuItem.Name = "canvaschangeToolStripMenuItem";
            this.canvaschangeToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.canvaschangeToolStripMenuItem.Text = "_canvas_change";
            this.canvaschangeToolStripMenuItem.Click += new System.EventHandler(this.canvaschangeToolStripMenuItem_Click);
            // 
            // layersToolStripMenuItem
            // 
            this.layersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newimagelayerToolStripMenuItem,
            this.newtextlayerToolStripMenuItem,
            this.toolStripSeparator8,
            this.reducetoonelayerToolStripMenuItem});
            this.layersToolStripMenuItem.Name = "layersToolStripMenuItem";
            this.layersToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.layersToolStripMenuItem.Text = "_layers";
            // 
            // newtextlayerToolStripMenuItem
            // 
            this.newtextlayerToolStripMenuItem.Name = "newtextlayerToolStripMenuItem";
            this.newtextlayerToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.newtextlayerToolStripMenuItem.Text = "_new_textlayer";
            this.newtextlayerToolStripMenuItem.Visible = false;
            this.newtextlayerToolStripMenuItem.Click += new System.EventHandler(this.newtextlayerToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(191, 6);
            this.toolStripSeparator8.Visible = false;
            // 
            // reducetoonelayerToolStripMenuItem
            // 
            this.reducetoonelayerToolStripMenuItem.Enabled = false;
            this.reducetoonelayerToolStripMenuItem.Name = "reducetoonelayerToolStripMenuItem";
            this.reducetoonelayerToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.reducetoonelayerToolStripMenuItem.Text = "_reduce_to_one_layer";
            this.reducetoonelayerToolStripMenuItem.Visible = false;
            this.reducetoonelayerToolStripMenuItem.Click += new System.EventHandler(this.reducetoonelayerToolStripMenuItem_Click);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.documentsToolStripMenuItem,
            this.toolStripSeparator7,
            this.layerControlToolStripMenuItem,
            this.infoControlToolStripMenuItem,
            this.toolStripSeparator16,
            this.windowResetToolStripMenuItem});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.windowToolStripMenuItem.Text = "_window";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(152, 6);
            // 
            // layerControlToolStripMenuItem
            // 
            this.layerControlToolStripMenuItem.Name = "layerControlToolStripMenuItem";
            this.layerControlToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.layerControlToolStripMenuItem.Text = "_layerControl";
            this.layerControlToolStripMenuItem.Click += new System.EventHandler(this.layerControlToolStripMenuItem_Click);
            // 
            // infoControlToolStripMenuItem
            // 
            this.infoControlToolStripMenuItem.Name = "infoControlToolStripMenuItem";
            this.infoControlToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.infoControlToolStripMenuItem.Text = "_infoControl";
            this.infoControlToolStripMenuItem.Click += new System.EventHandler(this.infoControlToolStripMenuItem_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(152, 6);
            // 
            // windowResetToolStripMenuItem
            // 
            this.windowResetToolStripMenuItem.Name = "windowResetToolStripMenuItem";
            this.windowResetToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.windowResetToolStripMenuItem.Text = "_windowReset";
            this.windowResetToolStripMenuItem.Click += new System.EventHandler(this.windowResetToolStripMenuItem_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.DarkGray;
            this.panel2.Location = new System.Drawing.Point(943, 87);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(16, 15);
            this.panel2.TabIndex = 17;
            this.panel2.Visible = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.Color.White;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.toolStripButton5,
            this.toolStripButton6,
            this.toolStripButton7,
            this.toolStripButton8});
            this.toolStrip2.Location = new System.Drawing.Point(0, 49);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(971, 25);
            this.toolStrip2.TabIndex = 19;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(10, 22);
            this.toolStripLabel2.Text = " ";
            this.toolStripLabel2.Visible = false;
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(89, 22);
            this.toolStripButton5.Text = "toolStripButton5";
            this.toolStripButton5.Visible = false;
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton5_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(89, 22);
            this.toolStripButton6.Text = "toolStripButton5";
            this.toolStripButton6.Visible = false;
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click);
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton7.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton7.Image")));
            this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Size = new System.Drawing.Size(89, 22);
            this.toolStripButton7.Text = "toolStripButton5";
            this.toolStripButton7.Visible = false;
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click);
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton8.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton8.Image")));
            this.toolStripButton8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Size = new System.Drawing.Size(89, 22);
            this.toolStripButton8.Text = "toolStripButton5";
            this.toolStripButton8.Visible = false;
            this.toolStripButton8.Click += new System.EventHandler(this.toolStripButton8_Click);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = global::ImageEditor.Properties.Resources.InsertPictureHS;
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton4.Text = "toolStripButton4";
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Enabled = false;
            this.toolStripButton3.Image = global::ImageEditor.Properties.Resources.saveHS;
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton3.Text = "toolStripButton3";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Enabled = false;
            this.toolStripButton1.Image = global::ImageEditor.Properties.Resources.Edit_UndoHS;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Enabled = false;
            this.toolStripButton2.Image = global::ImageEditor.Properties.Resources.Edit_RedoHS;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton10
            // 
            this.toolStripButton10.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton10.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton10.Image = global::ImageEditor.Properties.Resources.Question;
            this.toolStripButton10.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton10.Name = "toolStripButton10";
            this.toolStripButton10.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton10.Text = "toolStripButton10";
            this.toolStripButton10.Click += new System.EventHandler(this.toolStripButton10_Click);
            // 
            // toolStripButton9
            // 
            this.toolStripButton9.Checked = true;
            this.toolStripButton9.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButton9.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton9.Image = global::ImageEditor.Properties.Resources.PointerHS;
            this.toolStripButton9.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton9.Name = "toolStripButton9";
            this.toolStripButton9.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton9.Text = "toolStripButton9";
            this.toolStripButton9.Click += new System.EventHandler(this.toolStripButton9_Click);
            // 
            // toolStripButton12
            // 
            this.toolStripButton12.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton12.Image = global::ImageEditor.Properties.Resources.selector1;
            this.toolStripButton12.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton12.Name = "toolStripButton12";
            this.toolStripButton12.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton12.Text = "toolStripButton12";
            this.toolStripButton12.Click += new System.EventHandler(this.toolStripButton12_Click);
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.Checked = false;
            this.toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.centerToolStripMenuItem,
            this.imagevercenterToolStripMenuItem,
            this.imagehorcenterToolStripMenuItem,
            this.toolStripSeparator17,
            this.imagealigntopToolStripMenuItem,
            this.imagealignrightToolStripMenuItem,
            this.imagealignbottomToolStripMenuItem,
            this.imagealiginleftToolStripMenuItem});
            this.toolStripSplitButton1.Image = global::ImageEditor.Properties.Resources.HandMove_Kopie;
            this.toolStripSplitButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.Size = new System.Drawing.Size(32, 22);
            this.toolStripSplitButton1.Text = "toolStripSplitButton1";
            this.toolStripSplitButton1.ButtonClick += new System.EventHandler(this.toolStripSplitButton1_ButtonClick_1);
            // 
            // centerToolStripMenuItem
            // 
            this.centerToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.centerAll2;
            this.centerToolStripMenuItem.Name = "centerToolStripMenuItem";
            this.centerToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.centerToolStripMenuItem.Text = "_center";
            this.centerToolStripMenuItem.Click += new System.EventHandler(this.centerToolStripMenuItem_Click);
            // 
            // imagevercenterToolStripMenuItem
            // 
            this.imagevercenterToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.centerHorizontal;
            this.imagevercenterToolStripMenuItem.Name = "imagevercenterToolStripMenuItem";
            this.imagevercenterToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.imagevercenterToolStripMenuItem.Text = "_image_ver_center";
            this.imagevercenterToolStripMenuItem.Click += new System.EventHandler(this.imagevercenterToolStripMenuItem_Click);
            // 
            // imagehorcenterToolStripMenuItem
            // 
            this.imagehorcenterToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.centerVertical;
            this.imagehorcenterToolStripMenuItem.Name = "imagehorcenterToolStripMenuItem";
            this.imagehorcenterToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.imagehorcenterToolStripMenuItem.Text = "_image_hor_center";
            this.imagehorcenterToolStripMenuItem.Click += new System.EventHandler(this.imagehorcenterToolStripMenuItem_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(184, 6);
            // 
            // imagealigntopToolStripMenuItem
            // 
            this.imagealigntopToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.alignTop;
            this.imagealigntopToolStripMenuItem.Name = "imagealigntopToolStripMenuItem";
            this.imagealigntopToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.imagealigntopToolStripMenuItem.Text = "_image_align_top";
            this.imagealigntopToolStripMenuItem.Click += new System.EventHandler(this.imagealigntopToolStripMenuItem_Click);
            // 
            // imagealignrightToolStripMenuItem
            // 
            this.imagealignrightToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.alignRight;
            this.imagealignrightToolStripMenuItem.Name = "imagealignrightToolStripMenuItem";
            this.imagealignrightToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.imagealignrightToolStripMenuItem.Text = "_Image_align_right";
            this.imagealignrightToolStripMenuItem.Click += new System.EventHandler(this.imagealignrightToolStripMenuItem_Click);
            // 
            // imagealignbottomToolStripMenuItem
            // 
            this.imagealignbottomToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.alignBottom;
            this.imagealignbottomToolStripMenuItem.Name = "imagealignbottomToolStripMenuItem";
            this.imagealignbottomToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.imagealignbottomToolStripMenuItem.Text = "_image_align_bottom";
            this.imagealignbottomToolStripMenuItem.Click += new System.EventHandler(this.imagealignbottomToolStripMenuItem_Click);
            // 
            // imagealiginleftToolStripMenuItem
            // 
            this.imagealiginleftToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.alignLeft;
            this.imagealiginleftToolStripMenuItem.Name = "imagealiginleftToolStripMenuItem";
            this.imagealiginleftToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.imagealiginleftToolStripMenuItem.Text = "_image_aligin_left";
            this.imagealiginleftToolStripMenuItem.Click += new System.EventHandler(this.imagealiginleftToolStripMenuItem_Click);
            // 
            // toolStripButton11
            // 
            this.toolStripButton11.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton11.Image = global::ImageEditor.Properties.Resources.ResizeHS;
            this.toolStripButton11.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton11.Name = "toolStripButton11";
            this.toolStripButton11.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton11.Text = "toolStripButton11";
            this.toolStripButton11.Click += new System.EventHandler(this.toolStripButton11_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.InsertPictureHS;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.openToolStripMenuItem.Text = "_open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Enabled = false;
            this.saveToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.saveHS;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.saveToolStripMenuItem.Text = "_save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Enabled = false;
            this.importToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.Datbase;
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.importToolStripMenuItem.Text = "_import";
            this.importToolStripMenuItem.Visible = false;
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Enabled = false;
            this.undoToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.Edit_UndoHS;
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.undoToolStripMenuItem.Text = "undo";
            this.undoToolStripMenuItem.Click += new System.EventHandler(this.undoToolStripMenuItem_Click);
            // 
            // redoToolStripMenuItem
            // 
            this.redoToolStripMenuItem.Enabled = false;
            this.redoToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.Edit_RedoHS;
            this.redoToolStripMenuItem.Name = "redoToolStripMenuItem";
            this.redoToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.redoToolStripMenuItem.Text = "redo";
            this.redoToolStripMenuItem.Click += new System.EventHandler(this.redoToolStripMenuItem_Click);
            // 
            // zoomToolStripMenuItem
            // 
            this.zoomToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomToolStripMenuItem1,
            this.zoomToolStripMenuItem2,
            this.zoom100ToolStripMenuItem,
            this.zoomToFitToolStripMenuItem});
            this.zoomToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.ZoomHS;
            this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
            this.zoomToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.zoomToolStripMenuItem.Text = "Zoom";
            // 
            // zoomToolStripMenuItem1
            // 
            this.zoomToolStripMenuItem1.Name = "zoomToolStripMenuItem1";
            this.zoomToolStripMenuItem1.Size = new System.Drawing.Size(143, 22);
            this.zoomToolStripMenuItem1.Text = "Zoom +";
            this.zoomToolStripMenuItem1.Click += new System.EventHandler(this.zoomToolStripMenuItem1_Click);
            // 
            // zoomToolStripMenuItem2
            // 
            this.zoomToolStripMenuItem2.Name = "zoomToolStripMenuItem2";
            this.zoomToolStripMenuItem2.Size = new System.Drawing.Size(143, 22);
            this.zoomToolStripMenuItem2.Text = "Zoom -";
            this.zoomToolStripMenuItem2.Click += new System.EventHandler(this.zoomToolStripMenuItem2_Click);
            // 
            // zoom100ToolStripMenuItem
            // 
            this.zoom100ToolStripMenuItem.Name = "zoom100ToolStripMenuItem";
            this.zoom100ToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.zoom100ToolStripMenuItem.Text = "Zoom 100%";
            this.zoom100ToolStripMenuItem.Click += new System.EventHandler(this.zoom100ToolStripMenuItem_Click);
            // 
            // zoomToFitToolStripMenuItem
            // 
            this.zoomToFitToolStripMenuItem.Name = "zoomToFitToolStripMenuItem";
            this.zoomToFitToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.zoomToFitToolStripMenuItem.Text = "ZoomToFit";
            this.zoomToFitToolStripMenuItem.Click += new System.EventHandler(this.zoomToFitToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Enabled = false;
            this.copyToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.CopyHS;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.copyToolStripMenuItem.Text = "_copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Enabled = false;
            this.toolStripMenuItem2.Image = global::ImageEditor.Properties.Resources.PasteHS;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(129, 22);
            this.toolStripMenuItem2.Text = "_paste";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // settingsToolStripMenuItem1
            // 
            this.settingsToolStripMenuItem1.Image = global::ImageEditor.Properties.Resources.PropertiesHS;
            this.settingsToolStripMenuItem1.Name = "settingsToolStripMenuItem1";
            this.settingsToolStripMenuItem1.Size = new System.Drawing.Size(129, 22);
            this.settingsToolStripMenuItem1.Text = "_settings";
            this.settingsToolStripMenuItem1.Click += new System.EventHandler(this.settingsToolStripMenuItem1_Click);
            // 
            // newimagelayerToolStripMenuItem
            // 
            this.newimagelayerToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.InsertPictureHS;
            this.newimagelayerToolStripMenuItem.Name = "newimagelayerToolStripMenuItem";
            this.newimagelayerToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.newimagelayerToolStripMenuItem.Text = "_new_imagelayer";
            this.newimagelayerToolStripMenuItem.Click += new System.EventHandler(this.newimagelayerToolStripMenuItem_Click);
            // 
            // documentsToolStripMenuItem
            // 
            this.documentsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cascadeToolStripMenuItem,
            this.tilehorToolStripMenuItem,
            this.tilevertToolStripMenuItem,
            this.showtabsToolStripMenuItem,
            this.toolStripSeparator5,
            this.win1ToolStripMenuItem,
            this.win2ToolStripMenuItem,
            this.win3ToolStripMenuItem,
            this.win4ToolStripMenuItem});
            this.documentsToolStripMenuItem.Enabled = false;
            this.documentsToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.Document2;
            this.documentsToolStripMenuItem.Name = "documentsToolStripMenuItem";
            this.documentsToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.documentsToolStripMenuItem.Text = "_documents";
            // 
            // cascadeToolStripMenuItem
            // 
            this.cascadeToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.CascadeWindowsHS;
            this.cascadeToolStripMenuItem.Name = "cascadeToolStripMenuItem";
            this.cascadeToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.cascadeToolStripMenuItem.Text = "_cascade";
            this.cascadeToolStripMenuItem.Click += new System.EventHandler(this.cascadeToolStripMenuItem_Click);
            // 
            // tilehorToolStripMenuItem
            // 
            this.tilehorToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.tile_hori;
            this.tilehorToolStripMenuItem.Name = "tilehorToolStripMenuItem";
            this.tilehorToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.tilehorToolStripMenuItem.Text = "_tile_hor";
            this.tilehorToolStripMenuItem.Click += new System.EventHandler(this.tilehorToolStripMenuItem_Click);
            // 
            // tilevertToolStripMenuItem
            // 
            this.tilevertToolStripMenuItem.Image = global::ImageEditor.Properties.Resources.ArrangeWindowsHS;
            this.tilevertToolStripMenuItem.Name = "tilevertToolStripMenuItem";
            this.tilevertToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.tilevertToolStripMenuItem.Text = "_tile_vert";
            this.tilevertToolStripMenuItem.Click += new System.EventHandler(this.tilevertToolStripMenuItem_Click);
            // 
            // showtabsToolStripMenuItem
            // 
            this.showtabsToolStripMenuItem.Name = "showtabsToolStripMenuItem";
            this.showtabsToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.showtabsToolStripMenuItem.Text = "_showtabs";
            this.showtabsToolStripMenuItem.Click += new System.EventHandler(this.showtabsToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(134, 6);
            // 
            // win1ToolStripMenuItem
            // 
            this.win1ToolStripMenuItem.Enabled = false;
            this.win1ToolStripMenuItem.Name = "win1ToolStripMenuItem";
            this.win1ToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.win1ToolStripMenuItem.Text = "_win_1";
            this.win1ToolStripMenuItem.Visible = false;
            this.win1ToolStripMenuItem.Click += new System.EventHandler(this.win1ToolStripMenuItem_Click_1);
            // 
            // win2ToolStripMenuItem
            // 
            this.win2ToolStripMenuItem.Enabled = false;
            this.win2ToolStripMenuItem.Name = "win2ToolStripMenuItem";
            this.win2ToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.win2ToolStripMenuItem.Text = "_win_2";
            this.win2ToolStripMenuItem.Visible = false;
            this.win2ToolStripMenuItem.Click += new System.EventHandler(this.win2ToolStripMenuItem_Click_1);
            // 
            // win3ToolStripMenuItem
            // 
            this.win3ToolStripMenuItem.Enabled = false;
            this.win3ToolStripMenuItem.Name = "win3ToolStripMenuItem";
            this.win3ToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.win3ToolStripMenuItem.Text = "_win_3";
            this.win3ToolStripMenuItem.Visible = false;
            this.win3ToolStripMenuItem.Click += new System.EventHandler(this.win3ToolStripMenuItem_Click_1);
            // 
            // win4ToolStripMenuItem
            // 
            this.win4ToolStripMenuItem.Enabled = false;
            this.win4ToolStripMenuItem.Name = "win4ToolStripMenuItem";
            this.win4ToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.win4ToolStripMenuItem.Text = "_win_4";
            this.win4ToolStripMenuItem.Visible = false;
            this.win4ToolStripMenuItem.Click += new System.EventHandler(this.win4ToolStripMenuItem_Click_1);
            // 
            // ImageEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.ClientSize = new System.Drawing.Size(971, 610);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(900, 644);
            this.Name = "ImageEditor";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ImageEditor";
            this.Load += new System.EventHandler(this.ImageEditor_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Designer-created controls. toolStripButton5 to toolStripButton8 are the document tabs on
        /// toolStrip2; toolStripButton9 (pointer), toolStripButton11 (resize), toolStripButton12
        /// (rectangle selection) and toolStripSplitButton1 (move) are the edit-mode tools, of which
        /// one is checked at a time.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bearbeitenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem zoom100ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem redoToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripMenuItem zoomToFitToolStripMenuItem;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripMenuItem imageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem brightnesscontrastToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gammaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saturationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem colorslevelsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripMenuItem stylizingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem grayscaleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tintToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sepiaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem blackwhiteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem transformingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flipHorizontalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flipVerticalToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem rotate90ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotate180ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotate270ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotatemanuellToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem negativeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem windowToolStripMenuItem;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripMenuItem documentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem win1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem win2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem win3ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem win4ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cascadeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tilehorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tilevertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showtabsToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripButton toolStripButton8;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripMenuItem layersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newimagelayerToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripButton9;
        private System.Windows.Forms.ToolStripButton toolStripButton11;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem layerControlToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem reducetoonelayerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newtextlayerToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem standardformatsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripButton toolStripButton12;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem canvasToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem speceffectsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem borderToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem adjustcanvaseoimageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pixelmanipulationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem opacityToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem canvasincrease10pxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dropshadowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem canvastoshowallToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem canvaschangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem freecroppingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bordercutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem infoControlToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripMenuItem windowResetToolStripMenuItem;
        private Imaging.SDK.Controls.ToolStripSplitButtonCheckable toolStripSplitButton1;
        private System.Windows.Forms.ToolStripMenuItem centerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imagevercenterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imagehorcenterToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem imagealiginleftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imagealigntopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imagealignrightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imagealignbottomToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem imagesizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton10;
        #endregion
        #region Properties
        /// <summary>
        /// Path of the language file, relative to the working directory. LoadText reads it during
        /// Load and every dialog receives it, so it has to be set before the form is shown.
        /// </summary>
        private string _langfile = @".\language\de\imageeditor.ini";
        public string LangFile
        {
            get
            {
                return _langfile;
            }
            set
            {
                _langfile = value;
            }
        }
        /// <summary>
        /// Standard by default. EyeCatcher hides the open, new, canvas, cutting, size, effect,
        /// pixel and some rotate items at load, and makes DoSave return the composed image through
        /// Img instead of opening the save dialog.
        /// </summary>
        private ImageEditorModes _ImageEditorMode = ImageEditorModes.Standard;
        public ImageEditorModes ImageEditorMode
        {
            get
            {
                return _ImageEditorMode;
            }
            set
            {
                _ImageEditorMode = value;
            }
        }
        /// <summary>
        /// File opened into slot 0 at load when it is not empty and exists; otherwise the editor
        /// starts with no document.
        /// </summary>
        private string _imagefile = "";
        public string ImageFile
        {
            get
            {
                return _imagefile;
            }
            set
            {
                _imagefile = value;
            }
        }
        /// <summary>
        /// Result of an EyeCatcher save: DoSave stores the composed canvas here just before ending
        /// the form. It stays null until such a save happens.
        /// </summary>
        private Bitmap _img = null;
        public Bitmap Img
        {
            get
            {
                return _img;
            }
            set
            {
                _img = value;
            }
        }
        /// <summary>
        /// Folder added as an extra place in the open dialogs when CanImport is true.
        /// </summary>
        private String _importpath = @".\import\";
        public string ImportPath
        {
            get
            {
                return _importpath;
            }
            set
            {
                _importpath = value;
            }
        }
        /// <summary>
        /// When true, LoadText shows the import menu item and the open dialogs list ImportPath
        /// among their custom places.
        /// </summary>
        private bool _canimport = false;
        public bool CanImport
        {
            get
            {
                return _canimport;
            }
            set
            {
                _canimport = value;
            }
        }
        /// <summary>
        /// Any value other than None shows the help button at load; the click handler itself acts
        /// for only one of the modes.
        /// </summary>
        private HelpModes _helpmode = HelpModes.None;
        public HelpModes HelpMode
        {
            get
            {
                return _helpmode;
            }
            set
            {
                _helpmode = value;
            }
        }
        /// <summary>
        /// Help file passed to Help.ShowHelp by the help button.
        /// </summary>
        private string _helpfile = "";
        public string HelpFile
        {
            get
            {
                return _helpfile;
            }
            set
            {
                _helpfile = value;
            }
        }
        /// <summary>
        /// Topic id passed to Help.ShowHelp after the table of contents has been shown.
        /// </summary>
        private string _helpkey = "";
        public string HelpKey
        {
            get
            {
                return _helpkey;
            }
            set
            {
                _helpkey = value;
            }
        }
        /// <summary>
        /// Folder for undo history data. It is deleted and recreated at load and again when the
        /// editor really closes, and it is handed to WindowInterface.
        /// </summary>
        private String _historypath = @".\history\";
        public string HistoryPath
        {
            get
            {
                return _historypath;
            }
            set
            {
                _historypath = value;
            }
        }
        /// <summary>
        /// Folder for prgData.dat, the saved panel state files layerCtrl.dat and infoCtrl.dat, and
        /// the presets read by the tint, border and shadow dialogs.
        /// </summary>
        private String _presetpath = @".\presets\";
        public string PresetPath
        {
            get
            {
                return _presetpath;
            }
            set
            {
                _presetpath = value;
            }
        }
        #endregion
        #region Init form
        /// <summary>
        /// Creates Lg from the current LangFile, then applies localized texts and shortcut keys. It
        /// must run before any handler uses Lg or MsgProcessing; Load calls it after the history
        /// folder has been reset.
        /// </summary>
        private void LoadText()
        {
            Lg = new LangCtrl.LangCtrl(_langfile);
            // The designer hides the import item; only CanImport reveals it here, and EyeCatcher
            // mode hides it again later in Load.
            if (_canimport) importToolStripMenuItem.Visible = true;
            windowToolStripMenuItem.Text = Lg.GetMessages("_window");
            documentsToolStripMenuItem.Text = Lg.GetMessages("_documents");
            cascadeToolStripMenuItem.Text = Lg.GetMessages("_cascade");
            tilehorToolStripMenuItem.Text = Lg.GetMessages("_tilehor");
            tilevertToolStripMenuItem.Text = Lg.GetMessages("_tilever");
            showtabsToolStripMenuItem.Text = Lg.GetMessages("_showastabs");
            fileToolStripMenuItem.Text = Lg.GetMessages("_mnufile");
            bearbeitenToolStripMenuItem.Text = Lg.GetMessages("_mnuedit");
            zoomToolStripMenuItem.Text = Lg.GetMessages("_zoom");
            zoom100ToolStripMenuItem.Text = Lg.GetMessages("_normal 100%");
            zoomToolStripMenuItem1.Text = Lg.GetMessages("_increase");
            zoomToolStripMenuItem2.Text = Lg.GetMessages("_decrease");
            zoomToFitToolStripMenuItem.Text = Lg.GetMessages("_zoom_fit");

            undoToolStripMenuItem.Text = Lg.GetMessages("_undo");
            redoToolStripMenuItem.Text = Lg.GetMessages("_redo");
            // The tool strip buttons display only an image, so the localized Text given here
            // appears as their tooltip.
            toolStripButton1.Text = Lg.GetMessages("_undo");
            toolStripButton2.Text = Lg.GetMessages("_redo");

            imageToolStripMenuItem.Text = Lg.GetMessages("_picture");
            brightnesscontrastToolStripMenuItem.Text = Lg.GetMessages("_brightness/contrast");
            settingsToolStripMenuItem.Text = Lg.GetMessages("_settings");

            saveToolStripMenuItem.Text = Lg.GetMessages("_save");
            openToolStripMenuItem.Text = Lg.GetMessages("_open_image");
            toolStripButton4.Text = Lg.GetMessages("_open_image");
            toolStripButton3.Text = Lg.GetMessages("_save");
            negativeToolStripMenuItem.Text = Lg.GetMessages("_nagative");
            rotate180ToolStripMenuItem.Text = Lg.GetMessages("_rotate180");
            rotate90ToolStripMenuItem.Text = Lg.GetMessages("_rotate90");
            rotate270ToolStripMenuItem.Text = Lg.GetMessages("_rotate270");
            rotatemanuellToolStripMenuItem.Text = Lg.GetMessages("_rotate_man");
            flipHorizontalToolStripMenuItem.Text = Lg.GetMessages("_flip_hor");
            flipVerticalToolStripMenuItem.Text = Lg.GetMessages("_flip_vert");
            tintToolStripMenuItem.Text = Lg.GetMessages("_tint");
            sepiaToolStripMenuItem.Text = Lg.GetMessages("_sepia");
            grayscaleToolStripMenuItem.Text = Lg.GetMessages("_grayscale");
            blackwhiteToolStripMenuItem.Text = Lg.GetMessages("_black_white");
            stylizingToolStripMenuItem.Text = Lg.GetMessages("_color_filter");

            transformingToolStripMenuItem.Text = Lg.GetMessages("_displacements");
            gammaToolStripMenuItem.Text = Lg.GetMessages("_gamma");
            saturationToolStripMenuItem.Text = Lg.GetMessages("_saturation");
            colorslevelsToolStripMenuItem.Text = Lg.GetMessages("_colorslevels");
            canvastoshowallToolStripMenuItem.Text = Lg.GetMessages("_canvas_auto_increase");
            pixelmanipulationToolStripMenuItem.Text = Lg.GetMessages("_pixel_manipulation");
            toolStripButton9.Text = Lg.GetMessages("_cursor_normal");
            toolStripSplitButton1.Text = Lg.GetMessages("_cursor_move");
            toolStripButton11.Text = Lg.GetMessages("_cursor_resize");
            toolStripButton12.Text = Lg.GetMessages("_cursor_rectangle_select");
            layerControlToolStripMenuItem.Text = Lg.GetMessages("_layer_ctrl");
            layersToolStripMenuItem.Text = Lg.GetMessages("_layers");
            newimagelayerToolStripMenuItem.Text = Lg.GetMessages("_new_image_layer");

            copyToolStripMenuItem.Text = Lg.GetMessages("_copy");
            toolStripMenuItem2.Text = Lg.GetMessages("_paste");

            newToolStripMenuItem.Text = Lg.GetMessages("_new_window");

            standardformatsToolStripMenuItem.Text = Lg.GetMessages("_standard_formats");
            toolStripMenuItem1.Text = Lg.GetMessages("_cutting");
            speceffectsToolStripMenuItem.Text = Lg.GetMessages("_spec_effects");
            borderToolStripMenuItem1.Text = Lg.GetMessages("_border");
            canvasToolStripMenuItem.Text = Lg.GetMessages("_canvas");
            adjustcanvaseoimageToolStripMenuItem.Text = Lg.GetMessages("_remove_transparent");
            canvasincrease10pxToolStripMenuItem.Text = Lg.GetMessages("_increase_all_10px");
            opacityToolStripMenuItem.Text = Lg.GetMessages("_adjust_opacity");
            dropshadowToolStripMenuItem.Text = Lg.GetMessages("_drop_shadow");
            canvaschangeToolStripMenuItem.Text = Lg.GetMessages("_canvas_edit");
            freecroppingToolStripMenuItem.Text = Lg.GetMessages("_free_cropping");
            bordercutToolStripMenuItem.Text = Lg.GetMessages("_border_cut");
            exitToolStripMenuItem.Text = Lg.GetMessages("_app_exit");
            infoControlToolStripMenuItem.Text = Lg.GetMessages("_infoCtrl");
            windowResetToolStripMenuItem.Text = Lg.GetMessages("_windowReset");
            centerToolStripMenuItem.Text = Lg.GetMessages("_image_center");
            imagevercenterToolStripMenuItem.Text = Lg.GetMessages("_image_vertical_center");
            imagehorcenterToolStripMenuItem.Text = Lg.GetMessages("_image_horizontal_center");
            imagealiginleftToolStripMenuItem.Text = Lg.GetMessages("_image_left_align");
            imagealignbottomToolStripMenuItem.Text = Lg.GetMessages("_image_bottom_align");
            imagealignrightToolStripMenuItem.Text = Lg.GetMessages("_image_right_align");
            imagealigntopToolStripMenuItem.Text = Lg.GetMessages("_image_top_align");
            settingsToolStripMenuItem1.Text = Lg.GetMessages("_program_settings");
            imagesizeToolStripMenuItem.Text = Lg.GetMessages("_image_size");
            importToolStripMenuItem.Text = Lg.GetMessages("_import_image");
            toolStripButton10.Text = Lg.GetMessages("_help");

            // Shortcut keys are assigned in code, with display strings built from the localized
            // Ctrl label. Zoom to fit and zoom 100% are bound to NumPad0 and NumPad1 but shown as
            // Ctrl+0 and Ctrl+1.
            exitToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Q;
            exitToolStripMenuItem.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+Q";
            zoomToolStripMenuItem1.ShortcutKeys = Keys.Control | Keys.Add;
            zoomToolStripMenuItem1.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "++";
            zoomToolStripMenuItem2.ShortcutKeys = Keys.Control | Keys.Subtract;
            zoomToolStripMenuItem2.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+–";
            zoomToFitToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.NumPad0;
            zoomToFitToolStripMenuItem.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+0";
            zoom100ToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.NumPad1;
            zoom100ToolStripMenuItem.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+1";
            undoToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Z;
            redoToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Y;
            undoToolStripMenuItem.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+Z";
            redoToolStripMenuItem.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+Y";
            importToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.I;
            importToolStripMenuItem.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+I";
            saveToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.S;
            saveToolStripMenuItem.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+S";
            openToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.O;
            openToolStripMenuItem.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+O";
            newToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.N;
            newToolStripMenuItem.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+N";
            toolStripMenuItem2.ShortcutKeys = Keys.Control | Keys.V;
            toolStripMenuItem2.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+V";
            copyToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
            copyToolStripMenuItem.ShortcutKeyDisplayString = Lg.GetMessages("_ctrl") + "+C";
            // Read by wait_DoWork when it creates the wait window.
            MsgProcessing = Lg.GetMessages("_processing");
        }
        /// <summary>
        /// Start-up runs in a fixed order: menus disabled, settings read, WindowInterface paths
        /// set, history folder reset, texts loaded, history event hooked, slots allocated and
        /// drop-down handlers attached. Only then are the optional start file and the saved panels
        /// opened, and EyeCatcher mode trims the menus.
        /// </summary>
        private void ImageEditor_Load(object sender, EventArgs e)
        {
            toolStrip2.Visible = false;
            // DisableMenu also sets ActiveViewer to -1, so every document-bound handler starts in
            // the no-document state.
            DisableMenu();
            toolStripButton10.Visible = false;
            if (_helpmode != HelpModes.None) toolStripButton10.Visible = true;
            PrgSettings = PrgSettings.SettingsRead(_presetpath + "\\prgData.dat");
            // WindowInterface is static; its paths are set before the history handler or the
            // panels are used, so their files go under this editor's folders.
            Ixvolio.Windows.WindowInterface.HistoryPath = _historypath;
            Ixvolio.Windows.WindowInterface.PresetPath = _presetpath;
            // Leftover history from an earlier session is removed. Errors are swallowed, so
            // start-up goes on even if the folder cannot be deleted or recreated.
            try
            {
                Directory.Delete(_historypath, true);
                Directory.CreateDirectory(_historypath);
            }
            catch { }
            LoadText();
            // myUndo receives the per-slot Init, SetIndex and ClearHistory calls. Undo, redo and
            // saved-state checks go through WindowInterface.HistoryHandler, whose HistoryChanged
            // event keeps the undo and redo controls up to date.
            myUndo = new UndoReDo();
            Ixvolio.Windows.WindowInterface.HistoryHandler.HistoryChanged +=
                new UndoReDo.HistoryChangedHandler(HistoryHandler_HistoryChanged);
            // Every slot starts null; NewViewerIndex treats null and disposed viewers as free.
            Viewers = new Viewer[ImageViewerMaxCount];
            for (int i = 0; i < Viewers.Length; i++)
            {
                Viewers[i] = null;
            }
            // panel2 is docked to fill only now, so whenever the window handlers make it visible
            // it covers the client area.
            panel2.Dock = DockStyle.Fill;
            // One handler prepares the image, documents, edit and window drop-downs each time they
            // open. The move split button's list gets its own handler, which blocks it while no
            // document is open.
            imageToolStripMenuItem.DropDown.Opening += new System.ComponentModel.CancelEventHandler(DropDown_Opening);
            documentsToolStripMenuItem.DropDown.Opening += new System.ComponentModel.CancelEventHandler(DropDown_Opening);
            bearbeitenToolStripMenuItem.DropDown.Opening += new System.ComponentModel.CancelEventHandler(DropDown_Opening);
            windowToolStripMenuItem.DropDown.Opening += new System.ComponentModel.CancelEventHandler(DropDown_Opening);
            toolStripSplitButton1.DropDown.Opening += new CancelEventHandler(DropDown_Move_Opening);
            // The editor's own closing goes through the same handler as the viewers; the handler
            // tells them apart by the sender's type.
            FormClosing += new FormClosingEventHandler(ImageEditor_FormClosing);

            // Loads the start file into slot 0 and then calls RemoveLast and SetSaved on the
            // history handler, the same sequence openToolStripMenuItem_Click uses, so the start
            // file begins in the same history state as any opened file.
            if ((_imagefile != "")&&(File.Exists(_imagefile)))
            {
                LoadFromFile(_imagefile, 0);
                Ixvolio.Windows.WindowInterface.HistoryHandler.RemoveLast();
                // Puts the new document into the pointer tool and checks that button.
                toolStripButton9.PerformClick();
                zoomToolStripMenuItem.Enabled = true;
                this.imageToolStripMenuItem.Enabled = true;
                layersToolStripMenuItem.Enabled = true;
                canvasToolStripMenuItem.Enabled = true;
                Ixvolio.Windows.WindowInterface.HistoryHandler.SetSaved();
            }
            // Each panel state file holds a hashtable that is mapped onto winStateProperies; the
            // panel is reopened only when its saved state says it was visible.
            if (File.Exists(_presetpath + "\\layerCtrl.dat"))
            {
                Hashtable ht = ImageUtilities.Utils.ReadFile(_presetpath + "\\layerCtrl.dat");
                Ixvolio.Windows.winStateProperies state = (Ixvolio.Windows.winStateProperies)
                    Imaging.SDK.Utils.HashtableToObject(ht, new Ixvolio.Windows.winStateProperies());
                if (state.Visible)
                {
                    // LayerControlOpen and InfoPanelOpen receive the editor as owner, the same
                    // call the window menu items make.
                    Ixvolio.Windows.WindowInterface.LayerControlOpen(this);
                }
            }
            if (File.Exists(_presetpath + "\\infoCtrl.dat"))
            {
                Hashtable ht = ImageUtilities.Utils.ReadFile(_presetpath + "\\infoCtrl.dat");
                Ixvolio.Windows.winStateProperies state = (Ixvolio.Windows.winStateProperies)
                    Imaging.SDK.Utils.HashtableToObject(ht, new Ixvolio.Windows.winStateProperies());
                if (state.Visible)
                {
                    Ixvolio.Windows.WindowInterface.InfoPanelOpen(this);
                }
            }
            // EyeCatcher mode limits the editor to the given image: no new or opened documents, no
            // import, canvas, cutting, size, special effect or pixel items, no 90/270 or free
            // rotation, and the separators around the hidden items are hidden too.
            if (_ImageEditorMode == ImageEditorModes.EyeCatcher)
            {
                canvasToolStripMenuItem.Visible = false;
                rotate90ToolStripMenuItem.Visible = false;
                rotate270ToolStripMenuItem.Visible = false;
                openToolStripMenuItem.Visible = false;
                newToolStripMenuItem.Visible = false;
                toolStripButton4.Visible = false;
                importToolStripMenuItem.Visible = false;
                toolStripMenuItem1.Visible = false;
                imagesizeToolStripMenuItem.Visible = false;
                speceffectsToolStripMenuItem.Visible = false;
                toolStripSeparator12.Visible = false;
                toolStripSeparator9.Visible = false;
                pixelmanipulationToolStripMenuItem.Visible = false;
                rotatemanuellToolStripMenuItem.Visible = false;
            }
        }
        #endregion
        #region Buttons
        /// <summary>
        /// Cancelling Opening keeps the align and center list shut while no document is open,
        /// because those handlers index Viewers with ActiveViewer without a check.
        /// </summary>
        private void DropDown_Move_Opening(object sender, CancelEventArgs e)
        {
            if (ActiveViewer == -1)
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Steps the active viewer's zoom up by 5 from its current value, capped at 200; for
        /// example 198 becomes 203 and is set as 200.
        /// </summary>
        private void zoomToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (ActiveViewer == -1) return;
            zoom = Viewers[ActiveViewer].GetZoom();
            zoom = zoom + 5;
            if (zoom > 200) zoom = 200;
            Viewers[ActiveViewer].SetZoom(zoom);
        }
        private void zoomToFitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomToFit();
        }
        /// <summary>
        /// Steps the zoom down by 5 with a floor of 10; for example 12 becomes 7 and is raised to
        /// 10.
        /// </summary>
        private void zoomToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (ActiveViewer == -1) return;
            zoom = Viewers[ActiveViewer].GetZoom();
            zoom = zoom - 5;
            if (zoom < 10) zoom = 10;
            Viewers[ActiveViewer].SetZoom(zoom);
        }
        private void zoom100ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveViewer == -1) return;
            Viewers[ActiveViewer].SetZoom(100);
        }
        #endregion
        #region Load Image
        /// <summary>
        /// Picks a zoom at which the whole canvas fits into the viewer's imageBox. A canvas smaller
        /// than the box in both directions is shown at 100%. Otherwise the box's orientation
        /// decides which side is fitted first, and the other side is used when the first choice
        /// still overflows.
        /// </summary>
        private void ZoomToFit()
        {
            if (ActiveViewer == -1) return;

            Size canvas = Viewers[ActiveViewer].GetCanvas();
            int MyWidth = Viewers[ActiveViewer].imageBox.Width;
            int MyHeight = Viewers[ActiveViewer].imageBox.Height;
            
            // Both tests are strict. A canvas equal to the box in one dimension and smaller in the
            // other goes to the else branch, where neither inner test passes and the zoom stays as
            // it was.
            if ((canvas.Width<MyWidth)&&(canvas.Height<MyHeight))
            {
                zoom100ToolStripMenuItem_Click(null, null);
            }
            else
            {
                // This ImageElement is built only to ask whether the box itself is landscape or
                // portrait; no image is drawn with it.
                ImageElement imgt = new ImageElement(MyWidth, MyHeight);
                Double zoomh = 100;
                if (imgt.IsLandscape)
                {
                    if ((canvas.Width > MyWidth)||(canvas.Height > MyHeight))
                    {
                        // Landscape box, width first: a 2000x1000 canvas in an 800x600 box gives
                        // 100/(2000/800) = 40, and 1000*40/100 = 400 fits in 600, so 40 is set.
                        zoomh = (100.00d)/(((double)canvas.Width) / MyWidth);
                        // The cast to int truncates, for example 40.9 becomes 40, so the chosen
                        // zoom never exceeds the computed fit.
                        if ((canvas.Height * (int)zoomh)/100 <= MyHeight)Viewers[ActiveViewer].SetZoom((int)zoomh);
                        else
                        {
                            // The height decides when the width-based zoom leaves the canvas too
                            // tall: a 1000x2000 canvas in an 800x600 box first gives 80,
                            // 2000*80/100 = 1600 exceeds 600, so 100/(2000/600) = 30 is used.
                            zoomh = (100.00d) / (((double)canvas.Height) / MyHeight);
                            Viewers[ActiveViewer].SetZoom((int)zoomh);
                        }
                    }
                }
                if (imgt.IsPortrait)
                {
                    if ((canvas.Width > MyWidth) || (canvas.Height > MyHeight))
                    {
                        // Portrait box, height first with width as the fallback: a 600x1200 canvas
                        // in a 500x700 box gives 100/(1200/700) = 58.3, truncated to 58, and
                        // 600*58/100 = 348 fits in 500, so 58 is set.
                        zoomh = (100.00d) / (((double)canvas.Height) / MyHeight);
                        if ((canvas.Width * (int)zoomh)/100 <= MyWidth) Viewers[ActiveViewer].SetZoom((int)zoomh);
                        else
                        {
                            zoomh = (100.00d) / (((double)canvas.Width) / MyWidth);
                            Viewers[ActiveViewer].SetZoom((int)zoomh);
                        }
                    }
                }
            }
           
        }
        /// <summary>
        /// Decodes an image file into originalImage, resizes it when the program settings reject
        /// its size, and enables saving and importing. Callers read originalImage right after this
        /// call.
        /// </summary>
        private void LoadImage(string file)
        {
            originalImage = null;
            Bitmap bitmap;
            // The file is opened with FileShare.Read so others may keep reading it. The decoded
            // bitmap is copied with new Bitmap(...) because a GDI+ bitmap made by FromStream needs
            // its stream for its whole lifetime, while the copy does not.
            using (FileStream stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                bitmap = (Bitmap)Bitmap.FromStream(stream);
                originalImage = new Bitmap(bitmap);
                // CheckSizeChange judges the image size against the program settings; IsValid
                // false means the image is resized below before use.
                global::ImageEditor.StandardDialogs.ResizeCheckData rcd = PrgSettings.CheckSizeChange(originalImage.Size, _langfile);
                if (!rcd.IsValid)
                {
                    Resize ResizeImg = new Resize();
                    ResizeImg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    // A landscape image is resized to the configured width and a portrait one to
                    // the configured height, with AspectRatio set to the matching orientation and
                    // bicubic interpolation.
                    if (rcd.IsLandscape)
                    {
                        ResizeImg.Width = PrgSettings.Width;
                        ResizeImg.AspectRatio = AspectRatio.Landscape;
                    }
                    else
                    {
                        ResizeImg.Height = PrgSettings.Height;
                        ResizeImg.AspectRatio = AspectRatio.Portrait;
                    }
                    // The bitmap being replaced is disposed once DoAction has returned its result.
                    Bitmap unresized = originalImage;
                    originalImage = ResizeImg.DoAction(originalImage);
                    unresized.Dispose();
                }
            }
            toolStripButton3.Enabled = true;
            saveToolStripMenuItem.Enabled = true;
            importToolStripMenuItem.Enabled = true;
            // The stream-backed bitmap is disposed only now, after its copy was made; the file
            // itself was already closed by the using block.
            bitmap.Dispose();
        }
        private void FinalizeJob(Bitmap img)
        {
            originalImage = img;
            Application.DoEvents();
        }
        #endregion
        #region Undo & Redo
        /// <summary>
        /// Enables the undo and redo buttons and menu items from the history handler.
        /// ImageEditor_IndexChanged switches the handler's index per document, so the state shown
        /// belongs to the active document.
        /// </summary>
        private void MakeUnRedoButtons()
        {
            toolStripButton1.Enabled = Ixvolio.Windows.WindowInterface.HistoryHandler.CanUndo();
            toolStripButton2.Enabled = Ixvolio.Windows.WindowInterface.HistoryHandler.CanRedo();
            undoToolStripMenuItem.Enabled = Ixvolio.Windows.WindowInterface.HistoryHandler.CanUndo();
            redoToolStripMenuItem.Enabled = Ixvolio.Windows.WindowInterface.HistoryHandler.CanRedo();

        }
        void HistoryHandler_HistoryChanged(object sender, EventArgs e)
        {
            MakeUnRedoButtons();
        }
        private UndoReDo myUndo;

        /// <summary>
        /// Undo acts on the history index of the active document, then the controls are refreshed,
        /// because one step back can change both CanUndo and CanRedo.
        /// </summary>
        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Ixvolio.Windows.WindowInterface.HistoryHandler.Undo();
            MakeUnRedoButtons();
        }
        /// <summary>
        /// The toolbar button forwards to the menu item, so both paths share one handler.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            undoToolStripMenuItem.PerformClick();
        }
        /// <summary>
        /// Redo mirrors undo: the history handler moves forward one step for the current index,
        /// then the controls are refreshed.
        /// </summary>
        private void redoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Ixvolio.Windows.WindowInterface.HistoryHandler.Redo();
            MakeUnRedoButtons();
        }
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            redoToolStripMenuItem.PerformClick();
        }
        #endregion
        #region Import & Save
        /// <summary>
        /// Composes the active document and opens the save dialog in import mode, named after the
        /// document's title. Import requests raised by the dialog are relayed to ImportHandler
        /// subscribers; OK marks the history as saved.
        /// </summary>
        private DialogResult DoImport()
        {
            Size o = Viewers[ActiveViewer].GetCanvas();
            List<ImageItem> img = Viewers[ActiveViewer].GetAllLayers();
            SaveImage save = new SaveImage();
            save.LangFile = _langfile;
            // The canvas takes the document's width and height, with AutoSize and AutoCenter
            // turned off. Visible layers are added in list order at their Work_X/Work_Y positions,
            // and GetImage renders the result.
            Canvas myCanvas = new Canvas();
            myCanvas.Width = o.Width;
            myCanvas.Height = o.Height;
            myCanvas.AutoSize = false;
            myCanvas.AutoCenter = false;
            
            for (int i = 0; i < img.Count; i++)
            {
                // Hidden layers are left out of the imported image.
                if (img[i].Visible)
                {
                    CanvasElement ti = new CanvasElement();
                    ti.Image = (Bitmap)img[i].SourceImage;
                    ti.X = img[i].Work_X;
                    ti.Y = img[i].Work_Y;
                    myCanvas.Add(ti);
                }
            }
            save.ImportName = Viewers[ActiveViewer].MyTitle;
            save.SaveMode = SaveImage.SaveAsMode.FromImportable;
            save.Element = myCanvas.GetImage();
            save.PresetPath = _presetpath;
            save.HistoryPath = _historypath;
            // The relay handler is attached to this dialog instance only.
            save.ImportHandler += new SaveImage.ImportRequestHandler(save_ImportHandler);


            save.ShowDialog();
            if (save.DialogResult == DialogResult.OK)
            {
                Ixvolio.Windows.WindowInterface.HistoryHandler.SetSaved();
            }
            return save.DialogResult;
        }
        /// <summary>
        /// Re-raises the save dialog's import request with the editor as sender, and only when
        /// someone has subscribed to ImportHandler.
        /// </summary>
        private void save_ImportHandler(object sender, ImportArgv e)
        {
            if (importRequested != null)
            {
                importRequested(this, e);
            }
        }
        /// <summary>
        /// Saves the document in slot idx; SaveController uses it while closing. It composes the
        /// canvas like DoSave() and marks that slot's history as saved on OK.
        /// </summary>
        private DialogResult DoSave(int idx)
        {
            Size o = Viewers[idx].GetCanvas();
            List<ImageItem> img = Viewers[idx].GetAllLayers();
            SaveImage save = new SaveImage();
            save.LangFile = _langfile;
            Canvas myCanvas = new Canvas();
            myCanvas.Width = o.Width;
            myCanvas.Height = o.Height;
            myCanvas.AutoSize = false;
            myCanvas.AutoCenter = false;

            for (int i = 0; i < img.Count; i++)
            {
                if (img[i].Visible)
                {
                    CanvasElement ti = new CanvasElement();
                    ti.Image = (Bitmap)img[i].SourceImage;
                    ti.X = img[i].Work_X;
                    ti.Y = img[i].Work_Y;
                    myCanvas.Add(ti);
                }
            }
            // EyeCatcher mode skips the file dialog: the composed image becomes Img, and setting
            // the form's DialogResult ends it when it was shown with ShowDialog. SetSaved runs
            // before the viewer is closed, because the viewer's closing handler asks MustSaved for
            // that slot.
            if (_ImageEditorMode == ImageEditorModes.EyeCatcher)
            {
                _img = myCanvas.GetImage();
                Ixvolio.Windows.WindowInterface.HistoryHandler.SetSaved(idx);
                DialogResult = DialogResult.OK;
                Viewers[idx].Close();
                return DialogResult.OK;
            }

            save.Element = myCanvas.GetImage();

            save.PresetPath = _presetpath;
            save.ShowDialog();
            if (save.DialogResult == DialogResult.OK) Ixvolio.Windows.WindowInterface.HistoryHandler.SetSaved(idx);
            return save.DialogResult;
        }

        /// <summary>
        /// Saves the active document; the save menu item and the save button both end here. It
        /// works on Viewers[ActiveViewer]; the items that call it are enabled only by loading,
        /// creating or pasting into a document, and DisableMenu turns them off again.
        /// </summary>
        private DialogResult DoSave()
        {
            Size o = Viewers[ActiveViewer].GetCanvas();
            List<ImageItem> img = Viewers[ActiveViewer].GetAllLayers();
            SaveImage save = new SaveImage();
            save.LangFile = _langfile;
            Canvas myCanvas = new Canvas();
            myCanvas.Width = o.Width;
            myCanvas.Height = o.Height;
            myCanvas.AutoSize = false;
            myCanvas.AutoCenter = false;

            for (int i = 0; i < img.Count; i++)
            {
                if (img[i].Visible)
                {
                    CanvasElement ti = new CanvasElement();
                    ti.Image = (Bitmap)img[i].SourceImage;
                    ti.X = img[i].Work_X;
                    ti.Y = img[i].Work_Y;
                    myCanvas.Add(ti);
                }
            }
            // In EyeCatcher mode the composed image is returned through Img and the form and
            // viewer are closed, as in the slot-based overload.
            if (_ImageEditorMode == ImageEditorModes.EyeCatcher)
            {
                _img = myCanvas.GetImage();
                Ixvolio.Windows.WindowInterface.HistoryHandler.SetSaved();
                DialogResult = DialogResult.OK;
                Viewers[ActiveViewer].Close();
                return DialogResult.OK;
            }

            save.Element = myCanvas.GetImage();

            save.PresetPath = _presetpath;
            save.ShowDialog();
            // Only an OK from the save dialog marks the history as saved; Cancel leaves the
            // document flagged as unsaved.
            if (save.DialogResult == DialogResult.OK) Ixvolio.Windows.WindowInterface.HistoryHandler.SetSaved();
            return save.DialogResult;
        }
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoSave();
        }
        #endregion
        #region Viewers
        /// <summary>
        /// Returns the first free slot, meaning null or a viewer already disposed after closing, or
        /// -1 when all slots are in use. For example, with slots 0 and 2 open it returns 1.
        /// </summary>
        private int NewViewerIndex()
        {
            for (int i = 0; i < Viewers.Length; i++)
            {
                if ((Viewers[i] == null)||(Viewers[i].IsDisposed))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Opens imgFile as a new document in slot Index. LoadImage decodes it first, then the
        /// viewer is created and shown, the image is added as its first layer, that slot's window
        /// item and tab are shown, and the slot becomes the active document.
        /// </summary>
        private void LoadFromFile(string imgFile, int Index)
        {
            Application.DoEvents();
            LoadImage(imgFile);


            Viewers[Index] = new Viewer();
            Viewers[Index].MyIndex = Index;
            // History for this slot is initialised before any layer is added to the new viewer.
            Ixvolio.Windows.WindowInterface.HistoryHandler.Init(Index);

            Viewers[Index].MdiParent = this;
            FileInfo myImg = new FileInfo(imgFile);
            // The viewer's client size starts at the image size after any resize done by
            // LoadImage.
            Viewers[Index].MyClient = new Size(originalImage.Width, originalImage.Height);
            Viewers[Index].MyTitle = myImg.Name;
            Viewers[Index].MarchingAnts = true;
            Viewers[Index].Show();
            Application.DoEvents();
            // ActiveViewer is set before AddLayer, and the EditMode and myUndo calls below also
            // address the new slot through it.
            ActiveViewer = Index;
            Viewers[Index].AddLayer(originalImage, myImg.Name);
            Application.DoEvents();
            // The slot number picks the matching window item and tab; RemoveAllChecks leaves only
            // the new tab checked.
            if (Index == 0)
            {
                win1ToolStripMenuItem.Visible = true;
                win1ToolStripMenuItem.Enabled = true;
                win1ToolStripMenuItem.Text = myImg.Name;
                toolStripButton5.Visible = true;
                toolStripButton5.Text = myImg.Name;
                toolStripButton5.Enabled = true;
                RemoveAllChecks();
                toolStripButton5.Checked = true;
            }
            if (Index == 1)
            {
                win2ToolStripMenuItem.Visible = true;
                win2ToolStripMenuItem.Enabled = true;
                win2ToolStripMenuItem.Text = myImg.Name;
                toolStripButton6.Visible = true;
                toolStripButton6.Enabled = true;
                toolStripButton6.Text = myImg.Name;
                RemoveAllChecks();
                toolStripButton6.Checked = true;
            }
            if (Index == 2)
            {
                win3ToolStripMenuItem.Visible = true;
                win3ToolStripMenuItem.Enabled = true;
                win3ToolStripMenuItem.Text = myImg.Name;
                toolStripButton7.Visible = true;
                toolStripButton7.Text = myImg.Name;
                toolStripButton7.Enabled = true;
                RemoveAllChecks();
                toolStripButton7.Checked = true;
            }
            if (Index == 3)
            {
                win4ToolStripMenuItem.Visible = true;
                win4ToolStripMenuItem.Enabled = true;
                win4ToolStripMenuItem.Text = myImg.Name;
                toolStripButton8.Visible = true;
                toolStripButton8.Enabled = true;
                toolStripButton8.Text = myImg.Name;
                RemoveAllChecks();
                toolStripButton8.Checked = true;
            }
            // Removing before adding keeps each handler attached once even if this code runs again
            // for the same viewer.
            Viewers[Index].FormClosing -= new FormClosingEventHandler(ImageEditor_FormClosing);
            Viewers[Index].FormClosing += new FormClosingEventHandler(ImageEditor_FormClosing);
            Viewers[Index].IndexChanged -= new Viewer.IndexChangedHandler(ImageEditor_IndexChanged);
            Viewers[Index].IndexChanged += new Viewer.IndexChangedHandler(ImageEditor_IndexChanged);
            documentsToolStripMenuItem.Enabled = true;
            // The tab bar follows the showtabs check, so it appears only after the user has turned
            // tabs on.
            toolStrip2.Visible = showtabsToolStripMenuItem.Checked;
            Viewers[ActiveViewer].EditMode = EditModes.EditGraphics;
            myUndo.Init(ActiveViewer);
            myUndo.SetIndex(ActiveViewer);
        }
        #endregion
        #region Dialogs

        /// <summary>
        /// Adds an image file as a new layer of the active document and refuses with a message once
        /// the layer limit is reached. The file goes through LoadImage, so it is size-checked and
        /// may be resized just like an opened file.
        /// </summary>
        private void newimagelayerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int idx = ActiveViewer;
            if (idx == -1) return ;
            OpenFileDialog open = new OpenFileDialog();
            if (_canimport)
            {
                DirectoryInfo di = new DirectoryInfo(_importpath);
                // ImportPath is relative, so it is made absolute through DirectoryInfo.FullName
                // before being added as a custom place.
                open.CustomPlaces.Add(di.FullName);
            }
            // The custom image folder from the settings is offered only when it is set and still
            // exists.
            if ((PrgSettings.CustomImagePath != "") && (Directory.Exists(PrgSettings.CustomImagePath)))
            {
                open.CustomPlaces.Add(PrgSettings.CustomImagePath);
            }
            // The part of the filter before the bar is localized; only png, gif and jpg files are
            // listed.
            open.Filter = Lg.GetMessages("_image_files")+" |*.png;*.gif;*.jpg";
            open.RestoreDirectory = true;
            // The layer count is checked before the dialog, so no file is picked when the document
            // is already full.
            if (Viewers[ActiveViewer].GetAllLayers().Count >= ImageViewerMaxLayers)
                {
                    cForm.InfoBox(Lg.GetMessages("_maxLayers"),ConfirmIcons.Info);
                }
            else
            {
                if (open.ShowDialog() == DialogResult.OK)
                {
                    Application.DoEvents();
                    LoadImage(open.FileName);
                    FileInfo myImg = new FileInfo(open.FileName);
                    // The layer goes to idx, read before the dialog opened, which is the document
                    // that was active when the item was chosen.
                    Viewers[idx].AddLayer(originalImage, myImg.Name);
                }
            }
        }

        /// <summary>
        /// Opens an image file into the first free slot, or shows the max-viewers message when
        /// every slot is taken.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {

            int idx = NewViewerIndex();
            if (idx == -1)
            {
                cForm.InfoBox(Lg.GetMessages("_maxViewers"),ConfirmIcons.Info);
            }
            else
            {
                OpenFileDialog open = new OpenFileDialog();
                if (_canimport)
                {
                    DirectoryInfo di = new DirectoryInfo(_importpath);
                    open.CustomPlaces.Add(di.FullName);
                }
                if ((PrgSettings.CustomImagePath != "") && (Directory.Exists(PrgSettings.CustomImagePath)))
                {
                    open.CustomPlaces.Add(PrgSettings.CustomImagePath);
                }
                open.Filter = Lg.GetMessages("_image_files") + " |*.png;*.gif;*.jpg";
                open.RestoreDirectory = true;
                if (open.ShowDialog() == DialogResult.OK)
                {
                    Application.DoEvents();
                    // The pointer tool is applied to the previously active viewer before loading
                    // and to the new one afterwards, so both end in EditGraphics mode with the
                    // pointer button checked.
                    toolStripButton9.PerformClick();
                    LoadFromFile(open.FileName, idx);
                    // RemoveLast and SetSaved follow the load, as at start-up, so a freshly opened
                    // file starts in the same history state.
                    Ixvolio.Windows.WindowInterface.HistoryHandler.RemoveLast();
                    toolStripButton9.PerformClick();
                    // These menus are enabled here because DisableMenu turns them off whenever no
                    // document is open.
                    zoomToolStripMenuItem.Enabled = true;
                    this.imageToolStripMenuItem.Enabled = true;
                    layersToolStripMenuItem.Enabled = true;
                    canvasToolStripMenuItem.Enabled = true;
                    Ixvolio.Windows.WindowInterface.HistoryHandler.SetSaved();
                }               
            }
        }

        

        /// <summary>
        /// Raised by a viewer when it becomes the active one. It switches ActiveViewer and the
        /// history handler's index, so undo, redo and saved state refer to that document, then
        /// checks its tab.
        /// </summary>
        void ImageEditor_IndexChanged(object sender, IndexChangeArgs e)
        {
            ActiveViewer = e.ActiveWindow;
            Ixvolio.Windows.WindowInterface.HistoryHandler.SetIndex(ActiveViewer);
            MakeUnRedoButtons();
            RemoveAllChecks();
            if (ActiveViewer == 0)
            {
                toolStripButton5.Checked = true;
            }
            if (ActiveViewer == 1)
            {
                toolStripButton6.Checked = true;
            }
            if (ActiveViewer == 2)
            {
                toolStripButton7.Checked = true;
            }
            if (ActiveViewer == 3)
            {
                toolStripButton8.Checked = true;
            }
        }
        /// <summary>
        /// Asks whether document idx should be saved. Returns true when closing may go on: the user
        /// answered No, or answered Yes and the save dialog ended with OK. Any other
        /// answer returns false and keeps the document open.
        /// </summary>
        private bool SaveController(int idx)
        {
            // TriState returns Yes, No or some other result; in the message template {{br}} is
            // replaced by line breaks and {{oName}} by the document title.
            TriState st = new TriState();
            st.LangFile = _langfile;
            st.Info = Lg.GetMessages("_info");
            st.ConfirmIcon = ConfirmIcons.Warnung;
            st.Message = Lg.GetMessages("_mustSave").Replace("{{br}}", Environment.NewLine).Replace("{{oName}}", Viewers[idx].MyTitle);
            st.ShowDialog();
            if (st.DialogResult == DialogResult.Yes)
            {
                Application.DoEvents();
                // A Cancel from the save dialog keeps the document open, as it was not saved.
                if (DoSave(idx) == DialogResult.OK) return true;
            }
            if (st.DialogResult == DialogResult.No)
            {
                return true;
                     
            }
            return false;
        }
        /// <summary>
        /// Handles closing for the editor and for each viewer. For the editor, every document with
        /// unsaved history is offered for saving and any refusal cancels the whole close. For a
        /// viewer, only its own document is asked about, and a completed close frees its slot,
        /// window item and tab.
        /// </summary>
        void ImageEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            
            if (sender.GetType() == typeof(ImageEditor))
            {
                Ixvolio.Windows.WindowInterface.HistoryPath = _historypath;
                Ixvolio.Windows.WindowInterface.PresetPath = _presetpath;
               
                // Panel positions are saved first, so they are kept even if the close is then
                // cancelled.
                Ixvolio.Windows.WindowInterface.SaveDialogPosition(Ixvolio.Windows.WindowInterface.LayerPanel, "layerCtrl.dat");
                Ixvolio.Windows.WindowInterface.SaveDialogPosition(Ixvolio.Windows.WindowInterface.InfoPanel, "infoCtrl.dat");
                // cancel collects refusals, but all four slots are still asked in turn, so later
                // documents are offered for saving even after an earlier one cancelled.
                bool cancel = false;
                

                // A slot whose viewer closed earlier is null here, because the viewer branch
                // clears it, and is skipped.
                if (Viewers[0] != null)
                {
                    if (Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(0))
                    {
                        if (!SaveController(0))
                        {
                            cancel = true;
                        }
                    }


                }
                if (Viewers[1] != null)
                {
                    if (Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(1))
                    {
                        if (!SaveController(1))
                        {
                            cancel = true;
                        }
                    }
                }
                if (Viewers[2] != null)
                {
                    if (Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(2))
                    {
                        if (!SaveController(2)) cancel = true;
                    }
                }
                if (Viewers[3] != null)
                {
                    if (Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(3))
                    {
                        if (!SaveController(3)) cancel = true;
                    }
                }
                // The history directory is wiped and the panels are closed only when the editor
                // really closes, so a cancelled close leaves the undo data and the panels. The
                // history directory is also wiped at load. Errors are swallowed, so a locked or
                // missing directory does not block closing.
                e.Cancel = cancel;
                if (!cancel)
                {
                    try
                    {
                        Directory.Delete(_historypath, true);
                        Directory.CreateDirectory(_historypath);
                    }
                    catch { }
                    Ixvolio.Windows.WindowInterface.InfoPanelClose();
                    Ixvolio.Windows.WindowInterface.LayerPanelClose();
                }
            }
            else
            {
                // Viewers raise this with themselves as sender; MyIndex tells which slot is
                // closing.
                Viewer viewer = (Viewer)sender;
                
                if (viewer.MyIndex == 0)
                {
                    if (Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(0))
                    {
                        // Returning right after cancelling leaves the slot, its window item and
                        // its tab as they were.
                        if (!SaveController(0))
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    // Hiding and disabling the window item is what the check after the slot blocks
                    // reads to tell whether any document is still open.
                    win1ToolStripMenuItem.Visible = false;
                    win1ToolStripMenuItem.Enabled = false;
                    toolStripButton5.Enabled = false;
                    toolStripButton5.Visible = false;
                }
                if (viewer.MyIndex == 1)
                {
                    if (Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(1))
                    {
                        if (!SaveController(1))
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    win2ToolStripMenuItem.Visible = false;
                    win2ToolStripMenuItem.Enabled = false;
                    toolStripButton6.Enabled = false;
                    toolStripButton6.Visible = false;
                }
                if (viewer.MyIndex == 2)
                {
                    if (Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(2))
                    {
                        if (!SaveController(2))
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    win3ToolStripMenuItem.Visible = false;
                    win3ToolStripMenuItem.Enabled = false;
                    toolStripButton7.Enabled = false;
                    toolStripButton7.Visible = false;
                }
                if (viewer.MyIndex == 3)
                {
                    if (Ixvolio.Windows.WindowInterface.HistoryHandler.MustSaved(3))
                    {
                        if (!SaveController(3))
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    win4ToolStripMenuItem.Visible = false;
                    win4ToolStripMenuItem.Enabled = false;
                    toolStripButton8.Enabled = false;
                    toolStripButton8.Visible = false;
                }
                // The slot is freed here; NewViewerIndex would also accept it once the viewer is
                // disposed.
                Viewers[viewer.MyIndex] = null;
                // When no window item is still enabled, the last document has closed, and
                // DisableMenu resets the menus and ActiveViewer.
                if ((win4ToolStripMenuItem.Enabled) || (win3ToolStripMenuItem.Enabled) || (win2ToolStripMenuItem.Enabled) || (win1ToolStripMenuItem.Enabled))
                {
                    
                }
                else
                {
                    DisableMenu();
                }
                // History for the closed slot is cleared so that a new document in the same slot
                // starts with none, and the undo and redo controls are refreshed.
                myUndo.ClearHistory(viewer.MyIndex);
                MakeUnRedoButtons();
            }
        }
        /// <summary>
        /// Returns the menus to the no-document state and sets ActiveViewer to -1; undo and redo
        /// are left to MakeUnRedoButtons.
        /// </summary>
        private void DisableMenu()
        {
            saveToolStripMenuItem.Enabled = false;
            importToolStripMenuItem.Enabled = false;
            toolStripButton3.Enabled = false;
            documentsToolStripMenuItem.Enabled = false;
            layersToolStripMenuItem.Enabled = false;
            canvasToolStripMenuItem.Enabled = false;
            zoomToolStripMenuItem.Enabled = false;
            this.imageToolStripMenuItem.Enabled = false;
            ActiveViewer = -1;
        }
        #endregion
        #region toolButtons
        /// <summary>
        /// Toolbar open button; it forwards to the menu item so the slot check and dialog live in
        /// one handler.
        /// </summary>
        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            openToolStripMenuItem.PerformClick();
        }
        /// <summary>
        /// Toolbar save button; it forwards to the save menu item and so ends in DoSave().
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            saveToolStripMenuItem.PerformClick();
        }
        #endregion
        #region ImageModifyJob
        /// <summary>
        /// Starts the wait loop for a direct filter that is about to block the UI thread;
        /// FinModifyJob cancels it. A new worker replaces the field on every call, so the one
        /// FinModifyJob cancels is always the latest one started.
        /// </summary>
        private void InitModifyJob()
        {
            Application.DoEvents();
            waitWorker = new BackgroundWorker();
            waitWorker.DoWork -= new DoWorkEventHandler(wait_DoWork);
            waitWorker.DoWork += new DoWorkEventHandler(wait_DoWork);
            // CancelAsync throws unless WorkerSupportsCancellation is true, so this must be set
            // before FinModifyJob can cancel the loop.
            waitWorker.WorkerSupportsCancellation = true;
            waitWorker.RunWorkerAsync();
        }
        private void FinModifyJob(Bitmap bm,Bitmap bm1,String Name,Boolean skipWaitWorker)
        {
            // skipWaitWorker is true for dialog-driven edits, which never call InitModifyJob. Only
            // the direct filters started a wait worker that needs cancelling here.
            if ((!skipWaitWorker)&&(waitWorker != null))waitWorker.CancelAsync();
            // The history entry copies the selected layer's index, name, lock, visibility and
            // positions. WorkImage holds the image from before the edit (bm) and SourceImage holds
            // the result (bm1).
            ImageItem historyItem = new ImageItem();
            ImageItem active = Viewers[ActiveViewer].GetSelectedLayer();
            historyItem.LayerIndex = active.LayerIndex;
            historyItem.Name = active.Name;
            historyItem.Locked = active.Locked;
            historyItem.Source_X = active.Source_X;
            historyItem.Source_Y = active.Source_Y;
            historyItem.Work_X = active.Work_X;
            historyItem.Work_Y = active.Work_Y;
            historyItem.Visible = active.Visible;
            historyItem.SourceImage = bm1;
            historyItem.WorkImage = bm;
            Application.DoEvents();
            // The new image is set into the viewer before the history entry is written.
            Viewers[ActiveViewer].SetSelectedImage(bm1, true);
            Application.DoEvents();
            // Name is the localized key of the step; the tag "ImageItem" names the record type,
            // just as the canvas and move handlers pass "CanvasChanged", "CanvasAdjusted" and
            // "ImageMoved" with their own records.
            Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory(Name, "ImageItem", historyItem);

        }
        /// <summary>
        /// Direct filters call this overload, which also cancels the wait worker.
        /// </summary>
        private void FinModifyJob(Bitmap bm, Bitmap bm1, String Name)
        {
            FinModifyJob(bm, bm1, Name, false);
        }
        /// <summary>
        /// This first worker is never started; InitModifyJob replaces it before each use.
        /// </summary>
        private BackgroundWorker waitWorker = new BackgroundWorker();
        /// <summary>
        /// Wait window owned by the wait loop; it is created, triggered and closed only inside
        /// wait_DoWork, on the worker thread.
        /// </summary>
        private Imaging.SDK.Dialogs.Wait waitWindow = null;
        /// <summary>
        /// Runs on a worker thread until cancelled. While no window exists, the first pass only
        /// sleeps and sets slept, so the window is created on the next pass; once it exists,
        /// Trigger is called on every pass. On cancellation the window is closed and the field
        /// reset, so the next job starts without one.
        /// </summary>
        private void wait_DoWork(object sender, DoWorkEventArgs e)
        {
            bool slept = false;
            while (true)
            {
                // CancellationPending is polled once per pass, so the 5 ms pause at the end bounds
                // how long a cancel takes to be seen.
                if (((BackgroundWorker)sender).CancellationPending)
                {
                    e.Cancel = true;
                    if (waitWindow != null)
                    {
                        waitWindow.Close();
                        waitWindow = null;
                    }
                    return;
                }
                if (waitWindow == null)
                {
                    if (slept)
                    {
                        waitWindow = new Imaging.SDK.Dialogs.Wait();
                        waitWindow.label1.Text = MsgProcessing;
                        waitWindow.Show();
                        waitWindow.Trigger();
                        
                    }
                    // The 100 ms sleep before slept is set is the grace period during which a
                    // short job finishes without any window.
                    System.Threading.Thread.Sleep(100);
                    slept = true;
                    
                }
                else
                {
                    waitWindow.Trigger();
                }
                System.Threading.Thread.Sleep(5);
            }
        }

        #endregion
        #region "Layer 1"
        /// <summary>
        /// Pattern shared by the adjust, tint, rotate, crop, border and shadow handlers: the dialog
        /// edits a clone wrapped in an ImageElement, and only on OK is ie.Image passed together
        /// with the untouched original to FinModifyJob. Any other result leaves the layer as it
        /// was.
        /// </summary>
        private void brightnesscontrastToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Viewers[ActiveViewer] is used without a -1 check; the image menu that holds this
            // item is disabled while no document is open.
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            AdjustBrightnessContrast frmBrightness = new AdjustBrightnessContrast();
            Imaging.SDK.Elements.ImageElement ie = new Imaging.SDK.Elements.ImageElement((Bitmap)img1.Clone());
            frmBrightness.LangFile = LangFile;
            frmBrightness.Element = ie;
            frmBrightness.ShowDialog();
            if (frmBrightness.DialogResult == DialogResult.OK)
            {
                FinModifyJob(img1, ie.Image, "_brightness-contrast",true);
            }
            frmBrightness.Dispose();
        }

        /// <summary>
        /// Same clone-and-confirm pattern with the gamma dialog; the history step is named
        /// "_gamma".
        /// </summary>
        private void gammaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            AdjustGamma frmGamma = new AdjustGamma();
            Imaging.SDK.Elements.ImageElement ie = new Imaging.SDK.Elements.ImageElement((Bitmap)img1.Clone());
            frmGamma.LangFile = LangFile;
            frmGamma.Element = ie;
            frmGamma.ShowDialog();
            if (frmGamma.DialogResult == DialogResult.OK)
            {
                FinModifyJob(img1, ie.Image, "_gamma", true);
            }
            frmGamma.Dispose();
        }

        /// <summary>
        /// Same pattern with the saturation dialog.
        /// </summary>
        private void saturationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            AdjustSaturation frmSaturation = new AdjustSaturation();
            Imaging.SDK.Elements.ImageElement ie = new Imaging.SDK.Elements.ImageElement((Bitmap)img1.Clone());
            frmSaturation.LangFile = LangFile;
            frmSaturation.Element = ie;
            frmSaturation.ShowDialog();
            if (frmSaturation.DialogResult == DialogResult.OK)
            {
                FinModifyJob(img1, ie.Image, "_saturation", true);
            }
            frmSaturation.Dispose();
        }

        /// <summary>
        /// Same pattern with the color levels dialog.
        /// </summary>
        private void colorslevelsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            AdjustColor frmColor = new AdjustColor();
            Imaging.SDK.Elements.ImageElement ie = new Imaging.SDK.Elements.ImageElement((Bitmap)img1.Clone());
            frmColor.LangFile = LangFile;
            frmColor.Element = ie;
            frmColor.ShowDialog();
            if (frmColor.DialogResult == DialogResult.OK)
            {
                FinModifyJob(img1, ie.Image, "_colorslevels", true);
            }
            frmColor.Dispose();
        }

        /// <summary>
        /// Direct filters run on the UI thread between InitModifyJob and FinModifyJob, with the wait
        /// window showing only if they run longer than about 105 ms.
        /// </summary>
        private void grayscaleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // InitModifyJob comes first, so the wait loop is already running while the conversion
            // blocks the UI thread.
            InitModifyJob();
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Bitmap img2 = _ConvertToGrayscale.ConvertToGrayscale(img1); 
            // The old image img1 and the converted img2 go to FinModifyJob, which sets img2 and
            // records both.
            FinModifyJob(img1, img2, "_grayscale");
        }

        /// <summary>
        /// Tint follows the clone-and-confirm pattern and also receives PresetPath, so the dialog
        /// works with the preset folder.
        /// </summary>
        private void tintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Tint frmTint = new Tint();
            Imaging.SDK.Elements.ImageElement ie = new Imaging.SDK.Elements.ImageElement((Bitmap)img1.Clone());
            frmTint.LangFile = LangFile;
            frmTint.PresetPath = PresetPath;
            frmTint.Element = ie;
            frmTint.ShowDialog();
            if (frmTint.DialogResult == DialogResult.OK)
            {
                FinModifyJob(img1, ie.Image, "_tint", true);
            }
            frmTint.Dispose();
        }

        /// <summary>
        /// Direct filter, run like grayscale between InitModifyJob and FinModifyJob.
        /// </summary>
        private void sepiaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InitModifyJob();
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Bitmap img2 = _Sepia.Sepia(img1);
            FinModifyJob(img1, img2, "_sepia");
        }

        /// <summary>
        /// Direct filter producing the negative of the selected layer image.
        /// </summary>
        private void negativeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InitModifyJob();
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Bitmap img2 = _Negative.Negativ(img1);
            FinModifyJob(img1, img2, "_negative");
        }

        /// <summary>
        /// Gives the black-and-white dialog a copy of the whole document: each layer's image is
        /// cloned onto a canvas with its position and visibility, and ImageIndex marks the selected
        /// layer. On OK the edited element at that index replaces the layer.
        /// </summary>
        private void blackwhiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            List<ImageItem> imgList = Viewers[ActiveViewer].GetAllLayers();
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Size o = Viewers[ActiveViewer].GetCanvas();
            BlackWhite frmBW = new BlackWhite();
            frmBW.Canvas.AutoCenter = false;
            frmBW.Canvas.AutoSize = false;
            frmBW.Canvas.Width = o.Width;
            frmBW.Canvas.Height = o.Height;
            frmBW.ImageIndex = Viewers[ActiveViewer].GetSelectedLayerIndex();
            for (int i = 0; i < imgList.Count; i++)
            {
                CanvasElement ce = new CanvasElement();
                // Clones keep the dialog's preview from changing the viewer's own layer images.
                ce.Image = (Bitmap)imgList[i].SourceImage.Clone();
                ce.X = imgList[i].Work_X;
                ce.Visible = imgList[i].Visible;
                ce.Y = imgList[i].Work_Y;
                frmBW.Canvas.Add(ce);
            }
            frmBW.CanvasSize = Viewers[ActiveViewer].GetCanvas();
            frmBW.LangFile = LangFile;
            frmBW.ShowDialog();
            if (frmBW.DialogResult == DialogResult.OK)
            {
                // The image is set here and again inside FinModifyJob, which also records the
                // history step with img1 as the old image.
                Viewers[ActiveViewer].SetSelectedImage(frmBW.Canvas.CanvasElements[frmBW.ImageIndex].Image, true);
                Application.DoEvents();
                FinModifyJob(img1, frmBW.Canvas.CanvasElements[frmBW.ImageIndex].Image, "_blackwhite", true);
            }
        }
        #endregion
        #region Layer 2
        /// <summary>
        /// Direct transform run between InitModifyJob and FinModifyJob; only the selected layer
        /// image is flipped, not the canvas.
        /// </summary>
        private void flipHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InitModifyJob();
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Bitmap img2 = _Flip.Flip(img1, FlipTypes.Horizontally);
            FinModifyJob(img1, img2, "_flip_hor");
        }

        /// <summary>
        /// Vertical flip of the selected layer image, recorded as "_flip_ver".
        /// </summary>
        private void flipVerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InitModifyJob();
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Bitmap img2 = _Flip.Flip(img1, FlipTypes.Vertically);
            FinModifyJob(img1, img2, "_flip_ver");
        }

        /// <summary>
        /// Rotates only the selected layer image by 90 degrees, so its width and height swap; the
        /// canvas size is not changed.
        /// </summary>
        private void rotate90ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InitModifyJob();
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Bitmap img2 = _Rotate.Rotate(img1, RotateTypes.Rotate90);
            FinModifyJob(img1, img2, "_rotate90");
        }

        /// <summary>
        /// Rotation by 180 keeps the image size.
        /// </summary>
        private void rotate180ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InitModifyJob();
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Bitmap img2 = _Rotate.Rotate(img1, RotateTypes.Rotate180);
            FinModifyJob(img1, img2, "_rotate180");
        }

        /// <summary>
        /// Rotation by 270 swaps width and height like the 90-degree case.
        /// </summary>
        private void rotate270ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InitModifyJob();
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Bitmap img2 = _Rotate.Rotate(img1, RotateTypes.Rotate270);
            FinModifyJob(img1, img2, "_rotate270");
        }
        /// <summary>
        /// Free rotation uses the clone-and-confirm dialog pattern instead of a direct call.
        /// </summary>
        private void rotatemanuellToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Imaging.SDK.Dialogs.Rotate RotateImg = new Imaging.SDK.Dialogs.Rotate();
            Imaging.SDK.Elements.ImageElement ie = new Imaging.SDK.Elements.ImageElement((Bitmap)img1.Clone());
            RotateImg.LangFile = LangFile;
            RotateImg.Element = ie;
            RotateImg.ShowDialog();
            if (RotateImg.DialogResult == DialogResult.OK)
            {
                FinModifyJob(img1, ie.Image, "_rotate_man", true);
            }
            RotateImg.Dispose();
        }
        #endregion
        #region "Windows"

        /// <summary>
        /// Reports whether any of the four viewers is maximized. An empty slot throws on access,
        /// and its empty catch simply moves on to the next slot.
        /// </summary>
        private bool CheckMaximized()
        {
            try
            {
                if(Viewers[0].WindowState == FormWindowState.Maximized) return true;
            }
            catch { }
            try
            {
                if(Viewers[1].WindowState == FormWindowState.Maximized) return true;
            }
            catch { }
            try
            {
                if(Viewers[2].WindowState == FormWindowState.Maximized) return true;
            }
            catch { }
            try
            {
                if(Viewers[3].WindowState == FormWindowState.Maximized) return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Brings slot 0 forward, restoring it first if minimized. When a maximized child exists,
        /// panel2 is shown over the client area while the activation changes and is hidden again by
        /// the timer.
        /// </summary>
        private void win1ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            if (Viewers[0].WindowState == FormWindowState.Minimized)
            {
                Viewers[0].WindowState = FormWindowState.Normal;
            }
            if (CheckMaximized())
            {
                panel2.Visible=true;
                Viewers[0].Activate();
                // timer1 runs at 50 ms; its first tick disables it and hides panel2, so the cover
                // lasts about one interval.
                timer1.Enabled = true;
            }
            else
            {
                Viewers[0].Activate();
            }
            RemoveAllChecks();
            toolStripButton5.Checked = true;
        }

        /// <summary>
        /// Same as the slot 0 handler for slot 1 and tab toolStripButton6.
        /// </summary>
        private void win2ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            if (Viewers[1].WindowState == FormWindowState.Minimized)
            {
                Viewers[1].WindowState = FormWindowState.Normal;
            }
            if (CheckMaximized())
            {
                panel2.Visible = true;
                Viewers[1].Activate();
                timer1.Enabled = true;
            }
            else
            {
                Viewers[1].Activate();
            }
            RemoveAllChecks();
            toolStripButton6.Checked = true;
        }

        /// <summary>
        /// Same as the slot 0 handler for slot 2 and tab toolStripButton7.
        /// </summary>
        private void win3ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            if (Viewers[2].WindowState == FormWindowState.Minimized)
            {
                Viewers[2].WindowState = FormWindowState.Normal;
            }
            if (CheckMaximized())
            {
                panel2.Visible = true;
                Viewers[2].Activate();
                timer1.Enabled = true;
            }
            else
            {
                Viewers[2].Activate();
            }
            RemoveAllChecks();
            toolStripButton7.Checked = true;
        }

        /// <summary>
        /// Same as the slot 0 handler for slot 3 and tab toolStripButton8.
        /// </summary>
        private void win4ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            if (Viewers[3].WindowState == FormWindowState.Minimized)
            {
                Viewers[3].WindowState = FormWindowState.Normal;
            }
            if (CheckMaximized())
            {
                panel2.Visible = true;
                Viewers[3].Activate();
                timer1.Enabled = true;
            }
            else
            {
                Viewers[3].Activate();
            }
            RemoveAllChecks();
            toolStripButton8.Checked = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            panel2.Visible = false;
        }


        /// <summary>
        /// Shared Opening handler for the image, documents, edit and window drop-downs; it
        /// recomputes the enabled and checked states that depend on the clipboard, the selection,
        /// the panels and the active slot.
        /// </summary>
        private void DropDown_Opening(object sender, CancelEventArgs e)
        {

            
            ToolStripDropDownMenu mnu = (ToolStripDropDownMenu)sender;
            // Copy and paste are reset on every opening, because the clipboard and the selection
            // can change between openings.
            toolStripMenuItem2.Enabled = false;
            copyToolStripMenuItem.Enabled = false;
            if ((Clipboard.ContainsImage())&&(ActiveViewer != -1))
            {
                toolStripMenuItem2.Enabled = true;
            }
            // Copy needs the rectangle-selection tool and the viewer's CanCopy, since the copy
            // handler crops to the viewer's SelectBox.
            if ((ActiveViewer != -1) && (toolStripButton12.Checked)&&(Viewers[ActiveViewer].CanCopy))
            {
                copyToolStripMenuItem.Enabled = true;
            }
            // The sender is the drop-down, and OwnerItem names the top-level menu; only the image
            // menu is cancelled, and only for a document that has no layers.
            if (mnu.OwnerItem.Name == "imageToolStripMenuItem")
            {
            if ((ActiveViewer != -1)&&(Viewers[ActiveViewer].GetLayerCount()<1))
            {
                e.Cancel = true;
            }
            }
            // Panel items are checked when WindowInterface currently holds a panel object.
            layerControlToolStripMenuItem.Checked = false;
            if(Ixvolio.Windows.WindowInterface.LayerPanel!=null)layerControlToolStripMenuItem.Checked=true;
            infoControlToolStripMenuItem.Checked = false;
            if (Ixvolio.Windows.WindowInterface.InfoPanel != null) infoControlToolStripMenuItem.Checked = true;
            // The window and tab marks below need an active document; with none they keep their
            // previous state.
            if (ActiveViewer == -1)return;
            win1ToolStripMenuItem.Checked = false;
            win2ToolStripMenuItem.Checked = false;
            win3ToolStripMenuItem.Checked = false;
            win4ToolStripMenuItem.Checked = false;
            showtabsToolStripMenuItem.Checked = toolStrip2.Visible;
            if (ActiveViewer == 0) win1ToolStripMenuItem.Checked = true;
            if (ActiveViewer == 1) win2ToolStripMenuItem.Checked = true;
            if (ActiveViewer == 2) win3ToolStripMenuItem.Checked = true;
            if (ActiveViewer == 3) win4ToolStripMenuItem.Checked = true;
        }

        /// <summary>
        /// Arranges the open viewers with the standard MDI cascade layout.
        /// </summary>
        private void cascadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void tilehorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void tilevertToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileHorizontal);
        }
        /// <summary>
        /// Toggles the tab bar, mirrors the result in the menu check, then checks the active
        /// document's tab again.
        /// </summary>
        private void showtabsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStrip2.Visible = !toolStrip2.Visible;
            showtabsToolStripMenuItem.Checked = toolStrip2.Visible;
            RemoveAllChecks();
            if (ActiveViewer == 0) toolStripButton5.Checked = true;
            if (ActiveViewer == 1) toolStripButton6.Checked = true;
            if (ActiveViewer == 2) toolStripButton7.Checked = true;
            if (ActiveViewer == 3) toolStripButton8.Checked = true;
        }
        #endregion
        #region toolStrip2
        /// <summary>
        /// Clears all four tab checks; callers then check the one tab for the active slot.
        /// </summary>
        private void RemoveAllChecks()
        {
            toolStripButton5.Checked = false;
            toolStripButton6.Checked = false;
            toolStripButton7.Checked = false;
            toolStripButton8.Checked = false;
        }
        /// <summary>
        /// Tab click: checks this tab and forwards to the slot's window item, so the activation
        /// code lives in one place.
        /// </summary>
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            RemoveAllChecks();
            toolStripButton5.Checked = true;
            win1ToolStripMenuItem.PerformClick();
        }

        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            RemoveAllChecks();
            toolStripButton6.Checked = true;
            win2ToolStripMenuItem.PerformClick();
        }

        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            RemoveAllChecks();
            toolStripButton7.Checked = true;
            win3ToolStripMenuItem.PerformClick();
        }

        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            RemoveAllChecks();
            toolStripButton8.Checked = true;
            win4ToolStripMenuItem.PerformClick();
        }
        #endregion
        #region toolbar
        /// <summary>
        /// Clears all four mode tools; each mode handler then checks its own, so exactly one tool
        /// shows as active.
        /// </summary>
        private void UncheckModes()
        {
            toolStripButton9.Checked = false;
            toolStripButton11.Checked = false;
            toolStripButton12.Checked = false;
            toolStripSplitButton1.Checked = false;
        }

        /// <summary>
        /// Switches the active viewer to EditGraphics. Only the undo button is refreshed here, from
        /// WindowInterface.CanUndo; the redo button and the menu items follow MakeUnRedoButtons.
        /// </summary>
        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            if (ActiveViewer == -1) return;
            if (Viewers[ActiveViewer] == null) return;
            UncheckModes();
            Viewers[ActiveViewer].EditMode = EditModes.EditGraphics;
            toolStripButton9.Checked = true;
            toolStripButton1.Enabled = Ixvolio.Windows.WindowInterface.CanUndo;
        }

        /// <summary>
        /// Switches the active viewer to Resize mode and checks the resize tool.
        /// </summary>
        private void toolStripButton11_Click(object sender, EventArgs e)
        {
            if (ActiveViewer == -1) return;
            if (Viewers[ActiveViewer] == null) return;
            UncheckModes();
            Viewers[ActiveViewer].EditMode = EditModes.Resize;
            toolStripButton11.Checked = true;
        }
        /// <summary>
        /// Opens the layer panel with the current language file and gives focus back to the editor.
        /// </summary>
        private void layerControlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Ixvolio.Windows.WindowInterface.Languagefile = _langfile;
            Ixvolio.Windows.WindowInterface.LayerControlOpen(this);
            this.Activate();
            // Removing before adding keeps a single MouseLeave subscription when the item is
            // chosen again for the same panel; leaving the panel calls Activate on the editor.
            Ixvolio.Windows.WindowInterface.LayerPanel.MouseLeave -= new EventHandler(LayerPanel_MouseLeave);
            Ixvolio.Windows.WindowInterface.LayerPanel.MouseLeave += new EventHandler(LayerPanel_MouseLeave);
        }

        private void LayerPanel_MouseLeave(object sender, EventArgs e)
        {
            this.Activate();
        }

        private void reducetoonelayerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Size o = Viewers[ActiveViewer].GetCanvas();
            List<ImageItem> img = Viewers[ActiveViewer].GetAllLayers();
            Canvas myCanvas = new Canvas();
            myCanvas.Width = o.Width;
            myCanvas.Height = o.Height;
            myCanvas.AutoSize = false;
            myCanvas.AutoCenter = false;

            for (int i = 0; i < img.Count; i++)
            {
                if (img[i].Visible)
                {
                    CanvasElement ti = new CanvasElement();
                    ti.Image = (Bitmap)img[i].SourceImage;
                    ti.X = img[i].Work_X;
                    ti.Y = img[i].Work_Y;
                    myCanvas.Add(ti);
                }
            }

        }

        /// <summary>
        /// Adds a layer rendered by TextElement from fixed text in white; the designer hides this
        /// item.
        /// </summary>
        private void newtextlayerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int idx = ActiveViewer;
            if (idx == -1) return ;
            Application.DoEvents();
            TextElement txt = new TextElement();
            txt.Text = "Copyright";
            txt.FontColor = Color.White;
            originalImage = txt.DoAction();
            Viewers[idx].AddLayer(originalImage, txt.Text);
        }
        #endregion
        #region "Dialogs 2"

        /// <summary>
        /// Crop to standard formats using the clone-and-confirm pattern; the result may change the
        /// layer's size.
        /// </summary>
        private void standardformatsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            CropDialog frmCropDialog = new CropDialog();
            Imaging.SDK.Elements.ImageElement ie = new Imaging.SDK.Elements.ImageElement((Bitmap)img1.Clone());
            frmCropDialog.LangFile = LangFile;
            frmCropDialog.Element = ie;
            frmCropDialog.ShowDialog();
            if (frmCropDialog.DialogResult == DialogResult.OK)
            {
                FinModifyJob(img1, ie.Image, "_cropping", true);
            }
        }

        /// <summary>
        /// Creates an empty document in the first free slot with the canvas size from the NewWindow
        /// dialog, preset to the clipboard image's size when there is one. With AutoInsert the
        /// clipboard image is then pasted as the first layer.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewWindow nw = new NewWindow();
            if (Clipboard.ContainsImage())
            {
                nw.CanvasSize = Clipboard.GetImage().Size;
            }
            int idx1 = NewViewerIndex();
            // The default name uses the first free slot plus one, so slot 2 yields "… - 3"; an
            // emptied name field gets the same default back after the dialog.
            nw.WinName = Lg.GetMessages("_unknown") + " - " + (idx1 + 1);
            nw.LangFile = _langfile;
            nw.ShowDialog();
            if (nw.DialogResult == DialogResult.OK)
            {
                if (nw.WinName == "")
                {
                    nw.WinName = Lg.GetMessages("_unknown") + " - " + (idx1 + 1);
                }
                // The free slot is looked up again after the dialog, so the max-viewers message
                // appears only once the dialog has closed.
                int idx = NewViewerIndex();
                if (idx == -1)
                {
                    cForm.InfoBox(Lg.GetMessages("_maxViewers"),ConfirmIcons.Info);
                }
                else
                {
                    // Called before the new viewer exists, so it still acts on the previously
                    // active document.
                    toolStripButton9.PerformClick();
                    Viewers[idx] = new Viewer();
                    Viewers[idx].MyIndex = idx;
                    Ixvolio.Windows.WindowInterface.HistoryHandler.Init(idx);
                    Viewers[idx].MdiParent = this;
                    Viewers[idx].MyClient = nw.CanvasSize;
                    Viewers[idx].MyTitle = nw.WinName;
                    Viewers[idx].MarchingAnts = true;
                    // ActiveViewer is set before Show, then the slot's window item and tab are
                    // shown and checked as in LoadFromFile.
                    ActiveViewer = idx;
                    Viewers[idx].Show();
                    Application.DoEvents();

                    if (idx == 0)
                    {
                        win1ToolStripMenuItem.Visible = true;
                        win1ToolStripMenuItem.Enabled = true;
                        win1ToolStripMenuItem.Text = nw.WinName;
                        toolStripButton5.Visible = true;
                        toolStripButton5.Text = nw.WinName;
                        toolStripButton5.Enabled = true;
                        RemoveAllChecks();
                        toolStripButton5.Checked = true;
                    }
                    if (idx == 1)
                    {
                        win2ToolStripMenuItem.Visible = true;
                        win2ToolStripMenuItem.Enabled = true;
                        win2ToolStripMenuItem.Text = nw.WinName;
                        toolStripButton6.Visible = true;
                        toolStripButton6.Enabled = true;
                        toolStripButton6.Text = nw.WinName;
                        RemoveAllChecks();
                        toolStripButton6.Checked = true;
                    }
                    if (idx == 2)
                    {
                        win3ToolStripMenuItem.Visible = true;
                        win3ToolStripMenuItem.Enabled = true;
                        win3ToolStripMenuItem.Text = nw.WinName;
                        toolStripButton7.Visible = true;
                        toolStripButton7.Text = nw.WinName;
                        toolStripButton7.Enabled = true;
                        RemoveAllChecks();
                        toolStripButton7.Checked = true;
                    }
                    if (idx == 3)
                    {
                        win4ToolStripMenuItem.Visible = true;
                        win4ToolStripMenuItem.Enabled = true;
                        win4ToolStripMenuItem.Text = nw.WinName;
                        toolStripButton8.Visible = true;
                        toolStripButton8.Enabled = true;
                        toolStripButton8.Text = nw.WinName;
                        RemoveAllChecks();
                        toolStripButton8.Checked = true;
                    }
                    Viewers[idx].FormClosing -= new FormClosingEventHandler(ImageEditor_FormClosing);
                    Viewers[idx].FormClosing += new FormClosingEventHandler(ImageEditor_FormClosing);
                    Viewers[idx].IndexChanged -= new Viewer.IndexChangedHandler(ImageEditor_IndexChanged);
                    Viewers[idx].IndexChanged += new Viewer.IndexChangedHandler(ImageEditor_IndexChanged);
                    Viewers[ActiveViewer].EditMode = EditModes.EditGraphics;
                    myUndo.Init(ActiveViewer);
                    myUndo.SetIndex(ActiveViewer);
                    // The second pointer-tool call now reaches the new viewer and checks the
                    // pointer button for it.
                    toolStripButton9.PerformClick();
                    zoomToolStripMenuItem.Enabled = true;
                    this.imageToolStripMenuItem.Enabled = true;
                    layersToolStripMenuItem.Enabled = true;
                    canvasToolStripMenuItem.Enabled = true;
                    toolStripButton3.Enabled = true;
                    saveToolStripMenuItem.Enabled = true;
                    importToolStripMenuItem.Enabled = true;
                    // With AutoInsert the paste handler runs at once and adds the clipboard image
                    // as the first layer.
                    if(nw.AutoInsert)toolStripMenuItem2_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Adds the clipboard image as a new layer of the active document, named after the slot
        /// number, unless the layer limit is reached; it then switches to the pointer tool and
        /// enables saving.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            int idx = ActiveViewer;
            if (idx == -1) return ;
            if (Viewers[ActiveViewer].GetAllLayers().Count >= ImageViewerMaxLayers)
                {
                    cForm.InfoBox(Lg.GetMessages("_maxLayers"),ConfirmIcons.Info);
                }
            else
            {
                Application.DoEvents();
                // Clipboard.GetImage returns null when the clipboard holds no image; the paste
                // item is enabled only when ContainsImage was true as its menu opened.
                Bitmap bm = (Bitmap)Clipboard.GetImage();
                Viewers[idx].AddLayer(bm, idx.ToString());
                if (ActiveViewer == -1) return;
                if (Viewers[ActiveViewer] == null) return;
                UncheckModes();
                Viewers[ActiveViewer].EditMode = EditModes.EditGraphics;
                toolStripButton9.Checked = true;
                toolStripButton1.Enabled = Ixvolio.Windows.WindowInterface.CanUndo;
                toolStripButton3.Enabled = true;
                saveToolStripMenuItem.Enabled = true;
                importToolStripMenuItem.Enabled = true;
            }
        }
        /// <summary>
        /// Switches the active viewer to rectangle selection; copying is offered only while this
        /// tool is checked.
        /// </summary>
        private void toolStripButton12_Click(object sender, EventArgs e)
        {
            if (ActiveViewer == -1) return;
            if (Viewers[ActiveViewer] == null) return;
            UncheckModes();
            Viewers[ActiveViewer].EditMode = EditModes.RectangleSelection;
            toolStripButton12.Checked = true;
        }
        #endregion
        #region new window!
        /// <summary>
        /// Copies the part of the selected layer under the viewer's SelectBox to the clipboard.
        /// SelectBox is in canvas coordinates and is moved into the layer's coordinates by
        /// subtracting the layer's Source_X and Source_Y.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveViewer != -1)
            {
                bool success = true;
                Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
                // Pixels that match the form's BackColor become transparent in the bitmap returned
                // by GetSelectedImage before cropping.
                img1.MakeTransparent(this.BackColor);
                ImageItem layer = Viewers[ActiveViewer].GetSelectedLayer();
                Rectangle selected = Viewers[ActiveViewer].SelectBox;
                selected.X =selected.X-layer.Source_X;
                selected.Y = selected.Y - layer.Source_Y;
                success = layer.Visible; 
                // SelectBox (50,40,100,80) on a layer at (30,20) with a 200x150 image becomes
                // (20,20,100,80); the right edge 120 and bottom 100 fit, so it is copied. A hidden
                // layer, or a box under 10 px wide or high, starting before the layer or running
                // past it, gives the invalid-selection message.
                if((selected.Width<10)||(selected.Height<10))success=false;
                if((selected.X < 0)||(selected.Y<0))success=false;
                if(img1.Width < selected.X+selected.Width)success=false;
                if(img1.Height < selected.Y+selected.Height)success=false;
                if (success)
                {
                    Crop crPic = new Crop();
                    crPic.CropArea = selected;
                    Clipboard.SetImage(crPic.DoAction(img1));
                }
                else
                {
                    MyDialogs.cForm.InfoBox(Lg.GetMessages("_invalid_selection"), ConfirmIcons.Info);
                }
            }
        }

        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Border dialog with the clone-and-confirm pattern; it receives PresetPath like the tint
        /// and shadow dialogs.
        /// </summary>
        private void borderToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Border frmBorder = new Border();
            Imaging.SDK.Elements.ImageElement ie = new Imaging.SDK.Elements.ImageElement((Bitmap)img1.Clone());
            frmBorder.LangFile = LangFile;
            frmBorder.PresetPath = PresetPath;
            frmBorder.Element = ie;
            frmBorder.ShowDialog();
            if (frmBorder.DialogResult == DialogResult.OK)
            {
                FinModifyJob(img1, ie.Image, "_border", true);
            }
            frmBorder.Dispose();
        }

        /// <summary>
        /// Shrinks the canvas to the area covered by the layers and shifts every layer by the same
        /// amount so that the top-left layer edge lands at zero. The before and after positions and
        /// canvas sizes are recorded as a CanvasAdjusted history entry.
        /// </summary>
        private void adjustcanvaseoimageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveViewer == -1) return;
            if (Viewers[ActiveViewer].GetAllLayers().Count > 0)
            {
                CanvasAdjusted ca = new CanvasAdjusted();
                List<ImageItem> srcImg = Viewers[ActiveViewer].GetAllLayers();
                Size oldCanvas = Viewers[ActiveViewer].GetCanvas();
                ca.oCanvas = oldCanvas;
                int iAct = Viewers[ActiveViewer].GetSelectedLayerIndex();
                // X and Y start at 9999 so the first layer lowers them, while Width and Height
                // first hold the largest right and bottom edges and become sizes only below.
                Rectangle newSize = new Rectangle(9999, 9999, 0, 0);
                for (int i = 0; i < srcImg.Count; i++)
                {
                    if (srcImg[i].Source_X < newSize.X)
                    {
                        newSize.X = srcImg[i].Source_X;
                    }
                    if (srcImg[i].Source_Y < newSize.Y)
                    {
                        newSize.Y = srcImg[i].Source_Y;
                    }
                    if ((srcImg[i].SourceImage.Width + srcImg[i].Source_X) > newSize.Width)
                    {
                        newSize.Width = (srcImg[i].SourceImage.Width + srcImg[i].Source_X);
                    }
                    if ((srcImg[i].SourceImage.Height + srcImg[i].Source_Y) > newSize.Height)
                    {
                        newSize.Height = (srcImg[i].SourceImage.Height + srcImg[i].Source_Y);
                    }
                }
                // Layers at (20,30) sized 100x50 and at (50,10) sized 200x40 on a 300x200 canvas
                // give X=20, Y=10, right 250, bottom 80; after the clamps and the subtractions
                // below the new canvas is 230x70 and every layer moves by (-20,-10).
                if (newSize.Width > oldCanvas.Width) newSize.Width = oldCanvas.Width;
                if (newSize.Height > oldCanvas.Height) newSize.Height = oldCanvas.Height;
                if (newSize.Y > 0) newSize.Height = newSize.Height - newSize.Y;
                if (newSize.X > 0) newSize.Width = newSize.Width - newSize.X;
                // A layer sticking out past the left or top edge gives a negative bound, which
                // leaves x or y at 0, so nothing is shifted in that direction.
                int x = 0; int y = 0;
                if (newSize.X > 0) x = newSize.X;
                if (newSize.Y > 0) y = newSize.Y;
                for (int i = 0; i < srcImg.Count; i++)
                {
                    // CanvasAdjusted has fields for four layers' positions, cPos before and nPos
                    // after the shift, which matches the limit of four layers per document.
                    if (i == 0)
                    {
                        ca.cPos_1.X = srcImg[i].Source_X; ca.cPos_1.Y = srcImg[i].Source_Y;
                    }
                    if (i == 1)
                    {
                        ca.cPos_2.X = srcImg[i].Source_X; ca.cPos_2.Y = srcImg[i].Source_Y;
                    }
                    if (i == 2)
                    {
                        ca.cPos_3.X = srcImg[i].Source_X; ca.cPos_3.Y = srcImg[i].Source_Y;
                    }
                    if (i == 3)
                    {
                        ca.cPos_4.X = srcImg[i].Source_X; ca.cPos_4.Y = srcImg[i].Source_Y;
                    }

                    srcImg[i].Source_X = srcImg[i].Source_X - x;
                    srcImg[i].Work_X = srcImg[i].Work_X - x;
                    srcImg[i].Source_Y = srcImg[i].Source_Y - y;
                    srcImg[i].Work_Y = srcImg[i].Work_Y - y;
                    if (i == 0)
                    {
                        ca.nPos_1.X = srcImg[i].Source_X; ca.nPos_1.Y = srcImg[i].Source_Y;
                    }
                    if (i == 1)
                    {
                        ca.nPos_2.X = srcImg[i].Source_X; ca.nPos_2.Y = srcImg[i].Source_Y;
                    }
                    if (i == 2)
                    {
                        ca.nPos_3.X = srcImg[i].Source_X; ca.nPos_3.Y = srcImg[i].Source_Y;
                    }
                    if (i == 3)
                    {
                        ca.nPos_4.X = srcImg[i].Source_X; ca.nPos_4.Y = srcImg[i].Source_Y;
                    }
                    Viewers[ActiveViewer].SetLayer(i, srcImg[i]);
                }
                // The canvas is resized only after all layers have moved, then the viewer redraws
                // and the record goes to history.
                Viewers[ActiveViewer].SetCanvas(newSize.Size);
                ca.nCanvas = newSize.Size;
                Viewers[ActiveViewer].ViewerRedraw();
                Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_CanvasAdjusted", "CanvasAdjusted", ca);
            }
        }

        /// <summary>
        /// Previews opacity live. SavedImage keeps the layer image from before the dialog, and
        /// every OpacityChanged event sets the layer to SavedImage at the new opacity. OK records
        /// SavedImage and the current layer image as one history step; any other result puts
        /// SavedImage back at opacity 100.
        /// </summary>
        private void opacityToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveViewer != -1)
            {
                if (Viewers[ActiveViewer].GetAllLayers().Count > 0)
                {
                    SavedImage = Viewers[ActiveViewer].GetSelectedImage();
                AdjustOpacity ad = new AdjustOpacity();
                ad.LangFile = LangFile;
                ad.OpacityChanged += new AdjustOpacity.OpacityChangedHandler(opa_OpacityChanged);
                ad.ShowDialog();
                Application.DoEvents();
                if (ad.DialogResult == DialogResult.OK)
                {
                    FinModifyJob((Bitmap)SavedImage, (Bitmap)Viewers[ActiveViewer].GetSelectedImage(), "_opacity", true);
                }
                else
                {
                    Viewers[ActiveViewer].SetSelectedImage(Imaging.SDK.Actions.LL._AdjustOpacity.AdjustOpacity((Bitmap)SavedImage, 100), true);
                }
                SavedImage.Dispose();
                }
            }
        }
        /// <summary>
        /// Shared by the opacity handler and opa_OpacityChanged while the opacity dialog is open.
        /// </summary>
        private Image SavedImage = null;
        /// <summary>
        /// e is the opacity value from the dialog; it is always applied to the saved original, so
        /// repeated slider moves do not compound.
        /// </summary>
        void opa_OpacityChanged(object sender, int e)
        {
            Viewers[ActiveViewer].SetSelectedImage(_AdjustOpacity.AdjustOpacity((Bitmap)SavedImage, e), true);
        }

        /// <summary>
        /// Grows the canvas by 10 px on every side and records the four margins as a CanvasChanged
        /// entry; ChangeCanvas takes left, right, top, bottom, as in the other canvas handlers.
        /// </summary>
        private void canvasincrease10pxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveViewer != -1)
            {
                Viewers[ActiveViewer].ChangeCanvas(10, 10, 10, 10);
                CanvasChanged cc = new CanvasChanged();
                cc.Left = 10;
                cc.Right = 10;
                cc.Top = 10;
                cc.Bottom = 10;
                Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_CanvasChanged", "CanvasChanged", cc);
            }
        }

        private void dropshadowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            DropShadow frmDropShadow = new DropShadow();
            Imaging.SDK.Elements.ImageElement ie = new Imaging.SDK.Elements.ImageElement((Bitmap)img1.Clone());
            frmDropShadow.LangFile = LangFile;
            frmDropShadow.PresetPath = PresetPath;
            frmDropShadow.Element = ie;
            frmDropShadow.ShowDialog();
            if (frmDropShadow.DialogResult == DialogResult.OK)
            {
                FinModifyJob(img1, ie.Image, "_dropshadow", true);
            }
            frmDropShadow.Dispose();
        }

        /// <summary>
        /// Fits the canvas to the area covered by all layers, growing or shrinking each edge as
        /// needed, and records the four margins.
        /// </summary>
        private void canvastoshowallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveViewer != -1)
            {
                if (Viewers[ActiveViewer].GetAllLayers().Count > 0)
                {
                    CanvasChanged cc = new CanvasChanged();
                    List<ImageItem> layers = Viewers[ActiveViewer].GetAllLayers();
                    Size canvas = Viewers[ActiveViewer].GetCanvas();
                    Rectangle bounds = new Rectangle(9999, 9999, 0, 0);
                    for (int i = 0; i < layers.Count; i++)
                    {
                        if (layers[i].Source_X < bounds.X)
                        {
                            bounds.X = layers[i].Source_X;
                        }
                        if (layers[i].Source_Y < bounds.Y)
                        {
                            bounds.Y = layers[i].Source_Y;
                        }
                        if ((layers[i].SourceImage.Width + layers[i].Source_X) > bounds.Width)
                        {
                            bounds.Width = layers[i].Source_X + layers[i].SourceImage.Width;
                        }
                        if ((layers[i].SourceImage.Height + layers[i].Source_Y) > bounds.Height)
                        {
                            bounds.Height = layers[i].Source_Y + layers[i].SourceImage.Height;
                        }
                    }
                    int br,bb;
                    // A 300x200 canvas with one layer at (-20,-10) sized 400x100 gives X=-20,
                    // Y=-10, right 380, bottom 90, so right = 80 and bottom = -110, left = 20 and
                    // top = 10: the canvas grows by 20, 80 and 10 on three sides and shrinks by
                    // 110 at the bottom.
                    br = (canvas.Width - bounds.Width)*-1;
                    bb = (canvas.Height - bounds.Height)*-1;
                    cc.Right = br;
                    cc.Bottom = bb;
                    cc.Left = bounds.X*-1;
                    cc.Top = bounds.Y*-1;
                    Viewers[ActiveViewer].ChangeCanvas(bounds.X*-1, br, bounds.Y*-1, bb);
                    Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_CanvasChanged", "CanvasChanged", cc);
                }
            }
        }

        /// <summary>
        /// Relative mode changes the four margins and records CanvasChanged. Absolute mode sets the
        /// new size directly and records CanvasAdjusted with identical before and after positions
        /// for the first four layers, since no layer is moved.
        /// </summary>
        private void canvaschangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CanvasEdit ce = new CanvasEdit();
            Size canv = Viewers[ActiveViewer].GetCanvas();
            ce.LangFile = LangFile;
            ce.Absolute = canv;
            ce.ShowDialog();
            if (ce.DialogResult == DialogResult.OK)
            {
                if (ce.Relative)
                {
                    CanvasChanged cc = new CanvasChanged();
                    Viewers[ActiveViewer].ChangeCanvas(ce.Left, ce.Right, ce.Top, ce.Bottom);
                    cc.Left = ce.Left;
                    cc.Right = ce.Right;
                    cc.Top = ce.Top;
                    cc.Bottom = ce.Bottom;
                    Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_CanvasChanged", "CanvasChanged", cc);
                }
                else
                {
                    CanvasAdjusted ca = new CanvasAdjusted();
                    ca.oCanvas = canv;
                    Viewers[ActiveViewer].SetCanvas(ce.Absolute);
                    ca.nCanvas = ce.Absolute;
                    Viewers[ActiveViewer].ViewerRedraw();
                    List<ImageItem> il = Viewers[ActiveViewer].GetAllLayers();
                    for (int i = 0; i < il.Count; i++)
                    {
                        if (i == 0)
                        {
                            ca.cPos_1.X = il[i].Work_X;
                            ca.nPos_1.X = il[i].Work_X;
                            ca.cPos_1.Y = il[i].Work_Y;
                            ca.nPos_1.Y = il[i].Work_Y;
                        }
                        if (i == 1)
                        {
                            ca.cPos_2.X = il[i].Work_X;
                            ca.nPos_2.X = il[i].Work_X;
                            ca.cPos_2.Y = il[i].Work_Y;
                            ca.nPos_2.Y = il[i].Work_Y;
                        }
                        if (i == 2)
                        {
                            ca.cPos_3.X = il[i].Work_X;
                            ca.nPos_3.X = il[i].Work_X;
                            ca.cPos_3.Y = il[i].Work_Y;
                            ca.nPos_3.Y = il[i].Work_Y;
                        }
                        if (i == 3)
                        {
                            ca.cPos_4.X = il[i].Work_X;
                            ca.nPos_4.X = il[i].Work_X;
                            ca.cPos_4.Y = il[i].Work_Y;
                            ca.nPos_4.Y = il[i].Work_Y;
                        }
                    }
                    Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_CanvasAdjusted", "CanvasAdjusted", ca);
                }
            }
        }

        /// <summary>
        /// Free cropping with the clone-and-confirm pattern; the result may change the layer's
        /// size.
        /// </summary>
        private void freecroppingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            CropFreeDialog frmCropFree = new CropFreeDialog();
            Imaging.SDK.Elements.ImageElement ie = new Imaging.SDK.Elements.ImageElement((Bitmap)img1.Clone());
            frmCropFree.LangFile = LangFile;
            frmCropFree.Element = ie;
            frmCropFree.ShowDialog();
            if (frmCropFree.DialogResult == DialogResult.OK)
            {
                FinModifyJob(img1, ie.Image, "_free_cropping", true);
            }
        }

        /// <summary>
        /// The dialog only gathers the settings; the cut itself runs here on the selected layer
        /// image, chosen by BorderCutMode.
        /// </summary>
        private void bordercutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BorderCutting frmBorderCut = new BorderCutting();
            frmBorderCut.LangFile = LangFile;
            frmBorderCut.ShowDialog();
            if (frmBorderCut.DialogResult == DialogResult.OK)
            {
                Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
                Bitmap img2 = new Bitmap(1,1);

                // EntireImage hands the chosen sides to RemoveTransparent; TopLeft and BottomRight
                // take that corner pixel's color as the color to remove, within Tolerance.
                if (frmBorderCut.Data.BorderCutMode == BorderCutModes.EntireImage)
                {
                   img2= _RemoveTransparent.RemoveTransparent(img1, frmBorderCut.Data.RemoveType);
                }
                if (frmBorderCut.Data.BorderCutMode == BorderCutModes.TopLeft)
                {
                    img2 = _RemovePixel.RemovePixel(img1, img1.GetPixel(0,0), frmBorderCut.Data.Tolerance, frmBorderCut.Data.RemoveType);
                }
                if (frmBorderCut.Data.BorderCutMode == BorderCutModes.BottomRight)
                {
                    img2 = _RemovePixel.RemovePixel(img1, img1.GetPixel(img1.Width-1, img1.Height-1), frmBorderCut.Data.Tolerance, frmBorderCut.Data.RemoveType);
                }
                // Pixel mode crops a fixed number of pixels from the sides set in the RemoveType
                // flags. With Pixel 5 on a 100x80 image, Left|Top gives a 95x75 crop starting at
                // (5,5), and Right alone gives a 95x80 crop starting at (0,0).
                if (frmBorderCut.Data.BorderCutMode == BorderCutModes.Pixel)
                {
                    Crop crp = new Crop();
                    crp.CenterMode = CenterModes.Off;
                    int bx = 0; int bw = img1.Width; int by = 0; int bh = img1.Height;
                    if (frmBorderCut.Data.RemoveType == RemoveTypes.All)
                    {
                        bx = frmBorderCut.Data.Pixel;
                        bw = img1.Width - (frmBorderCut.Data.Pixel * 2);
                        by = frmBorderCut.Data.Pixel;
                        bh = img1.Height - (frmBorderCut.Data.Pixel * 2);
                    }
                    if ((frmBorderCut.Data.RemoveType & RemoveTypes.Left) == RemoveTypes.Left)
                    {
                        bx = frmBorderCut.Data.Pixel;
                        bw -= frmBorderCut.Data.Pixel;
                    }
                    if ((frmBorderCut.Data.RemoveType & RemoveTypes.Top) == RemoveTypes.Top)
                    {
                        by = frmBorderCut.Data.Pixel;
                        bh -= by;
                    }
                    if ((frmBorderCut.Data.RemoveType & RemoveTypes.Right) == RemoveTypes.Right)
                    {
                        bw -= frmBorderCut.Data.Pixel;
                    }
                    if ((frmBorderCut.Data.RemoveType & RemoveTypes.Bottom) == RemoveTypes.Bottom)
                    {
                        bh -= frmBorderCut.Data.Pixel;
                    }
                    // A crop under 10 px in either direction ends the handler with no change and
                    // no history entry.
                    if ((bw < 10) || (bh < 10)) return;
                    
                    crp.Left = bx;
                    crp.Width = bw ;
                    crp.Top = by;
                    crp.Height = bh;
                    img2 = crp.DoAction(img1);
                }
                FinModifyJob(img1, img2, "_border_cut", true);
            }
        }

        #endregion


        
        /// <summary>
        /// Close raises FormClosing, so the save prompts in ImageEditor_FormClosing still apply and
        /// can cancel the exit.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the info panel with the current language file and hands focus back to the editor;
        /// leaving the panel reactivates the editor, as with the layer panel.
        /// </summary>
        private void infoControlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Ixvolio.Windows.WindowInterface.Languagefile = _langfile;
            Ixvolio.Windows.WindowInterface.InfoPanelOpen(this);
            Activate();
            Ixvolio.Windows.WindowInterface.InfoPanel.MouseLeave -= new EventHandler(InfoPanel_MouseLeave);
            Ixvolio.Windows.WindowInterface.InfoPanel.MouseLeave += new EventHandler(InfoPanel_MouseLeave);
        }

        private void InfoPanel_MouseLeave(object sender, EventArgs e)
        {
            Activate();
        }

        /// <summary>
        /// Resets both panels: each open panel is closed, its saved state file deleted, and it is
        /// opened again, so the next open has no saved state to restore.
        /// </summary>
        private void windowResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool reopen = false;
            if (Ixvolio.Windows.WindowInterface.InfoPanel != null)
            {
                reopen = true;
                Ixvolio.Windows.WindowInterface.InfoPanel.Close();
            }
            if (File.Exists(_presetpath + "\\infoCtrl.dat"))
            {
                File.Delete(_presetpath + "\\infoCtrl.dat");
            }
            if (reopen) Ixvolio.Windows.WindowInterface.InfoPanelOpen(this);
            
            reopen = false;
            if (Ixvolio.Windows.WindowInterface.LayerPanel != null)
            {
                reopen = true;
                Ixvolio.Windows.WindowInterface.LayerPanel.Close();
            }
            if (File.Exists(_presetpath + "\\layerCtrl.dat"))
            {
                File.Delete(_presetpath + "\\layerCtrl.dat");
            }
            if (reopen) Ixvolio.Windows.WindowInterface.LayerControlOpen(this);
        }

        /// <summary>
        /// Centers the selected layer on the canvas, records an ImageMoved entry with its old and
        /// new position and layer index, and switches to the move tool. A 300 px image on an 800 px
        /// canvas gets X = 250; 801 also gives 250 by truncation, and a 500 px image on a 300 px
        /// canvas gets -100.
        /// </summary>
        private void centerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImageMoved im = new ImageMoved();
            Size canvas = Viewers[ActiveViewer].GetCanvas();
            int idx = Viewers[ActiveViewer].GetSelectedLayerIndex();
            ImageItem iti = Viewers[ActiveViewer].GetSelectedLayer();
            im.oldPos_X = iti.Source_X;
            im.oldPos_Y = iti.Source_Y;
            iti.Source_X = ((canvas.Width - iti.SourceImage.Width) / 2);
            iti.Work_X = iti.Source_X;
            iti.Source_Y = ((canvas.Height - iti.SourceImage.Height) / 2);
            iti.Work_Y = iti.Source_Y;
            im.Pos_X = iti.Work_X;
            im.Pos_Y = iti.Work_Y;
            im.LayerIndex = idx;
            Viewers[ActiveViewer].SetLayer(idx, iti);
            Viewers[ActiveViewer].LayerDraw();
            Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_centered", "ImageMoved", im);
            toolStripSplitButton1_ButtonClick_1(null, null);
        }

        /// <summary>
        /// Move tool. The center and align items call this after moving, so the move button ends up
        /// checked.
        /// </summary>
        private void toolStripSplitButton1_ButtonClick_1(object sender, EventArgs e)
        {
            if (ActiveViewer == -1) return;
            if (Viewers[ActiveViewer] == null) return;
            UncheckModes();
            Viewers[ActiveViewer].EditMode = EditModes.Move;
            toolStripSplitButton1.Checked = true;
        }

        /// <summary>
        /// Only Y is centered here and X stays; the history record still carries both coordinates.
        /// </summary>
        private void imagevercenterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImageMoved im = new ImageMoved();
            Size canvas = Viewers[ActiveViewer].GetCanvas();
            int idx = Viewers[ActiveViewer].GetSelectedLayerIndex();
            ImageItem iti = Viewers[ActiveViewer].GetSelectedLayer();
            im.oldPos_X = iti.Source_X;
            im.oldPos_Y = iti.Source_Y;
            iti.Source_Y = ((canvas.Height - iti.SourceImage.Height) / 2);
            iti.Work_Y = iti.Source_Y;
            im.Pos_X = iti.Work_X;
            im.Pos_Y = iti.Work_Y;
            im.LayerIndex = idx;
            Viewers[ActiveViewer].SetLayer(idx, iti);
            Viewers[ActiveViewer].LayerDraw();
            Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_vertical_center", "ImageMoved", im);
            toolStripSplitButton1_ButtonClick_1(null, null);
        }

        /// <summary>
        /// Only X is centered here and Y stays.
        /// </summary>
        private void imagehorcenterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImageMoved im = new ImageMoved();
            Size canvas = Viewers[ActiveViewer].GetCanvas();
            int idx = Viewers[ActiveViewer].GetSelectedLayerIndex();
            ImageItem iti = Viewers[ActiveViewer].GetSelectedLayer();
            im.oldPos_X = iti.Source_X;
            im.oldPos_Y = iti.Source_Y;
            iti.Source_X = ((canvas.Width - iti.SourceImage.Width) / 2);
            iti.Work_X = iti.Source_X;
            im.Pos_X = iti.Work_X;
            im.Pos_Y = iti.Work_Y;
            im.LayerIndex = idx;
            Viewers[ActiveViewer].SetLayer(idx, iti);
            Viewers[ActiveViewer].LayerDraw();
            Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_horizontal_center", "ImageMoved", im);
            toolStripSplitButton1_ButtonClick_1(null, null);
        }

        /// <summary>
        /// Moves the layer's left edge to 0 and keeps Y.
        /// </summary>
        private void imagealiginleftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImageMoved im = new ImageMoved();
            int idx = Viewers[ActiveViewer].GetSelectedLayerIndex();
            ImageItem iti = Viewers[ActiveViewer].GetSelectedLayer();
            im.oldPos_X = iti.Source_X;
            im.oldPos_Y = iti.Source_Y;
            iti.Source_X = 0;
            iti.Work_X = iti.Source_X;
            im.Pos_X = iti.Work_X;
            im.Pos_Y = iti.Work_Y;
            im.LayerIndex = idx;
            Viewers[ActiveViewer].SetLayer(idx, iti);
            Viewers[ActiveViewer].LayerDraw();
            Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_align_left", "ImageMoved", im);
            toolStripSplitButton1_ButtonClick_1(null, null);
        }

        /// <summary>
        /// Moves the layer's top edge to 0 and keeps X.
        /// </summary>
        private void imagealigntopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImageMoved im = new ImageMoved();
            int idx = Viewers[ActiveViewer].GetSelectedLayerIndex();
            ImageItem iti = Viewers[ActiveViewer].GetSelectedLayer();
            im.oldPos_X = iti.Source_X;
            im.oldPos_Y = iti.Source_Y;
            iti.Source_Y = 0;
            iti.Work_Y = iti.Source_Y;
            im.Pos_X = iti.Work_X;
            im.Pos_Y = iti.Work_Y;
            im.LayerIndex = idx;
            Viewers[ActiveViewer].SetLayer(idx, iti);
            Viewers[ActiveViewer].LayerDraw();
            Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_align_top", "ImageMoved", im);
            toolStripSplitButton1_ButtonClick_1(null, null);
        }

        /// <summary>
        /// Puts the layer's right edge on the canvas's right edge: canvas 800 and image 300 give X
        /// = 500.
        /// </summary>
        private void imagealignrightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImageMoved im = new ImageMoved();
            Size canvas = Viewers[ActiveViewer].GetCanvas();
            int idx = Viewers[ActiveViewer].GetSelectedLayerIndex();
            ImageItem iti = Viewers[ActiveViewer].GetSelectedLayer();
            im.oldPos_X = iti.Source_X;
            im.oldPos_Y = iti.Source_Y;
            iti.Source_X = (canvas.Width - iti.SourceImage.Width);
            iti.Work_X = iti.Source_X;
            im.Pos_X = iti.Work_X;
            im.Pos_Y = iti.Work_Y;
            im.LayerIndex = idx;
            Viewers[ActiveViewer].SetLayer(idx, iti);
            Viewers[ActiveViewer].LayerDraw();
            Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_align_right", "ImageMoved", im);
            toolStripSplitButton1_ButtonClick_1(null, null);
        }

        /// <summary>
        /// Puts the layer's bottom edge on the canvas's bottom edge, Y = canvas height minus image
        /// height.
        /// </summary>
        private void imagealignbottomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImageMoved im = new ImageMoved();
            Size canvas = Viewers[ActiveViewer].GetCanvas();
            int idx = Viewers[ActiveViewer].GetSelectedLayerIndex();
            ImageItem iti = Viewers[ActiveViewer].GetSelectedLayer();
            im.oldPos_X = iti.Source_X;
            im.oldPos_Y = iti.Source_Y;
            iti.Source_Y = (canvas.Height - iti.SourceImage.Height);
            iti.Work_Y = iti.Source_Y;
            im.Pos_X = iti.Work_X;
            im.Pos_Y = iti.Work_Y;
            im.LayerIndex = idx;
            Viewers[ActiveViewer].SetLayer(idx, iti);
            Viewers[ActiveViewer].LayerDraw();
            Ixvolio.Windows.WindowInterface.HistoryHandler.SetHistory("_align_bottom", "ImageMoved", im);
            toolStripSplitButton1_ButtonClick_1(null, null);
        }

        /// <summary>
        /// The dialog edits a clone, so Cancel leaves PrgSettings untouched; on OK a further clone
        /// is stored, so the dialog's object is not shared with the editor.
        /// </summary>
        private void settingsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            global::ImageEditor.StandardDialogs.Settings sts = new global::ImageEditor.StandardDialogs.Settings();
            sts.LangFile = _langfile;
            sts.PresetPath = _presetpath;
            sts.MySettings = PrgSettings.Clone();
            sts.ShowDialog();
            if(sts.DialogResult==DialogResult.OK)
            {
                PrgSettings = sts.MySettings.Clone();
            }
        }

        /// <summary>
        /// Resizes the selected layer image to exactly the width and height from the dialog, with
        /// Free aspect ratio and the dialog's interpolation mode, then records the step through
        /// FinModifyJob.
        /// </summary>
        private void imagesizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap img1 = (Bitmap)Viewers[ActiveViewer].GetSelectedImage();
            Imaging.SDK.Dialogs.ImageSizeEdit imgEdit = new Imaging.SDK.Dialogs.ImageSizeEdit();
            imgEdit.LangFile = _langfile;
            imgEdit.Width = img1.Width;
            imgEdit.Height = img1.Height;
            imgEdit.ShowDialog();
            if (imgEdit.DialogResult == DialogResult.OK)
            {
                Imaging.SDK.Actions.Resize ResizeImg = new Imaging.SDK.Actions.Resize();
                ResizeImg.Width = imgEdit.Width;
                ResizeImg.Height = imgEdit.Height;
                ResizeImg.AspectRatio=AspectRatio.Free;
                ResizeImg.InterpolationMode = imgEdit.RedrawMode;
                Bitmap img2 = ResizeImg.DoAction(img1);
                FinModifyJob(img1, img2, "_image_resize", true);
            }
        }

        /// <summary>
        /// Import item, shown only with CanImport; it runs DoImport on the active document.
        /// </summary>
        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoImport();
        }

        private void toolStripButton10_Click(object sender, EventArgs e)
        {
            // Only the Seldaria help mode opens anything. The table of contents is shown first, then
            // the topic for HelpKey.
            if (_helpmode == HelpModes.Seldaria)
            {
                Help.ShowHelp(this, _helpfile, HelpNavigator.TableOfContents, "");
                Help.ShowHelp(this, _helpfile, HelpNavigator.TopicId, _helpkey);

            }
        }
    }
}
