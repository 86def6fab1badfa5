// Stand-in for the TatukGIS Developer Kernel (TatukGIS_DK): layers. A vector layer keeps its
// fields and shapes in memory; the file formats read and write them (Formats.cs).
namespace TatukGIS_DK
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using AxTatukGIS_DK;

    /// <summary>What all layers have: names, file, state, drawing parameters.</summary>
    public class IXGIS_LayerAbstract
    {
        internal AxXGIS_ViewerWnd Viewer;
        internal XGIS_ExtentClass ExplicitExtent;
        internal bool ConfigRead;
        private string _caption;
        private string _configName;
        private int _zOrder;

        public IXGIS_LayerAbstract()
        {
            Name = "";
            Path = "";
            Comments = "";
            Active = true;
            ParamsList = new XGIS_ParamsList();
        }

        public string Name { get; set; }
        public string Path { get; set; }
        public string Comments { get; set; }
        public bool Active { get; set; }
        public bool StoreParamsInProject { get; set; }
        public XGIS_ParamsList ParamsList { get; private set; }

        public string Caption
        {
            get { return string.IsNullOrEmpty(_caption) ? Name : _caption; }
            set { _caption = value; }
        }

        /// <summary>The base name of the layer's .ini file (the layer file itself unless set).</summary>
        public string ConfigName
        {
            get { return string.IsNullOrEmpty(_configName) ? Path : _configName; }
            set { _configName = value; }
        }

        /// <summary>Drawing order counted from the top: 0 is drawn last (uppermost).</summary>
        public int ZOrder
        {
            get { return Viewer != null ? Viewer.ZOrderOf(this) : _zOrder; }
            set
            {
                _zOrder = value;
                if (Viewer != null)
                {
                    Viewer.MoveTo(this, value);
                }
            }
        }

        public virtual XGIS_Extent Extent
        {
            get { return ExplicitExtent != null ? ExplicitExtent.Copy() : IXGIS_Extent.Empty(); }
            set { ExplicitExtent = value == null ? null : value.Copy(); }
        }

        /// <summary>Writes the layer's data back to its file.</summary>
        public virtual void SaveAll()
        {
        }

        /// <summary>Writes the drawing parameters to ConfigName + ".ini".</summary>
        public void WriteConfig()
        {
            if (string.IsNullOrEmpty(ConfigName))
            {
                return;
            }
            IniFile ini = new IniFile(ConfigName + ".ini");
            ini.WriteParams(ParamsList, "TatukGIS Layer");
            ini.Save();
        }

        /// <summary>Reads the drawing parameters from ConfigName + ".ini" when it exists.</summary>
        internal void ReadConfig()
        {
            ConfigRead = true;
            string path = ConfigName + ".ini";
            if (!string.IsNullOrEmpty(ConfigName) && File.Exists(path))
            {
                new IniFile(path).ReadParams(ParamsList, "TatukGIS Layer");
            }
        }

        /// <summary>Reads the layer's file; a missing or unreadable file throws.</summary>
        internal virtual void Open()
        {
            if (!File.Exists(Path))
            {
                throw new System.Runtime.InteropServices.COMException("File does not exist: " + Path);
            }
            ReadConfig();
        }

        internal virtual void Draw(Graphics g, MapView view)
        {
        }

        internal void Changed()
        {
            if (Viewer != null)
            {
                Viewer.Repaint();
            }
        }
    }

    public class XGIS_LayerAbstract : IXGIS_LayerAbstract
    {
    }

    /// <summary>A vector layer held in memory.</summary>
    public class IXGIS_LayerVector : XGIS_LayerAbstract
    {
        internal readonly List<XGIS_FieldInfo> FieldList = new List<XGIS_FieldInfo>();
        internal readonly List<IXGIS_Shape> ShapeList = new List<IXGIS_Shape>();
        private List<IXGIS_Shape> _found = new List<IXGIS_Shape>();
        private int _cursor;
        private int _nextUid = 1;

        public bool CachedPaint { get; set; }

        public XList Fields
        {
            get { return new XList(FieldList); }
        }

        public XList Items
        {
            get { return new XList(ShapeList); }
        }

        public override XGIS_Extent Extent
        {
            get
            {
                XGIS_ExtentClass e = ExplicitExtent != null ? ExplicitExtent.Copy() : IXGIS_Extent.Empty();
                foreach (IXGIS_Shape shape in ShapeList)
                {
                    e.Include(shape.Extent);
                }
                return e;
            }
            set { base.Extent = value; }
        }

        public void AddField(string name, XGIS_FieldType type, int width, int decimals)
        {
            if (FieldByName(name) != null)
            {
                return;
            }
            XGIS_FieldInfo field = new XGIS_FieldInfo();
            field.Name = name;
            field.FieldType = type;
            field.Width = width;
            field.Decimals = decimals;
            FieldList.Add(field);
        }

        public int FindField(string name)
        {
            return FieldList.IndexOf(FieldByName(name));
        }

        internal XGIS_FieldInfo FieldByName(string name)
        {
            return FieldList.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IXGIS_Shape CreateShape(XGIS_ShapeType type)
        {
            return Attach(IXGIS_Shape.Create(type));
        }

        public IXGIS_Shape AddShape(IXGIS_Shape shape, bool copy)
        {
            if (copy || shape.Owner != null)
            {
                shape = shape.Clone();
            }
            IXGIS_Shape added = Attach(shape);
            Dictionary<string, object> values = new Dictionary<string, object>(added.Values);
            foreach (KeyValuePair<string, object> pair in values)
            {
                added.SetField(pair.Key, pair.Value);
            }
            return added;
        }

        internal IXGIS_Shape Attach(IXGIS_Shape shape)
        {
            shape.Owner = this;
            shape.UidValue = _nextUid++;
            ShapeList.Add(shape);
            Changed();
            return shape;
        }

        internal IXGIS_Shape Attach(IXGIS_Shape shape, int uid)
        {
            Attach(shape);
            shape.UidValue = uid;
            _nextUid = Math.Max(_nextUid, uid + 1);
            return shape;
        }

        public int GetNewUid()
        {
            return _nextUid;
        }

        public IXGIS_Shape GetShape(int uid)
        {
            return ShapeList.Find(s => s.UidValue == uid);
        }

        public void Delete(int uid)
        {
            IXGIS_Shape shape = GetShape(uid);
            if (shape != null)
            {
                shape.Deleted = true;
                ShapeList.Remove(shape);
                Changed();
            }
        }

        /// <summary>Drops unsaved changes: a layer with a file reads it again, another is emptied.</summary>
        public void RevertAll()
        {
            ShapeList.Clear();
            _found.Clear();
            if (!string.IsNullOrEmpty(Path) && File.Exists(Path))
            {
                FieldList.Clear();
                ReadData();
            }
            Changed();
        }

        public void Lock()
        {
        }

        public void Unlock()
        {
            Changed();
        }

        /// <summary>
        /// Starts a search: shapes whose extent meets the extent, that match the where clause and,
        /// when a shape and a relation are given ("T" and any other: intersects), meet that shape.
        /// </summary>
        public IXGIS_Shape FindFirst(XGIS_Extent extent, string where, IXGIS_Shape shape, string de9im, bool skipDeleted)
        {
            Query where_ = Query.Parse(where);
            _found = new List<IXGIS_Shape>();
            foreach (IXGIS_Shape s in ShapeList)
            {
                if (extent != null && !s.Extent.Intersects(extent))
                {
                    continue;
                }
                if (!where_.Matches(s))
                {
                    continue;
                }
                if (shape != null && !string.IsNullOrEmpty(de9im) && !Geometry.Intersects(shape, s))
                {
                    continue;
                }
                _found.Add(s);
            }
            _cursor = 0;
            return Shape();
        }

        public IXGIS_Shape FindNext()
        {
            MoveNext();
            return Shape();
        }

        public void MoveFirst(XGIS_Extent extent, string where, IXGIS_Shape shape, string de9im, bool skipDeleted)
        {
            FindFirst(extent, where, shape, de9im, skipDeleted);
        }

        public void MoveNext()
        {
            if (_cursor < _found.Count)
            {
                _cursor++;
            }
        }

        public bool Eof()
        {
            return _cursor >= _found.Count;
        }

        public IXGIS_Shape Shape()
        {
            return Eof() ? null : _found[_cursor];
        }

        /// <summary>The shape nearest to a point within a tolerance (map units), or null.</summary>
        public IXGIS_Shape Locate(XGIS_Point ptg, double tolerance, bool visibleOnly)
        {
            IXGIS_Shape best = null;
            double bestDistance = tolerance;
            foreach (IXGIS_Shape s in ShapeList)
            {
                double d = Geometry.Distance(s, ptg.X, ptg.Y);
                if (d <= bestDistance)
                {
                    best = s;
                    bestDistance = d;
                }
            }
            return best;
        }

        /// <summary>
        /// Replaces this layer's fields and shapes with those of another layer (within the extent,
        /// of the shape type unless Unknown, matching the where clause), then writes the file.
        /// </summary>
        public void ImportLayer(IXGIS_LayerVector source, XGIS_Extent extent, XGIS_ShapeType type, string where, bool truncate)
        {
            FieldList.Clear();
            ShapeList.Clear();
            foreach (XGIS_FieldInfo field in source.FieldList)
            {
                AddField(field.Name, field.FieldType, field.Width, field.Decimals);
            }
            Query query = Query.Parse(where);
            foreach (IXGIS_Shape shape in source.ShapeList)
            {
                if ((extent == null || shape.Extent.Intersects(extent)) && query.Matches(shape) &&
                    (type == XGIS_ShapeType.gisShapeTypeUnknown || type == shape.Type || type == XGIS_ShapeType.gisShapeTypePoint))
                {
                    IXGIS_Shape copy = shape.Clone();
                    if (type == XGIS_ShapeType.gisShapeTypePoint && shape.Type != type)
                    {
                        XGIS_Point c = shape.Centroid();
                        copy = IXGIS_Shape.Create(type);
                        copy.AddPoint(c);
                        foreach (KeyValuePair<string, object> pair in shape.Values)
                        {
                            copy.Values[pair.Key] = pair.Value;
                        }
                    }
                    Attach(copy, shape.Uid);
                }
            }
            SaveAll();
        }

        internal override void Open()
        {
            base.Open();
            ReadData();
        }

        /// <summary>Writes the file at Path (its folder is made when missing).</summary>
        public override void SaveAll()
        {
            if (!string.IsNullOrEmpty(Path))
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
                WriteData();
            }
        }

        /// <summary>Writes fields and shapes to Path; each file format overrides it.</summary>
        internal virtual void WriteData()
        {
        }

        /// <summary>Reads fields and shapes from Path; each file format overrides it.</summary>
        internal virtual void ReadData()
        {
        }

        internal override void Draw(Graphics g, MapView view)
        {
            Renderer.DrawLayer(g, view, this);
        }
    }

    public class XGIS_LayerVector : IXGIS_LayerVector
    {
    }

    public class XGIS_LayerVectorClass : XGIS_LayerVector
    {
    }

    /// <summary>An image layer; kept for the type test, it draws nothing.</summary>
    public class XGIS_LayerIMG : XGIS_LayerAbstract
    {
    }
}
