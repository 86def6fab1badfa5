// Stand-in for the TatukGIS Developer Kernel (TatukGIS_DK): shapes, their fields and their
// drawing parameters (colours, sizes, symbols).
namespace TatukGIS_DK
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;

    /// <summary>A shape: parts of points, field values, and optional own drawing parameters.</summary>
    public class IXGIS_Shape
    {
        internal readonly List<List<XGIS_Point>> Parts = new List<List<XGIS_Point>>();
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal XGIS_ParamsSectionVector OwnParams;
        internal XGIS_ShapeType Type;
        internal int UidValue;
        internal IXGIS_LayerVector Owner;
        internal bool Deleted;

        internal static IXGIS_Shape Create(XGIS_ShapeType type)
        {
            IXGIS_Shape shape;
            switch (type)
            {
                case XGIS_ShapeType.gisShapeTypePoint:
                case XGIS_ShapeType.gisShapeTypeMultiPoint:
                    shape = new XGIS_ShapePoint();
                    break;
                case XGIS_ShapeType.gisShapeTypeArc:
                    shape = new XGIS_ShapeArc();
                    break;
                case XGIS_ShapeType.gisShapeTypePolygon:
                    shape = new XGIS_ShapePolygon();
                    break;
                default:
                    shape = new XGIS_Shape();
                    break;
            }
            shape.Type = type;
            return shape;
        }

        /// <summary>A copy of the geometry, values and parameters, in no layer.</summary>
        internal IXGIS_Shape Clone()
        {
            IXGIS_Shape copy = Create(Type);
            foreach (List<XGIS_Point> part in Parts)
            {
                copy.AddPart();
                foreach (XGIS_Point p in part)
                {
                    copy.AddPoint(p);
                }
            }
            foreach (KeyValuePair<string, object> pair in Values)
            {
                copy.Values[pair.Key] = pair.Value;
            }
            if (OwnParams != null)
            {
                copy.OwnParams = OwnParams.Copy();
            }
            return copy;
        }

        public int Uid
        {
            get { return UidValue; }
        }

        public IXGIS_LayerVector Layer
        {
            get { return Owner; }
        }

        public XGIS_ShapeType ShapeType
        {
            get { return Type; }
        }

        public bool IsSelected { get; set; }

        public XGIS_ParamsSectionVector Params
        {
            get
            {
                if (OwnParams == null)
                {
                    OwnParams = Owner != null ? Owner.ParamsList.Default.Copy() : new XGIS_ParamsSectionVector();
                    OwnParams.Query = "";
                }
                return OwnParams;
            }
        }

        public void AddPart()
        {
            Parts.Add(new List<XGIS_Point>());
        }

        public void AddPoint(XGIS_Point ptg)
        {
            if (Parts.Count == 0)
            {
                AddPart();
            }
            Parts[Parts.Count - 1].Add(XGIS_PointClass.Make(ptg.X, ptg.Y));
        }

        public int GetNumParts()
        {
            return Parts.Count;
        }

        public int GetPartSize(int part)
        {
            return Parts[part].Count;
        }

        public XGIS_Point GetPoint(int part, int index)
        {
            XGIS_Point p = Parts[part][index];
            return XGIS_PointClass.Make(p.X, p.Y);
        }

        public XGIS_Extent Extent
        {
            get
            {
                XGIS_ExtentClass e = IXGIS_Extent.Empty();
                foreach (List<XGIS_Point> part in Parts)
                {
                    foreach (XGIS_Point p in part)
                    {
                        e.Include(p.X, p.Y);
                    }
                }
                return e;
            }
        }

        public XGIS_Extent BoundingBox
        {
            get { return Extent; }
        }

        /// <summary>The area centroid of a polygon, the middle of a line, the mean of points.</summary>
        public XGIS_Point Centroid()
        {
            return Geometry.Centroid(this);
        }

        /// <summary>
        /// The inside type is ignored, so any overlap of the bounding boxes counts. TatukGIS
        /// applies the chosen mode instead.
        /// </summary>
        public bool IsInsideExtent(XGIS_Extent extent, XGIS_InsideType insideType)
        {
            return Extent.Intersects(extent);
        }

        /// <summary>Moves the shape so that its centroid (a point shape: its point) lies at ptg.</summary>
        public void SetPosition(XGIS_Point ptg, IXGIS_LayerVector layer, int precision)
        {
            XGIS_Point c = Centroid();
            double dx = ptg.X - c.X;
            double dy = ptg.Y - c.Y;
            foreach (List<XGIS_Point> part in Parts)
            {
                foreach (XGIS_Point p in part)
                {
                    p.X += dx;
                    p.Y += dy;
                }
            }
            Invalidate(true);
        }

        /// <summary>Stores a value, converted to the type of the layer's field of that name.</summary>
        public void SetField(string name, object value)
        {
            XGIS_FieldInfo field = Owner != null ? Owner.FieldByName(name) : null;
            Values[name] = field != null ? field.Convert(value) : value;
        }

        /// <summary>The value of a field; an unset text field gives "", another unset field null.</summary>
        public object GetField(string name)
        {
            object value;
            if (Values.TryGetValue(name, out value) && value != null)
            {
                return value;
            }
            XGIS_FieldInfo field = Owner != null ? Owner.FieldByName(name) : null;
            return field != null && field.FieldType == XGIS_FieldType.String ? "" : null;
        }

        public void Invalidate(bool extentOnly)
        {
            if (Owner != null)
            {
                Owner.Changed();
            }
        }

        public void Lock(XGIS_Lock lockType)
        {
        }

        public void Unlock()
        {
            Invalidate(true);
        }

        /// <summary>
        /// This returns the same object. In TatukGIS, a shape read from a file-based layer can come
        /// back as a different, editable instance, so changes must go to the returned shape.
        /// </summary>
        public IXGIS_Shape MakeEditable()
        {
            return this;
        }

        public void Delete()
        {
            if (Owner != null)
            {
                Owner.Delete(UidValue);
            }
        }
    }

    public class XGIS_Shape : IXGIS_Shape
    {
    }

    public class XGIS_ShapePoint : XGIS_Shape
    {
    }

    public class XGIS_ShapeArc : XGIS_Shape
    {
    }

    public class XGIS_ShapePolygon : XGIS_Shape
    {
    }

    /// <summary>A field of a vector layer.</summary>
    public class IXGIS_FieldInfo
    {
        public string Name { get; internal set; }

        internal XGIS_FieldType FieldType;
        internal int Width;
        internal int Decimals;

        /// <summary>Converts a value to this field's type (text in the invariant culture).</summary>
        internal object Convert(object value)
        {
            if (value == null || value is DBNull)
            {
                return null;
            }
            try
            {
                switch (FieldType)
                {
                    case XGIS_FieldType.Number:
                    case XGIS_FieldType.Float:
                        string s = value as string;
                        if (s != null)
                        {
                            double d;
                            return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (object)d : null;
                        }
                        return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    case XGIS_FieldType.Boolean:
                        string b = value as string;
                        if (b != null)
                        {
                            b = b.Trim().ToUpperInvariant();
                            return b == "T" || b == "Y" || b == "TRUE" || b == "1";
                        }
                        return System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                    case XGIS_FieldType.Date:
                        string t = value as string;
                        if (t != null)
                        {
                            DateTime dt;
                            if (DateTime.TryParseExact(t.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ||
                                DateTime.TryParse(t.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                            {
                                return dt;
                            }
                            return null;
                        }
                        return System.Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                    default:
                        return System.Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>A value as text in the invariant culture (dates ISO 8601, booleans T/F).</summary>
        internal static string Text(object value)
        {
            if (value == null)
            {
                return "";
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("s", CultureInfo.InvariantCulture);
            }
            if (value is bool)
            {
                return (bool)value ? "T" : "F";
            }
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public class XGIS_FieldInfo : IXGIS_FieldInfo
    {
    }

    /// <summary>Drawing parameters of a layer: a default section and sections chosen by a query.</summary>
    public class XGIS_ParamsList
    {
        internal readonly List<XGIS_ParamsSectionVector> Sections = new List<XGIS_ParamsSectionVector>();

        internal XGIS_ParamsList()
        {
            Sections.Add(new XGIS_ParamsSectionVector());
        }

        internal XGIS_ParamsSectionVector Default
        {
            get { return Sections[0]; }
        }

        public void Assign_(XGIS_ParamsList source)
        {
            Sections.Clear();
            foreach (XGIS_ParamsSectionVector section in source.Sections)
            {
                Sections.Add(section.Copy());
            }
        }
    }

    /// <summary>One set of drawing parameters: area, line and marker.</summary>
    public class XGIS_ParamsSectionVector
    {
        internal string Query = "";
        internal bool Visible = true;
        internal int Transparency = 100;
        internal uint AreaColor = 0xC0C0C0;
        internal uint AreaOutlineColor = 0x404040;
        internal int AreaOutlineWidth = 1;
        internal uint LineColor = 0x000000;
        internal int LineWidth = 1;

        public XGIS_ParamsMarker Marker { get; private set; }

        public XGIS_ParamsSectionVector()
        {
            Marker = new XGIS_ParamsMarker();
        }

        internal XGIS_ParamsSectionVector Copy()
        {
            XGIS_ParamsSectionVector copy = (XGIS_ParamsSectionVector)MemberwiseClone();
            copy.Marker = Marker.Copy();
            return copy;
        }
    }

    /// <summary>Marker parameters; colours are OLE colours (0x00BBGGRR), sizes twips (negative: pixels).</summary>
    public class XGIS_ParamsMarker
    {
        public XGIS_SymbolAbstract Symbol { get; set; }
        public int Size { get; set; }
        public uint Color { get; set; }
        public uint OutlineColor { get; set; }
        public double SymbolRotate { get; set; }

        public XGIS_ParamsMarker()
        {
            Size = -7;
            Color = 0x0000FF;
            OutlineColor = 0x000000;
        }

        internal XGIS_ParamsMarker Copy()
        {
            return (XGIS_ParamsMarker)MemberwiseClone();
        }

        /// <summary>The marker size in pixels at 96 dpi.</summary>
        internal int Pixels
        {
            get { return Math.Max(1, Size < 0 ? -Size : Size / 15); }
        }
    }

    /// <summary>A marker symbol from an image file.</summary>
    public class XGIS_SymbolAbstract
    {
        internal Image Picture;
        private int _height;

        public int Width
        {
            get { return Picture == null || Picture.Height == 0 ? _height : _height * Picture.Width / Picture.Height; }
        }

        public int Height
        {
            get { return _height; }
        }

        /// <summary>Prepares the symbol at a size (twips; negative: pixels), setting Width and Height.</summary>
        public void Prepare(XGIS_Viewer viewer, int size, uint color, uint fillColor, int angle, int gap, XGIS_LabelPositions position)
        {
            _height = Math.Max(1, size < 0 ? -size : size / 15);
        }

        public void Unprepare()
        {
        }
    }

    public class IXGIS_SymbolList
    {
        private static readonly Dictionary<string, XGIS_SymbolAbstract> Loaded = new Dictionary<string, XGIS_SymbolAbstract>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The symbol of an image file, or null when it cannot be read.</summary>
        public XGIS_SymbolAbstract Prepare(string path)
        {
            lock (Loaded)
            {
                XGIS_SymbolAbstract symbol;
                if (!Loaded.TryGetValue(path ?? "", out symbol))
                {
                    try
                    {
                        symbol = new XGIS_SymbolAbstract();
                        symbol.Picture = Image.FromFile(path);
                    }
                    catch (Exception)
                    {
                        symbol = null;
                    }
                    Loaded[path ?? ""] = symbol;
                }
                return symbol;
            }
        }
    }

    public class XGIS_SymbolList : IXGIS_SymbolList
    {
    }

    public class XGIS_SymbolListClass : XGIS_SymbolList
    {
    }
}
