/*
 * Wraps a TatukGIS viewer window in a user control and lays a transparent SmartIconsContainer over
 * it, so icon and perimeter events come from the overlay rather than the map. Commands arrive from
 * the main window: assigning MainForm subscribes a fixed set of handlers, and Dispose unsubscribes
 * the same set. Notifications go back to the host through the public events. A group of boolean
 * _GISMode fields holds the current modes, and the DrawLine and Measure setters share one pair of
 * line endpoints. The constructor builds the helper objects and the child controls, and Map_Load
 * then registers the custom cursors with the viewer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AxTatukGIS_DK;
using TatukGIS_DK;
using BrameRo.Classes;
using BrameRo.Net;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Controls
{
    public partial class Map : UserControl
    {
        /// <summary>
        /// Owns the timers. Dispose releases it before the event handlers are removed.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The hosted ActiveX map. InitializeComponent wires its paint, mouse, key, zoom and extent
        /// events to handlers in this control, and GISEngine hands the same instance to callers.
        /// </summary>
        private AxXGIS_ViewerWnd GIS;
        /// <summary>
        /// Sits in front of GIS and fills the control. Its icon click and hover, perimeter delete
        /// and settings, and drag events are handled here.
        /// </summary>
        private SmartIconsContainer transparentControl1;
        /// <summary>
        /// Created inside components, so disposing components in Dispose also disposes this timer.
        /// Its Tick runs timerAnimCapture_Tick.
        /// </summary>
        private System.Windows.Forms.Timer timerAnimCapture;
        /// <summary>
        /// No Interval is set in InitializeComponent, so it keeps the Windows Forms default of 100
        /// ms unless other code changes it.
        /// </summary>
        private System.Windows.Forms.Timer timerCoordinates;
        private SaveFileDialog saveFileDialog1;

        private string _filePath;
        private Main _mainForm;
        private LayerList _layers;
        /// <summary>
        /// Public and created in the constructor. Dispose detaches UpdateComplete and ReportStatus
        /// from it and then sets it to null.
        /// </summary>
        public DownloadManager DLM;
        private string _mapTitle;
        private bool _mouseLb;
        private bool _mouseRb;
        private bool _dragging;
        private bool _zooming;
        /// <summary>
        /// Built in the constructor before InitializeComponent, so it already exists by the time
        /// any viewer handler can run.
        /// </summary>
        public XGIS_Utils GisUtils;
        private XGIS_Topology GisTopo;
        /// <summary>
        /// Starts as an empty list in the constructor.
        /// </summary>
        private List<string> _downloadingResources;
        private bool _viewMove;
        /// <summary>
        /// Only GISModeAddPoint, GISModeEraser, GISModeDrawLine and GISModeMeasure have properties.
        /// The other mode flags here can be changed only from inside this class.
        /// </summary>
        private bool _GISModeAddMarker;
        private bool _GISModeAddPosition;
        private bool _GISModeForecast;
        private bool _GISModeAlertPerimeter;
        private bool _GISModeMeasure;
        private bool _GISModeDrawLine;
        private bool _GISModeAddPoint;
        private bool _GISModeEraser;
        private bool _perimeterSettingsOption;
        private string _animCaptureFile;
        private XGIS_ViewerMode _prevMode;
        private int mouseX;
        private int mouseY;
        private XPoint _perimeterPos;
        private int _perimeterRadius;
        private bool startIconAnimator;
        private IXGIS_Shape shpHome;
        private bool _createHomePerimeterForFirstRun;
        /// <summary>
        /// These two points are the only line state that GISModeDrawLine and GISModeMeasure share.
        /// Either setter puts both points back to (0,0).
        /// </summary>
        private System.Drawing.Point _lineStart;
        private System.Drawing.Point _lineEnd;
        private double _measureDistance;
        private string _gisPropertiesLoaded;
        private bool _locked;
        private int _lastSelectedDrawingShapeUid;
        private IXGIS_Shape shpGPS;
        private bool _drawRangeRings;
        private SmartIcon _selectedPath;

        /// <summary>
        /// Visible extents kept for back and next navigation. The array starts with room for one
        /// entry.
        /// </summary>
        private XGIS_Extent[] _viewHistory = new XGIS_Extent[1];
        /// <summary>
        /// -1 means no extent has been stored yet.
        /// </summary>
        private int _viewHistoryIndex = -1;
        private int _viewHistoryMax = 30;
        /// <summary>
        /// Holds a new point object from construction onward, so reading it is never a null access,
        /// even before a centre has been set.
        /// </summary>
        private XPoint _rangeCenterPoint = new XPointClass();

        /// <summary>
        /// Returns the handle of the window that currently has the user's input.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Raise-sites should follow the MapTitle setter, which checks an event for null before
        /// raising it, because raising a field-like event with no subscribers throws.
        /// </summary>
        public event ToolBarEventHandler MapViewChanged;
        public event LayerConversionHandler LayerConverted;
        public event ProjectEventHandler ProjectOpened;
        public event LayerEventHandler LayerStateChanged;
        public event LayerEventHandler LayerDeleted;
        public event ProjectEventHandler RefreshLayers;
        public event PositionEventHandler HomePositionSet;
        public event MarkerEventHandler MarkerAdded;
        public event GISPointEventHandler DisplayCoordinates;
        public event doubleEventHandler ZoomLevelChanged;
        public event LayerDefinitionEventHandler LayerAddedToMap;
        public event EventHandler HomePositionUpdated;
        public event EventHandler MarkerUpdated;
        public event StringEventHandler MapTitleChanged;
        public event GISEventHandler GisModeChanged;
        public event StringEventHandler ActivateLayer;
        public event EmptyEventHandler MapDragging;
        public event EmptyEventHandler PerimetersChanged;
        public event StringEventHandler LayerAlreadyExists;

        /// <summary>
        /// Stores the flag and nothing else. Any effect of locking depends on code that reads
        /// Locked or _locked.
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        /// <summary>
        /// Unlike GISModeDrawLine and GISModeMeasure, this setter leaves the line endpoints
        /// untouched.
        /// </summary>
        public bool GISModeAddPoint
        {
            get { return _GISModeAddPoint; }
            set { _GISModeAddPoint = value; }
        }

        public bool GISModeEraser
        {
            get { return _GISModeEraser; }
            set { _GISModeEraser = value; }
        }

        /// <summary>
        /// Any assignment, on or off, clears both line endpoints to (0,0). This field and
        /// GISModeMeasure share _lineStart and _lineEnd, so switching modes never continues a line
        /// from the other mode.
        /// </summary>
        public bool GISModeDrawLine
        {
            get { return _GISModeDrawLine; }
            set
            {
                // The mode flag is written before the points are cleared. Both writes happen on
                // every assignment, even when the value does not change.
                _GISModeDrawLine = value;
                _lineStart.X = 0;
                _lineStart.Y = 0;
                _lineEnd.X = 0;
                _lineEnd.Y = 0;
            }
        }

        /// <summary>
        /// The same endpoint reset as GISModeDrawLine, since measuring reuses those two points.
        /// </summary>
        public bool GISModeMeasure
        {
            get { return _GISModeMeasure; }
            set
            {
                _GISModeMeasure = value;
                _lineStart.X = 0;
                _lineStart.Y = 0;
                _lineEnd.X = 0;
                _lineEnd.Y = 0;
            }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        /// <summary>
        /// Subscribes this map to the main window's events, so the value must not be null. Each
        /// assignment adds another set of handlers, and Dispose removes one per handler from the
        /// form held at that time. Keep this list and the one in Dispose in step.
        /// </summary>
        public Main MainForm
        {
            get { return _mainForm; }
            set
            {
                // The field is assigned before any += runs, so each subscription below goes to the
                // new form. A null value throws at the first subscription.
                _mainForm = value;
                _mainForm.MapViewLast += new EmptyEventHandler(_mainForm_MapViewLast);
                _mainForm.MapViewNext += new EmptyEventHandler(_mainForm_MapViewNext);
                _mainForm.ChatEvent += new ChatEventHandler(_mainForm_ChatEvent);
                _mainForm.MoveToExtent += new EventHandler(_mainForm_MoveExtent);
                _mainForm.CenterOnUser += new StringEventHandler(_mainForm_CenterOnUser);
                _mainForm.MoveToPosition += new PositionEventHandler(_mainForm_MoveToPosition);
                _mainForm.HomePositionChanged += new PositionEventHandler(_mainForm_HomePositionChanged);
                _mainForm.SetHomeMode += new EmptyEventHandler(_mainForm_AddPositionMode);
                _mainForm.AddMarkerMode += new EmptyEventHandler(_mainForm_AddMarkerMode);
                _mainForm.ForecastMode += new EmptyEventHandler(_mainForm_ForecastMode);
                _mainForm.AlertPerimeterMode += new EmptyEventHandler(_mainForm_AlertPerimeterMode);
                _mainForm.GPSPositionChanged += new PositionEventHandler(_mainForm_GPSPositionChanged);
                _mainForm.AnimationTimerChanged += new intEventHandler(_mainForm_AnimationTimerChanged);
                _mainForm.AnimationReset += new EmptyEventHandler(_mainForm_AnimationReset);
                _mainForm.MarkerPositionAdded += new MarkerEventHandler(_mainForm_MarkerPositionAdded);
                _mainForm.RefreshMap += new EmptyEventHandler(_mainForm_RefreshMap);
                _mainForm.RemoveTeamLayers += new EmptyEventHandler(_mainForm_RemoveTeamLayers);
                _mainForm.MeasureMode += new EmptyEventHandler(_mainForm_MeasureMode);
                _mainForm.AddPointMode += new EmptyEventHandler(_mainForm_AddPointMode);
                _mainForm.DrawLineMode += new EmptyEventHandler(_mainForm_DrawLineMode);
                _mainForm.ClearDrawings += new EmptyEventHandler(_mainForm_ClearDrawings);
                // This one entry is routed to a Layers_ handler rather than a _mainForm_ one. Its
                // removal in Dispose has to name that same method.
                _mainForm.ExportLayer += new LayerEventHandler(Layers_ExportLayer);
                _mainForm.AddPointByCoordinate += new GISPointEventHandler(_mainForm_AddPointByCoordinate);
                _mainForm.AddPerimeterByCoordinate += new GISPointEventHandler(_mainForm_AddPerimeterByCoordinate);
                _mainForm.EraseDrawingMode += new EmptyEventHandler(_mainForm_EraseDrawingMode);
            }
        }

        public string AnimationCaptureFile
        {
            // The constructor sets this to "", so it reads as empty, not null, until a caller
            // assigns it.
            get { return _animCaptureFile; }
            set { _animCaptureFile = value; }
        }

        /// <summary>
        /// MapTitleChanged is raised on every assignment, even when the title is unchanged. With no
        /// subscribers, only the field changes.
        /// </summary>
        public string MapTitle
        {
            get { return _mapTitle; }
            set
            {
                // The field is written before the event is raised, so a handler that reads
                // MapTitle sees the new title.
                _mapTitle = value;
                if (MapTitleChanged != null)
                {
                    MapTitleChanged(_mapTitle);
                }
            }
        }

        /// <summary>
        /// Exposes the ActiveX viewer itself, so callers can change its state directly rather than
        /// through this control.
        /// </summary>
        public AxXGIS_ViewerWnd GISEngine
        {
            get { return GIS; }
        }

        public LayerList Layers
        {
            // Read-only. Callers can change the list's contents but cannot replace the list
            // itself.
            get { return _layers; }
        }

        /// <summary>
        /// True only while a zoom started in this control is in progress.
        /// </summary>
        public bool IsZooming
        {
            get { return _zooming; }
        }

        public bool IsDragging
        {
            get { return _dragging; }
        }

        public Map()
        {
            // The download manager, utilities and topology objects are created before
            // InitializeComponent. They are therefore in place before the viewer and overlay
            // handlers are attached.
            DLM = new DownloadManager();
            GisUtils = new XGIS_UtilsClass();
            GisTopo = new XGIS_TopologyClass();
            // Creates GIS, the timers, the overlay and the save dialog, and attaches all their
            // handlers. Map_Load runs later, when the control's Load event fires.
            InitializeComponent();
            // Created only after the child controls exist. A handler that ran during
            // InitializeComponent would find this list still null.
            _downloadingResources = new List<string>();
            _animCaptureFile = "";
        }

        /// <summary>
        /// Disposing components also disposes both timers, which were created with that container.
        /// The handlers on the main form and the download manager are then removed so their events
        /// no longer reach this control. DLM is null afterwards, so anything running later must
        /// check it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is null only if the constructor failed before InitializeComponent created
            // it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Child controls, GIS among them, are disposed here. That happens before the main-form
            // and download-manager handlers are removed below.
            base.Dispose(disposing);

            if (_mainForm != null)
            {
                // Removing with a new delegate works because delegates are equal when they share
                // target and method. Each -= removes one matching subscription. For example, if
                // MainForm was assigned the same form twice, two copies were added and one is left
                // after this runs.
                _mainForm.MapViewLast -= new EmptyEventHandler(_mainForm_MapViewLast);
                _mainForm.MapViewNext -= new EmptyEventHandler(_mainForm_MapViewNext);
                _mainForm.ChatEvent -= new ChatEventHandler(_mainForm_ChatEvent);
                _mainForm.MoveToExtent -= new EventHandler(_mainForm_MoveExtent);
                _mainForm.CenterOnUser -= new StringEventHandler(_mainForm_CenterOnUser);
                _mainForm.MoveToPosition -= new PositionEventHandler(_mainForm_MoveToPosition);
                _mainForm.HomePositionChanged -= new PositionEventHandler(_mainForm_HomePositionChanged);
                _mainForm.SetHomeMode -= new EmptyEventHandler(_mainForm_AddPositionMode);
                _mainForm.AddMarkerMode -= new EmptyEventHandler(_mainForm_AddMarkerMode);
                _mainForm.ForecastMode -= new EmptyEventHandler(_mainForm_ForecastMode);
                _mainForm.AlertPerimeterMode -= new EmptyEventHandler(_mainForm_AlertPerimeterMode);
                _mainForm.GPSPositionChanged -= new PositionEventHandler(_mainForm_GPSPositionChanged);
                _mainForm.AnimationTimerChanged -= new intEventHandler(_mainForm_AnimationTimerChanged);
                _mainForm.AnimationReset -= new EmptyEventHandler(_mainForm_AnimationReset);
                _mainForm.MarkerPositionAdded -= new MarkerEventHandler(_mainForm_MarkerPositionAdded);
                _mainForm.RefreshMap -= new EmptyEventHandler(_mainForm_RefreshMap);
                _mainForm.RemoveTeamLayers -= new EmptyEventHandler(_mainForm_RemoveTeamLayers);
                _mainForm.MeasureMode -= new EmptyEventHandler(_mainForm_MeasureMode);
                _mainForm.AddPointMode -= new EmptyEventHandler(_mainForm_AddPointMode);
                _mainForm.DrawLineMode -= new EmptyEventHandler(_mainForm_DrawLineMode);
                _mainForm.ClearDrawings -= new EmptyEventHandler(_mainForm_ClearDrawings);
                _mainForm.ExportLayer -= new LayerEventHandler(Layers_ExportLayer);
                _mainForm.AddPointByCoordinate -= new GISPointEventHandler(_mainForm_AddPointByCoordinate);
                _mainForm.AddPerimeterByCoordinate -= new GISPointEventHandler(_mainForm_AddPerimeterByCoordinate);
                _mainForm.EraseDrawingMode -= new EmptyEventHandler(_mainForm_EraseDrawingMode);
            }

            // DLM is set to null at the end of this block, so a second Dispose call skips it.
            if (DLM != null)
            {
                DLM.UpdateComplete -= new DownloadManager.ResourceEventHandler(DLM_UpdateComplete);
                DLM.ReportStatus -= new DownloadManager.ReportStatusHandler(DLM_ReportStatus);
                // From here on, DLM is null to any code that still holds this control.
                DLM = null;
            }
        }

        /// <summary>
        /// transparentControl1 is added before GIS, so it is in front of the viewer. Both fill the
        /// control, so the icon overlay covers the whole map. timerAnimCapture ticks every 300000
        /// ms, which is 5 minutes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Map));
            GIS = new AxXGIS_ViewerWnd();
            timerAnimCapture = new System.Windows.Forms.Timer(components);
            timerCoordinates = new System.Windows.Forms.Timer(components);
            transparentControl1 = new SmartIconsContainer();
            saveFileDialog1 = new SaveFileDialog();
            ((ISupportInitialize)GIS).BeginInit();
            SuspendLayout();
            // 
            // GIS
            // 
            GIS.AllowDrop = true;
            GIS.Dock = DockStyle.Fill;
            GIS.Location = new System.Drawing.Point(0, 0);
            GIS.Margin = new Padding(4);
            GIS.Name = "GIS";
            GIS.OcxState = (AxHost.State)resources.GetObject("GIS.OcxState");
            GIS.Size = new Size(575, 466);
            GIS.TabIndex = 0;
            GIS.PreviewKeyDown += new PreviewKeyDownEventHandler(GIS_PreviewKeyDown);
            GIS.OnDblClick += new IXGIS_ViewerWndEvents_OnDblClickEventHandler(GIS_OnDblClick);
            GIS.OnMouseUp += new IXGIS_ViewerWndEvents_OnMouseUpEventHandler(GIS_OnMouseUp);
            GIS.OnZoomChange += new IXGIS_ViewerWndEvents_OnZoomChangeEventHandler(GIS_OnZoomChange);
            GIS.OnMouseWheel += new IXGIS_ViewerWndEvents_OnMouseWheelEventHandler(GIS_OnMouseWheel);
            GIS.OnKeyDown += new IXGIS_ViewerWndEvents_OnKeyDownEventHandler(GIS_OnKeyDown);
            GIS.OnMouseDown += new IXGIS_ViewerWndEvents_OnMouseDownEventHandler(GIS_OnMouseDown);
            GIS.OnAfterPaint += new IXGIS_ViewerWndEvents_OnAfterPaintEventHandler(GIS_OnAfterPaint);
            GIS.OnPaint += new IXGIS_ViewerWndEvents_OnPaintEventHandler(GIS_OnPaint);
            GIS.OnAfterVisibleExtentChanged += new IXGIS_ViewerWndEvents_OnAfterVisibleExtentChangedEventHandler(GIS_OnAfterVisibleExtentChanged);
            GIS.OnMouseMove += new IXGIS_ViewerWndEvents_OnMouseMoveEventHandler(GIS_OnMouseMove);
            // 
            // timerAnimCapture
            // 
            timerAnimCapture.Interval = 300000;
            timerAnimCapture.Tick += new EventHandler(timerAnimCapture_Tick);
            // 
            // timerCoordinates
            // 
            timerCoordinates.Tick += new EventHandler(timerCoordinates_Tick);
            // 
            // transparentControl1
            // 
            transparentControl1.AllowDrop = true;
            transparentControl1.AutoValidate = AutoValidate.EnablePreventFocusChange;
            transparentControl1.BackColor = Color.Transparent;
            transparentControl1.Dock = DockStyle.Fill;
            transparentControl1.HoveringIcon = null;
            transparentControl1.Location = new System.Drawing.Point(0, 0);
            transparentControl1.Margin = new Padding(4);
            transparentControl1.Name = "transparentControl1";
            transparentControl1.SelectedPath = null;
            transparentControl1.Size = new Size(575, 466);
            transparentControl1.TabIndex = 9;
            transparentControl1.PerimeterDelete += new stringIntEventHandler(transparentControl1_PerimeterDelete);
            transparentControl1.SmartIcon_OnClick += new SmartIconEventHandler(transparentControl1_SmartIcon_OnClick);
            transparentControl1.SmartIcon_HoverOut += new SmartIconEventHandler(transparentControl1_SmartIcon_HoverOut);
            transparentControl1.SmartIcon_HoverIn += new SmartIconEventHandler(transparentControl1_SmartIcon_HoverIn);
            transparentControl1.DragDrop += new DragEventHandler(transparentControl1_DragDrop);
            transparentControl1.PerimeterSettings += new stringIntEventHandler(transparentControl1_PerimeterSettings);
            transparentControl1.DragEnter += new DragEventHandler(transparentControl1_DragEnter);
            // 
            // Map
            // 
            AllowDrop = true;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.Control;
            BackgroundImageLayout = ImageLayout.None;
            Controls.Add(transparentControl1);
            Controls.Add(GIS);
            Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(4);
            Name = "Map";
            Size = new Size(575, 466);
            Load += new EventHandler(Map_Load);
            DragDrop += new DragEventHandler(Map_DragDrop);
            DragEnter += new DragEventHandler(Map_DragEnter);
            ((ISupportInitialize)GIS).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Runs once on the Load event, after the constructor. By then GIS has its window, so focus
        /// and cursor registration can reach it.
        /// </summary>
        private void Map_Load(object sender, EventArgs e)
        {
            // Gives the viewer keyboard focus so its key events fire without the user clicking the
            // map first.
            GIS.Focus();
            // Registers custom cursors with the viewer under ids 2048 to 2058. Cursors are later
            // chosen by these numbers, as CursorForDrag does below, so an id must not be
            // renumbered in only one place.
            GIS.CursorPrepare(2048, GraphicsUtility.LoadCursor("openhand.cur"));
            GIS.CursorPrepare(2049, GraphicsUtility.LoadCursor("closedhand.cur"));
            GIS.CursorPrepare(2050, GraphicsUtility.LoadCursor("home.cur"));
            GIS.CursorPrepare(2051, GraphicsUtility.LoadCursor("flag.cur"));
            GIS.CursorPrepare(2052, GraphicsUtility.LoadCursor("forecast.cur"));
            GIS.CursorPrepare(2053, GraphicsUtility.LoadCursor("alertperimeter.cur"));
            GIS.CursorPrepare(2054, GraphicsUtility.LoadCursor("measure.cur"));
            GIS.CursorPrepare(2055, GraphicsUtility.LoadCursor("pushpin.cur"));
            GIS.CursorPrepare(2056, GraphicsUtility.LoadCursor("pen.cur"));
            GIS.CursorPrepare(2057, GraphicsUtility.LoadCursor("details.cur"));
            // The eraser cursor is 2058, the highest id registered here. Each file name goes with
            // exactly one id in this list.
            GIS.CursorPrepare(2058, GraphicsUtility.LoadCursor("eraser.cur"));
            // Panning shows the open hand.
            GIS.CursorForDrag = OpenHandCursor;
        }
    }
}
