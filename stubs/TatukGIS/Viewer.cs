// Stand-in for the TatukGIS Developer Kernel viewer (AxTatukGIS_DK.AxXGIS_ViewerWnd): a Windows
// Forms control that keeps the layers and the view, draws the layers plainly and raises the events.
namespace AxTatukGIS_DK
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using TatukGIS_DK;

    public class IXGIS_ViewerWndEvents_OnMouseDownEvent
    {
        public XMouseButton button;
        public int x;
        public int y;
        public bool translated;
    }

    public class IXGIS_ViewerWndEvents_OnMouseUpEvent
    {
        public XMouseButton button;
        public int x;
        public int y;
        public bool translated;
    }

    public class IXGIS_ViewerWndEvents_OnMouseMoveEvent
    {
        public int x;
        public int y;
        public bool translated;
    }

    public class IXGIS_ViewerWndEvents_OnMouseWheelEvent
    {
        public int wheelDelta;
        public XPoint mousePos;
    }

    public class IXGIS_ViewerWndEvents_OnKeyDownEvent
    {
        public short key;
    }

    public class IXGIS_ViewerWndEvents_OnPaintEvent
    {
        public bool translated;
    }

    public class IXGIS_ViewerWndEvents_OnAfterPaintEvent
    {
    }

    public class IXGIS_ViewerWndEvents_OnDblClickEvent
    {
    }

    public class IXGIS_ViewerWndEvents_OnZoomChangeEvent
    {
    }

    public class IXGIS_ViewerWndEvents_OnAfterVisibleExtentChangedEvent
    {
    }

    public delegate void IXGIS_ViewerWndEvents_OnMouseDownEventHandler(object sender, IXGIS_ViewerWndEvents_OnMouseDownEvent e);
    public delegate void IXGIS_ViewerWndEvents_OnMouseUpEventHandler(object sender, IXGIS_ViewerWndEvents_OnMouseUpEvent e);
    public delegate void IXGIS_ViewerWndEvents_OnMouseMoveEventHandler(object sender, IXGIS_ViewerWndEvents_OnMouseMoveEvent e);
    public delegate void IXGIS_ViewerWndEvents_OnMouseWheelEventHandler(object sender, IXGIS_ViewerWndEvents_OnMouseWheelEvent e);
    public delegate void IXGIS_ViewerWndEvents_OnKeyDownEventHandler(object sender, IXGIS_ViewerWndEvents_OnKeyDownEvent e);
    public delegate void IXGIS_ViewerWndEvents_OnPaintEventHandler(object sender, IXGIS_ViewerWndEvents_OnPaintEvent e);
    public delegate void IXGIS_ViewerWndEvents_OnAfterPaintEventHandler(object sender, IXGIS_ViewerWndEvents_OnAfterPaintEvent e);
    public delegate void IXGIS_ViewerWndEvents_OnDblClickEventHandler(object sender, IXGIS_ViewerWndEvents_OnDblClickEvent e);
    public delegate void IXGIS_ViewerWndEvents_OnZoomChangeEventHandler(object sender, IXGIS_ViewerWndEvents_OnZoomChangeEvent e);
    public delegate void IXGIS_ViewerWndEvents_OnAfterVisibleExtentChangedEventHandler(object sender, IXGIS_ViewerWndEvents_OnAfterVisibleExtentChangedEvent e);

    /// <summary>
    /// Derives from Control, where a wrapper made by aximp derives from AxHost; no ActiveX control
    /// is created or hosted behind it.
    /// </summary>
    public class AxXGIS_ViewerWnd : Control, ISupportInitialize
    {
        private const string MainSection = "TatukGIS";
        private readonly List<IXGIS_LayerAbstract> _layers = new List<IXGIS_LayerAbstract>();
        private readonly Dictionary<int, int> _cursors = new Dictionary<int, int>();
        private MapView _view = MapView.Fit(IXGIS_Extent.Make(-180, -90, 180, 90), 360, 180);
        private XGIS_ExtentClass _requested;
        private bool _viewSet;
        private XGIS_ViewerMode _mode = XGIS_ViewerMode.gisDrag;
        private int _cursorForDrag;
        private int _cursorForUserDefined;
        private int _lockCount;
        private int _layerCount;
        private Graphics _paintGraphics;
        private Bitmap _buffer;
        private string _action;
        private Point _dragStart;
        private Point _dragNow;
        private MapView _dragView;

        public AxXGIS_ViewerWnd()
        {
            ProjectFile = new XGIS_Config(null);
            Viewer = new XGIS_Viewer();
            BackColor = Color.White;
            SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            Paint += PaintMap;
            MouseDown += MouseDownMap;
            MouseMove += MouseMoveMap;
            MouseUp += MouseUpMap;
            MouseWheel += MouseWheelMap;
            KeyDown += KeyDownMap;
            DoubleClick += DoubleClickMap;
            Resize += ResizeMap;
            UpdateCursor();
        }

        public new event IXGIS_ViewerWndEvents_OnMouseDownEventHandler OnMouseDown;
        public new event IXGIS_ViewerWndEvents_OnMouseUpEventHandler OnMouseUp;
        public new event IXGIS_ViewerWndEvents_OnMouseMoveEventHandler OnMouseMove;
        public new event IXGIS_ViewerWndEvents_OnMouseWheelEventHandler OnMouseWheel;
        public new event IXGIS_ViewerWndEvents_OnKeyDownEventHandler OnKeyDown;
        public new event IXGIS_ViewerWndEvents_OnPaintEventHandler OnPaint;
        public event IXGIS_ViewerWndEvents_OnAfterPaintEventHandler OnAfterPaint;
        public event IXGIS_ViewerWndEvents_OnDblClickEventHandler OnDblClick;
        public event IXGIS_ViewerWndEvents_OnZoomChangeEventHandler OnZoomChange;
        public event IXGIS_ViewerWndEvents_OnAfterVisibleExtentChangedEventHandler OnAfterVisibleExtentChanged;

        /// <summary>Stored only; the stand-in has no ActiveX state.</summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>The main section of the open project file.</summary>
        public XGIS_Config ProjectFile { get; private set; }

        public XGIS_Viewer Viewer { get; private set; }

        /// <summary>The path of the open project file; null before one is opened.</summary>
        public string ProjectName { get; private set; }

        public int HWnd
        {
            get { return unchecked((int)Handle.ToInt64()); }
        }

        /// <summary>The background colour.</summary>
        public Color Color
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public XGIS_ViewerMode Mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                UpdateCursor();
            }
        }

        /// <summary>The button that pans (drag mode) or draws the zoom rectangle (zoom and edit modes).</summary>
        public XMouseButton ModeMouseButton { get; set; }

        public int CursorForDrag
        {
            get { return _cursorForDrag; }
            set
            {
                _cursorForDrag = value;
                UpdateCursor();
            }
        }

        public int CursorForUserDefined
        {
            get { return _cursorForUserDefined; }
            set
            {
                _cursorForUserDefined = value;
                UpdateCursor();
            }
        }

        /// <summary>The layers, the lowest (drawn first) at index 0.</summary>
        public XList Items
        {
            get { return new XList(_layers); }
        }

        /// <summary>The extent of all layers.</summary>
        public XGIS_Extent Extent
        {
            get
            {
                XGIS_ExtentClass e = IXGIS_Extent.Empty();
                foreach (IXGIS_LayerAbstract layer in _layers)
                {
                    e.Include(layer.Extent);
                }
                return e;
            }
        }

        /// <summary>The map area in the window; setting it shows that area whole and centred.</summary>
        public XGIS_Extent VisibleExtent
        {
            get { return _view.Extent; }
            set
            {
                if (value == null || value.IsEmpty)
                {
                    return;
                }
                _requested = value.Copy();
                _viewSet = true;
                SetView(MapView.Fit(value, Width, Height));
            }
        }

        public XGIS_Point Center
        {
            get { return ScreenToMap(_view.Width / 2.0, _view.Height / 2.0); }
        }

        /// <summary>Pixels per map unit.</summary>
        public double Zoom
        {
            get { return _view.Scale; }
        }

        /// <summary>Stores a cursor handle under an id; the stand-in shows stock cursors.</summary>
        public void CursorPrepare(int id, int cursor)
        {
            _cursors[id] = cursor;
        }

        private void UpdateCursor()
        {
            switch (_mode)
            {
                case XGIS_ViewerMode.gisDrag:
                    Cursor = _action == "pan" ? Cursors.SizeAll : Cursors.Hand;
                    break;
                case XGIS_ViewerMode.gisZoom:
                case XGIS_ViewerMode.gisUserDefined:
                    Cursor = Cursors.Cross;
                    break;
                default:
                    Cursor = Cursors.Default;
                    break;
            }
        }

        /// <summary>
        /// Opens a layer file (.shp, .gml, .csv) as the only layer, or a project file (INI): a
        /// [TatukGIS] section and one [TatukGIS LayerN] section per layer, from the bottom up.
        /// Layers whose files cannot be read are left out and named in a COMException thrown once
        /// the others are open.
        /// </summary>
        public void Open(string path)
        {
            Lock();
            try
            {
                foreach (IXGIS_LayerAbstract layer in _layers)
                {
                    layer.Viewer = null;
                }
                _layers.Clear();
                _viewSet = false;
                ProjectName = path;
                if (!File.Exists(path))
                {
                    throw new COMException("Project file does not exist: " + path);
                }
                ProjectFile = new XGIS_Config(path);
                string extension = System.IO.Path.GetExtension(path).ToLowerInvariant();
                if (extension == ".shp" || extension == ".gml" || extension == ".csv")
                {
                    ProjectFile = new XGIS_Config(null);
                    Add(new XGIS_Utils().GisCreateLayer(System.IO.Path.GetFileNameWithoutExtension(path), path));
                    return;
                }
                IniFile ini = new IniFile(path);
                string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
                List<string> errors = new List<string>();
                foreach (string section in LayerSections(ini))
                {
                    string name = ini.Read(section, "Name", "");
                    string file = ini.Read(section, "Path", "").Replace('\\', System.IO.Path.DirectorySeparatorChar);
                    try
                    {
                        IXGIS_LayerAbstract layer = new XGIS_Utils().GisCreateLayer(name, System.IO.Path.Combine(folder, file));
                        if (layer == null)
                        {
                            throw new COMException("Unsupported layer file: " + file);
                        }
                        layer.Caption = ini.Read(section, "Caption", name);
                        layer.Comments = ini.Read(section, "Comments", "").Replace("\\n", "\r\n");
                        layer.Active = ini.ReadBool(section, "Active", true);
                        layer.StoreParamsInProject = ini.ReadParams(layer.ParamsList, section) || layer.StoreParamsInProject;
                        Add(layer);
                    }
                    catch (Exception e)
                    {
                        errors.Add(name + ": " + e.Message);
                    }
                }
                double[] extent = Numbers(ini.Read(MainSection, "VisibleExtent", ""));
                if (extent.Length == 4)
                {
                    VisibleExtent = IXGIS_Extent.Make(extent[0], extent[1], extent[2], extent[3]);
                }
                _viewSet = true;
                if (errors.Count > 0)
                {
                    throw new COMException("Layers could not be opened:\n" + string.Join("\n", errors.ToArray()));
                }
            }
            finally
            {
                Unlock();
            }
        }

        private static List<string> LayerSections(IniFile ini)
        {
            List<string> sections = new List<string>();
            foreach (string name in ini.SectionNames)
            {
                int n;
                if (name.StartsWith(MainSection + " Layer", StringComparison.OrdinalIgnoreCase) &&
                    int.TryParse(name.Substring(MainSection.Length + 6), out n))
                {
                    sections.Add(name);
                }
            }
            sections.Sort((a, b) => int.Parse(a.Substring(MainSection.Length + 6)).CompareTo(int.Parse(b.Substring(MainSection.Length + 6))));
            return sections;
        }

        private static double[] Numbers(string text)
        {
            List<double> numbers = new List<double>();
            foreach (string part in text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                double d;
                if (double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    numbers.Add(d);
                }
            }
            return numbers.ToArray();
        }

        /// <summary>
        /// Writes the project file again: the keys others wrote stay; the view and one section per
        /// layer with a file (Name, Path, Caption, Comments, Active, and the drawing parameters
        /// when StoreParamsInProject) are written anew. Paths are absolute unless relativePath.
        /// </summary>
        public void SaveProject(bool relativePath)
        {
            if (string.IsNullOrEmpty(ProjectName))
            {
                return;
            }
            IniFile ini = new IniFile(ProjectName);
            string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(ProjectName));
            Dictionary<string, List<KeyValuePair<string, string>>> old = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);
            List<string> names = new List<string>();
            foreach (string section in LayerSections(ini))
            {
                names.Add(ini.Read(section, "Name", ""));
                old[names[names.Count - 1]] = ini.Section(section, false);
            }
            ini.RemoveSections(s => LayerSections(ini).Exists(l => s.StartsWith(l + "\\", StringComparison.OrdinalIgnoreCase)));
            ini.RemoveSections(s => LayerSections(ini).Contains(s));
            XGIS_ExtentClass v = _view.Extent;
            ini.Write(MainSection, "VisibleExtent", string.Format(CultureInfo.InvariantCulture, "{0:R},{1:R},{2:R},{3:R}", v.XMin, v.YMin, v.XMax, v.YMax));
            int n = 0;
            foreach (IXGIS_LayerAbstract layer in _layers)
            {
                if (string.IsNullOrEmpty(layer.Path))
                {
                    continue;
                }
                string section = MainSection + " Layer" + (++n);
                List<KeyValuePair<string, string>> keys;
                if (old.TryGetValue(layer.Name, out keys))
                {
                    ini.Section(section, true).AddRange(keys);
                }
                string file = System.IO.Path.GetFullPath(layer.Path);
                if (relativePath && file.StartsWith(folder + System.IO.Path.DirectorySeparatorChar))
                {
                    file = file.Substring(folder.Length + 1);
                }
                ini.Write(section, "Name", layer.Name);
                ini.Write(section, "Path", file);
                ini.Write(section, "Caption", layer.Caption);
                ini.Write(section, "Comments", (layer.Comments ?? "").Replace("\r\n", "\\n"));
                ini.Write(section, "Active", layer.Active ? "TRUE" : "FALSE");
                if (layer.StoreParamsInProject)
                {
                    ini.WriteParams(layer.ParamsList, section);
                }
                else
                {
                    ini.ClearParams(section);
                }
                names.Remove(layer.Name);
            }
            foreach (string name in names)
            {
                ini.Section(MainSection + " Layer" + (++n), true).AddRange(old[name]);
            }
            ini.Save();
        }

        public IXGIS_LayerAbstract Get(string name)
        {
            return _layers.Find(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds a layer on top (a layer without a name gets one); a taken name throws.</summary>
        public void Add(IXGIS_LayerAbstract layer)
        {
            if (string.IsNullOrEmpty(layer.Name))
            {
                do
                {
                    layer.Name = "Layer" + (++_layerCount);
                }
                while (Get(layer.Name) != null);
            }
            if (Get(layer.Name) != null)
            {
                throw new COMException("Layer already exists: " + layer.Name);
            }
            if (!layer.ConfigRead)
            {
                layer.ReadConfig();
            }
            layer.Viewer = this;
            _layers.Add(layer);
            XGIS_ExtentClass all = (XGIS_ExtentClass)Extent;
            if (!_viewSet && !all.IsEmpty && all.XMax - all.XMin < 1e300)
            {
                VisibleExtent = all;
                _viewSet = false;
            }
            Invalidate();
        }

        public void Delete(string name)
        {
            IXGIS_LayerAbstract layer = Get(name);
            if (layer != null)
            {
                _layers.Remove(layer);
                layer.Viewer = null;
                Invalidate();
            }
        }

        internal int ZOrderOf(IXGIS_LayerAbstract layer)
        {
            return _layers.Count - 1 - _layers.IndexOf(layer);
        }

        internal void MoveTo(IXGIS_LayerAbstract layer, int zOrder)
        {
            _layers.Remove(layer);
            _layers.Insert(Math.Max(0, Math.Min(_layers.Count, _layers.Count - zOrder)), layer);
            Invalidate();
        }

        /// <summary>Holds back drawing of the layers until the matching Unlock.</summary>
        public void Lock()
        {
            _lockCount++;
        }

        public void Unlock()
        {
            _lockCount = Math.Max(0, _lockCount - 1);
            if (_lockCount == 0)
            {
                Invalidate();
            }
        }

        /// <summary>Draws the layers: into the window during a paint, otherwise asks for one.</summary>
        public void Draw()
        {
            if (_paintGraphics == null)
            {
                Invalidate();
                return;
            }
            if (_buffer == null || _buffer.Width != Math.Max(1, Width) || _buffer.Height != Math.Max(1, Height))
            {
                if (_buffer != null)
                {
                    _buffer.Dispose();
                }
                _buffer = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            }
            if (_lockCount == 0)
            {
                using (Graphics g = Graphics.FromImage(_buffer))
                {
                    Render(g, _view);
                }
            }
            _paintGraphics.DrawImageUnscaled(_buffer, 0, 0);
        }

        private void Render(Graphics g, MapView view)
        {
            g.Clear(BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (IXGIS_LayerAbstract layer in _layers.ToArray())
            {
                if (layer.Active)
                {
                    try
                    {
                        layer.Draw(g, view);
                    }
                    catch (Exception)
                    {
                        // A layer that cannot be drawn leaves the others drawn.
                    }
                }
            }
        }

        public void InvalidateExtent(XGIS_Extent extent)
        {
            PointF a = _view.ToScreen(extent.XMin, extent.YMax);
            PointF b = _view.ToScreen(extent.XMax, extent.YMin);
            RectangleF r = RectangleF.FromLTRB(Math.Max(-1, a.X), Math.Max(-1, a.Y), Math.Min(Width + 1, b.X), Math.Min(Height + 1, b.Y));
            if (r.Width > 0 && r.Height > 0)
            {
                Invalidate(Rectangle.Round(RectangleF.Inflate(r, 2, 2)));
            }
        }

        public void CenterViewport(XGIS_Point ptg)
        {
            MapView view = Copy(_view);
            view.Left = ptg.X - view.Width / view.Scale / 2;
            view.Top = ptg.Y + view.Height / view.Scale / 2;
            _requested = null;
            _viewSet = true;
            SetView(view);
        }

        /// <summary>Multiplies the zoom, keeping the map point under the screen point (x, y) in place.</summary>
        public void ZoomBy(double factor, int x, int y)
        {
            if (factor <= 0)
            {
                return;
            }
            XGIS_Point m = ScreenToMap(x, y);
            MapView view = Copy(_view);
            view.Scale *= factor;
            view.Left = m.X - x / view.Scale;
            view.Top = m.Y + y / view.Scale;
            _requested = null;
            _viewSet = true;
            SetView(view);
        }

        public XPoint MapToScreen(XGIS_Point ptg)
        {
            PointF p = _view.ToScreen(ptg.X, ptg.Y);
            XPoint result = new XPointClass();
            result.X = (int)Math.Round(Math.Max(int.MinValue / 2, Math.Min(int.MaxValue / 2, p.X)));
            result.Y = (int)Math.Round(Math.Max(int.MinValue / 2, Math.Min(int.MaxValue / 2, p.Y)));
            return result;
        }

        public XGIS_Point ScreenToMap(XPoint pt)
        {
            return ScreenToMap(pt.X, pt.Y);
        }

        private XGIS_Point ScreenToMap(double x, double y)
        {
            return XGIS_PointClass.Make(_view.Left + x / _view.Scale, _view.Top - y / _view.Scale);
        }

        /// <summary>Writes an image (by the file's extension; PNG otherwise) of the layers in an extent.</summary>
        public void ExportToImage(string path, IXGIS_Extent extent, int width, int height, int subType, int options, int dpi)
        {
            using (Bitmap bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height)))
            {
                MapView view = MapView.Fit(extent ?? _view.Extent, bitmap.Width, bitmap.Height);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    Render(g, view);
                }
                if (dpi > 0)
                {
                    bitmap.SetResolution(dpi, dpi);
                }
                string extension = System.IO.Path.GetExtension(path).ToLowerInvariant();
                ImageFormat format = extension == ".jpg" || extension == ".jpeg" ? ImageFormat.Jpeg
                    : extension == ".bmp" ? ImageFormat.Bmp : extension == ".gif" ? ImageFormat.Gif
                    : extension == ".tif" || extension == ".tiff" ? ImageFormat.Tiff : ImageFormat.Png;
                bitmap.Save(path, format);

                // The world file beside it: "x.PNG" gets "x.PGW" (first and last letter, then W).
                string ext = System.IO.Path.GetExtension(path).ToUpperInvariant();
                if (ext.Length > 2)
                {
                    double pixel = 1 / view.Scale;
                    System.IO.File.WriteAllLines(System.IO.Path.ChangeExtension(path, ext.Substring(1, 1) + ext.Substring(ext.Length - 1) + "W"),
                        Array.ConvertAll(new[] { pixel, 0, 0, -pixel, view.Left + pixel / 2, view.Top - pixel / 2 }, v => v.ToString("R", System.Globalization.CultureInfo.InvariantCulture)));
                }
            }
        }

        private static MapView Copy(MapView view)
        {
            MapView copy = new MapView();
            copy.Left = view.Left;
            copy.Top = view.Top;
            copy.Scale = view.Scale;
            copy.Width = view.Width;
            copy.Height = view.Height;
            return copy;
        }

        private void SetView(MapView view)
        {
            bool zoomed = Math.Abs(view.Scale - _view.Scale) > 1e-12 * view.Scale;
            _view = view;
            Invalidate();
            if (zoomed && OnZoomChange != null)
            {
                OnZoomChange(this, new IXGIS_ViewerWndEvents_OnZoomChangeEvent());
            }
            if (OnAfterVisibleExtentChanged != null)
            {
                OnAfterVisibleExtentChanged(this, new IXGIS_ViewerWndEvents_OnAfterVisibleExtentChangedEvent());
            }
        }

        /// <summary>Asks for a repaint from any thread.</summary>
        internal void Repaint()
        {
            if (InvokeRequired)
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(Invalidate));
                }
                return;
            }
            Invalidate();
        }

        private void ResizeMap(object sender, EventArgs e)
        {
            if (Width <= 0 || Height <= 0)
            {
                return;
            }
            if (_requested != null)
            {
                XGIS_ExtentClass requested = _requested;
                SetView(MapView.Fit(requested, Width, Height));
                _requested = requested;
                return;
            }
            XGIS_Point center = Center;
            MapView view = Copy(_view);
            view.Width = Width;
            view.Height = Height;
            view.Left = center.X - Width / view.Scale / 2;
            view.Top = center.Y + Height / view.Scale / 2;
            SetView(view);
        }

        private static XMouseButton Button(MouseButtons button)
        {
            return button == MouseButtons.Right ? XMouseButton.mbRight : button == MouseButtons.Middle ? XMouseButton.mbMiddle : XMouseButton.mbLeft;
        }

        private void PaintMap(object sender, PaintEventArgs pe)
        {
            _paintGraphics = pe.Graphics;
            try
            {
                IXGIS_ViewerWndEvents_OnPaintEvent e = new IXGIS_ViewerWndEvents_OnPaintEvent();
                if (OnPaint != null)
                {
                    OnPaint(this, e);
                }
                if (!e.translated)
                {
                    Draw();
                }
                if (OnAfterPaint != null)
                {
                    OnAfterPaint(this, new IXGIS_ViewerWndEvents_OnAfterPaintEvent());
                }
                if (_action == "zoom")
                {
                    using (Pen pen = new Pen(Color.Black) { DashStyle = DashStyle.Dash })
                    {
                        pe.Graphics.DrawRectangle(pen, Rectangle.FromLTRB(Math.Min(_dragStart.X, _dragNow.X), Math.Min(_dragStart.Y, _dragNow.Y),
                            Math.Max(_dragStart.X, _dragNow.X), Math.Max(_dragStart.Y, _dragNow.Y)));
                    }
                }
            }
            finally
            {
                _paintGraphics = null;
            }
        }

        private void MouseDownMap(object sender, MouseEventArgs m)
        {
            Focus();
            IXGIS_ViewerWndEvents_OnMouseDownEvent e = new IXGIS_ViewerWndEvents_OnMouseDownEvent();
            e.button = Button(m.Button);
            e.x = m.X;
            e.y = m.Y;
            if (OnMouseDown != null)
            {
                OnMouseDown(this, e);
            }
            if (e.translated || e.button != ModeMouseButton)
            {
                return;
            }
            _dragStart = _dragNow = m.Location;
            _dragView = Copy(_view);
            _action = _mode == XGIS_ViewerMode.gisDrag ? "pan" : _mode == XGIS_ViewerMode.gisZoom || _mode == XGIS_ViewerMode.gisEdit ? "zoom" : null;
            UpdateCursor();
        }

        private void MouseMoveMap(object sender, MouseEventArgs m)
        {
            IXGIS_ViewerWndEvents_OnMouseMoveEvent e = new IXGIS_ViewerWndEvents_OnMouseMoveEvent();
            e.x = m.X;
            e.y = m.Y;
            if (OnMouseMove != null)
            {
                OnMouseMove(this, e);
            }
            if (e.translated || _action == null)
            {
                return;
            }
            _dragNow = m.Location;
            if (_action == "pan")
            {
                _view.Left = _dragView.Left - (m.X - _dragStart.X) / _view.Scale;
                _view.Top = _dragView.Top + (m.Y - _dragStart.Y) / _view.Scale;
                _requested = null;
                _viewSet = true;
            }
            Invalidate();
        }

        private void MouseUpMap(object sender, MouseEventArgs m)
        {
            IXGIS_ViewerWndEvents_OnMouseUpEvent e = new IXGIS_ViewerWndEvents_OnMouseUpEvent();
            e.button = Button(m.Button);
            e.x = m.X;
            e.y = m.Y;
            string action = _action;
            _action = null;
            UpdateCursor();
            if (action == "pan" && m.Location != _dragStart)
            {
                SetView(_view);
            }
            else if (action == "zoom" && Math.Abs(m.X - _dragStart.X) > 4 && Math.Abs(m.Y - _dragStart.Y) > 4)
            {
                XGIS_Point a = ScreenToMap(_dragStart.X, _dragStart.Y);
                XGIS_Point b = ScreenToMap(m.X, m.Y);
                VisibleExtent = IXGIS_Extent.Make(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
            }
            Invalidate();
            if (OnMouseUp != null)
            {
                OnMouseUp(this, e);
            }
        }

        private void MouseWheelMap(object sender, MouseEventArgs m)
        {
            IXGIS_ViewerWndEvents_OnMouseWheelEvent e = new IXGIS_ViewerWndEvents_OnMouseWheelEvent();
            e.wheelDelta = m.Delta;
            Point screen = PointToScreen(m.Location);
            e.mousePos = new XPointClass();
            e.mousePos.X = screen.X;
            e.mousePos.Y = screen.Y;
            if (OnMouseWheel != null)
            {
                OnMouseWheel(this, e);
            }
        }

        private void KeyDownMap(object sender, KeyEventArgs k)
        {
            IXGIS_ViewerWndEvents_OnKeyDownEvent e = new IXGIS_ViewerWndEvents_OnKeyDownEvent();
            e.key = (short)k.KeyValue;
            if (OnKeyDown != null)
            {
                OnKeyDown(this, e);
            }
        }

        private void DoubleClickMap(object sender, EventArgs e)
        {
            if (OnDblClick != null)
            {
                OnDblClick(this, new IXGIS_ViewerWndEvents_OnDblClickEvent());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _buffer != null)
            {
                _buffer.Dispose();
                _buffer = null;
            }
            base.Dispose(disposing);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        /// <summary>
        /// Does nothing in this stub, unlike AxHost, whose EndInit goes on to create the hosted
        /// control.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
        }
    }
}

namespace TatukGIS_DK
{
    /// <summary>The main section ([TatukGIS]) of the open project file.</summary>
    public class XGIS_Config
    {
        private readonly string _path;

        internal XGIS_Config(string path)
        {
            _path = path;
        }

        /// <summary>Reads a key of the main section as the file now holds it.</summary>
        public bool ReadBoolean(string key, bool defaultValue)
        {
            return _path == null ? defaultValue : new IniFile(_path).ReadBool("TatukGIS", key, defaultValue);
        }
    }

    /// <summary>The viewer as symbols see it.</summary>
    public class XGIS_Viewer
    {
    }
}
