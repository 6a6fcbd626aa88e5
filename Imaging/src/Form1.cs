/*
 * Hosts the main window of an app that loads a series of image slices or saved model files, lets
 * the user outline a region on each slice, and turns those outlines into slice areas, a volume
 * estimate, a 3D view and DXF or binary model files. Load_Click fills ImageSourcesCollection, and
 * the slice list in volumeSettings, the document viewer and the monitor grid are kept
 * index-aligned with it. The tool buttons swap delegates on the shared CurrentToolHandler, so
 * mouse events in the viewer add points, borders or rulers to the current source. Outlines are
 * resampled with periodic splines before areas are taken by the shoelace formula. A separate set
 * of context-menu handlers filters, rescales or recolours the single picture in myScan, always
 * reading from activeScan.
 */
using System;
using System.IO;
using System.Drawing;
using EltaTix;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Imaging;
using DockDotNET;
using aidReady;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Globalization;
using System.Threading;
using System.ComponentModel;
using System.Runtime.Serialization;


namespace scans
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{		
		#region Fields
		const int M = 1;
		/// <summary>
		/// Built by the static initializer before Main runs, so Main can pass this one instance to
		/// Application.Run.
		/// </summary>
		internal static Form1 mainForm=new Form1();
		private System.Windows.Forms.OpenFileDialog picOpen;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem11;

		/// <summary>
		/// The committed picture that the channel, invert and zoom views read from; the colour
		/// views write only to myScan.Image, so "All" can restore from here.
		/// </summary>
		private Bitmap activeScan;
		private System.Windows.Forms.MenuItem Save;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.SaveFileDialog picSave;
        /// <summary>
        /// Seed pixel for auto segmentation, stored on mouse down and reused by every threshold
        /// change; Load_Click resets both to -1.
        /// </summary>
        private int X;
        private int Y;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItem19;
		private System.Windows.Forms.MenuItem LowFS20;
		private System.Windows.Forms.MenuItem LowFS30;
		private System.Windows.Forms.MenuItem LowFS40;
		private System.Windows.Forms.MenuItem menuItem20;
		private System.Windows.Forms.MenuItem HighFS20;
		private System.Windows.Forms.MenuItem HighFS30;
		private System.Windows.Forms.MenuItem HighFS40;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem ContrastS20;
		private System.Windows.Forms.MenuItem ContrastS30;
		private System.Windows.Forms.MenuItem ContrastS40;
		private System.Windows.Forms.PictureBox myScan;
		private System.Windows.Forms.Panel imagePanel;
		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem SmallSmoothS20;
		private System.Windows.Forms.MenuItem SmallSmoothS30;
		private System.Windows.Forms.MenuItem SmallSmoothS40;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.MenuItem SmallContrastS20;
		private System.Windows.Forms.MenuItem SmallContrastS30;
		private System.Windows.Forms.MenuItem SmallContrastS40;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem24;
		private System.Windows.Forms.MenuItem menuItem26;
		private System.Windows.Forms.MenuItem menuItem27;
		private System.Windows.Forms.MenuItem menuItem30;
		private System.Windows.Forms.MenuItem menuItem32;
		private System.Windows.Forms.MenuItem menuItem34;
		private System.Windows.Forms.MenuItem menuItem37;
		private System.Windows.Forms.MenuItem menuItem38;
		private System.Windows.Forms.MenuItem menuItem40;
		private System.Windows.Forms.MenuItem menuItem42;
		private System.Windows.Forms.MenuItem menuItem43;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem menuItem44;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel traceDisplay;
		private System.Windows.Forms.StatusBarPanel areaLabel2;
		private System.Windows.Forms.MenuItem menuItem45;

        /// <summary>
        /// Monitor pane, docked right; its grid's per-slice selection decides which slices the
        /// threshold and window/center handlers change.
        /// </summary>
        private frmMonitor monitor=new frmMonitor();
        private frmDoc doc = new frmDoc();

		/// <summary>
		/// Every file in the folder of the last file chosen in the open dialog, and the chosen
		/// file's position in it, set by picOpen_FileOk.
		/// </summary>
		private string[] files;
		private int fileIndex=-1;
        private ImageList imageList1;
        private int Threshold = 20;

        /// <summary>
        /// One handler object shared by every tool; each tool button replaces its two delegates and
        /// hands it back to the viewer with setToolHandler.
        /// </summary>
        private ToolHandler CurrentToolHandler=new ToolHandler();
        /// <summary>
        /// ProcessingImageSource per slice; index i here matches item i of the slice list,
        /// sliceAreaInfo and the viewer, so every add or remove must touch all of them together.
        /// </summary>
        private ArrayList ImageSourcesCollection = new ArrayList();
        private ArrayList Headers = new ArrayList();
        /// <summary>
        /// Plugin loaders in the order InitPlugins found them; loader k matches open-dialog filter
        /// entry k + 4, after the three built-in model formats.
        /// </summary>
        private ArrayList loaders = new ArrayList();
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem imagesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAs3DToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem closeAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem selectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem selectToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem autoselectToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem borderToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem windowcenterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton LoadToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem invertSelectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearSelectionToolStripMenuItem;
		public DockDotNET.DockManager dockManager;
		private VolumeSettings volumeSettings = new VolumeSettings();
		/// <summary>
		/// Outline points for the single-picture view used by the context-menu smoothing and area
		/// commands.
		/// </summary>
		private ArrayList points =new ArrayList();
       /// <summary>
       /// Time of the last viewer refresh during freehand drawing; both drawing tools share it to
       /// refresh at most once per 50 ms.
       /// </summary>
       private DateTime prevTime = new DateTime();
       private System.ComponentModel.IContainer components;
       private ToolStripMenuItem toolStripMenuItem5;
       private ToolStripMenuItem imageProcessingMonitorToolStripMenuItem;
       private ToolStripMenuItem volumeEvaluationToolStripMenuItem;
       private ToolStrip toolStrip2;
       private ToolStripTextBox ColumnsTextBox;
       private ToolStripLabel toolStripLabel1;
       private ToolStripTextBox RowsTextBox;
       private ToolStripButton toolStripButton1;
       private ToolStripMenuItem toolStripMenuItem6;
       private ToolStripButton CloseSelectedToolStripButton;
       private ToolStripButton CloseAllStripButton;
       private ToolStrip toolStrip3;
       private ToolStripButton SeletAllToolStripButton;
       private ToolStripButton InvertSelectionToolStripButton;
       private ToolStripButton ClearSelectionToolStripButton;
       private ToolStripMenuItem checkForUpdatesToolStripMenuItem;
       private ToolStripSeparator toolStripMenuItem3;
       private ToolStripMenuItem toolStripMenuItem7;
       private ToolStrip ToolsToolBar;
       private ToolStripButton ManualSelectTool;
       private ToolStripButton AutoSelectTool;
       private ToolStripButton BorderTool;
       private ToolStripButton WindowCenterTool;
       private Point penPoint = new Point(0, 0);
       private ToolStripMenuItem toolStripMenuItem8;
       private ToolStripMenuItem showTaoToolStripMenuItem;
       /// <summary>
       /// ShowModel windows still open; timer1_Tick drops closed ones and FormClosing closes the
       /// rest.
       /// </summary>
       private ArrayList models = new ArrayList();
       private ToolStripMenuItem toolStripMenuItem9;
       private ToolStripMenuItem toolStripMenuItem10;
       private ToolStripMenuItem showHeadersToolStripMenuItem;
       private System.Windows.Forms.Timer timer1;
       private ToolStripButton PutLineTool;
       private ToolStripButton PointerTool;
       private ToolStripMenuItem lineToolStripMenuItem;
       private ToolStripMenuItem pointerToolStripMenuItem;
       private ToolStripMenuItem toolStripMenuItem11;
       private ToolStripMenuItem areaInfoToolStripMenuItem;
       private ToolStripButton SliceAreasInfoTool;
       private ToolStripButton ShowModelBtn;
       private ToolStripMenuItem showModelToolStripMenuItem;
       private bool firstTimeShown = true;
       private HeadersForm headersForm = new HeadersForm();
		
		#endregion
        /// <summary>
        /// InitializeComponent must run first because it creates dockManager. The monitor is docked
        /// right, volumeSettings is docked inside the monitor's host container, and the document
        /// pane is locked so it cannot be undocked, closed, saved or dropped on.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            DockManager.FastMoveDraw = false;
            DockManager.Style = DockVisualStyle.Office2003;

            dockManager.DockWindow(monitor, DockStyle.Right);

            monitor.HostContainer.DockWindow(volumeSettings, DockStyle.Fill);
            doc.AllowUnDock = false;
            doc.AllowClose = false;
            doc.AllowDrop = false;
            doc.AllowSave = false;
            dockManager.DockWindow(headersForm, DockStyle.Fill);
            dockManager.DockWindow(doc, DockStyle.Fill);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent never created it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		
		#region Windows Forms Designer generated code
		/// <summary>
		/// Designer-generated layout. Notable wiring: the open dialog starts with three model
		/// filters that InitPlugins extends, the tool buttons carry Tags 0 to 7 matching their
		/// positions, which ToolSelectStatusChange relies on, and timer1 ticks every 2000 ms.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.picOpen = new System.Windows.Forms.OpenFileDialog();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem34 = new System.Windows.Forms.MenuItem();
            this.menuItem17 = new System.Windows.Forms.MenuItem();
            this.menuItem42 = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem43 = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.menuItem22 = new System.Windows.Forms.MenuItem();
            this.SmallSmoothS20 = new System.Windows.Forms.MenuItem();
            this.SmallSmoothS30 = new System.Windows.Forms.MenuItem();
            this.SmallSmoothS40 = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.SmallContrastS20 = new System.Windows.Forms.MenuItem();
            this.SmallContrastS30 = new System.Windows.Forms.MenuItem();
            this.SmallContrastS40 = new System.Windows.Forms.MenuItem();
            this.menuItem44 = new System.Windows.Forms.MenuItem();
            this.menuItem26 = new System.Windows.Forms.MenuItem();
            this.menuItem32 = new System.Windows.Forms.MenuItem();
            this.Save = new System.Windows.Forms.MenuItem();
            this.menuItem27 = new System.Windows.Forms.MenuItem();
            this.menuItem37 = new System.Windows.Forms.MenuItem();
            this.menuItem38 = new System.Windows.Forms.MenuItem();
            this.menuItem24 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem45 = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem30 = new System.Windows.Forms.MenuItem();
            this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.LowFS20 = new System.Windows.Forms.MenuItem();
            this.LowFS30 = new System.Windows.Forms.MenuItem();
            this.LowFS40 = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this.HighFS20 = new System.Windows.Forms.MenuItem();
            this.HighFS30 = new System.Windows.Forms.MenuItem();
            this.HighFS40 = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.ContrastS20 = new System.Windows.Forms.MenuItem();
            this.ContrastS30 = new System.Windows.Forms.MenuItem();
            this.ContrastS40 = new System.Windows.Forms.MenuItem();
            this.menuItem40 = new System.Windows.Forms.MenuItem();
            this.picSave = new System.Windows.Forms.SaveFileDialog();
            this.imagePanel = new System.Windows.Forms.Panel();
            this.myScan = new System.Windows.Forms.PictureBox();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.traceDisplay = new System.Windows.Forms.StatusBarPanel();
            this.areaLabel2 = new System.Windows.Forms.StatusBarPanel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.imagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAs3DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.imageProcessingMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.volumeEvaluationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHeadersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.invertSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.showToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showTaoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoselectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.borderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowcenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pointerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.areaInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showModelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.dockManager = new DockDotNET.DockManager(this.components);
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.ColumnsTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.RowsTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.ToolsToolBar = new System.Windows.Forms.ToolStrip();
            this.ManualSelectTool = new System.Windows.Forms.ToolStripButton();
            this.AutoSelectTool = new System.Windows.Forms.ToolStripButton();
            this.BorderTool = new System.Windows.Forms.ToolStripButton();
            this.WindowCenterTool = new System.Windows.Forms.ToolStripButton();
            this.PutLineTool = new System.Windows.Forms.ToolStripButton();
            this.PointerTool = new System.Windows.Forms.ToolStripButton();
            this.SliceAreasInfoTool = new System.Windows.Forms.ToolStripButton();
            this.ShowModelBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.LoadToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.CloseSelectedToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.CloseAllStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.SeletAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.InvertSelectionToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ClearSelectionToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.imagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myScan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.traceDisplay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.areaLabel2)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.ToolsToolBar.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.SuspendLayout();
            // 
            // picOpen
            // 
            this.picOpen.Filter = "aidScans Model 3.0 |*.3d3|aidScans Model 2.0 |*.3d2|aidScans Model 1.0|*.3d";
            this.picOpen.InitialDirectory = ".";
            this.picOpen.Multiselect = true;
            this.picOpen.FileOk += new System.ComponentModel.CancelEventHandler(this.picOpen_FileOk);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem34,
            this.menuItem17,
            this.menuItem42,
            this.menuItem22,
            this.menuItem23,
            this.menuItem44,
            this.menuItem26,
            this.menuItem32,
            this.Save,
            this.menuItem27,
            this.menuItem37,
            this.menuItem38,
            this.menuItem24,
            this.menuItem10,
            this.menuItem8,
            this.menuItem30,
            this.menuItem19,
            this.menuItem20,
            this.menuItem21,
            this.menuItem40});
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "Save";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem34
            // 
            this.menuItem34.Index = 1;
            this.menuItem34.Text = "Save.3D";
            this.menuItem34.Click += new System.EventHandler(this.menuItem34_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.Index = 2;
            this.menuItem17.Text = "-";
            // 
            // menuItem42
            // 
            this.menuItem42.Index = 3;
            this.menuItem42.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem16,
            this.menuItem15,
            this.menuItem14,
            this.menuItem4,
            this.menuItem11,
            this.menuItem2,
            this.menuItem43,
            this.menuItem12,
            this.menuItem13});
            this.menuItem42.Text = "Zoom in";
            // 
            // menuItem16
            // 
            this.menuItem16.Index = 0;
            this.menuItem16.Text = "S42";
            this.menuItem16.Click += new System.EventHandler(this.S42SimpleButton_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 1;
            this.menuItem15.Text = "S41";
            this.menuItem15.Click += new System.EventHandler(this.S41SimpleButton_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Index = 2;
            this.menuItem14.Text = "S21";
            this.menuItem14.Click += new System.EventHandler(this.S21SimpleButton_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 3;
            this.menuItem4.Text = "-";
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 4;
            this.menuItem11.Text = "S20 (complete)";
            this.menuItem11.Click += new System.EventHandler(this.S20Button_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 5;
            this.menuItem2.Text = "S20 (main part)";
            this.menuItem2.Visible = false;
            this.menuItem2.Click += new System.EventHandler(this.S20SimpleButton_Click);
            // 
            // menuItem43
            // 
            this.menuItem43.Index = 6;
            this.menuItem43.Text = "-";
            // 
            // menuItem12
            // 
            this.menuItem12.Index = 7;
            this.menuItem12.Text = "Avg. 9";
            this.menuItem12.Click += new System.EventHandler(this.ScaleByAverage9Button_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 8;
            this.menuItem13.Text = "Avg. 3 (vertical)";
            this.menuItem13.Click += new System.EventHandler(this.ScaleByAverageV3Button_Click);
            // 
            // menuItem22
            // 
            this.menuItem22.Index = 4;
            this.menuItem22.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.SmallSmoothS20,
            this.SmallSmoothS30,
            this.SmallSmoothS40});
            this.menuItem22.Text = "Zoom out (with smooth)";
            // 
            // SmallSmoothS20
            // 
            this.SmallSmoothS20.Index = 0;
            this.SmallSmoothS20.Text = "S20";
            this.SmallSmoothS20.Click += new System.EventHandler(this.SmallSmoothS20_Click);
            // 
            // SmallSmoothS30
            // 
            this.SmallSmoothS30.Index = 1;
            this.SmallSmoothS30.Text = "S30";
            this.SmallSmoothS30.Click += new System.EventHandler(this.SmallSmoothS30_Click);
            // 
            // SmallSmoothS40
            // 
            this.SmallSmoothS40.Index = 2;
            this.SmallSmoothS40.Text = "S40";
            this.SmallSmoothS40.Click += new System.EventHandler(this.SmallSmoothS40_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Index = 5;
            this.menuItem23.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.SmallContrastS20,
            this.SmallContrastS30,
            this.SmallContrastS40});
            this.menuItem23.Text = "Zoom out (with contrast)";
            // 
            // SmallContrastS20
            // 
            this.SmallContrastS20.Index = 0;
            this.SmallContrastS20.Text = "S20";
            this.SmallContrastS20.Click += new System.EventHandler(this.SmallContrastS20_Click);
            // 
            // SmallContrastS30
            // 
            this.SmallContrastS30.Index = 1;
            this.SmallContrastS30.Text = "S30";
            this.SmallContrastS30.Click += new System.EventHandler(this.SmallContrastS30_Click);
            // 
            // SmallContrastS40
            // 
            this.SmallContrastS40.Index = 2;
            this.SmallContrastS40.Text = "S40";
            this.SmallContrastS40.Click += new System.EventHandler(this.SmallContrastS40_Click);
            // 
            // menuItem44
            // 
            this.menuItem44.Index = 6;
            this.menuItem44.Text = "-";
            // 
            // menuItem26
            // 
            this.menuItem26.Index = 7;
            this.menuItem26.Text = "Clear selection";
            this.menuItem26.Click += new System.EventHandler(this.menuItem26_Click);
            // 
            // menuItem32
            // 
            this.menuItem32.Index = 8;
            this.menuItem32.Text = "Smooth selection";
            this.menuItem32.Click += new System.EventHandler(this.menuItem32_Click);
            // 
            // Save
            // 
            this.Save.Index = 9;
            this.Save.Text = "-";
            // 
            // menuItem27
            // 
            this.menuItem27.Index = 10;
            this.menuItem27.Text = "Calculate area (by shown pixels)";
            this.menuItem27.Click += new System.EventHandler(this.menuItem27_Click);
            // 
            // menuItem37
            // 
            this.menuItem37.Index = 11;
            this.menuItem37.Text = "Calculate area.ex";
            this.menuItem37.Visible = false;
            this.menuItem37.Click += new System.EventHandler(this.menuItem37_Click);
            // 
            // menuItem38
            // 
            this.menuItem38.Index = 12;
            this.menuItem38.Text = "Calc.Test";
            this.menuItem38.Visible = false;
            this.menuItem38.Click += new System.EventHandler(this.menuItem38_Click);
            // 
            // menuItem24
            // 
            this.menuItem24.Index = 13;
            this.menuItem24.Text = "-";
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 14;
            this.menuItem10.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem5,
            this.menuItem6,
            this.menuItem7,
            this.menuItem45,
            this.menuItem9});
            this.menuItem10.Text = "Channels";
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 0;
            this.menuItem5.Text = "R";
            this.menuItem5.Click += new System.EventHandler(this.RedButton_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 1;
            this.menuItem6.Text = "G";
            this.menuItem6.Click += new System.EventHandler(this.GreenButton_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 2;
            this.menuItem7.Text = "B";
            this.menuItem7.Click += new System.EventHandler(this.BlueButton_Click);
            // 
            // menuItem45
            // 
            this.menuItem45.Index = 3;
            this.menuItem45.Text = "Invert";
            this.menuItem45.Click += new System.EventHandler(this.menuItem45_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 4;
            this.menuItem9.Text = "All";
            this.menuItem9.Click += new System.EventHandler(this.OriginalButton_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 15;
            this.menuItem8.Text = "Lines";
            this.menuItem8.Visible = false;
            this.menuItem8.Click += new System.EventHandler(this.ShowLinesByAverage_Click);
            // 
            // menuItem30
            // 
            this.menuItem30.Index = 16;
            this.menuItem30.Text = "-";
            // 
            // menuItem19
            // 
            this.menuItem19.Index = 17;
            this.menuItem19.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.LowFS20,
            this.LowFS30,
            this.LowFS40});
            this.menuItem19.Text = "Low frequency";
            // 
            // LowFS20
            // 
            this.LowFS20.Index = 0;
            this.LowFS20.Text = "S20";
            this.LowFS20.Click += new System.EventHandler(this.LowFS20_Click);
            // 
            // LowFS30
            // 
            this.LowFS30.Index = 1;
            this.LowFS30.Text = "S30";
            this.LowFS30.Click += new System.EventHandler(this.LowFS30_Click);
            // 
            // LowFS40
            // 
            this.LowFS40.Index = 2;
            this.LowFS40.Text = "S40";
            this.LowFS40.Click += new System.EventHandler(this.LowFS40_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Index = 18;
            this.menuItem20.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.HighFS20,
            this.HighFS30,
            this.HighFS40});
            this.menuItem20.Text = "High frequency";
            // 
            // HighFS20
            // 
            this.HighFS20.Index = 0;
            this.HighFS20.Text = "S20";
            this.HighFS20.Click += new System.EventHandler(this.HighFS20_Click);
            // 
            // HighFS30
            // 
            this.HighFS30.Index = 1;
            this.HighFS30.Text = "S30";
            this.HighFS30.Click += new System.EventHandler(this.HighFS30_Click);
            // 
            // HighFS40
            // 
            this.HighFS40.Index = 2;
            this.HighFS40.Text = "S40";
            this.HighFS40.Click += new System.EventHandler(this.HighFS40_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Index = 19;
            this.menuItem21.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ContrastS20,
            this.ContrastS30,
            this.ContrastS40});
            this.menuItem21.Text = "Contrast";
            // 
            // ContrastS20
            // 
            this.ContrastS20.Index = 0;
            this.ContrastS20.Text = "S20";
            this.ContrastS20.Click += new System.EventHandler(this.ContrastS20_Click);
            // 
            // ContrastS30
            // 
            this.ContrastS30.Index = 1;
            this.ContrastS30.Text = "S30";
            this.ContrastS30.Click += new System.EventHandler(this.ContrastS30_Click);
            // 
            // ContrastS40
            // 
            this.ContrastS40.Index = 2;
            this.ContrastS40.Text = "S40";
            this.ContrastS40.Click += new System.EventHandler(this.ContrastS40_Click);
            // 
            // menuItem40
            // 
            this.menuItem40.Index = 20;
            this.menuItem40.Text = "-";
            // 
            // picSave
            // 
            this.picSave.DefaultExt = "3d2";
            this.picSave.FileName = "my";
            this.picSave.Filter = "aidScans Model|*.3d3|AutoCAD DXF file|*.dxf";
            this.picSave.InitialDirectory = ".";
            // 
            // imagePanel
            // 
            this.imagePanel.AutoScroll = true;
            this.imagePanel.AutoScrollMargin = new System.Drawing.Size(5, 5);
            this.imagePanel.AutoScrollMinSize = new System.Drawing.Size(5, 5);
            this.imagePanel.Controls.Add(this.myScan);
            this.imagePanel.Location = new System.Drawing.Point(387, 298);
            this.imagePanel.Name = "imagePanel";
            this.imagePanel.Size = new System.Drawing.Size(264, 64);
            this.imagePanel.TabIndex = 4;
            this.imagePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.imagePanel_Paint);
            // 
            // myScan
            // 
            this.myScan.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.myScan.BackColor = System.Drawing.SystemColors.Control;
            this.myScan.ContextMenu = this.contextMenu1;
            this.myScan.Location = new System.Drawing.Point(0, 5);
            this.myScan.Name = "myScan";
            this.myScan.Size = new System.Drawing.Size(259, 56);
            this.myScan.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.myScan.TabIndex = 4;
            this.myScan.TabStop = false;
            this.myScan.Visible = false;
            this.myScan.MouseDown += new System.Windows.Forms.MouseEventHandler(this.myScan_MouseDown);
            this.myScan.MouseMove += new System.Windows.Forms.MouseEventHandler(this.myScan_MouseMove);
            this.myScan.Resize += new System.EventHandler(this.myScan_Resize);
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 430);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.traceDisplay,
            this.areaLabel2});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(908, 22);
            this.statusBar1.TabIndex = 15;
            this.statusBar1.Text = "statusBar1";
            this.statusBar1.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.statusBar1_PanelClick);
            // 
            // traceDisplay
            // 
            this.traceDisplay.Name = "traceDisplay";
            this.traceDisplay.Width = 250;
            // 
            // areaLabel2
            // 
            this.areaLabel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.areaLabel2.Name = "areaLabel2";
            this.areaLabel2.Width = 641;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "");
            this.imageList1.Images.SetKeyName(7, "");
            this.imageList1.Images.SetKeyName(8, "");
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.imagesToolStripMenuItem,
            this.toolStripMenuItem5,
            this.selectionToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.toolsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(908, 24);
            this.menuStrip1.TabIndex = 19;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // imagesToolStripMenuItem
            // 
            this.imagesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadToolStripMenuItem,
            this.saveAs3DToolStripMenuItem,
            this.toolStripMenuItem1,
            this.toolStripMenuItem6,
            this.closeAllToolStripMenuItem,
            this.exitToolStripMenuItem,
            this.exitToolStripMenuItem1});
            this.imagesToolStripMenuItem.Name = "imagesToolStripMenuItem";
            this.imagesToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.imagesToolStripMenuItem.Text = "Images";
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.loadToolStripMenuItem.Text = "Open";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.Load_Click);
            // 
            // saveAs3DToolStripMenuItem
            // 
            this.saveAs3DToolStripMenuItem.Name = "saveAs3DToolStripMenuItem";
            this.saveAs3DToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.saveAs3DToolStripMenuItem.Text = "Save model";
            this.saveAs3DToolStripMenuItem.Click += new System.EventHandler(this.saveAs3DToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(146, 6);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(149, 22);
            this.toolStripMenuItem6.Text = "Close selected";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.ImagesCloseSelectedMenuItem_Click);
            // 
            // closeAllToolStripMenuItem
            // 
            this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
            this.closeAllToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.closeAllToolStripMenuItem.Text = "Close all";
            this.closeAllToolStripMenuItem.Click += new System.EventHandler(this.ImagesCloseAllMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(146, 6);
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Size = new System.Drawing.Size(149, 22);
            this.exitToolStripMenuItem1.Text = "Exit";
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.Exit_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.imageProcessingMonitorToolStripMenuItem,
            this.volumeEvaluationToolStripMenuItem,
            this.showHeadersToolStripMenuItem});
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(44, 20);
            this.toolStripMenuItem5.Text = "View";
            // 
            // imageProcessingMonitorToolStripMenuItem
            // 
            this.imageProcessingMonitorToolStripMenuItem.Checked = true;
            this.imageProcessingMonitorToolStripMenuItem.CheckOnClick = true;
            this.imageProcessingMonitorToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.imageProcessingMonitorToolStripMenuItem.Name = "imageProcessingMonitorToolStripMenuItem";
            this.imageProcessingMonitorToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.imageProcessingMonitorToolStripMenuItem.Text = "Image processing monitor";
            this.imageProcessingMonitorToolStripMenuItem.Click += new System.EventHandler(this.imageProcessingMonitorToolStripMenuItem_Click);
            // 
            // volumeEvaluationToolStripMenuItem
            // 
            this.volumeEvaluationToolStripMenuItem.Checked = true;
            this.volumeEvaluationToolStripMenuItem.CheckOnClick = true;
            this.volumeEvaluationToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.volumeEvaluationToolStripMenuItem.Name = "volumeEvaluationToolStripMenuItem";
            this.volumeEvaluationToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.volumeEvaluationToolStripMenuItem.Text = "Volume evaluation";
            this.volumeEvaluationToolStripMenuItem.Click += new System.EventHandler(this.volumeEvaluationToolStripMenuItem_Click);
            // 
            // showHeadersToolStripMenuItem
            // 
            this.showHeadersToolStripMenuItem.Checked = true;
            this.showHeadersToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showHeadersToolStripMenuItem.Name = "showHeadersToolStripMenuItem";
            this.showHeadersToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.showHeadersToolStripMenuItem.Text = "Show headers";
            this.showHeadersToolStripMenuItem.Click += new System.EventHandler(this.showHeadersToolStripMenuItem_Click);
            // 
            // selectionToolStripMenuItem
            // 
            this.selectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem4,
            this.invertSelectionToolStripMenuItem,
            this.clearSelectionToolStripMenuItem,
            this.toolStripMenuItem2,
            this.toolStripMenuItem8,
            this.showToolStripMenuItem,
            this.showTaoToolStripMenuItem});
            this.selectionToolStripMenuItem.Name = "selectionToolStripMenuItem";
            this.selectionToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.selectionToolStripMenuItem.Text = "Model";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(185, 22);
            this.toolStripMenuItem4.Text = "Select all slices";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.SelectionSelectAllMenuItem_Click);
            // 
            // invertSelectionToolStripMenuItem
            // 
            this.invertSelectionToolStripMenuItem.Name = "invertSelectionToolStripMenuItem";
            this.invertSelectionToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.invertSelectionToolStripMenuItem.Text = "Invert slices selection";
            this.invertSelectionToolStripMenuItem.Click += new System.EventHandler(this.SelectionInvertMenuItem_Click);
            // 
            // clearSelectionToolStripMenuItem
            // 
            this.clearSelectionToolStripMenuItem.Name = "clearSelectionToolStripMenuItem";
            this.clearSelectionToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.clearSelectionToolStripMenuItem.Text = "Clear slices selection";
            this.clearSelectionToolStripMenuItem.Click += new System.EventHandler(this.SelectionClearMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(182, 6);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(185, 22);
            this.toolStripMenuItem8.Text = "Show 3D";
            this.toolStripMenuItem8.Click += new System.EventHandler(this.menuItem36_Click);
            // 
            // showToolStripMenuItem
            // 
            this.showToolStripMenuItem.Name = "showToolStripMenuItem";
            this.showToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.showToolStripMenuItem.Text = "Show 3D (fast)";
            this.showToolStripMenuItem.Visible = false;
            this.showToolStripMenuItem.Click += new System.EventHandler(this.showModel_Click);
            // 
            // showTaoToolStripMenuItem
            // 
            this.showTaoToolStripMenuItem.Name = "showTaoToolStripMenuItem";
            this.showTaoToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.showTaoToolStripMenuItem.Text = "Show sphere";
            this.showTaoToolStripMenuItem.Click += new System.EventHandler(this.showTaoToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem10,
            this.toolStripMenuItem11,
            this.toolStripMenuItem7,
            this.toolStripMenuItem9,
            this.checkForUpdatesToolStripMenuItem,
            this.toolStripMenuItem3,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItem10.Text = "Support && feedback";
            this.toolStripMenuItem10.Click += new System.EventHandler(this.toolStripMenuItem10_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItem11.Text = "Ask question";
            this.toolStripMenuItem11.Click += new System.EventHandler(this.toolStripMenuItem11_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItem7.Text = "User guide";
            this.toolStripMenuItem7.Click += new System.EventHandler(this.toolStripTextBox1_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItem9.Text = "Release notes";
            this.toolStripMenuItem9.Click += new System.EventHandler(this.toolStripMenuItem9_Click);
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.checkForUpdatesToolStripMenuItem.Text = "Check for updates";
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(177, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.ShowAboutDialog_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectToolStripMenuItem,
            this.autoselectToolStripMenuItem,
            this.borderToolStripMenuItem,
            this.windowcenterToolStripMenuItem,
            this.lineToolStripMenuItem,
            this.pointerToolStripMenuItem,
            this.areaInfoToolStripMenuItem,
            this.showModelToolStripMenuItem});
            this.toolsToolStripMenuItem.Enabled = false;
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            this.toolsToolStripMenuItem.Visible = false;
            // 
            // selectToolStripMenuItem
            // 
            this.selectToolStripMenuItem.Checked = true;
            this.selectToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.selectToolStripMenuItem.Name = "selectToolStripMenuItem";
            this.selectToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.selectToolStripMenuItem.Tag = "0";
            this.selectToolStripMenuItem.Text = "Select";
            this.selectToolStripMenuItem.Click += new System.EventHandler(this.ToolSelectStatusChange);
            // 
            // autoselectToolStripMenuItem
            // 
            this.autoselectToolStripMenuItem.Name = "autoselectToolStripMenuItem";
            this.autoselectToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.autoselectToolStripMenuItem.Tag = "1";
            this.autoselectToolStripMenuItem.Text = "Autoselect";
            this.autoselectToolStripMenuItem.Click += new System.EventHandler(this.ToolSelectStatusChange);
            // 
            // borderToolStripMenuItem
            // 
            this.borderToolStripMenuItem.Name = "borderToolStripMenuItem";
            this.borderToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.borderToolStripMenuItem.Tag = "2";
            this.borderToolStripMenuItem.Text = "Border";
            this.borderToolStripMenuItem.Click += new System.EventHandler(this.ToolSelectStatusChange);
            // 
            // windowcenterToolStripMenuItem
            // 
            this.windowcenterToolStripMenuItem.Name = "windowcenterToolStripMenuItem";
            this.windowcenterToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.windowcenterToolStripMenuItem.Tag = "3";
            this.windowcenterToolStripMenuItem.Text = "Window/center";
            this.windowcenterToolStripMenuItem.Click += new System.EventHandler(this.ToolSelectStatusChange);
            // 
            // lineToolStripMenuItem
            // 
            this.lineToolStripMenuItem.Name = "lineToolStripMenuItem";
            this.lineToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.lineToolStripMenuItem.Text = "Line";
            // 
            // pointerToolStripMenuItem
            // 
            this.pointerToolStripMenuItem.Name = "pointerToolStripMenuItem";
            this.pointerToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.pointerToolStripMenuItem.Text = "Pointer";
            // 
            // areaInfoToolStripMenuItem
            // 
            this.areaInfoToolStripMenuItem.Name = "areaInfoToolStripMenuItem";
            this.areaInfoToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.areaInfoToolStripMenuItem.Text = "Area Info";
            // 
            // showModelToolStripMenuItem
            // 
            this.showModelToolStripMenuItem.Name = "showModelToolStripMenuItem";
            this.showModelToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.showModelToolStripMenuItem.Text = "Show Model";
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.dockManager);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(908, 381);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 24);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(908, 406);
            this.toolStripContainer1.TabIndex = 20;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip2);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip3);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.ToolsToolBar);
            // 
            // dockManager
            // 
            this.dockManager.BackColor = System.Drawing.SystemColors.ControlDark;
            this.dockManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockManager.DockBorder = 20;
            this.dockManager.DockType = DockDotNET.DockContainerType.Document;
            this.dockManager.FastDrawing = true;
            this.dockManager.Location = new System.Drawing.Point(0, 0);
            this.dockManager.Name = "dockManager";
            this.dockManager.Padding = new System.Windows.Forms.Padding(2, 23, 2, 2);
            this.dockManager.ShowIcons = true;
            this.dockManager.Size = new System.Drawing.Size(908, 381);
            this.dockManager.SplitterWidth = 4;
            this.dockManager.TabIndex = 0;
            this.dockManager.VisualStyle = DockDotNET.DockVisualStyle.VS2005;
            this.dockManager.Paint += new System.Windows.Forms.PaintEventHandler(this.dockManager_Paint);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ColumnsTextBox,
            this.toolStripLabel1,
            this.RowsTextBox,
            this.toolStripButton1});
            this.toolStrip2.Location = new System.Drawing.Point(165, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(145, 25);
            this.toolStrip2.TabIndex = 3;
            // 
            // ColumnsTextBox
            // 
            this.ColumnsTextBox.MaxLength = 2;
            this.ColumnsTextBox.Name = "ColumnsTextBox";
            this.ColumnsTextBox.Size = new System.Drawing.Size(30, 25);
            this.ColumnsTextBox.Text = "3";
            this.ColumnsTextBox.Leave += new System.EventHandler(this.ColumnsTextBox_Leave);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(18, 22);
            this.toolStripLabel1.Text = " x ";
            // 
            // RowsTextBox
            // 
            this.RowsTextBox.MaxLength = 2;
            this.RowsTextBox.Name = "RowsTextBox";
            this.RowsTextBox.Size = new System.Drawing.Size(30, 25);
            this.RowsTextBox.Text = "2";
            this.RowsTextBox.Leave += new System.EventHandler(this.ColumnsTextBox_Leave);
            this.RowsTextBox.Click += new System.EventHandler(this.RowsTextBox_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(51, 22);
            this.toolStripButton1.Text = " Accept";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // ToolsToolBar
            // 
            this.ToolsToolBar.AllowDrop = true;
            this.ToolsToolBar.Dock = System.Windows.Forms.DockStyle.None;
            this.ToolsToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ManualSelectTool,
            this.AutoSelectTool,
            this.BorderTool,
            this.WindowCenterTool,
            this.PutLineTool,
            this.PointerTool,
            this.SliceAreasInfoTool,
            this.ShowModelBtn});
            this.ToolsToolBar.Location = new System.Drawing.Point(310, 0);
            this.ToolsToolBar.Name = "ToolsToolBar";
            this.ToolsToolBar.Size = new System.Drawing.Size(196, 25);
            this.ToolsToolBar.TabIndex = 0;
            this.ToolsToolBar.Text = "toolStrip1";
            this.ToolsToolBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ToolsToolBar_ItemClicked);
            // 
            // ManualSelectTool
            // 
            this.ManualSelectTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ManualSelectTool.Image = ((System.Drawing.Image)(resources.GetObject("ManualSelectTool.Image")));
            this.ManualSelectTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ManualSelectTool.Name = "ManualSelectTool";
            this.ManualSelectTool.Size = new System.Drawing.Size(23, 22);
            this.ManualSelectTool.Tag = "0";
            this.ManualSelectTool.Text = "Select";
            this.ManualSelectTool.Click += new System.EventHandler(this.ManualSelectTool_Click);
            // 
            // AutoSelectTool
            // 
            this.AutoSelectTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AutoSelectTool.Image = ((System.Drawing.Image)(resources.GetObject("AutoSelectTool.Image")));
            this.AutoSelectTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AutoSelectTool.Name = "AutoSelectTool";
            this.AutoSelectTool.Size = new System.Drawing.Size(23, 22);
            this.AutoSelectTool.Tag = "1";
            this.AutoSelectTool.Text = "Autoselect";
            this.AutoSelectTool.Click += new System.EventHandler(this.AutoSelectTool_Click);
            // 
            // BorderTool
            // 
            this.BorderTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BorderTool.Image = ((System.Drawing.Image)(resources.GetObject("BorderTool.Image")));
            this.BorderTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BorderTool.Name = "BorderTool";
            this.BorderTool.Size = new System.Drawing.Size(23, 22);
            this.BorderTool.Tag = "2";
            this.BorderTool.Text = "Border";
            this.BorderTool.Click += new System.EventHandler(this.BorderTool_Click);
            // 
            // WindowCenterTool
            // 
            this.WindowCenterTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.WindowCenterTool.Image = ((System.Drawing.Image)(resources.GetObject("WindowCenterTool.Image")));
            this.WindowCenterTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.WindowCenterTool.Name = "WindowCenterTool";
            this.WindowCenterTool.Size = new System.Drawing.Size(23, 22);
            this.WindowCenterTool.Tag = "3";
            this.WindowCenterTool.Text = "Window/center";
            this.WindowCenterTool.Click += new System.EventHandler(this.WindowCenterTool_Click);
            // 
            // PutLineTool
            // 
            this.PutLineTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.PutLineTool.Image = ((System.Drawing.Image)(resources.GetObject("PutLineTool.Image")));
            this.PutLineTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PutLineTool.Name = "PutLineTool";
            this.PutLineTool.Size = new System.Drawing.Size(23, 22);
            this.PutLineTool.Tag = "4";
            this.PutLineTool.Text = "Ruler";
            this.PutLineTool.Click += new System.EventHandler(this.PutLineTool_Click);
            // 
            // PointerTool
            // 
            this.PointerTool.Checked = true;
            this.PointerTool.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PointerTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.PointerTool.Image = ((System.Drawing.Image)(resources.GetObject("PointerTool.Image")));
            this.PointerTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PointerTool.Name = "PointerTool";
            this.PointerTool.Size = new System.Drawing.Size(23, 22);
            this.PointerTool.Tag = "5";
            this.PointerTool.Text = "Pointer";
            this.PointerTool.Click += new System.EventHandler(this.PointerTool_Click);
            // 
            // SliceAreasInfoTool
            // 
            this.SliceAreasInfoTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SliceAreasInfoTool.Image = ((System.Drawing.Image)(resources.GetObject("SliceAreasInfoTool.Image")));
            this.SliceAreasInfoTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SliceAreasInfoTool.Name = "SliceAreasInfoTool";
            this.SliceAreasInfoTool.Size = new System.Drawing.Size(23, 22);
            this.SliceAreasInfoTool.Tag = "6";
            this.SliceAreasInfoTool.Text = "Chart Slice Area and Points";
            this.SliceAreasInfoTool.Click += new System.EventHandler(this.SliceAreasInfoTool_Click);
            // 
            // ShowModelBtn
            // 
            this.ShowModelBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowModelBtn.Image = ((System.Drawing.Image)(resources.GetObject("ShowModelBtn.Image")));
            this.ShowModelBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ShowModelBtn.Name = "ShowModelBtn";
            this.ShowModelBtn.Size = new System.Drawing.Size(23, 22);
            this.ShowModelBtn.Tag = "7";
            this.ShowModelBtn.Text = "Show Model";
            this.ShowModelBtn.Click += new System.EventHandler(this.ShowModelBtn_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AllowDrop = true;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LoadToolStripButton,
            this.CloseSelectedToolStripButton,
            this.CloseAllStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(81, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // LoadToolStripButton
            // 
            this.LoadToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.LoadToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("LoadToolStripButton.Image")));
            this.LoadToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.LoadToolStripButton.Name = "LoadToolStripButton";
            this.LoadToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.LoadToolStripButton.Text = "Load";
            this.LoadToolStripButton.ToolTipText = "Load images";
            this.LoadToolStripButton.Click += new System.EventHandler(this.Load_Click);
            // 
            // CloseSelectedToolStripButton
            // 
            this.CloseSelectedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CloseSelectedToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("CloseSelectedToolStripButton.Image")));
            this.CloseSelectedToolStripButton.ImageTransparentColor = System.Drawing.Color.White;
            this.CloseSelectedToolStripButton.Name = "CloseSelectedToolStripButton";
            this.CloseSelectedToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.CloseSelectedToolStripButton.ToolTipText = "Close selected images";
            this.CloseSelectedToolStripButton.Click += new System.EventHandler(this.ImagesCloseSelectedMenuItem_Click);
            // 
            // CloseAllStripButton
            // 
            this.CloseAllStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CloseAllStripButton.Image = ((System.Drawing.Image)(resources.GetObject("CloseAllStripButton.Image")));
            this.CloseAllStripButton.ImageTransparentColor = System.Drawing.Color.White;
            this.CloseAllStripButton.Name = "CloseAllStripButton";
            this.CloseAllStripButton.Size = new System.Drawing.Size(23, 22);
            this.CloseAllStripButton.ToolTipText = "Close all images";
            this.CloseAllStripButton.Click += new System.EventHandler(this.ImagesCloseAllMenuItem_Click);
            // 
            // toolStrip3
            // 
            this.toolStrip3.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SeletAllToolStripButton,
            this.InvertSelectionToolStripButton,
            this.ClearSelectionToolStripButton});
            this.toolStrip3.Location = new System.Drawing.Point(84, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size(81, 25);
            this.toolStrip3.TabIndex = 1;
            // 
            // SeletAllToolStripButton
            // 
            this.SeletAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SeletAllToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("SeletAllToolStripButton.Image")));
            this.SeletAllToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SeletAllToolStripButton.Name = "SeletAllToolStripButton";
            this.SeletAllToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.SeletAllToolStripButton.Text = "toolStripButton3";
            this.SeletAllToolStripButton.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical90;
            this.SeletAllToolStripButton.ToolTipText = "Select all slices";
            this.SeletAllToolStripButton.Click += new System.EventHandler(this.SelectionSelectAllMenuItem_Click);
            // 
            // InvertSelectionToolStripButton
            // 
            this.InvertSelectionToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.InvertSelectionToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("InvertSelectionToolStripButton.Image")));
            this.InvertSelectionToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.InvertSelectionToolStripButton.Name = "InvertSelectionToolStripButton";
            this.InvertSelectionToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.InvertSelectionToolStripButton.Text = "toolStripButton2";
            this.InvertSelectionToolStripButton.ToolTipText = "Invert slices selection";
            this.InvertSelectionToolStripButton.Click += new System.EventHandler(this.SelectionInvertMenuItem_Click);
            // 
            // ClearSelectionToolStripButton
            // 
            this.ClearSelectionToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ClearSelectionToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ClearSelectionToolStripButton.Image")));
            this.ClearSelectionToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ClearSelectionToolStripButton.Name = "ClearSelectionToolStripButton";
            this.ClearSelectionToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.ClearSelectionToolStripButton.Text = "toolStripButton4";
            this.ClearSelectionToolStripButton.ToolTipText = "Clear all slices selection";
            this.ClearSelectionToolStripButton.Click += new System.EventHandler(this.SelectionClearMenuItem_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(5, 5);
            this.AutoScrollMinSize = new System.Drawing.Size(5, 5);
            this.ClientSize = new System.Drawing.Size(908, 452);
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.imagePanel);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "aidScans - volume estimation and 3D-modeling";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.imagePanel.ResumeLayout(false);
            this.imagePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myScan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.traceDisplay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.areaLabel2)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ToolsToolBar.ResumeLayout(false);
            this.ToolsToolBar.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Application entry point
		/// <summary>
		/// A single-threaded apartment is required by Windows Forms and the common dialogs. Any
		/// exception that escapes the message loop is shown as a message box and the program then
		/// ends.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			try
			{
				Application.Run(mainForm);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

        #endregion
        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }
		
        /// <summary>
        /// Reads the whole file into one array in a single call; the cast limits it to files under
        /// 2 GB.
        /// </summary>
        public byte[] getData(string filePath)
        {
            FileStream stream = null;
            BinaryReader reader = null;
            
            stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            reader = new BinaryReader(stream);

            byte[] dataBytes = reader.ReadBytes((int)stream.Length);
            reader.Close();
            stream.Close();

            return dataBytes;
        }
		
		/// <summary>
		/// Any change of this value reruns the whole load flow, including the open dialog.
		/// </summary>
		private void numericUpDown1_ValueChanged(object sender, EventArgs e)
		{
			Load_Click(null, null);
		}
		
		/// <summary>
		/// Packs each pixel into one int as R&lt;&lt;16 | G&lt;&lt;8 | B, indexed [x, y], for
		/// ImageProcessor.markSingleSegment. Locking as 24bpp makes GDI+ convert other formats, and
		/// in memory the bytes come as B, G, R, so p[2] is red.
		/// </summary>
		unsafe private int[,] getPicture(Bitmap bmp)
		{
			int width = bmp.Width;
			int height = bmp.Height;
			int[,] picture = new int[width, height];
			
			BitmapData bmData = bmp.LockBits(new Rectangle(0, 0, width, height), 
				System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			int stride = bmData.Stride;
			System.IntPtr Scan0 = bmData.Scan0;
			byte * p = (byte *) (void *) Scan0;	
			// Rows are padded to a multiple of 4 bytes; for a 5-pixel row, 15 bytes are used, the
			// stride is 16 and nOffset skips 1.
			int nOffset = stride - width * 3;
		    for(int y=0;y < height;++y)
		    {
				for(int x=0; x < width; ++x )
				{
					picture[x,y] = (p[2]<<16) + (p[1]<<8) + p[0]; 
					p += 3;
				}
				p += nOffset;
		    }
			
			bmp.UnlockBits(bmData);
			return picture;
		}
		/// <summary>
		/// Resets tools and clears all slice state before the dialog, so cancelling also leaves an
		/// empty session. Filter entries 1 to 3 are the built-in model formats and 4 onward are
		/// plugins. A file of any type that loads as a picture becomes a new slice; otherwise the
		/// filter index picks the model reader. Finally the slice list, viewer and monitor are
		/// rebuilt from ImageSourcesCollection.
		/// </summary>
		private void Load_Click(object sender, System.EventArgs e)
		{
            // Clearing both delegates puts the viewer in pointer mode, so no tool edits slices
            // while they are being replaced.
            CurrentToolHandler.OnMouseDown = null;
            CurrentToolHandler.OnMouseMove = null;
            doc.imageCheckCollection.setToolHandler(CurrentToolHandler);
            ImageSourcesCollection.Clear();
            volumeSettings.SlicesList.Items.Clear();
            volumeSettings.sliceAreaInfo.Clear();
            ArrayList _pointsCollection = new ArrayList();
            ArrayList CloseCollection = new ArrayList();
            monitor.processMonitorGrid.onCloseImage = null;

            picOpen.Multiselect = true;
			if (picOpen.ShowDialog()==DialogResult.OK)
			{
				DateTime then = DateTime.Now;
				
				// Example: with two plugins, filter index 5 gives loader 1. Plugin loaders append
				// to ImageSourcesCollection and Headers through ref parameters, once per file.
				int loaderIndex = picOpen.FilterIndex - 4;
				if (loaderIndex >= 0)
				{
					ILoader loader = (ILoader)loaders[loaderIndex];
					foreach (string imagePath in picOpen.FileNames)
					{
						loader.loadImages(imagePath, ref ImageSourcesCollection, ref Headers);
					}
					headersForm.SerieHeader = Headers;
				}
				else
				{
                    foreach (string imagePath in picOpen.FileNames)
                    {
                        
                        // A null result means the file is not a picture, and it is then parsed as
                        // a model using the format chosen in the dialog.
                        Image img = aidPicture.loadImage(imagePath);
                        if (img == null)
                        {
                            // Format of filter entry 3: a leading UInt16 format word, then records
                            // until the end of the stream, each led by a UInt16 function id.
                            if (picOpen.FilterIndex == 3)
                            {
                                FileStream stream = null;
                                BinaryReader reader = null;

                                // Create a stream to read from a file.
                                stream = new FileStream(imagePath, FileMode.OpenOrCreate);
                                // Create a reader that can read bytes from the stream.
                                reader = new BinaryReader(stream);

                                try
                                {
                                    ushort format = reader.ReadUInt16();
                                    uint Count;
                                    // Each model file replaces the slices gathered so far, so with
                                    // several files selected only the last one's slices remain.
                                    ImageSourcesCollection.Clear();
                                    _pointsCollection.Clear();


                                    for (int i = 0; stream.Position < stream.Length; i++)
                                    {
                                        ProcessingImageSource pmis = new ProcessingImageSource();
                                        // mode is static, so the format word of the file being
                                        // read applies to every ProcessingImageSource.
                                        ProcessingImageSource.mode = format;
                                        int funcId = (int)reader.ReadUInt16();
                                        switch (funcId)
                                        {
                                            // Id 1 carries two point lists, each an UInt32 count
                                            // followed by Int32 x, y pairs: the outline, then the
                                            // closing points. When the first count is 0 the second
                                            // list is not read at all.
                                            case 1: //point collection
                                                Count = (uint)reader.ReadUInt32();
                                                if (Count > 0)
                                                {
                                                    _pointsCollection = new ArrayList();
                                                    for (uint ii = 0; ii < Count; ++ii)
                                                    {
                                                        int x = reader.ReadInt32();
                                                        int y = reader.ReadInt32();
                                                        _pointsCollection.Add(new System.Drawing.Point(x, y));
                                                    }
                                                    pmis.points = _pointsCollection;
                                                    Count = reader.ReadUInt32();
                                                    CloseCollection = new ArrayList();
                                                    for (uint ii = 0; ii < Count; ++ii)
                                                    {
                                                        int x = reader.ReadInt32();
                                                        int y = reader.ReadInt32();
                                                        CloseCollection.Add(new System.Drawing.Point(x, y));
                                                    }
                                                    pmis.closeCollection = CloseCollection;
                                                }
                                                break;
                                            case 2:

                                                break;
                                            default:
                                                break;
                                        }
                                        // The rest of each record belongs to the source itself, so
                                        // its point lists must be consumed first or the stream
                                        // falls out of step.
                                        pmis.LoadFromFile(reader);
                                        pmis.LoadImage(imagePath);
                                        ImageSourcesCollection.Add(pmis);
                                    }
                                }
                                catch (Exception e3)
                                {
                                    // Failed to read from the file.
                                    MessageBox.Show(e3.Message);
                                    // On a read error the method returns before the slice list,
                                    // viewer and monitor are rebuilt.
                                    reader.Close();
                                    stream.Close();
                                    return;
                                }

                                reader.Close();
                                stream.Close();
                            }
                            else if (picOpen.FilterIndex == 2)
                            {
                                FileStream stream = null;
                                BinaryReader reader = null;

                                // Create a stream to read from a file.
                                stream = new FileStream(imagePath, FileMode.OpenOrCreate);
                                // Create a reader that can read bytes from the stream.
                                reader = new BinaryReader(stream);

                                // Format of filter entry 2: records of an UInt32 point count, the
                                // Int32 x, y pairs, then the source's own data; there is no format
                                // word or function id.
                                try
                                {
                                    uint Count;
                                    ImageSourcesCollection.Clear();
                                    _pointsCollection.Clear();
                                    for (int i = 0; stream.Position < stream.Length; i++)
                                    {
                                        ProcessingImageSource pmis = new ProcessingImageSource();
                                        Count = reader.ReadUInt32();
                                        if (Count > 0)
                                        {
                                            _pointsCollection = new ArrayList();
                                            for (uint ii = 0; ii < Count; ++ii)
                                            {
                                                int x = reader.ReadInt32();
                                                int y = reader.ReadInt32();
                                                _pointsCollection.Add(new System.Drawing.Point(x, y));
                                            }
                                            pmis.points = _pointsCollection;
                                        }
                                        pmis.LoadFromFile(reader);
                                        pmis.LoadImage(imagePath);
                                        // Each slice of this format adds a reference to the header
                                        // list currently shown by headersForm.
                                        Headers.Add(headersForm.SerieHeader);
                                        ImageSourcesCollection.Add(pmis);
                                    }
                                }
                                catch (Exception e4)
                                {
                                    // Failed to read from the file.
                                    MessageBox.Show(e4.Message);
                                    reader.Close();
                                    stream.Close();
                                    return;
                                }

                                reader.Close();
                                stream.Close();
                            }
                            else if (picOpen.FilterIndex == 1)
                            {
                                FileStream stream = null;
                                BinaryReader reader = null;

                                // Create a stream to read from a file.
                                stream = new FileStream(imagePath, FileMode.OpenOrCreate);
                                // Create a reader that can read bytes from the stream.
                                reader = new BinaryReader(stream);

                                // Filter entry 1 reads what saveAs3DToolStripMenuItem_Click
                                // writes: the serialized source list followed by the header list,
                                // in that order.
                                try
                                {
                                    IFormatter formatter = new BinaryFormatter();
                                    // The binder lets deserialization create only the types a
                                    // saved model holds; anything else ends the load with a
                                    // SerializationException shown by the catch.
                                    formatter.Binder = new ModelBinder();
                                    ImageSourcesCollection = (ArrayList)formatter.Deserialize(stream);
                                    Headers = (ArrayList)formatter.Deserialize(stream);
                                    headersForm.SerieHeader = Headers;

                                    reader.Close();
                                    stream.Close();
                                }
                                catch (Exception e2)
                                {
                                    // Failed to read from the file.
                                    MessageBox.Show(e2.Message);
                                    reader.Close();
                                    stream.Close();
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Plain pictures start with no outline; the constructor receives
                            // values derived from the width and height.
                            ProcessingImageSource pmis = new ProcessingImageSource(2,
                                20,
                                10,
                                img.Width / 2 - 20,
                                0,
                                img.Height);
                            pmis.LoadImage(imagePath);
                            ImageSourcesCollection.Add(pmis);
                        }
                    }
				}
				
				// Slice list entries are built in collection order so that list index and source
				// index stay equal.
				for (int i = 0; i < ImageSourcesCollection.Count; i++)
				{
					addSlice(i, ((ProcessingImageSource)ImageSourcesCollection[i]).points);
				}
				TimeSpan passed = (DateTime.Now - then);
				traceDisplay.Text =  "Loaded in " + ((int)passed.TotalMilliseconds).ToString() + " ms";
				// Clears the seed so a stale point from earlier images is not reused.
				X = Y = -1;
                // Assigning null first drops any handler from an earlier load, so only one
                // onSlice_Click stays attached.
                doc.imageCheckCollection.onImageSelect = null;
                doc.imageCheckCollection.onImageSelect += new frmDoc.ImagesPictureBox.OnSelect(onSlice_Click);
                doc.SetImageSources(ImageSourcesCollection);
                prevTime = new DateTime();

                // The monitor grid gets one row per slice, keeping its selection indices aligned
                // with ImageSourcesCollection.
                monitor.processMonitorGrid.Count = ImageSourcesCollection.Count;
				fileIndex = -1;
			}        
		}
		
		/// <summary>
		/// Called by the auto-segment dialog each time its threshold changes. Every slice selected
		/// in the monitor grid is re-segmented from the same seed (X, Y) on its rendered image, and
		/// its slice list entry and view are refreshed.
		/// </summary>
		private void OnThresholdChanged(int threshold)
		{
			Threshold = threshold;
			
			for (int i = 0; i < ImageSourcesCollection.Count; ++i)
			{
				if (monitor.processMonitorGrid.getSelected(i))
				{
					ProcessingImageSource pmis = (ProcessingImageSource)ImageSourcesCollection[i];
					pmis.points = null;
					pmis.points = ImageProcessor.markSingleSegment(getPicture(pmis.RenderImage()),  X, Y, Threshold); 
                    replaceSlice(i, pmis.points);
					doc.imageCheckCollection.RefreshImageSource(i);
				}
			}
		}
		
		/// <summary>
		/// Mouse-down handler of the auto-select tool; stores the seed and runs the threshold
		/// dialog modally, with live re-segmentation through OnThresholdChanged.
		/// </summary>
		private void OnAutoSegmentMouseDown(int index, int x, int y)
		{
			X = x;
			Y = y;
			
			volumeSettings.SlicesList.SelectedIndex = index;
			
			bool prevSel;
			// The clicked slice is forced into the selection for the dialog's lifetime and its
			// earlier state is restored at the end. onStatusChanged, hooked in Form1_Load, copies
			// viewer selection changes into the monitor grid that OnThresholdChanged reads.
			prevSel=doc.imageCheckCollection.getSelected(index);
			doc.imageCheckCollection.setSelected(index, true);
			
			AutoSegmentSettings dlg = new AutoSegmentSettings();
			dlg.OnThresholdChanged += new ThresholdChanged(this.OnThresholdChanged);
			
			DialogResult result = dlg.ShowDialog();
			
			// Cancelling discards the outlines on every selected slice rather than restoring the
			// earlier ones.
			if (result != DialogResult.OK)
			{
				for (int i = 0; i < ImageSourcesCollection.Count; ++i)
				{
					if (monitor.processMonitorGrid.getSelected(i))
					{
						ProcessingImageSource pmis = (ProcessingImageSource)ImageSourcesCollection[i];
						pmis.points = null;
						doc.imageCheckCollection.RefreshImageSource(i);
					}
				}
			}
			
			doc.imageCheckCollection.setSelected(index, prevSel);
		}
		
		/// <summary>
		/// Mirrors a viewer selection change into the monitor grid so both report the same slices
		/// as selected.
		/// </summary>
		private void onStatusChanged(int index, bool status)
		{
			monitor.processMonitorGrid.setSelected(index, status);
		}
		
		/// <summary>
		/// Shows only the red channel of activeScan; the loop runs over myScan.Image's size, so
		/// both pictures are assumed to match. activeScan is left untouched, so "All" restores the
		/// full colours.
		/// </summary>
		private void RedButton_Click(object sender, System.EventArgs e)
		{

			Bitmap bm = new Bitmap(activeScan.Width,activeScan.Height); 

			for( int xx = 0; xx < myScan.Image.Width; xx++ ) 
			{ 
				for( int yy = 0; yy < myScan.Image.Height; yy++ ) 
				{ 
                    bm.SetPixel(xx, yy, Color.FromArgb(activeScan.GetPixel(xx, yy).R, 0, 0));
				} 
			} 
			myScan.Image = bm;
		}

		private void GreenButton_Click(object sender, System.EventArgs e)
		{
			Bitmap bm = new Bitmap(activeScan.Width,activeScan.Height); 

			for( int xx = 0; xx < myScan.Image.Width; xx++ ) 
			{ 
				for( int yy = 0; yy < myScan.Image.Height; yy++ ) 
				{ 
                    bm.SetPixel(xx, yy, Color.FromArgb(0, activeScan.GetPixel(xx, yy).G, 0));
				} 
			} 
			myScan.Image = bm;			
		}

		private void BlueButton_Click(object sender, System.EventArgs e)
		{
			Bitmap bm = new Bitmap(activeScan.Width,activeScan.Height); 

			for( int xx = 0; xx < myScan.Image.Width; xx++ ) 
			{ 
				for( int yy = 0; yy < myScan.Image.Height; yy++ ) 
				{ 
                    bm.SetPixel(xx, yy, Color.FromArgb(0, 0, activeScan.GetPixel(xx, yy).B));
				} 
			} 
			myScan.Image = bm;			
		}

		/// <summary>
		/// Shows a copy of activeScan, so later edits to the shown picture do not reach the
		/// committed one.
		/// </summary>
		private void OriginalButton_Click(object sender, System.EventArgs e)
		{
			myScan.Image=(Image)activeScan.Clone();
		}
		
		/// <summary>
		/// Copies myScan.Image into a byte array [x, y, channel] with marginWidth zero pixels on
		/// every side. Example: a 10x8 picture with margin 1 gives n = 12, m = 10, and pixel (0,0)
		/// lands at p[1,1].
		/// </summary>
		private void initP(ref byte[,,] p, ref int n, ref int m, int marginWidth)
		{
			n = myScan.Image.Width + 2 * marginWidth;
			m = myScan.Image.Height + 2 * marginWidth;
			p = new byte[n,m,3];

			Bitmap bitmap = (Bitmap)myScan.Image;
			for (int i = 0; i < myScan.Image.Width; ++i)
			{
				for(int j = 0; j < myScan.Image.Height; ++j)
				{
					System.Drawing.Color c = bitmap.GetPixel(i,j);
					p[i+marginWidth,j+marginWidth,0] = c.R;
					p[i+marginWidth,j+marginWidth,1] = c.G;
					p[i+marginWidth,j+marginWidth,2] = c.B;
				}
			}
		}
		
		/// <summary>
		/// Like initP, but spreads pixels two cells apart so the gaps can be filled by subdivision.
		/// Example: 10x8 with margin 3 gives n = 26, m = 22, and pixel (i,j) lands at (2i+3, 2j+3);
		/// every other cell stays 0.
		/// </summary>
		private void init2P(ref byte[,,] p, ref int n, ref int m, int marginWidth)
		{
			n = myScan.Image.Width * 2 + marginWidth * 2;
			m = myScan.Image.Height * 2 + marginWidth * 2;
			p = new byte[n, m, 3];

			for (int i = 0; i < n;++i)
				for (int j = 0; j < m; ++j)
					p[i,j,0]=p[i,j,1]=p[i,j,2]=0;

			Bitmap bitmap = (Bitmap)myScan.Image;
			for (int i = 0; i < myScan.Image.Width; ++i)
			{
				for(int j = 0; j < myScan.Image.Height; ++j)
				{
					System.Drawing.Color c = bitmap.GetPixel(i,j);
					p[2*i+marginWidth,2*j+marginWidth,0] = c.R;
					p[2*i+marginWidth,2*j+marginWidth,1] = c.G;
					p[2*i+marginWidth,2*j+marginWidth,2] = c.B;
				}
			}		
		}
		
		/// <summary>
		/// Doubles the picture size using a biquadratic patch fitted to each 3x3 neighbourhood. The
		/// bitmap is 2n by 2m, but the loops stop at n-2 and m-2, so the last rows and columns are
		/// left unset.
		/// </summary>
		private void S20Button_Click(object sender, System.EventArgs e)
		{			
			int n = 0;
			int m = 0;
			byte[,,] p = null;
			initP(ref p, ref n, ref m, 1);
			
			DateTime then = DateTime.Now;
			
			Bitmap bitmap = new Bitmap(n * 2, m * 2);
			// Row q turns the nine neighbourhood samples into coefficient q of the patch
			// polynomial; row 0 is the 1-6-1 smoothing kernel whose weights sum to 64, which
			// matches the division by 64 below.
			double[,] w = new double[,] 
			{
				{1,6,1,6,36,6,1,6,1},
				{-2,-12,-2,0,0,0,2,12,2},
				{-2,0,2,-12,0,12,-2,0,2},
				{4,0,-4,0,0,0,-4,0,4},
				{1,6,1,-2,-12,-2,1,6,1},
				{1,-2,1,6,-12,6,1,-2,1},
				{-2,0,2,4,0,-4,-2,0,2},
				{-2,4,-2,0,0,0,2,-4,2},
				{1,-2,1,-2,4,-2,1,-2,1}
			};
			
			// delta[i] = 2 * (i/2 - 0.5), so delta is {-1, 0}: each source cell yields two output
			// samples per axis.
			double[] delta=new double[2];
			for (int i=0;i<2;++i)
				delta[i] = 2.0 * ((double)(i)/2.0 - 0.5);
			
			double u, v;

			double[,] Lab = new double[9, 3];
			int[] coord;
			coord=new int[3];
			
			// Each 3x3 window whose corner is at p[i,j] produces the 2x2 output block starting at
			// (2i, 2j).
			for (int i = 0; i < n - 2; ++i)
			{
				for (int j = 0; j < m - 2; ++j)
				{
					for (int q=0;q<9;++q)
					{
						Lab[q,0]= w[q,0] * p[i,j,0] + w[q,1] * p[i,j+1,0] + w[q,2] * p[i,j+2,0] 
							+ w[q,3] * p[i+1,j,0] + w[q,4] * p[i+1,j+1,0] + w[q,5] * p[i+1,j+2,0] 
							+ w[q,6] * p[i+2,j,0] + w[q,7] * p[i+2,j+1,0] + w[q,8] * p[i+2,j+2,0];
					
						Lab[q,1]= w[q,0] * p[i,j,1] + w[q,1] * p[i,j+1,1] + w[q,2] * p[i,j+2,1] 
							+ w[q,3] * p[i+1,j,1] + w[q,4] * p[i+1,j+1,1] + w[q,5] * p[i+1,j+2,1] 
							+ w[q,6] * p[i+2,j,1] + w[q,7] * p[i+2,j+1,1] + w[q,8] * p[i+2,j+2,1];
					
						Lab[q,2]= w[q,0] * p[i,j,2] + w[q,1] * p[i,j+1,2] + w[q,2] * p[i,j+2,2] 
							+ w[q,3] * p[i+1,j,2] + w[q,4] * p[i+1,j+1,2] + w[q,5] * p[i+1,j+2,2] 
							+ w[q,6] * p[i+2,j,2] + w[q,7] * p[i+2,j+1,2] + w[q,8] * p[i+2,j+2,2];
					}
					for(int iu=0;iu<2;++iu)
					{
						u=delta[iu];
						for(int iv=0;iv<2;++iv)
						{
							v=delta[iv];
							
							for (int q=0;q<3;++q)
							{
								// Evaluates the patch at (u, v). At u = v = 0 only Lab[0] remains,
								// so the output is the 1-6-1 weighted mean of the window; a
								// uniform 100 gives 6400/64 = 100.
								coord[q]=(int)((Lab[0,q]+Lab[1,q]*u+Lab[2,q]*v+Lab[3,q]*u*v
									+Lab[4,q]*u*u+Lab[5,q]*v*v+Lab[6,q]*u*u*v
									+Lab[7,q]*u*v*v+Lab[8,q]*u*u*v*v)/64.0);
							}
							
							bitmap.SetPixel(i * 2 +iu, j * 2+ iv, Color.FromArgb(coord[0], coord[1], coord[2]));
						}
					}
				}
			}
			
			activeScan = bitmap;
			myScan.Image = bitmap; 
			
			ShowSizeTimeInTraceDisplay(then);
		}
		
		
		/// <summary>
		/// Doubles the size by smoothing each 3x3 window with the 1-6-1 kernel and copying the
		/// result into a 2x2 block.
		/// </summary>
		private void S20SimpleButton_Click(object sender, System.EventArgs e)
		{			
			double[] w = new double[] 
			{
				1,6,1,
				6,36,6,
				1,6,1,
			};
			
			int n = 0;
			int m = 0;
			byte[,,] p = null;
			initP(ref p, ref n, ref m, 1);
			
			DateTime then = DateTime.Now;
			
			Bitmap bitmap = new Bitmap(n * 2, m * 2);
			
			int[] Lab;
			
			Lab=new int[3];
			
			for (int i = 0; i < n - 2; ++i)
			{
				for (int j = 0; j < m - 2; ++j)
				{
					Lab[0]= (int) ((w[0] * p[i,j,0] + w[1] * p[i,j+1,0] + w[2] * p[i,j+2,0] 
						+ w[3] * p[i+1,j,0] + w[4] * p[i+1,j+1,0] + w[5] * p[i+1,j+2,0] 
						+ w[6] * p[i+2,j,0] + w[7] * p[i+2,j+1,0] + w[8] * p[i+2,j+2,0])/64.0);					
					
					Lab[1]= (int) ((w[0] * p[i,j,1] + w[1] * p[i,j+1,1] + w[2] * p[i,j+2,1] 
						+ w[3] * p[i+1,j,1] + w[4] * p[i+1,j+1,1] + w[5] * p[i+1,j+2,1] 
						+ w[6] * p[i+2,j,1] + w[7] * p[i+2,j+1,1] + w[8] * p[i+2,j+2,1])/64.0);
					
					Lab[2]= (int) ((w[0] * p[i,j,2] + w[1] * p[i,j+1,2] + w[2] * p[i,j+2,2] 
						+ w[3] * p[i+1,j,2] + w[4] * p[i+1,j+1,2] + w[5] * p[i+1,j+2,2] 
						+ w[6] * p[i+2,j,2] + w[7] * p[i+2,j+1,2] + w[8] * p[i+2,j+2,2])/64.0);
										
					// The same smoothed colour fills all four output pixels of the block, so this
					// enlarges without adding detail.
					for (int q1=0;q1<2;++q1)
						for (int q2=0;q2<2;++q2)					
							bitmap.SetPixel(i * 2 + q1, j * 2 + q2, Color.FromArgb(Lab[0], Lab[1], Lab[2]));
				}
			}
			
			activeScan = bitmap;
			myScan.Image = bitmap; 
			
			ShowSizeTimeInTraceDisplay(then);
		}
		
		/// <summary>
		/// The 4x4 mask is the outer product of (-1, 7, 7, -1) with itself, so its weights sum to
		/// 12 * 12 = 144, which Subdivision divides out.
		/// </summary>
		private void S21SimpleButton_Click(object sender, System.EventArgs e)
		{			
			double[] w = new double[] 
			{
				1,-7,-7,1,
				-7,49,49,-7,				
				-7,49,49,-7,
				1,-7,-7,1,
			};
			Subdivision(w);
		}
		
		/// <summary>
		/// Doubles the size using the plain mean of each 3x3 window, written to a 2x2 block.
		/// </summary>
		private void ScaleByAverage9Button_Click(object sender, System.EventArgs e)
		{
			int n = 0;
			int m = 0;
			byte[,,] p = null;
			initP(ref p, ref n, ref m, 1);
			
			DateTime then = DateTime.Now;
			
			Bitmap bitmap = new Bitmap(n * 2, m * 2);
			
			int[] Lab;
			Lab=new int[3];
			int z;
			
			for (int i = 0; i < n - 2; ++i)
			{
				for (int j = 0; j < m - 2; ++j)
				{
					for (z=0;z<3; ++z)
					{
						// Integer division truncates: nine samples summing to 905 give 100.
						Lab[z] = (p[i,j,z] + p[i+1, j, z] + p[i+2, j, z]
							+ p[i, j+1, z] + p[i+1, j+1, z] + p[i+2, j+1, z]
							+ p[i, j+2, z] + p[i+1, j+2, z] + p[i+2, j+2, z]) / 9;
					}
					for (int q1=0;q1<2;++q1)
						for (int q2=0;q2<2;++q2)					
							bitmap.SetPixel(i * 2 + q1, j * 2 + q2, Color.FromArgb(Lab[0], Lab[1], Lab[2]));
				}
			}
			
			activeScan = bitmap;
			myScan.Image = bitmap; 
			
			ShowSizeTimeInTraceDisplay(then);			
		}
		
		/// <summary>
		/// Doubles the size using the mean of three vertically adjacent samples from column i only.
		/// </summary>
		private void ScaleByAverageV3Button_Click(object sender, System.EventArgs e)
		{
			int n = 0;
			int m = 0;
			byte[,,] p = null;
			initP(ref p, ref n, ref m, 1);
			
			DateTime then = DateTime.Now;
			
			Bitmap bitmap = new Bitmap(n * 2, m * 2);
			
			int[] Lab;
			Lab=new int[3];
			int z;
			
			for (int i = 0; i < n - 2; ++i)
			{
				for (int j = 0; j < m - 2; ++j)
				{
					for (z=0;z<3; ++z)
					{
						Lab[z] = (p[i,j,z]  
							+ p[i, j+1, z] 
							+ p[i, j+2, z]) / 3;
					}
					for (int q1=0;q1<2;++q1)
						for (int q2=0;q2<2;++q2)					
							bitmap.SetPixel(i * 2 + q1, j * 2 + q2, Color.FromArgb(Lab[0], Lab[1], Lab[2]));
				}
			}
			
			activeScan = bitmap;
			myScan.Image = bitmap; 
			
			ShowSizeTimeInTraceDisplay(then);				
		}

		/// <summary>
		/// Marks pixels that differ from their local mean by at least a chosen fraction: the first
		/// channel, in R, G, B order, that passes paints the pixel white, green or blue, and all
		/// others stay black.
		/// </summary>
		private void ShowLinesByAverage_Click(object sender, System.EventArgs e)
		{
			int n = 0;
			int m = 0;
			byte[,,] p = null;
			initP(ref p, ref n, ref m, 1);
			
			Bitmap bitmap = new Bitmap(myScan.Image.Width, myScan.Image.Height);
			Color[] line = new Color[3];
			line[0]=Color.White;
			line[1]=Color.Green;
			line[2]=Color.Blue;
			
			inputbox id = new inputbox();
			id.ShowDialog();
			// The dialog's track bar value is read as a percentage; 20 gives delta 0.2.
			double delta = id.trackP.Value/100.0;
			for (int i = 1; i < myScan.Image.Width-2; ++i)
			{
				for(int j = 1; j < myScan.Image.Height-2; ++j)
				{
					bool good=false;
					for (int z=0;z<3&&!good; ++z)
					{
						double avg = (p[i,j-1,z]  
							+ p[i, j, z]
							+ p[i, j+1, z]
							+ p[i+1,j-1,z]  
							+ p[i+1, j, z]
							+ p[i+1, j+1, z]
							+ p[i+2,j-1,z]  
							+ p[i+2, j, z]
							+ p[i+2, j+1, z]) / 9;
						// Example: with delta 0.2, a sample of 130 against a mean of 100 deviates
						// by 0.3 and is marked.
						if (Math.Abs((p[i,j,z]-avg)/avg)>=delta)
						{
							bitmap.SetPixel(i, j, line[z]);
							good=true;
						}
						else
						{
							bitmap.SetPixel(i,j,Color.Black);
						}
					}		
				}
			}
			
			myScan.Image = bitmap;
		}
		
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// 6x6 outer-product mask handed to Subdivision, which scales it by its own sum.
		/// </summary>
		private void S41SimpleButton_Click(object sender, System.EventArgs e)
		{
			double[] w = new double[] 
			{
				1,5,-54,-54,5,1,
				5,25,-270,-270,25,5,
				-54,-270,2916,2916,-270,-54,
				-54,-270,2916,2916,-270,-54,
				5,25,-270,-270,25,5,
				1,5,-54,-54,5,1,
			};
			Subdivision(w);
		}
		/// <summary>
		/// Doubles the picture size by interpolating subdivision. Mask k must be square; it is
		/// divided by its sum in place, so the caller's array is changed. Pass 1 fills the cell
		/// centres, pass 2 fills the remaining cells, and pass 3 copies the inner region to the
		/// bitmap.
		/// </summary>
		private void Subdivision(double[] k)
		{
			int maskSize = (int)Math.Sqrt(k.Length);
			
			double sum = 0;
			for (int i = 0; i < k.Length; ++i) sum += k[i];
			// After this the weights sum to 1, so a uniform picture keeps its value.
			for (int i = 0; i < k.Length; ++i) k[i]/=sum;
			
			int n = 0;
			int m = 0;
			byte[,,] p = null;
			// With S21's 4x4 mask the margin is 3, wide enough for the farthest neighbour the
			// stencils reach from the first and last pixels.
			int margin = maskSize - 1;
			init2P(ref p, ref n, ref m, margin);
			
			DateTime then = DateTime.Now;
			
			
			// n - 2*margin is twice the picture width, so the result is exactly double size.
			Bitmap bitmap = new Bitmap(n - margin*2 , m - margin * 2);
			
			// Pass 1: for each pixel on the even grid, the centre of the cell it spans, (i+1,
			// j+1), gets the mask applied to maskSize by maskSize grid pixels spaced 2 apart.
			// Example with maskSize 4 at i = 3: the x reads are 1, 3, 5, 7, symmetric about 4.
			for (int i = margin; i < n-margin; i+=2)
			{
				for (int j = margin; j < m-margin; j+=2)
				{
					for (int z=0;z<3; ++z)
					{
						double sum2 = 0;
						for (int i2 = 0; i2 < maskSize; ++i2)
						{
							for (int j2 = 0; j2 < maskSize; ++j2)
							{
								// j2 steps along x and i2 along y; the masks passed in are
								// symmetric, so the order does not matter.
								sum2 += k[i2 * maskSize + j2] * p[i+j2*2-maskSize+2, j+i2*2-maskSize+2, z]; 
							}
						}
						
						p[i+1, j+1, z]= (byte) Math.Max(0, Math.Min(255, sum2));
					}
				}
			}
			
			// Pass 2: the cells still empty are those where (i - margin) + (j - margin) is odd.
			// The start ((j-margin+1) % 2) + margin picks the odd column on even rows and the even
			// column on odd rows.
			for (int j = margin; j < m-margin; j++)
			{
				for (int i = ((j-margin+1)%2)+margin; i < n-margin; i+=2)
				{
					for (int z=0;z<3; ++z)
					{
						double sum2 = 0;
						for (int i2 = 0; i2 < maskSize; ++i2)
						{
							for (int j2 = 0; j2 < maskSize; ++j2)
							{
								// The same mask is applied rotated by 45 degrees, so every read
								// hits a grid pixel or a centre filled in pass 1.
								sum2 += k[i2 * maskSize + j2] * p[i-(maskSize-1)+i2+j2, j-i2+j2, z]; 
							}
						}
						
						p[i, j, z]= (byte) Math.Max(0, Math.Min(255, sum2));
					}
				}
			}
			// Pass 3 copies only the inner region, dropping the zero margins.
			for (int i = margin; i < n-margin; i++)
			{
				for (int j = margin; j < m-margin; j++)
				{
					bitmap.SetPixel(i-margin, j-margin, Color.FromArgb((int)p[i,j,0], (int)p[i,j,1], (int)p[i,j,2]));
				}
			}
			
			activeScan = bitmap;
			myScan.Image = bitmap; 
			
			ShowSizeTimeInTraceDisplay(then);
		}
		
		/// <summary>
		/// Ticks are 100 ns, so dividing the difference by 10,000,000 gives seconds, shown with two
		/// decimals next to the new picture size.
		/// </summary>
		private void ShowSizeTimeInTraceDisplay(DateTime then)
		{
			double time;
			DateTime now = DateTime.Now;
			time = (((double)now.Ticks - (double)then.Ticks) / 10000000.0);
			traceDisplay.Text = "Width x height: " + myScan.Image.Width + " x " + myScan.Image.Height + " in " + time.ToString("0.00") + " sec.";
		}
		
		/// <summary>
		/// 8x8 outer-product mask passed to Subdivision, which divides it by its own sum.
		/// </summary>
		private void S42SimpleButton_Click(object sender, System.EventArgs e)
		{
			double[] w = new double[] 
			{
				169,403,-8463,45331,45331,-8463,403,169,
				403,961,-20181,108097,108097,-20181,961,403,
				-8463,-20181,423801,-2270037,-2270037,423801,-20181,-8463,
				45331,108097,-2270037,12159169,12159169,-2270037,108097,45331,
				45331,108097,-2270037,12159169,12159169,-2270037,108097,45331,
				-8463,-20181,423801,-2270037,-2270037,423801,-20181,-8463,
				403,961,-20181,108097,108097,-20181,961,403,
				169,403,-8463,45331,45331,-8463,403,169
			};
			Subdivision(w);
		}
		
		/// <summary>
		/// Convolves the picture with integer kernel k of size (2*margin+1) squared. Each sum is
		/// divided by divisor with integer truncation and clamped to 0..255. The result is the
		/// picture's size and becomes the committed picture.
		/// </summary>
		private void Filter(long[,] k, long divisor, int margin)
		{
			int n = 0;
			int m = 0;
			byte[,,] p = null;
			initP(ref p, ref n, ref m, margin);
									
			// The loops stop one short of n-margin and m-margin, so the last output column and row
			// are left unset.
			Bitmap bitmap = new Bitmap(n - margin*2 , m - margin * 2);
			
			for (int i = margin; i < n-margin-1; i++)
			{
				for (int j = margin; j < m-margin-1; j++)
				{
					byte[] clr = new byte[3];
					for (int z=0;z<3; ++z)
					{
						long sum = 0;
						for (int i2 = -margin; i2 <= margin; ++i2)
						{
							for (int j2 = -margin; j2 <= margin; ++j2)
							{
								sum += k[i2 + margin, j2 + margin] * p[i + i2, j + j2, z]; 
							}
						}
						sum/=divisor;
						clr[z]= (byte) Math.Max(0, Math.Min(255, sum));
					}
					bitmap.SetPixel(i-margin, j-margin, Color.FromArgb((int)clr[0], (int)clr[1], (int)clr[2]));
				}
			}
			
			activeScan = bitmap;
			myScan.Image = bitmap; 
			
		}
		
		/// <summary>
		/// 3x3 kernel, the outer product of (1, 6, 1); the weights sum to 8 * 8 = 64, so a uniform
		/// 100 stays 100.
		/// </summary>
		private void LowFS20_Click(object sender, System.EventArgs e)
		{			
			long[,] k = new long[,]
			{
				{1,  6,  1},   
				{6, 36, 6},   
				{1,  6,  1}
			};
			Filter(k, 64, 1);
		}
		
		/// <summary>
		/// Outer product of (1, 4, 1); 6 * 6 = 36 is the divisor.
		/// </summary>
		private void LowFS30_Click(object sender, System.EventArgs e)
		{			
			long[,] k = new long[,]
			{
				{1, 4, 1},   
				{4, 16, 4},   
				{1, 4, 1}
			};
			Filter(k, 36, 1);
		}
		
		/// <summary>
		/// 5x5 outer product of (1, 76, 230, 76, 1); 384 * 384 = 147456 is the divisor, and margin
		/// 2 fits the 5x5 size.
		/// </summary>
		private void LowFS40_Click(object sender, System.EventArgs e)
		{			
			long[,] k = new long[,]
			{
				{  1,   76,  230,   76,   1},   
				{ 76, 5776, 17480, 5776,  76},   
				{230, 17480, 52900, 17480, 230},   
				{ 76, 5776, 17480, 5776,  76},   
				{  1,   76,  230,   76,  1}
			};
			Filter(k, 147456, 2);
		}
		
		/// <summary>
		/// The negatives sum to -28 and the centre is 28, so the weights total 0: flat areas go to
		/// 0 and only edges remain.
		/// </summary>
		private void HighFS20_Click(object sender, System.EventArgs e)
		{			
			long[,] k = new long[,]
			{
				{ -1,  -6,  -1},   
				{ -6,  28,  -6},   
				{ -1,  -6,  -1}
			};
			Filter(k, 64, 1);
		}
		
		/// <summary>
		/// Weights total 0 (-20 + 20), so a uniform picture becomes black.
		/// </summary>
		private void HighFS30_Click(object sender, System.EventArgs e)
		{			
			long[,] k = new long[,]
			{
				{ -1,  -4,  -1},   
				{ -4,  20,  -4},   
				{ -1,  -4,  -1}
			};
			Filter(k, 36, 1);
		}
		
		/// <summary>
		/// The centre 94556 equals 147456 - 52900, the low-pass kernel's total minus its centre, so
		/// the weights total 0.
		/// </summary>
		private void HighFS40_Click(object sender, System.EventArgs e)
		{			
			long[,] k = new long[,]
			{
				{ 	-1,   -76,  -230,   -76,   -1},   
				{  -76, -5776, -17480, -5776,  -76},   
				{ -230, -17480, 94556, -17480, -230},   
				{  -76, -5776, -17480, -5776,  -76},   
				{    -1,   -76,  -230,   -76,    -1}
			};
			Filter(k, 147456, 2);
		}
		/// <summary>
		/// Outer product of (1, -8, 48, -8, 1), whose sum is 34; 34 * 34 = 1156 is the divisor.
		/// </summary>
		private void ContrastS20_Click(object sender, System.EventArgs e)
		{			
			long[,] k = new long[,]
			{
				{    1,   -8,    48,   -8,    1},   
				{   -8,   64,  -384,   64,   -8},   
				{   48, -384,  2304, -384,   48},   
				{   -8,   64,  -384,   64,   -8},   
				{    1,   -8,    48,   -8,    1}
			};
			Filter(k, 1156, 2);
		}
		
		/// <summary>
		/// Outer product of (1, -6, 24, -6, 1), whose sum is 14; 14 * 14 = 196.
		/// </summary>
		private void ContrastS30_Click(object sender, System.EventArgs e)
		{			
			long[,] k = new long[,]
			{
				{    1,   -6,    24,   -6,    1},   
				{   -6,   36,  -144,   36,   -6},   
				{   24, -144,   576, -144,   24},   
				{   -6,   36,  -144,   36,   -6},   
				{    1,   -6,    24,   -6,    1}
			};
			Filter(k, 196, 2);
			

		}
		
		/// <summary>
		/// The filter takes integer weights, so the real 9x9 kernel is multiplied by S1 and
		/// truncated; dividing the sum by the same S1 gives the real kernel up to that truncation.
		/// Margin 4 fits the 9x9 size.
		/// </summary>
		private void ContrastS40_Click(object sender, System.EventArgs e)
		{
			double[,] k = new double[,]
			{
				{ 4.51E-07,   3.2858E-05,  -0.000173172,  0.000543531,   -0.001478877,  0.000543531,  -0.000173172,  3.2858E-05,  4.51E-07},   
				{ 3.2858E-05,  0.002394093,  -0.012617568,  0.039602551,   -0.107753344,  0.039602551,  -0.012617568,   0.002394093, 3.2858E-05},   
				{-0.000173172,  -0.012617568,   0.066498257,  -0.20871698,   0.567891511, -0.20871698,   0.066498257,  -0.012617568,-0.000173172},   
				{ 0.000543531,   0.039602551,  -0.20871698,  0.655096535, -1.782431695,   0.655096535,  -0.20871698,   0.039602551, 0.000543531},   
				{-0.001478877,  -0.107753344,    0.567891511,  -1.782431695,    4.84976271,   -1.782431695,   0.567891511,  -0.107753344,-0.001478877},   
				{ 0.000543531,   0.039602551,  -0.20871698,  0.655096535, -1.782431695,   0.655096535,  -0.20871698,   0.039602551, 0.000543531},   
				{-0.000173172,  -0.012617568,   0.066498257,  -0.20871698,   0.567891511, -0.20871698,   0.066498257,  -0.012617568,-0.000173172},   
				{ 3.2858E-05,  0.002394093,  -0.012617568,  0.039602551,   -0.107753344,   0.039602551,  -0.012617568,   0.002394093, 3.2858E-05},   
				{ 4.51E-07,   3.2858E-05,  -0.000173172,  0.000543531,   -0.001478877,  0.000543531,  -0.000173172,   3.2858E-05, 4.51E-07}
			};
			
			int width = k.GetLength(0);
			int height = k.GetLength(1);
			long[,] k1 = new long[width,height];
			
			long S1 = 2217296;
			
			for (int i = 0; i < width; ++i)
			{
				for (int j = 0; j < height; ++j)
				{
					k1[i,j]=(long)(k[i,j]*S1);					
				}
			}
			
			Filter(k1, S1, 4);
			

		}
		
		/// <summary>
		/// Scans the program folder for DLLs and registers each class whose direct base type is the
		/// ILoader type. Every loader appends "|description|pattern" to the open dialog filter,
		/// which keeps the loaders list in step with filter entries from 4 onward.
		/// </summary>
		private void InitPlugins()
		{
			string[] files = Directory.GetFiles(Application.StartupPath, "*.dll");
			foreach (string dll in files)
			{
				try
				{
					Assembly assembly=Assembly.LoadFrom(dll);
					try
					{
						Type[] types= assembly.GetTypes();
						foreach(Type type in types)
						{
							// Only the direct base type is compared, by full name; a class
							// deriving further down is not picked up.
							if (type.IsClass && type.BaseType.FullName=="EltaTix.ILoader")
							{
								ILoader loader = (ILoader)Activator.CreateInstance(type);
								loaders.Add(loader);
								picOpen.Filter+="|" + loader.Description + "|" + loader.TypeFilter; 
							}
						}
					}
					catch
					{
						// A DLL that loads but whose types cannot be listed is reported; one that
						// cannot be loaded at all is skipped silently by the outer catch.
						MessageBox.Show("This library could not be supported:" + dll);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Plugins must be registered here, before the first open dialog, so filter indices match
		/// the loaders list.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			InitPlugins();
            doc.imageCheckCollection.onImageStatusChanged += new CheckedImage.ImageStatusChanged(onStatusChanged);
			menuItem38_Click(null, null);

			// activeScan starts as whatever myScan holds at startup.
			activeScan = (Bitmap)myScan.Image;			

            PointerTool_Click(null, null);
		}

		private void myScan_Resize(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Halves the picture: the kernel is divided by divisor in place, then applied at every
		/// second pixel. Example: 10x8 with margin 1 gives n = 12, m = 10, a 5x4 bitmap, and i = 1,
		/// 3, 5, 7, 9 map to x = 0..4 through (i - margin) &gt;&gt; 1.
		/// </summary>
		private void Smaller(double[,] k, double divisor, int margin)
		{
			int WidthKernel = k.GetLength(0);
			int HeightKernel = k.GetLength(1);
			
			for (int i = 0; i < WidthKernel; ++i)
			{
				for (int j = 0; j < HeightKernel; ++j)
				{
					k[i,j] = (k[i,j] / divisor);
				}
			}
			
			int n = 0;
			int m = 0;
			byte[,,] p = null;
			initP(ref p, ref n, ref m, margin);
									
			// With margin 2 the size is n/2 - 2, which for some picture sizes is smaller than the
			// positions reached by the loop below.
			Bitmap bitmap = new Bitmap(n/2 - margin , m/2 - margin);
			
			for (int i = margin; i < n-margin-1; i+=2)
			{
				for (int j = margin; j < m-margin-1; j+=2)
				{
					byte[] clr = new byte[3];
					for (int z=0;z<3; ++z)
					{
						double sum = 0;
						for (int i2 = -margin; i2 <= margin; ++i2)
						{
							for (int j2 = -margin; j2 <= margin; ++j2)
							{
								sum += k[i2 + margin, j2 + margin] * p[i + i2, j + j2, z]; 
							}
						}
						clr[z]= (byte) Math.Max(0, Math.Min(255, sum));
					}
					bitmap.SetPixel((i-margin)>>1, (j-margin)>>1, Color.FromArgb((int)clr[0], (int)clr[1], (int)clr[2]));
				}
			}
			
			activeScan = bitmap;
			myScan.Image = bitmap; 
			
		}
		
		private void SmallSmoothS20_Click(object sender, System.EventArgs e)
		{			
			double[,] k = new double[,]
			{
				{1,  6,  1},   
				{6, 36, 6},   
				{1,  6,  1}
			};
			Smaller(k, 64, 1);
		}
		
		private void SmallSmoothS30_Click(object sender, System.EventArgs e)
		{			
			double[,] k = new double[,]
			{
				{1, 4, 1},   
				{4, 16, 4},   
				{1, 4, 1}
			};
			Smaller(k, 36, 1);
		}
		
		private void SmallSmoothS40_Click(object sender, System.EventArgs e)
		{			
			double[,] k = new double[,]
			{
				{  1,   76,  230,   76,   1},   
				{ 76, 5776, 17480, 5776,  76},   
				{230, 17480, 52900, 17480, 230},   
				{ 76, 5776, 17480, 5776,  76},   
				{  1,   76,  230,   76,  1}
			};
			Smaller(k, 147456, 2);
		}
		
		private void SmallContrastS20_Click(object sender, System.EventArgs e)
		{			
			double[,] k = new double[,]
			{
				{    1,   -8,    48,   -8,    1},   
				{   -8,   64,  -384,   64,   -8},   
				{   48, -384,  2304, -384,   48},   
				{   -8,   64,  -384,   64,   -8},   
				{    1,   -8,    48,   -8,    1}
			};
			Smaller(k, 1156, 2);
		}
		
		private void SmallContrastS30_Click(object sender, System.EventArgs e)
		{			
			double[,] k = new double[,]
			{
				{    1,   -6,    24,   -6,    1},   
				{   -6,   36,  -144,   36,   -6},   
				{   24, -144,   576, -144,   24},   
				{   -6,   36,  -144,   36,   -6},   
				{    1,   -6,    24,   -6,    1}
			};
			Smaller(k, 196, 2);
		}
		
		private void SmallContrastS40_Click(object sender, System.EventArgs e)
		{			
			double[,] k = new double[,]
			{
				{ 4.51E-07,   3.2858E-05,  -0.000173172,  0.000543531,   -0.001478877,  0.000543531,  -0.000173172,  3.2858E-05,  4.51E-07},   
				{ 3.2858E-05,  0.002394093,  -0.012617568,  0.039602551,   -0.107753344,  0.039602551,  -0.012617568,   0.002394093, 3.2858E-05},   
				{-0.000173172,  -0.012617568,   0.066498257,  -0.20871698,   0.567891511, -0.20871698,   0.066498257,  -0.012617568,-0.000173172},   
				{ 0.000543531,   0.039602551,  -0.20871698,  0.655096535, -1.782431695,   0.655096535,  -0.20871698,   0.039602551, 0.000543531},   
				{-0.001478877,  -0.107753344,    0.567891511,  -1.782431695,    4.84976271,   -1.782431695,   0.567891511,  -0.107753344,-0.001478877},   
				{ 0.000543531,   0.039602551,  -0.20871698,  0.655096535, -1.782431695,   0.655096535,  -0.20871698,   0.039602551, 0.000543531},   
				{-0.000173172,  -0.012617568,   0.066498257,  -0.20871698,   0.567891511, -0.20871698,   0.066498257,  -0.012617568,-0.000173172},   
				{ 3.2858E-05,  0.002394093,  -0.012617568,  0.039602551,   -0.107753344,   0.039602551,  -0.012617568,   0.002394093, 3.2858E-05},   
				{ 4.51E-07,   3.2858E-05,  -0.000173172,  0.000543531,   -0.001478877,  0.000543531,  -0.000173172,   3.2858E-05, 4.51E-07}
			};
			
			// The real kernel already has its scale built in, so the divisor is 1.
			Smaller(k, 1, 4);
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Counts pixels that are neither exactly LightGreen nor grey (R = G = B). After drawPoints
		/// overlays translucent red on a grey scan, this is the number of tinted pixels, used as
		/// the area.
		/// </summary>
		private int calculateS()
		{
			int S=0;
			
			int c = Color.LightGreen.ToArgb();
			
			Bitmap picture = (Bitmap)myScan.Image;
			for (int i = 0; i < picture.Width; ++i)
			{
				for (int j = 0; j < picture.Height; ++j)
				{
					Color clr = picture.GetPixel(i,j);
					if (c!=clr.ToArgb())
					{
						// Example: (120,120,120) is not counted; blended with red at alpha 128 it
						// becomes unequal and is counted.
						if (clr.R!=clr.G || clr.R!=clr.B)
						{
							++S;
						}
					}
				}
			}
			
			return S;
		}
		
		/// <summary>
		/// Redraws from a fresh copy of activeScan, so each call replaces the previous overlay
		/// instead of stacking on it.
		/// </summary>
		private void drawPoints(ArrayList points)
		{
			myScan.Image = (Bitmap) activeScan.Clone();
			
			// A polygon needs three vertices; with fewer, only the clean picture is shown.
			if (points.Count<3)
			{
				return;
			}
			
			Graphics g = Graphics.FromImage(myScan.Image);
			Point[] pts = new Point[points.Count];
			points.CopyTo(0,pts, 0, points.Count);
			
			// Alpha 128 blends the red fill about half and half with the scan beneath, which is
			// what calculateS relies on.
			Color clr = Color.FromArgb(128, 255, 0, 0);
			Brush brush = new SolidBrush(clr);
			
			g.FillPolygon(brush, pts);
			brush.Dispose();
			g.Dispose();
			
			Invalidate();
		}
		
		private void menuItem25_Click(object sender, System.EventArgs e)
		{
			drawPoints(points);
		}
		
		private void myScan_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
		}
		
		/// <summary>
		/// Empties the outline and redraws, leaving the plain picture.
		/// </summary>
		private void menuItem26_Click(object sender, System.EventArgs e)
		{
			points.Clear();
			menuItem25_Click(null, null);
		}
		
		/// <summary>
		/// Draws the smoothed outline first so the tinted pixels exist before they are counted.
		/// </summary>
		private void menuItem27_Click(object sender, System.EventArgs e)
		{
			menuItem32_Click(null, null);
			int S=calculateS();
			
			traceDisplay.Text = "Selected area = " + S;
		}

		/// <summary>
		/// OK commits whatever the dialog left in myScan, including a size change, as the new
		/// activeScan; any other result restores from activeScan.
		/// </summary>
		private void SettingsDialogDisplay(Form dlg)
		{
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				//image size may be changed
				activeScan = (Bitmap)myScan.Image.Clone();
			}
			else
			{
				myScan.Image=(Bitmap)activeScan.Clone();
			}
			myScan.Invalidate();
		}
		
		private void myScan_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void numericUpDown2_ValueChanged(object sender, System.EventArgs e)
		{
			Load_Click(null, null);
		}
		
		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
		
		}

		private void label1_Click(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// Mean position of every 3D point in the first z lists; it stays (0,0,0) when they hold no
        /// points.
        /// </summary>
        private P3 getCenter(ArrayList[] p,int z)
        {
            P3 center = new P3(0,0,0);
            int count = 0;
            for (int i=0;i<z;++i)
            {
                count+=p[i].Count;
                for (int j=0;j<p[i].Count;++j)
                {
                    P3 a = (P3)p[i][j];
                    center.x=(center.x+a.x);
                    center.y=(center.y+a.y);
                    center.z=(center.z+a.z);
                }
            }
            if (count!=0)
            {
                center.x=(center.x/count);
                center.y=(center.y/count);
                center.z=(center.z/count);
            }
            return center;
        }

        /// <summary>
        /// Distance between a measured from c1 and b measured from c2, truncated to int, so two
        /// outlines are compared after aligning their centres.
        /// </summary>
        private static int distance(Point a, Point b, Point c1, Point c2)
        {
            double dx = a.X - c1.X - (b.X - c2.X), dy = a.Y-c1.Y - (b.Y-c2.Y);
            return (int)Math.Sqrt(dx *dx + dy*dy);
        }
        /// <summary>
        /// Sums distances between every tenth point of p and the point of pp shifted by offset,
        /// wrapping at the shorter list's length. Example: 25 points in p compares i = 0, 10, 20.
        /// </summary>
        public static float integralDistance(ArrayList p, ArrayList pp, Point center1, Point center2, int offset)
        {
            float dd=0;
            int ppCount=Math.Min(p.Count, pp.Count);
            for (int i=0;i<p.Count;i+=10)
            {
                dd+=distance((Point)p[i % ppCount], (Point)pp[(offset + i) % ppCount], center1, center2);
            }
            return dd;
        }

        /// <summary>
        /// Integer mean of the points; p must not be empty, since integer division by zero throws.
        /// </summary>
        public static Point getCenter(ArrayList p)
        {
            Point center = new Point(0,0);
            for (int i=0;i<p.Count;++i)
            {
                Point pt = (Point)p[i];
                center.X+=pt.X;
                center.Y+=pt.Y;
            }
            center.X/=p.Count; center.Y/=p.Count;
            return center;
        }

        /// <summary>
        /// Resamples every slice's outline to the average point count, maps it into model space and
        /// opens a model window. Every source must already have points.
        /// </summary>
        private void showModel_Click(object sender, EventArgs e)
        {
            int count = ImageSourcesCollection.Count;
            if (count <= 0)
            {
                return;
            }

            int numP = ((ProcessingImageSource)ImageSourcesCollection[0]).points.Count;

            int w = ((ProcessingImageSource)ImageSourcesCollection[0]).Width;
            int h = ((ProcessingImageSource)ImageSourcesCollection[0]).Height;

            for (int i = 1; i < count; i++)
            {
                ArrayList points = ((ProcessingImageSource)ImageSourcesCollection[i]).points;
                numP += points.Count;
            }

            // Integer mean: slices with 30, 31 and 35 points give 32.
            numP /= count;
            ArrayList[] p = new ArrayList[count + 1];

            for (int i = 0; i < count; i++)
            {
                ArrayList points = ((ProcessingImageSource)ImageSourcesCollection[i]).points;
                if (points.Count != numP)
                {
                    points = splineSmooth(points, numP);
                }
                ArrayList allp = new ArrayList();
                for (int j = 0; j < points.Count; ++j)
                {
                    Point t = (Point)points[j];
                    // x and z are scaled to about 0..2 by the picture size (X = 256 of 512 gives
                    // 1.0); y rises by Step/100 per slice index.
                    allp.Add(new P3(2.0f * t.X / w, i * (float)VolumeSettings.Step / 100.0f, 2.0f * t.Y / h));
                }
                p[i] = allp;
            }

            // Subtracting the centre puts the model's origin at the middle of the point cloud.
            P3 center = getCenter(p, count);

            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < p[i].Count; j++)
                {
                    P3 p3 = (P3)p[i][j];
                    p3.x -= center.x;
                    p3.y -= center.y;
                    p3.z -= center.z;
                    p[i][j] = p3;
                }
            }

            ShowModel sm = new ShowModel(p, null, null);
            sm.Show();
            models.Add(sm);
        }
		
		/// <summary>
		/// Estimates volume with the trapezoid rule over slices: interior areas count fully, the
		/// two end areas count half, and the sum is scaled by Step * Area. Example: areas 100, 200,
		/// 300 give 200 + (100+300)/2 = 400 before scaling. Fewer than two slices give 0.
		/// </summary>
		internal double evaluateVolume()
		{
			double volume = 0;
			int slicesCount = ImageSourcesCollection.Count;
			
			if (slicesCount > 1)
			{
				double[] areas = new double[slicesCount];
				int i;
				
				for (i = 0; i < slicesCount; ++i)
				{
                    ArrayList pnts = ((ProcessingImageSource)ImageSourcesCollection[i]).points;
				
					if (pnts!=null)
					{
						// Smoothing with the same point count keeps the outline's size but follows
						// the spline.
						ArrayList p = splineSmooth(pnts, pnts.Count);
                        areas[i] = calculateS3(p, (int)p.Count);
					}
					else
					{
						areas[i] = 0;
					}
				}
				
				for (i = 1; i < slicesCount - 1; ++i)
				{
					volume += areas[i];
				}
				
				volume += (areas[0] + areas[slicesCount - 1]) / 2;

                double m = VolumeSettings.Step * VolumeSettings.Area;
                
				volume *= m;
			}
			
			return volume;
			
		}
		
		
		private void onSlice_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Area of the spline-smoothed outline plus the raw point count; a slice with no outline
        /// yields (0, 0).
        /// </summary>
        private SliceAreaInfo getSliceDesciption(ArrayList points)
        {
            if (points != null)
            {
                ArrayList p = splineSmooth(points, points.Count);
                return new SliceAreaInfo(calculateS3(p, (int)p.Count), points.Count );
            }
            return new SliceAreaInfo(0,0);
        }
		/// <summary>
		/// Appends and selects the new entry, so after a load the last slice is selected; the
		/// caller must add slices in source order.
		/// </summary>
		private void addSlice(int i, ArrayList points)
		{
            SliceAreaInfo sd = getSliceDesciption(points);
            volumeSettings.SlicesList.Items.Add(sd.ToString());
            volumeSettings.sliceAreaInfo.Add(sd);
			volumeSettings.SlicesList.SelectedIndex = volumeSettings.SlicesList.Items.Count - 1;
		}
		/// <summary>
		/// Replaces entry i in both the visible list and sliceAreaInfo so they stay in step.
		/// </summary>
		private void replaceSlice(int i, ArrayList points)
		{
			SliceAreaInfo sd = getSliceDesciption(points);
			volumeSettings.SlicesList.Items[i] = sd.ToString();
			volumeSettings.sliceAreaInfo[i] = sd;
		}
		
		/// <summary>
		/// Removes entry i from both lists. If it was selected, the selection moves to i-1, except
		/// when i is 0 and entries remain; removing the last remaining entry gives -1.
		/// </summary>
		private void removeSlice(int i)
		{
			volumeSettings.SlicesList.Items.RemoveAt(i);
			volumeSettings.sliceAreaInfo.RemoveAt(i);
			if (volumeSettings.SlicesList.SelectedIndex == i &&
				!(i == 0 && volumeSettings.SlicesList.Items.Count > 0))
				volumeSettings.SlicesList.SelectedIndex = i - 1;				
		}
		
		/// <summary>
		/// Samples a closed quadratic B-spline through t at x in [0, 1). Segment i = floor(x*n) has
		/// local parameter _x from 0 up to 2 and wraps neighbours around the ends. Example: t =
		/// {0,8,16,8}, x = 0.25 gives i = 1, _x = 0 and (0 + 48 + 16)/8 = 8.
		/// </summary>
		private double spline20(int[] t, double x)
		{
			double n = t.Length;
			double i = (int)(x * n);
			double _x = n * 2 * (x - i / n);
			
			int ii = (int)((i+n-1)%t.Length);
			int i1 = (int)i;
			int ip = (int)((i+1)%t.Length);
			
				
			return ((t[ii] - 2*t[i1] + t[ip])*_x*_x + (-2*t[ii] + 2*t[ip])*_x + (t[ii] + 6*t[i1] + t[ip]))/8.0;
			
		}
		
		/// <summary>
		/// Five-point closed spline sample, divided by 48. The quadratic and linear coefficients
		/// each sum to 0 and the constant one to 48, so a constant input k returns k at every x.
		/// </summary>
		private double spline21(int[] t, double x)
		{
			double n = t.Length;
			double i = (int)(x * n);
			double _x = n * 2 * (x - i / n);
			
			int iii = (int)((i+n-2)%t.Length);
			int ii = (int)((i+n-1)%t.Length);
			int i1 = (int)i;
			int ip = (int)((i+1)%t.Length);
			int ipp = (int)((i+2)%t.Length);
				
			return ((-t[iii] + 10*t[ii] - 18*t[i1] + 10*t[ip] - t[ipp])*_x*_x 
				+ (t[iii] - 8*t[ii] + 8*t[ip] - t[ipp])*_x*2.0 
				+ (-t[iii] + 2*t[ii] + 46*t[i1] + 2*t[ip] - t[ipp]))/48.0;
			
		}
		
		
		private double splineIJ(int[] t, int[,] g, double x, int i, int j)
		{
			return 0;
		}
		/// <summary>
		/// 2D version for a [point, slice] grid: the first axis wraps around the closed outline and
		/// the second is clamped at the first and last slice. It uses the same nine coefficient
		/// rows as S20Button_Click.
		/// </summary>
		private double spline20(double[,] t, double x, double y)
		{
			double n = t.GetLength(0);
			double m = t.GetLength(1);
			int ii = (int)(x * n);
			int jj = (int)(y * m);
			double _x = n * 2 * (x - ii / n);
			double _y = m * 2 * (y - jj / m);
			
			int n_ = t.GetLength(0);
			int m_ = t.GetLength(1);

			double[,] W = new double[,]
			{
				{1,6,1,6,36,6,1,6,1},
				{-2,-12,-2,0,0,0,2,12,2},
				{-2,0,2,-12,0,12,-2,0,2},
				{4,0,-4,0,0,0,-4,0,4},
				{1,6,1,-2,-12,-2,1,6,1},
				{1,-2,1,6,-12,6,1,-2,1},
				{-2,0,2,4,0,-4,-2,0,2},
				{-2,4,-2,0,0,0,2,-4,2},
				{1,-2,1,-2,4,-2,1,-2,1}
			};
			
			// up and wp wrap to the previous and next outline point; l and r clamp to the
			// neighbouring slices.
			int up = (int)((ii+n_-1)%n_);
			int wp = (int)((ii+1)%n_);
			int l = jj-1>=0?jj-1:0;
			int r = jj+1<=m_-1?jj+1:m_-1;
			
			double[] Lab = new double[9];
			
			int i;
			for (i=0;i<9;++i)
			{
				Lab[i]= W[i,0]*t[up,l] + W[i,1]*t[up,jj] + W[i,2]*t[up,r] 
					+ W[i,3]*t[ii,l] + W[i,4]*t[ii,jj] + W[i,5]*t[ii,r] 
					+ W[i,6]*t[wp,l] + W[i,7]*t[wp,jj] + W[i,8]*t[wp,r];		 
			}
			
			// Evaluates the biquadratic patch at the local parameters; the /64 undoes the weight
			// sum of row 0.
			double coord = (Lab[0] + Lab[1]*_x+Lab[2]*_y+Lab[3]*_x*_y
				+Lab[4]*_x*_x+Lab[5]*_y*_y+Lab[6]*_x*_x*_y
				+Lab[7]*_x*_y*_y+Lab[8]*_x*_x*_y*_y)/64.0;
			
			return coord;
		}
		
		/// <summary>
		/// Resamples a closed outline to N points at even parameter steps i/N through spline21,
		/// truncating coordinates to ints. N equal to the point count smooths without changing the
		/// count.
		/// </summary>
		private ArrayList splineSmooth(ArrayList points, double N)
		{
			int n = points.Count;
			int[] x, y;
			ArrayList p = new ArrayList();
			x = new int[n];
			y = new int[n];
			for (int i = 0; i < points.Count; i++)
			{
				Point pt = (Point)points[i];
				x[i] = pt.X;
				y[i] = pt.Y;
			}
			
			for (int i = 0; i < N; ++i)
			{
				double delta = i / (double)N;
				p.Add(new Point((int)spline21(x, delta), (int)spline21(y, delta)));
			}

			return p;
		}
		/// <summary>
		/// Same resampling as splineSmooth, but yields 3D points with z = 0, and also appends one
		/// interpolated colour per output point to colors; _colors must have one int per input
		/// point.
		/// </summary>
		private ArrayList splineSmoothF(ArrayList points, ArrayList _colors, double N, ArrayList colors)
		{
			int n = points.Count;
			int[] x, y;
			ArrayList p = new ArrayList();
			x = new int[n];
			y = new int[n];
			int[] clrs = new int[n];
			for (int i = 0; i < points.Count; i++)
			{
				Point pt = (Point)points[i];
				x[i] = pt.X;
				y[i] = pt.Y;
				clrs[i] = (int)_colors[i];
			}
			
			for (int i = 0; i < N; ++i)
			{
				double delta = i / (double)N;
				p.Add(new P3((float)spline21(x, delta), (float)spline21(y, delta), 0));
				int clr = (int)spline21(clrs, delta);
				colors.Add(clr);
			}

			return p;
		}

		/// <summary>
		/// Shows the smoothed version of the manual outline over a fresh copy of the picture.
		/// </summary>
		private void menuItem32_Click(object sender, System.EventArgs e)
		{
			ArrayList p = splineSmooth(points, points.Count);
			drawPoints(p);
		}

		private void menuItem34_Click(object sender, System.EventArgs e)
		{
		
		}

		
				
		/// <summary>
		/// Convolves a 2D grid of doubles with an integer kernel, clamping reads at the edges.
		/// Example: at (0,0) with margin 1, index -1 reads row and column 0, so the output keeps
		/// the input's size.
		/// </summary>
		private double[,] Filter(long[,] k, double[,] p, long divisor, int margin)
		{
			int widthP = p.GetLength(0);
			int heightP = p.GetLength(1);
			
			double[,] result = new double[widthP, heightP];
			double clr = 0;

			for (int i = 0; i < widthP; i++)
			{
				for (int j = 0; j < heightP; j++)
				{
					for (int z = 0; z < 3; z++)
					{
						double sum = 0;
						for (int i2 = -margin; i2 <= margin; ++i2)
						{
							for (int j2 = -margin; j2 <= margin; ++j2)
							{
								int si = i + i2;
								if (si < 0) si = 0;
								if (si >= widthP) si = widthP - 1;

								int sj = j + j2;
								if (sj < 0) sj = 0;
								if (sj >= heightP) sj = heightP - 1;

								sum += k[i2 + margin, j2 + margin] * p[si, sj];
							}
						}
						
						sum /= divisor;
						clr = sum;
					}
					result[i,j] = clr ;
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// The 1-6-1 kernel of LowFS20_Click applied to a double grid.
		/// </summary>
		private double[,] LowFS20D(double[,] p)
		{			
			long[,] k = new long[,]
				{
					{1,  6,  1},   
					{6, 36, 6},   
					{1,  6,  1}
				};
			return Filter(k, p, 64, 1);
		}

		private double[,] LowFS30D(double[,] p)
		{			
			long[,] k = new long[,]
				{
					{1, 4, 1},   
					{4, 16, 4},   
					{1, 4, 1}
				};
			return Filter(k, p, 36, 1);
		}
		
		/// <summary>
		/// Strongest of the three smoothers, 5x5 with divisor 147456; getNormalizedModel uses it
		/// along both outline and slice directions.
		/// </summary>
		private double[,] LowFS40D(double[,] p)
		{			
			long[,] k = new long[,]
				{
					{  1,   76,  230,   76,   1},   
					{ 76, 5776, 17480, 5776,  76},   
					{230, 17480, 52900, 17480, 230},   
					{ 76, 5776, 17480, 5776,  76},   
					{  1,   76,  230,   76,  1}
				};
			return Filter(k, p, 147456, 2);
		}
		/// <summary>
		/// Only sources that have an outline become model slices, so slices without points drop out
		/// of the model.
		/// </summary>
		private ArrayList getSlices()
		{
			ArrayList slices = new ArrayList();
			foreach (ProcessingImageSource pmis in ImageSourcesCollection)
			{
				if (pmis.points != null)
				{
					slices.Add(new Slice(pmis));
				}
			}
			return slices;
		}
		struct Slice
		{
			public ProcessingImageSource source;
			public Slice(ProcessingImageSource source)
			{
				this.source = source;
			}
		}
		/// <summary>
		/// Builds the 3D model: every outline is resampled to the largest point count, X, Y and
		/// colour grids [point, slice] are smoothed, then the 2D spline is sampled and centred.
		/// mult scales all coordinates (10 for DXF export). Returns null when no slice has points;
		/// the array has one extra null slot after the last slice.
		/// </summary>
		private ArrayList[] getNormalizedModel(int mult)
		{
			ArrayList slices = getSlices();
			int count = slices.Count;
			if (count <= 0)
			{
				return null;
			}
			
			int numP = 0;
			
			// Width and height come from the first loaded source, whether or not it has an
			// outline.
			int w = ((ProcessingImageSource)ImageSourcesCollection[0]).Width;
			int h = ((ProcessingImageSource)ImageSourcesCollection[0]).Height;
			
			for (int i = 0; i < count; i++)
			{
				ArrayList points = ((Slice)slices[i]).source.points;
				if (points != null)
				{
					if (points.Count > numP)
					{
						numP = points.Count;
					}
				}
			}

			numP = (int)(numP * 1);
			
			int numP2 = numP;
			
			double[,] pdX = new double[numP, count];
			double[,] pdY = new double[numP, count];
			double[,] pdC = new double[numP, count];
			
			for (int i = 0; i < count; i++)
			{
				ProcessingImageSource source = ((Slice)slices[i]).source;
				ArrayList points = source.points;
				ArrayList _colors = source.getPointsColors();

				// Outlines shorter or longer than numP are resampled through the spline so that
				// all columns of the grids have the same length.
				if (points.Count != numP)
				{
					ArrayList colors = new ArrayList();
					ArrayList points2 = splineSmoothF(points, _colors, numP, colors);
					
					for (int j = 0; j < numP; ++j)
					{
						P3 t = (P3)points2[j];
						pdX[j, i] = t.x;
						pdY[j, i] = t.y;
						pdC[j, i] = (int)colors[j];
					}
				}
				else
				{
					for (int j = 0; j < numP; ++j)
					{
						Point t = (Point)points[j];
						pdX[j, i] = t.X;
						pdY[j, i] = t.Y;
						pdC[j, i] = (int)_colors[j];
					}
				}
			}
			
			// Smoothing across both axes evens out jitter along each outline and between
			// neighbouring slices.
			pdX = LowFS40D(pdX);
			pdY = LowFS40D(pdY);
			pdC = LowFS40D(pdC);

			int numImages=(int)(count*1); 
			ArrayList[] p = new ArrayList[numImages + 1];
			
			for (int j = 0; j < numImages; ++j)
			{				
				double v = (double)j / (double)numImages;
				p[j] = new ArrayList();
				for (int i = 0; i < numP2; ++i)
				{
					double u = (double)i / (double)numP2;
					// u runs along the outline and v across slices; x and z are scaled by the
					// picture size, and y rises by Step/100 per slice, all times mult.
					P3 pt = new P3((float)(2.0 * spline20(pdX, u, v) / w * mult), (float)(j * (float)VolumeSettings.Step / 1.0 / 100.0 * mult), (float)(2.0 * spline20(pdY, u, v) / h * mult));					
					// The byte cast wraps values outside 0..255 instead of clamping them.
					pt.color = (byte)pdC[i,j];
					
					p[j].Add(pt);
				}
			}
			
			// Centring puts the model's origin at the middle of all points, so views and DXF files
			// are placed around 0.
			P3 center = getCenter(p, numImages);
			
			for (int i = 0; i < numImages; i++)
			{
				for (int j = 0; j < p[i].Count; j++)
				{
					P3 p3 = (P3)p[i][j];
					p3.x -= center.x;
					p3.y -= center.y;
					p3.z -= center.z;
					p[i][j] = p3;
				}
			}
			
			return p;
		}
		
		/// <summary>
		/// Builds the model at scale 1 and docks its window into the document area; nothing happens
		/// when no slice has an outline.
		/// </summary>
		private void menuItem36_Click(object sender, System.EventArgs e)
		{
			ArrayList[] p = getNormalizedModel(1);
			if (null != p)
			{
				
				ShowModel sm = new ShowModel(p, null, null);
				models.Add(sm);
                dockManager.DockWindow(sm, DockStyle.Fill);
			}
		}
		
		/// <summary>
		/// Sums y * dx along the quadratic spline over N-1 steps, an integral form of the enclosed
		/// area; the result is signed by direction and the last step back to the start is not
		/// included.
		/// </summary>
		private double calculateS2(ArrayList points, int N)
		{
			int n = points.Count;
			int[] x, y;
			x = new int[n];
			y = new int[n];
			for (int i = 0; i < n; i++)
			{
				Point pt = (Point)points[i];
				x[i] = pt.X;
				y[i] = pt.Y;
			}
			
			double S2 = 0;

			double delta = 1.0 / N;
			for (int i = 0; i < N - 1; ++i)
			{
				double t = (double)i / (double)N;
				double v1 = spline20(x, t + delta) - spline20(x, t);
				double f = spline20(y, t);
				S2 += v1 * f;
			}

			return S2;
		}
		/// <summary>
		/// Shoelace area of the first N points as a closed polygon. Example: square (0,0), (10,0),
		/// (10,10), (0,10) sums to -200, halved gives -100, and Abs returns 100. N must not exceed
		/// the point count.
		/// </summary>
		private double calculateS3(ArrayList points, int N)
		{
			int n = points.Count;
			int[] x, y;
			x = new int[n];
			y = new int[n];
			for (int i = 0; i < n; i++)
			{
				Point pt = (Point)points[i];
				x[i] = pt.X;
				y[i] = pt.Y;
			}

			double S = 0;

			for (int i = 0; i < N; ++i)
			{
				double _x = x[i];
				double _y = y[i];
				double dx = x[(i + 1) % N] - x[i];
				double dy = y[(i + 1) % N] - y[i];
				S += _y * dx - _x * dy;
			}
			S /= 2;

			return Math.Abs(S);
		}

		/// <summary>
		/// Same area as above for the manual outline after smoothing, shown in the second status
		/// panel.
		/// </summary>
		private void menuItem37_Click(object sender, System.EventArgs e)
		{
			ArrayList p = splineSmooth(points, points.Count);
			double S = calculateS3(p, p.Count);
			areaLabel2.Text = "Selected area = " + S;			
		}

		private void menuItem38_Click(object sender, System.EventArgs e)
		{
		}

		private void imagePanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}
		
		// manual cycled selection
		private void OnManualSelection(int index, int x, int y)
		{
            // Freehand outline tool: each mouse move appends a point. The slice view and list
            // entry are refreshed at most every 50 ms, so long drags stay responsive; points added
            // between refreshes still go in.
            ProcessingImageSource pmis = (ProcessingImageSource)ImageSourcesCollection[index];
            if (pmis.points == null)
            {
                pmis.points = new ArrayList();
            }

            pmis.points.Add(new Point(x, y));
            if ((DateTime.Now - prevTime).TotalMilliseconds > 50)
            {
                prevTime = DateTime.Now;
                doc.imageCheckCollection.RefreshImageSource(index);
                replaceSlice(index, pmis.points);
                volumeSettings.SlicesList.SelectedIndex = index;
            }
		}
		
		/// <summary>
		/// Border tool: both mouse down and move append a point to the slice's border list, with
		/// the same 50 ms refresh throttle and shared prevTime.
		/// </summary>
		private void OnBorderDrawMouse(int index, int x, int y)
		{
			TimeSpan ts = DateTime.Now - prevTime;
			bool upd = false;
			if (ts.TotalMilliseconds > 50)
			{
				prevTime = DateTime.Now;
				upd = true;
			}
			int j = index;
			ProcessingImageSource pmis = (ProcessingImageSource)ImageSourcesCollection[j];
			
			if (pmis.border == null)
			{
				pmis.border = new ArrayList();
			}
			pmis.border.Add(new Point(x, y));
			if (upd)
			{
				doc.imageCheckCollection.RefreshImageSource(j);
			}
		}
		
		private void ToolsToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
		}
		
		/// <summary>
		/// Live callback from the window/center dialog; applies the new left, center and right
		/// values to every slice selected in the monitor grid.
		/// </summary>
		private void OnWindowCenterChanged(int left, int center, int right)
		{
			for (int i = 0; i < ImageSourcesCollection.Count; ++i)
			{
				if (monitor.processMonitorGrid.getSelected(i))
				{
					ProcessingImageSource pmis = (ProcessingImageSource)ImageSourcesCollection[i];
					pmis.left = left;
					pmis.center = center;
					pmis.right = right;
					
					doc.imageCheckCollection.RefreshImageSource(i);
				}
			}
		}
		
		private void statusBar1_PanelClick(object sender, System.Windows.Forms.StatusBarPanelClickEventArgs e)
		{
		
		}
		
		private void replaceSliceMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		private void removeSliceMenuItem_Click(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Records the folder listing and the chosen file's position in it, before Load_Click reads
		/// the chosen files.
		/// </summary>
		private void picOpen_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			files = Directory.GetFiles(Path.GetDirectoryName(picOpen.FileName));
			fileIndex = Array.IndexOf(files, picOpen.FileName);
		}
		
		private void ShowAboutDialog_Click(object sender, System.EventArgs e)
		{
			About f = new About();
			f.ShowDialog();
		}
		
		/// <summary>
		/// Keeps the picture panel just below the tool bar when the tool bar's height changes.
		/// </summary>
		private void ToolsToolBar_Resize(object sender, System.EventArgs e)
		{
			imagePanel.Top = ToolsToolBar.Height + 1;
		}
		
		
		/// <summary>
		/// Shows the colour negative of activeScan (255 minus each channel) without committing it.
		/// </summary>
		private void menuItem45_Click(object sender, System.EventArgs e)
		{
			Bitmap bm = new Bitmap(activeScan.Width,activeScan.Height); 
			for( int xx = 0; xx < myScan.Image.Width; xx++ ) 
			{ 
				for( int yy = 0; yy < myScan.Image.Height; yy++ ) 
				{ 
					Color c = activeScan.GetPixel(xx, yy);
                    bm.SetPixel(xx, yy, Color.FromArgb(255-c.R, 255-c.G, 255-c.B));
				} 
			} 
			myScan.Image=bm;			
		}
		
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{

		}
		
		private void toolBar1_ButtonClick_1(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{

		}
		
        private void Exit_Click(object sender, EventArgs e)
        {
            Close();
        }

		/// <summary>
		/// Freehand outline: only mouse moves are handled, and setToolHandler must be called again
		/// for the viewer to pick up the changed delegates.
		/// </summary>
		private void ManualSelectTool_Click(object sender, EventArgs e)
		{
			CurrentToolHandler.OnMouseDown = null;
			CurrentToolHandler.OnMouseMove = new MousePosition(OnManualSelection);
            doc.imageCheckCollection.setToolHandler(CurrentToolHandler);
		}
		
		/// <summary>
		/// Auto-select reacts to mouse down only; the dialog it opens handles the rest.
		/// </summary>
		private void AutoSelectTool_Click(object sender, EventArgs e)
		{
			CurrentToolHandler.OnMouseDown = new MousePosition(OnAutoSegmentMouseDown);
			CurrentToolHandler.OnMouseMove = null;
            doc.imageCheckCollection.setToolHandler(CurrentToolHandler);
		}
		
		/// <summary>
		/// The same handler on down and move, so a border starts at the click point and follows the
		/// drag.
		/// </summary>
		private void BorderTool_Click(object sender, EventArgs e)
		{
			CurrentToolHandler.OnMouseDown = new MousePosition(OnBorderDrawMouse);
			CurrentToolHandler.OnMouseMove = new MousePosition(OnBorderDrawMouse);
			
            doc.imageCheckCollection.setToolHandler(CurrentToolHandler);
		}
		
		/// <summary>
		/// Opens the dialog modally; while it is open, changes apply through OnWindowCenterChanged.
		/// Cancelling only repaints the selected slices, and afterwards the viewer is set back to
		/// pointer mode.
		/// </summary>
		private void WindowCenterTool_Click(object sender, EventArgs e)
		{
			WindowCenterSettings dlg = new WindowCenterSettings();
			dlg.OnWindowCenterChanged+=new WindowCenterChanged(OnWindowCenterChanged);			
			DialogResult result = dlg.ShowDialog();
			
			if (result != DialogResult.OK)
			{
				for (int i = 0; i < ImageSourcesCollection.Count; ++i)
				{
					if (monitor.processMonitorGrid.getSelected(i))
					{
						doc.imageCheckCollection.RefreshImageSource(i);
					}
				}
			}
			
			CurrentToolHandler.OnMouseDown = null;
			CurrentToolHandler.OnMouseMove = null;
            doc.imageCheckCollection.setToolHandler(CurrentToolHandler);
		}

        /// <summary>
        /// CheckOnClick has already flipped Checked by the time Click runs, so Checked is the new
        /// state: re-dock when it is set, otherwise hide the pane.
        /// </summary>
        private void imageProcessingMonitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (imageProcessingMonitorToolStripMenuItem.Checked)
            {
                dockManager.DockWindow(monitor, DockStyle.Right);
            }
            else
            {
                monitor.HideOnClose = true;
                monitor.Close();
            }
        }

        private void volumeEvaluationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (volumeEvaluationToolStripMenuItem.Checked)
            {
                dockManager.DockWindow(volumeSettings, DockStyle.Right);
            }
            else
            {
                volumeSettings.HideOnClose = true;
                volumeSettings.Close();
            }
        }

        /// <summary>
        /// Applies the viewer's grid size from the two boxes. A parse failure writes back what was
        /// read: columns "4" with rows "x" gives 4 x 2, and both bad gives the defaults 3 x 2.
        /// </summary>
        private void ColumnsTextBox_Leave(object sender, EventArgs e)
        {
            int width = 3;
            int height = 2;
            try
            {
                width = int.Parse(ColumnsTextBox.Text);
                height = int.Parse(RowsTextBox.Text);
            }
            catch 
            {
                ColumnsTextBox.Text = width.ToString();
                RowsTextBox.Text = height.ToString();
            }

            doc.imageCheckCollection.DisplayWindowSize = new Size(width, height);
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            ColumnsTextBox_Leave(sender, e);

        }

        private void RowsTextBox_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Select all, invert and clear all walk every image in the viewer and set its selection
        /// flag.
        /// </summary>
        private void SelectionSelectAllMenuItem_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < doc.imageCheckCollection.Count; i++)
            {
                doc.imageCheckCollection.setSelected(i, true);
            }
        }

        private void SelectionInvertMenuItem_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < doc.imageCheckCollection.Count; i++)
            {
                doc.imageCheckCollection.setSelected(i, !doc.imageCheckCollection.getSelected(i));
            }
        }

        private void SelectionClearMenuItem_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < doc.imageCheckCollection.Count; i++)
            {
                doc.imageCheckCollection.setSelected(i, false);
            }
        }

        /// <summary>
        /// Clears the sources and both slice lists, then rebuilds the viewer and monitor from the
        /// empty collection so all stay aligned.
        /// </summary>
        private void ImagesCloseAllMenuItem_Click(object sender, EventArgs e)
        {
            ImageSourcesCollection.Clear();
            volumeSettings.SlicesList.Items.Clear() ;
            volumeSettings.sliceAreaInfo.Clear();
            doc.imageCheckCollection.setToolHandler(CurrentToolHandler);
            doc.imageCheckCollection.InitImageSources(ImageSourcesCollection);
            monitor.processMonitorGrid.Count = ImageSourcesCollection.Count;
        }

        /// <summary>
        /// j is the index in the shrinking collection: removing an item shifts the next one into j,
        /// so j only advances past kept items. Example: selections F, T, T, F remove source 1 twice
        /// and keep the first and last.
        /// </summary>
        private void ImagesCloseSelectedMenuItem_Click(object sender, EventArgs e)
        {
            int j = 0;
            for (int i = 0, count = doc.imageCheckCollection.Count; i < count; i++)
            {
                if (doc.imageCheckCollection.getSelected(i))
                {
                    ImageSourcesCollection.RemoveAt(j);
                    removeSlice(j);
                }
                else
                {
                    j++;
                }
            }
            doc.imageCheckCollection.setToolHandler(CurrentToolHandler);
            doc.imageCheckCollection.InitImageSources(ImageSourcesCollection);
            monitor.processMonitorGrid.Count = ImageSourcesCollection.Count;
        }

        private void ToolsToolBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolSelectStatusChange(e.ClickedItem, null);
        }

        /// <summary>
        /// Moves the check mark to the tool whose Tag holds its position. The tool bar and the
        /// Tools menu must list the same tools in the same order, and every tool bar item must be a
        /// button.
        /// </summary>
        private void ToolSelectStatusChange(object sender, EventArgs e)
        {
            ToolStripItem mi = (ToolStripItem)sender;
            int selected = int.Parse((string)mi.Tag);

            for (int i = 0; i < this.ToolsToolBar.Items.Count; ++i)
            {
                ((ToolStripButton)this.ToolsToolBar.Items[i]).Checked = false;
                ((ToolStripMenuItem)toolsToolStripMenuItem.DropDownItems[i]).Checked = false;
            }

            ((ToolStripButton)this.ToolsToolBar.Items[selected]).Checked = true;
            ((ToolStripMenuItem)toolsToolStripMenuItem.DropDownItems[selected]).Checked = true;
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// Shows the About dialog on the first run only, marked by creating an empty file in the
        /// program folder. Any error, such as a folder without write access, is ignored and the
        /// dialog may appear again next time.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            try
            {
                if (firstTimeShown)
                {
                    string path = Application.StartupPath + "\\" + "firstTime.done";
                    if (File.Exists(path) == false)
                    {
                        ShowAboutDialog_Click(null, null);
                        firstTimeShown = false;
                        File.Create(path).Close();
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Compares a version number read from a web address with this build's. Any network, parse
        /// or launch failure ends in the generic failure message.
        /// </summary>
        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                System.Text.StringBuilder sb ;

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://vendor.example/apps/aidscans.php");
                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                int bytesLength = (int)res.ContentLength;
                Stream receivestream = res.GetResponseStream();
                // The read buffer is 4 bytes, or up to 12 when the reported length is larger; a
                // missing length of -1 keeps 4, and the loop reads until the stream ends either
                // way.
                int N = 4;
                if (bytesLength > N)
                {
                    N = bytesLength > 12 ? 12 : bytesLength;
                }
                byte[] strBytes = new byte[N];
                sb = new StringBuilder(N);

                int thisVersion = int.Parse(Application.ProductVersion.Replace(".","") + "00");
                while ((bytesLength = receivestream.Read(strBytes, 0, strBytes.Length)) != 0)
                {
                    sb.Append(Encoding.ASCII.GetString(strBytes, 0, bytesLength));
                }
                res.Close();

                int webVersion = int.Parse(sb.ToString());

                if (webVersion > thisVersion)
                {
                    if (MessageBox.Show("Updates are available. Do you want to download them now?", "Check for updates", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        // Starting a process with a web address lets the shell open it in the
                        // default browser.
                        Process pr = new Process();
                        pr.StartInfo.FileName = "http://vendor.example/tumor_volume_estimation.php";
                        pr.Start();
                    }
                }
                else 
                {
                    MessageBox.Show("You have most recent version of the application", "Check for updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch
            {
                MessageBox.Show("This check attempt has failed.");
            }
        }

        /// <summary>
        /// Opens the user guide web page in the default browser.
        /// </summary>
        private void toolStripTextBox1_Click(object sender, EventArgs e)
        {
            Process pr = new Process();
            pr.StartInfo.FileName = "http://vendor.example/tumor_volume_estimation.php";
            pr.Start();

        }

        /// <summary>
        /// Filter 1 writes the binary model that load filter 1 reads back; filter 2 writes a DXF
        /// mesh of the model built at scale 10.
        /// </summary>
        private void saveAs3DToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (picSave.ShowDialog() == DialogResult.OK)
            {
                if (picSave.FilterIndex == 1)
                {
                    Stream strm = null;
                    try
                    {
                        IFormatter formatter = new BinaryFormatter() ;
                        strm = new FileStream(picSave.FileName, FileMode.Create, FileAccess.Write, FileShare.None);
                        // The source list is written before the headers, the order the loader
                        // expects.
                        formatter.Serialize(strm, ImageSourcesCollection);
                        formatter.Serialize(strm, Headers);
                        strm.Close();
                    }
                    catch (System.Exception ee)
                    {
                        if (strm != null)
                        {
                            strm.Close();
                        }
                        MessageBox.Show("Error occured: " + ee.Message);
                    }
                }
                else
                {
                    ArrayList[] pnt = getNormalizedModel(10);
                    if (pnt != null)
                    {
                        saveDXF(picSave.FileName, pnt);
                    }
                }
            }
        }

		/// <summary>
		/// Writes the model as triangles joining each pair of consecutive slices. The current
		/// culture is swapped for the invariant one so numbers use '.' as the decimal point, and
		/// the finally restores it even if writing fails.
		/// </summary>
		private void saveDXF(string fileName, ArrayList[] points)
		{
			DXFFile dxf = new DXFFile();
			int j = 0;
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				dxf.initialize(fileName);
                // The loop stops at the first null slot; getNormalizedModel leaves one after the
                // last slice.
                for (int i = 0; i < points.Length - 1; ++i)
                {
                    int k = i + 1;
                    if (null == points[k])
                    {
                        break;
                    }
                    ++j;
                    int countP1 = points[i].Count;
                    int countP2 = 0;

                    for (int l = 0; l < countP1; ++l)
                    {
                        // countP2 becomes l each step, so l2 is l+1 wrapped; each strip is two
                        // triangles, (i[l], k[l+1], k[l]) and (i[l+1], k[l+1], i[l]). Slice k is
                        // indexed modulo slice i's count, so it needs at least as many points.
                        int l1 = (l + 1) % countP1;
                        int l2 = (countP2 + 1) % countP1;
                        dxf.save3DFace((P3)points[i][l], (P3)points[k][l2], (P3)points[k][countP2]);
                        dxf.save3DFace((P3)points[i][l1], (P3)points[k][l2], (P3)points[i][l]);
                        countP2 = l2;
                    }
                }
				dxf.finalize();
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
		}
		
		/// <summary>
		/// Opens a model window with no slice data.
		/// </summary>
		private void showTaoToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowModel sm = new ShowModel(null, null, null);
			sm.Show();
		}

		/// <summary>
		/// Opens the release notes web page in the default browser.
		/// </summary>
		private void toolStripMenuItem9_Click(object sender, EventArgs e)
		{
			Process pr = new Process();
			pr.StartInfo.FileName = "http://vendor.example/aidscans_news.php";
			pr.Start();			

		}

        private void dockManager_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Opens the support and feedback web page in the default browser.
        /// </summary>
        private void toolStripMenuItem10_Click(object sender, EventArgs e)
        {
            Process pr = new Process();
            pr.StartInfo.FileName = "http://vendor.example/en/contacts.html";
            pr.Start();
        }

        private void showHeadersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dockManager.DockWindow(headersForm, DockStyle.Fill);
        }

        /// <summary>
        /// Closes every open model window before the main form goes, then forgets them.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			foreach (ShowModel m in models)
			{
				m.Close();
			}
			models.Clear();
		}
		
		/// <summary>
		/// Ruler tool: a click adds a horizontal 50-pixel line segment starting at the clicked
		/// point to the slice's controls. The tool then switches back to pointer, both in the
		/// handler and in the check marks, so each click adds one ruler.
		/// </summary>
		private void OnPutLine(int index, int x, int y)
		{
			int j = index;
			ProcessingImageSource pmis = (ProcessingImageSource)ImageSourcesCollection[j];

			if (pmis.controls == null)
			{
				pmis.controls = new ArrayList();
			}
			
			LineSegment ls = new LineSegment(x, y, x+50, y);
			pmis.controls.Add(ls);
			
			doc.imageCheckCollection.RefreshImageSource(j);

            PointerTool_Click(null, null);
            ToolSelectStatusChange(PointerTool, null);

		}
		
		private void PutLineTool_Click(object sender, EventArgs e)
		{
			CurrentToolHandler.OnMouseDown = new MousePosition(OnPutLine);
			CurrentToolHandler.OnMouseMove = null;
			doc.imageCheckCollection.setToolHandler(CurrentToolHandler);
		}
		
		/// <summary>
		/// Runs every 2 seconds and removes at most one model window whose closed flag is set.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			foreach(ShowModel m in models)
			{
				if (m.closed)
				{
					m.Close();
					models.Remove(m);
					// Removing from the list while enumerating it would make the next step of the
					// foreach throw, so the loop stops after one removal.
					break;
				}
			}
		}

        /// <summary>
        /// Opens the question page in the default browser.
        /// </summary>
        private void toolStripMenuItem11_Click(object sender, EventArgs e)
        {
            Process pr = new Process();
            pr.StartInfo.FileName = "https://www.facebook.com/pages/ExampleVendor/100000000000000";
            pr.Start();
        }

        /// <summary>
        /// Pointer mode: both delegates are cleared, so mouse events in the viewer change no slice
        /// data.
        /// </summary>
        private void PointerTool_Click(object sender, EventArgs e)
        {
            CurrentToolHandler.OnMouseDown = null;
            CurrentToolHandler.OnMouseMove = null;
            doc.imageCheckCollection.setToolHandler(CurrentToolHandler);
        }

        /// <summary>
        /// Charts each slice's area, scaled by VolumeSettings.Area, next to its point count, or
        /// reports that there is nothing to show. Either way the tool drops back to pointer.
        /// </summary>
        private void SliceAreasInfoTool_Click(object sender, EventArgs e)
        {
            if (volumeSettings.sliceAreaInfo.Count == 0)
            {
                MessageBox.Show("Select some slices to view this");
            }
            else
            {
                ChartForm cf = new ChartForm();
                ArrayList lst = new ArrayList();
                ArrayList lst2 = new ArrayList();
                for (int i=0;i<volumeSettings.sliceAreaInfo.Count;++i)
                {
                    SliceAreaInfo sai = (SliceAreaInfo)volumeSettings.sliceAreaInfo[i];
                    lst.Add(sai.area * VolumeSettings.Area);
                    lst2.Add(sai.pointCount );
                }
                cf.addSeries(lst, "Slice Area (mm²)");
                cf.addSeries(lst2, "Slice Points (count)");
                dockManager.DockWindow(cf, DockStyle.Fill);
            }
            PointerTool_Click(null, null);
            ToolSelectStatusChange(PointerTool, null);
        }

        /// <summary>
        /// Same guard as the chart tool, then builds and docks the 3D model; the tool drops back to
        /// pointer afterwards.
        /// </summary>
        private void ShowModelBtn_Click(object sender, EventArgs e)
        {
            if (volumeSettings.sliceAreaInfo.Count == 0)
            {
                MessageBox.Show("Select some slices to view this");
            }
            else
            {
                menuItem36_Click(null, null);
            }
            PointerTool_Click(null, null);
            ToolSelectStatusChange(PointerTool, null);
        }

		/// <summary>
		/// lets a model file bring back only what Save writes in it: lists, slices, their points and rulers, headers
		/// </summary>
		private class ModelBinder : SerializationBinder
		{
			/// <summary>
			/// Resolves the name through Type.GetType with its assembly. A name that does not
			/// resolve yields null, which fails every check and so is rejected as well.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type != typeof(ArrayList) && type != typeof(Point) && type != typeof(HeaderElement) && type != typeof(LineSegment)
					&& !typeof(ProcessingImageSource).IsAssignableFrom(type))
				{
					throw new SerializationException(typeName + " is not a part of a model.");
				}
				return type;
			}
		}
		
		/// <summary>
		/// Minimal text DXF writer. initialize must come first to open the file and start the
		/// ENTITIES section, save3DFace then writes faces, and finalize closes the section and the
		/// file.
		/// </summary>
		private class DXFFile
		{
			
			public DXFFile()
			{
			}
			
			/// <summary>
			/// Stays null until initialize; the two public writers return quietly while it is null.
			/// </summary>
			private StreamWriter file = null;
			public void initialize(string path)
			{
				
				file = File.CreateText(path);

				string[] array =
				{
					"0",
					"SECTION",
					"2",
					"ENTITIES"
				};
				save(array);
			}
			private void save(string[] lines)
			{
				for (int i = 0; i < lines.Length; ++i)
				{
					file.WriteLine(lines[i]);
				}
			}
			/// <summary>
			/// Writes one 3DFACE on layer "0". Group codes 10/20/30 to 13/23/33 are the four
			/// corners, and the fourth repeats the third, so the face is a triangle.
			/// </summary>
			public void save3DFace(P3 v1, P3 v2, P3 v3)
			{
				if (file == null)
				{
					return;
				}
				
				string[] lines =
				{
					"0",
					"3DFACE",
					"8",
					"0",
					"10",
					v1.x.ToString(),
					"20",
					v1.y.ToString(),
					"30",
					v1.z.ToString(),
					
					"11",
					v2.x.ToString(),
					"21",
					v2.y.ToString(),
					"31",
					v2.z.ToString(),

					"12",
					v3.x.ToString(),
					"22",
					v3.y.ToString(),
					"32",
					v3.z.ToString(),
					
					"13",
					v3.x.ToString(),
					"23",
					v3.y.ToString(),
					"33",
					v3.z.ToString()
				};

				save(lines);
			}
			
			/// <summary>
			/// ENDSEC closes the ENTITIES section and EOF ends the file; the writer is closed only
			/// here.
			/// </summary>
			public void finalize()
			{
				if (file == null)
				{
					return;
				}
				string[] lines =
				{
					"0",
					"ENDSEC",
					"0",
					"EOF"
				};
				
				save(lines);
				file.Close();
			}
		}
    }
}
