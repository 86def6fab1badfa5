// Stand-in for the TatukGIS Developer Kernel (TatukGIS_DK): file layers. ESRI shapefiles (.shp,
// .shx, .dbf), GML (with a small .xsd for field types) and CSV are read and written; DXF, KML,
// MIF and GPX are written as plain files of the shapes.
namespace TatukGIS_DK
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;

    /// <summary>Shared helpers of the file formats.</summary>
    internal static class FileFormat
    {
        internal static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        internal static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        internal static string Num(double value)
        {
            return value.ToString("R", Inv);
        }

        /// <summary>The shape type the file holds: that of the first shape with one.</summary>
        internal static XGIS_ShapeType MainType(IXGIS_LayerVector layer)
        {
            foreach (IXGIS_Shape shape in layer.ShapeList)
            {
                if (shape.Type != XGIS_ShapeType.gisShapeTypeUnknown)
                {
                    return shape.Type;
                }
            }
            return XGIS_ShapeType.gisShapeTypePolygon;
        }

        internal static string Label(IXGIS_LayerVector layer, IXGIS_Shape shape)
        {
            foreach (XGIS_FieldInfo field in layer.FieldList)
            {
                string text = IXGIS_FieldInfo.Text(shape.GetField(field.Name));
                if (text.Length > 0)
                {
                    return text;
                }
            }
            return shape.Uid.ToString(Inv);
        }

        internal static void Delete(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }

    public class IXGIS_LayerSHP : XGIS_LayerVectorClass
    {
        private static string Side(string path, string extension)
        {
            return System.IO.Path.ChangeExtension(path, extension);
        }

        internal override void ReadData()
        {
            List<Dictionary<string, object>> records = ReadDbf(Side(Path, ".dbf"));
            using (BinaryReader r = new BinaryReader(File.OpenRead(Path)))
            {
                long length = r.BaseStream.Length;
                r.BaseStream.Position = 100;
                int index = 0;
                while (r.BaseStream.Position + 8 <= length)
                {
                    r.ReadInt32();
                    int words = BigEndian(r.ReadInt32());
                    long next = r.BaseStream.Position + 2L * words;
                    index++;
                    if (next > length)
                    {
                        break;
                    }
                    IXGIS_Shape shape = ReadShape(r);
                    r.BaseStream.Position = next;
                    if (shape == null)
                    {
                        continue;
                    }
                    if (index - 1 < records.Count)
                    {
                        foreach (KeyValuePair<string, object> pair in records[index - 1])
                        {
                            shape.Values[pair.Key] = pair.Value;
                        }
                    }
                    Attach(shape, index);
                }
            }
        }

        private static int BigEndian(int value)
        {
            uint v = (uint)value;
            return (int)((v >> 24) | ((v >> 8) & 0xFF00) | ((v << 8) & 0xFF0000) | (v << 24));
        }

        private static IXGIS_Shape ReadShape(BinaryReader r)
        {
            int code = r.ReadInt32() % 10;
            IXGIS_Shape shape;
            switch (code)
            {
                case 1:
                    shape = IXGIS_Shape.Create(XGIS_ShapeType.gisShapeTypePoint);
                    shape.AddPoint(XGIS_PointClass.Make(r.ReadDouble(), r.ReadDouble()));
                    return shape;
                case 8:
                    shape = IXGIS_Shape.Create(XGIS_ShapeType.gisShapeTypeMultiPoint);
                    r.BaseStream.Position += 32;
                    int count = r.ReadInt32();
                    shape.AddPart();
                    for (int i = 0; i < count; i++)
                    {
                        shape.AddPoint(XGIS_PointClass.Make(r.ReadDouble(), r.ReadDouble()));
                    }
                    return shape;
                case 3:
                case 5:
                    shape = IXGIS_Shape.Create(code == 3 ? XGIS_ShapeType.gisShapeTypeArc : XGIS_ShapeType.gisShapeTypePolygon);
                    r.BaseStream.Position += 32;
                    int parts = r.ReadInt32();
                    int points = r.ReadInt32();
                    int[] starts = new int[parts + 1];
                    for (int i = 0; i < parts; i++)
                    {
                        starts[i] = r.ReadInt32();
                    }
                    starts[parts] = points;
                    for (int part = 0; part < parts; part++)
                    {
                        shape.AddPart();
                        for (int i = starts[part]; i < starts[part + 1]; i++)
                        {
                            shape.AddPoint(XGIS_PointClass.Make(r.ReadDouble(), r.ReadDouble()));
                        }
                    }
                    return shape;
                default:
                    return null;
            }
        }

        /// <summary>Reads the dBASE table: fields into the layer, one value map per record.</summary>
        private List<Dictionary<string, object>> ReadDbf(string path)
        {
            List<Dictionary<string, object>> records = new List<Dictionary<string, object>>();
            if (!File.Exists(path))
            {
                return records;
            }
            byte[] data = File.ReadAllBytes(path);
            int count = BitConverter.ToInt32(data, 4);
            int headerLength = BitConverter.ToInt16(data, 8);
            int recordLength = BitConverter.ToInt16(data, 10);
            List<XGIS_FieldInfo> fields = new List<XGIS_FieldInfo>();
            List<int> offsets = new List<int>();
            int offset = 1;
            for (int p = 32; p + 32 <= data.Length && data[p] != 0x0D; p += 32)
            {
                string name = FileFormat.Latin1.GetString(data, p, 11).TrimEnd('\0', ' ');
                char type = (char)data[p + 11];
                int width = data[p + 16];
                int decimals = data[p + 17];
                XGIS_FieldType fieldType = type == 'N' ? XGIS_FieldType.Number : type == 'F' ? XGIS_FieldType.Float
                    : type == 'L' ? XGIS_FieldType.Boolean : type == 'D' ? XGIS_FieldType.Date : XGIS_FieldType.String;
                AddField(name, fieldType, width, decimals);
                fields.Add(FieldByName(name));
                offsets.Add(offset);
                offset += width;
            }
            for (int i = 0; i < count && headerLength + (i + 1) * recordLength <= data.Length; i++)
            {
                int start = headerLength + i * recordLength;
                Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int f = 0; f < fields.Count; f++)
                {
                    string text = FileFormat.Latin1.GetString(data, start + offsets[f], fields[f].Width).Trim();
                    values[fields[f].Name] = fields[f].Convert(text);
                }
                records.Add(values);
            }
            return records;
        }

        /// <summary>Writes the shapes of the layer's main type to .shp, .shx and .dbf.</summary>
        internal override void WriteData()
        {
            XGIS_ShapeType type = FileFormat.MainType(this);
            List<IXGIS_Shape> shapes = ShapeList.FindAll(s => s.Type == type);
            int code = type == XGIS_ShapeType.gisShapeTypePoint ? 1 : type == XGIS_ShapeType.gisShapeTypeMultiPoint ? 8
                : type == XGIS_ShapeType.gisShapeTypeArc ? 3 : 5;
            XGIS_ExtentClass all = IXGIS_Extent.Empty();
            shapes.ForEach(s => all.Include(s.Extent));
            if (all.IsEmpty)
            {
                all = IXGIS_Extent.Make(0, 0, 0, 0);
            }
            using (BinaryWriter shp = new BinaryWriter(File.Create(Path)))
            using (BinaryWriter shx = new BinaryWriter(File.Create(Side(Path, ".shx"))))
            {
                WriteHeader(shp, code, all);
                WriteHeader(shx, code, all);
                int number = 0;
                foreach (IXGIS_Shape shape in shapes)
                {
                    MemoryStream content = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(content);
                    w.Write(code);
                    List<XGIS_Point> points = new List<XGIS_Point>();
                    shape.Parts.ForEach(points.AddRange);
                    if (code == 1)
                    {
                        XGIS_Point p = points.Count > 0 ? points[0] : XGIS_PointClass.Make(0, 0);
                        w.Write(p.X);
                        w.Write(p.Y);
                    }
                    else
                    {
                        IXGIS_Extent e = shape.Extent;
                        w.Write(e.XMin);
                        w.Write(e.YMin);
                        w.Write(e.XMax);
                        w.Write(e.YMax);
                        if (code != 8)
                        {
                            w.Write(shape.Parts.Count);
                        }
                        w.Write(points.Count);
                        int start = 0;
                        for (int i = 0; code != 8 && i < shape.Parts.Count; i++)
                        {
                            w.Write(start);
                            start += shape.Parts[i].Count;
                        }
                        foreach (XGIS_Point p in points)
                        {
                            w.Write(p.X);
                            w.Write(p.Y);
                        }
                    }
                    shx.Write(BigEndian((int)(shp.BaseStream.Position / 2)));
                    shx.Write(BigEndian((int)(content.Length / 2)));
                    shp.Write(BigEndian(++number));
                    shp.Write(BigEndian((int)(content.Length / 2)));
                    shp.Write(content.ToArray());
                }
                foreach (BinaryWriter w in new[] { shp, shx })
                {
                    w.Seek(24, SeekOrigin.Begin);
                    w.Write(BigEndian((int)(w.BaseStream.Length / 2)));
                }
            }
            WriteDbf(Side(Path, ".dbf"), shapes);
        }

        private static void WriteHeader(BinaryWriter w, int code, IXGIS_Extent e)
        {
            w.Write(BigEndian(9994));
            w.Write(new byte[20]);
            w.Write(0);
            w.Write(1000);
            w.Write(code);
            w.Write(e.XMin);
            w.Write(e.YMin);
            w.Write(e.XMax);
            w.Write(e.YMax);
            w.Write(new byte[32]);
        }

        private void WriteDbf(string path, List<IXGIS_Shape> shapes)
        {
            List<int> widths = FieldList.ConvertAll(f => f.FieldType == XGIS_FieldType.Date ? 8
                : f.FieldType == XGIS_FieldType.Boolean ? 1 : Math.Max(1, Math.Min(254, f.Width > 0 ? f.Width : 20)));
            int recordLength = 1;
            widths.ForEach(x => recordLength += x);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                DateTime today = DateTime.Today;
                w.Write((byte)3);
                w.Write((byte)(today.Year - 1900));
                w.Write((byte)today.Month);
                w.Write((byte)today.Day);
                w.Write(shapes.Count);
                w.Write((short)(33 + 32 * FieldList.Count));
                w.Write((short)recordLength);
                w.Write(new byte[20]);
                for (int f = 0; f < FieldList.Count; f++)
                {
                    XGIS_FieldInfo field = FieldList[f];
                    byte[] name = new byte[11];
                    FileFormat.Latin1.GetBytes(field.Name, 0, Math.Min(10, field.Name.Length), name, 0);
                    w.Write(name);
                    w.Write((byte)"CNFLD"[(int)field.FieldType]);
                    w.Write(0);
                    w.Write((byte)widths[f]);
                    w.Write((byte)(field.FieldType == XGIS_FieldType.Number || field.FieldType == XGIS_FieldType.Float ? field.Decimals : 0));
                    w.Write(new byte[14]);
                }
                w.Write((byte)0x0D);
                foreach (IXGIS_Shape shape in shapes)
                {
                    w.Write((byte)' ');
                    for (int f = 0; f < FieldList.Count; f++)
                    {
                        XGIS_FieldInfo field = FieldList[f];
                        object value = field.Convert(shape.GetField(field.Name));
                        string text = value is double ? ((double)value).ToString("F" + field.Decimals, FileFormat.Inv)
                            : value is DateTime ? ((DateTime)value).ToString("yyyyMMdd", FileFormat.Inv) : IXGIS_FieldInfo.Text(value);
                        bool number = field.FieldType == XGIS_FieldType.Number || field.FieldType == XGIS_FieldType.Float;
                        text = text.Length > widths[f] ? text.Substring(0, widths[f]) : number ? text.PadLeft(widths[f]) : text.PadRight(widths[f]);
                        w.Write(FileFormat.Latin1.GetBytes(text));
                    }
                }
                w.Write((byte)0x1A);
            }
        }
    }

    public class XGIS_LayerSHP : IXGIS_LayerSHP
    {
    }

    public class XGIS_LayerSHPClass : XGIS_LayerSHP
    {
    }

    /// <summary>A GML 2 feature collection; field types are kept in a .xsd beside it.</summary>
    public class IXGIS_LayerGML : XGIS_LayerVectorClass
    {
        private const string Gml = "http://www.opengis.net/gml";
        private static readonly string[] XsdTypes = { "string", "integer", "double", "boolean", "date" };

        internal override void ReadData()
        {
            string xsd = System.IO.Path.ChangeExtension(Path, ".xsd");
            if (File.Exists(xsd))
            {
                XmlDocument schema = new XmlDocument();
                schema.Load(xsd);
                foreach (XmlElement e in schema.GetElementsByTagName("element", "http://www.w3.org/2001/XMLSchema"))
                {
                    string type = e.GetAttribute("type");
                    int index = Array.IndexOf(XsdTypes, type.Substring(type.IndexOf(':') + 1));
                    int width;
                    int.TryParse(e.GetAttribute("maxLength"), out width);
                    if (index >= 0)
                    {
                        AddField(e.GetAttribute("name"), (XGIS_FieldType)index, width, 0);
                    }
                }
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(Path);
            foreach (XmlElement member in doc.GetElementsByTagName("featureMember", Gml))
            {
                foreach (XmlNode feature in member.ChildNodes)
                {
                    if (feature is XmlElement)
                    {
                        ReadFeature((XmlElement)feature);
                        break;
                    }
                }
            }
        }

        private void ReadFeature(XmlElement feature)
        {
            IXGIS_Shape shape = null;
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (XmlNode node in feature.ChildNodes)
            {
                XmlElement e = node as XmlElement;
                if (e == null)
                {
                    continue;
                }
                if (e.NamespaceURI == Gml)
                {
                    if (shape == null && e.LocalName != "boundedBy")
                    {
                        shape = ReadGeometry(e);
                    }
                }
                else
                {
                    if (FieldByName(e.LocalName) == null)
                    {
                        AddField(e.LocalName, XGIS_FieldType.String, 255, 0);
                    }
                    values[e.LocalName] = e.InnerText;
                }
            }
            if (shape == null)
            {
                return;
            }
            int uid;
            string fid = feature.GetAttribute("fid");
            if (int.TryParse(fid.Substring(fid.LastIndexOf('.') + 1), NumberStyles.Integer, FileFormat.Inv, out uid) && GetShape(uid) == null)
            {
                Attach(shape, uid);
            }
            else
            {
                Attach(shape);
            }
            foreach (KeyValuePair<string, string> pair in values)
            {
                shape.SetField(pair.Key, pair.Value);
            }
        }

        private static IXGIS_Shape ReadGeometry(XmlElement property)
        {
            XmlNodeList coordinates = property.GetElementsByTagName("coordinates", Gml);
            if (coordinates.Count == 0)
            {
                return null;
            }
            string kind = property.InnerXml;
            XGIS_ShapeType type = kind.Contains("Polygon") ? XGIS_ShapeType.gisShapeTypePolygon
                : kind.Contains("LineString") ? XGIS_ShapeType.gisShapeTypeArc
                : kind.Contains("MultiPoint") || coordinates.Count > 1 ? XGIS_ShapeType.gisShapeTypeMultiPoint
                : XGIS_ShapeType.gisShapeTypePoint;
            IXGIS_Shape shape = IXGIS_Shape.Create(type);
            foreach (XmlElement c in coordinates)
            {
                if (shape.Parts.Count == 0 || type != XGIS_ShapeType.gisShapeTypeMultiPoint)
                {
                    shape.AddPart();
                }
                foreach (string tuple in c.InnerText.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] xy = tuple.Split(',');
                    double x, y;
                    if (xy.Length >= 2 && double.TryParse(xy[0], NumberStyles.Float, FileFormat.Inv, out x) &&
                        double.TryParse(xy[1], NumberStyles.Float, FileFormat.Inv, out y))
                    {
                        shape.AddPoint(XGIS_PointClass.Make(x, y));
                    }
                }
                if (type == XGIS_ShapeType.gisShapeTypePolygon)
                {
                    List<XGIS_Point> ring = shape.Parts[shape.Parts.Count - 1];
                    if (ring.Count > 1 && ring[0].X == ring[ring.Count - 1].X && ring[0].Y == ring[ring.Count - 1].Y)
                    {
                        ring.RemoveAt(ring.Count - 1);
                    }
                }
            }
            return shape;
        }

        internal override void WriteData()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            string xsd = System.IO.Path.ChangeExtension(Path, ".xsd");
            using (XmlWriter w = XmlWriter.Create(xsd, settings))
            {
                w.WriteStartElement("xs", "schema", "http://www.w3.org/2001/XMLSchema");
                foreach (XGIS_FieldInfo field in FieldList)
                {
                    w.WriteStartElement("xs", "element", "http://www.w3.org/2001/XMLSchema");
                    w.WriteAttributeString("name", field.Name);
                    w.WriteAttributeString("type", "xs:" + XsdTypes[(int)field.FieldType]);
                    w.WriteAttributeString("maxLength", field.Width.ToString(FileFormat.Inv));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            using (XmlWriter w = XmlWriter.Create(Path, settings))
            {
                w.WriteStartElement("gml", "FeatureCollection", Gml);
                IXGIS_Extent e = Extent;
                if (!e.IsEmpty)
                {
                    w.WriteStartElement("gml", "boundedBy", Gml);
                    w.WriteStartElement("gml", "Box", Gml);
                    w.WriteElementString("gml", "coordinates", Gml, Coordinates(new[] { XGIS_PointClass.Make(e.XMin, e.YMin), XGIS_PointClass.Make(e.XMax, e.YMax) }, false));
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                foreach (IXGIS_Shape shape in ShapeList)
                {
                    w.WriteStartElement("gml", "featureMember", Gml);
                    w.WriteStartElement("Feature");
                    w.WriteAttributeString("fid", shape.Uid.ToString(FileFormat.Inv));
                    foreach (XGIS_FieldInfo field in FieldList)
                    {
                        object value = shape.GetField(field.Name);
                        if (value != null)
                        {
                            w.WriteElementString(field.Name, IXGIS_FieldInfo.Text(value));
                        }
                    }
                    WriteGeometry(w, shape);
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        private static string Coordinates(IEnumerable<XGIS_Point> points, bool close)
        {
            StringBuilder text = new StringBuilder();
            XGIS_Point first = null;
            foreach (XGIS_Point p in points)
            {
                first = first ?? p;
                text.Append(text.Length > 0 ? " " : "").Append(FileFormat.Num(p.X)).Append(',').Append(FileFormat.Num(p.Y));
            }
            if (close && first != null)
            {
                text.Append(' ').Append(FileFormat.Num(first.X)).Append(',').Append(FileFormat.Num(first.Y));
            }
            return text.ToString();
        }

        private static void WriteGeometry(XmlWriter w, IXGIS_Shape shape)
        {
            string[] names;
            switch (shape.Type)
            {
                case XGIS_ShapeType.gisShapeTypePolygon:
                    names = new[] { "multiPolygonProperty", "MultiPolygon", "polygonMember", "Polygon", "outerBoundaryIs", "LinearRing" };
                    break;
                case XGIS_ShapeType.gisShapeTypeArc:
                    names = new[] { "multiLineStringProperty", "MultiLineString", "lineStringMember", "LineString" };
                    break;
                case XGIS_ShapeType.gisShapeTypeMultiPoint:
                    names = new[] { "multiPointProperty", "MultiPoint", "pointMember", "Point" };
                    break;
                default:
                    names = new[] { "pointProperty", "Point" };
                    break;
            }
            w.WriteStartElement("gml", names[0], Gml);
            if (names.Length > 2)
            {
                w.WriteStartElement("gml", names[1], Gml);
            }
            bool multiPoint = shape.Type == XGIS_ShapeType.gisShapeTypeMultiPoint;
            foreach (List<XGIS_Point> part in shape.Parts)
            {
                foreach (List<XGIS_Point> piece in multiPoint ? part.ConvertAll(p => new List<XGIS_Point> { p }) : new List<List<XGIS_Point>> { part })
                {
                    for (int i = names.Length > 2 ? 2 : 1; i < names.Length; i++)
                    {
                        w.WriteStartElement("gml", names[i], Gml);
                    }
                    w.WriteElementString("gml", "coordinates", Gml, Coordinates(piece, shape.Type == XGIS_ShapeType.gisShapeTypePolygon));
                    for (int i = names.Length > 2 ? 2 : 1; i < names.Length; i++)
                    {
                        w.WriteEndElement();
                    }
                }
                if (shape.Type == XGIS_ShapeType.gisShapeTypePoint)
                {
                    break;
                }
            }
            if (names.Length > 2)
            {
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }
    }

    public class XGIS_LayerGML : IXGIS_LayerGML
    {
    }

    public class XGIS_LayerGMLClass : XGIS_LayerGML
    {
    }

    /// <summary>Points in a CSV file: columns X and Y, then one column per field.</summary>
    public class IXGIS_LayerCSV : XGIS_LayerVectorClass
    {
        internal override void ReadData()
        {
            string[] lines = File.ReadAllLines(Path);
            if (lines.Length == 0)
            {
                return;
            }
            List<string> header = Split(lines[0]);
            int ix = header.FindIndex(h => h.Trim().ToUpperInvariant() == "X");
            int iy = header.FindIndex(h => h.Trim().ToUpperInvariant() == "Y");
            for (int i = 0; i < header.Count; i++)
            {
                if (i != ix && i != iy)
                {
                    AddField(header[i].Trim(), XGIS_FieldType.String, 255, 0);
                }
            }
            for (int n = 1; n < lines.Length; n++)
            {
                List<string> cells = Split(lines[n]);
                double x, y;
                if (ix < 0 || iy < 0 || cells.Count <= Math.Max(ix, iy) ||
                    !double.TryParse(cells[ix], NumberStyles.Float, FileFormat.Inv, out x) ||
                    !double.TryParse(cells[iy], NumberStyles.Float, FileFormat.Inv, out y))
                {
                    continue;
                }
                IXGIS_Shape shape = CreateShape(XGIS_ShapeType.gisShapeTypePoint);
                shape.AddPoint(XGIS_PointClass.Make(x, y));
                for (int i = 0; i < cells.Count && i < header.Count; i++)
                {
                    if (i != ix && i != iy)
                    {
                        shape.SetField(header[i].Trim(), cells[i]);
                    }
                }
            }
        }

        private static List<string> Split(string line)
        {
            List<string> cells = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    cells.Add(cell.ToString());
                    cell.Length = 0;
                }
                else
                {
                    cell.Append(c);
                }
            }
            cells.Add(cell.ToString());
            return cells;
        }

        private static string Cell(string text)
        {
            return text.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
        }

        internal override void WriteData()
        {
            StringBuilder text = new StringBuilder("X,Y");
            FieldList.ForEach(f => text.Append(',').Append(Cell(f.Name)));
            text.Append("\r\n");
            foreach (IXGIS_Shape shape in ShapeList)
            {
                XGIS_Point c = shape.Centroid();
                text.Append(FileFormat.Num(c.X)).Append(',').Append(FileFormat.Num(c.Y));
                FieldList.ForEach(f => text.Append(',').Append(Cell(IXGIS_FieldInfo.Text(shape.GetField(f.Name)))));
                text.Append("\r\n");
            }
            File.WriteAllText(Path, text.ToString());
        }
    }

    public class XGIS_LayerCSV : IXGIS_LayerCSV
    {
    }

    public class XGIS_LayerCSVClass : XGIS_LayerCSV
    {
    }

    /// <summary>Writes the shapes as AutoCAD R12 DXF entities (POINT, POLYLINE).</summary>
    public class IXGIS_LayerDXF : XGIS_LayerVectorClass
    {
        internal override void WriteData()
        {
            StringBuilder d = new StringBuilder("0\r\nSECTION\r\n2\r\nENTITIES\r\n");
            foreach (IXGIS_Shape shape in ShapeList)
            {
                bool lines = shape.Type == XGIS_ShapeType.gisShapeTypeArc || shape.Type == XGIS_ShapeType.gisShapeTypePolygon;
                foreach (List<XGIS_Point> part in shape.Parts)
                {
                    if (lines)
                    {
                        d.Append("0\r\nPOLYLINE\r\n8\r\n0\r\n66\r\n1\r\n70\r\n").Append(shape.Type == XGIS_ShapeType.gisShapeTypePolygon ? 1 : 0).Append("\r\n");
                    }
                    foreach (XGIS_Point p in part)
                    {
                        d.Append(lines ? "0\r\nVERTEX\r\n" : "0\r\nPOINT\r\n").Append("8\r\n0\r\n10\r\n").Append(FileFormat.Num(p.X))
                            .Append("\r\n20\r\n").Append(FileFormat.Num(p.Y)).Append("\r\n30\r\n0\r\n");
                    }
                    if (lines)
                    {
                        d.Append("0\r\nSEQEND\r\n");
                    }
                }
            }
            File.WriteAllText(Path, d.Append("0\r\nENDSEC\r\n0\r\nEOF\r\n").ToString());
        }
    }

    public class XGIS_LayerDXF : IXGIS_LayerDXF
    {
    }

    public class XGIS_LayerDXFClass : XGIS_LayerDXF
    {
    }

    /// <summary>Writes the shapes as KML placemarks with their fields as data.</summary>
    public class IXGIS_LayerKML : XGIS_LayerVectorClass
    {
        internal override void WriteData()
        {
            const string Kml = "http://www.opengis.net/kml/2.2";
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter w = XmlWriter.Create(Path, settings))
            {
                w.WriteStartElement("kml", Kml);
                w.WriteStartElement("Document", Kml);
                foreach (IXGIS_Shape shape in ShapeList)
                {
                    w.WriteStartElement("Placemark", Kml);
                    w.WriteElementString("name", Kml, FileFormat.Label(this, shape));
                    w.WriteStartElement("ExtendedData", Kml);
                    foreach (XGIS_FieldInfo field in FieldList)
                    {
                        w.WriteStartElement("Data", Kml);
                        w.WriteAttributeString("name", field.Name);
                        w.WriteElementString("value", Kml, IXGIS_FieldInfo.Text(shape.GetField(field.Name)));
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    w.WriteStartElement("MultiGeometry", Kml);
                    foreach (List<XGIS_Point> part in shape.Parts)
                    {
                        bool area = shape.Type == XGIS_ShapeType.gisShapeTypePolygon;
                        bool line = shape.Type == XGIS_ShapeType.gisShapeTypeArc;
                        foreach (List<XGIS_Point> piece in area || line ? new List<List<XGIS_Point>> { part } : part.ConvertAll(p => new List<XGIS_Point> { p }))
                        {
                            StringBuilder c = new StringBuilder();
                            piece.ForEach(p => c.Append(FileFormat.Num(p.X)).Append(',').Append(FileFormat.Num(p.Y)).Append(' '));
                            if (area && piece.Count > 0)
                            {
                                c.Append(FileFormat.Num(piece[0].X)).Append(',').Append(FileFormat.Num(piece[0].Y));
                            }
                            w.WriteStartElement(area ? "Polygon" : line ? "LineString" : "Point", Kml);
                            if (area)
                            {
                                w.WriteStartElement("outerBoundaryIs", Kml);
                                w.WriteStartElement("LinearRing", Kml);
                            }
                            w.WriteElementString("coordinates", Kml, c.ToString().Trim());
                            if (area)
                            {
                                w.WriteEndElement();
                                w.WriteEndElement();
                            }
                            w.WriteEndElement();
                        }
                    }
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }
    }

    public class XGIS_LayerKML : IXGIS_LayerKML
    {
    }

    public class XGIS_LayerKMLClass : XGIS_LayerKML
    {
    }

    /// <summary>Writes the shapes as a MapInfo interchange file (.mif with its .mid table).</summary>
    public class IXGIS_LayerMIF : XGIS_LayerVectorClass
    {
        internal override void WriteData()
        {
            StringBuilder mif = new StringBuilder("Version 300\r\nCharset \"WindowsLatin1\"\r\nDelimiter \",\"\r\nCoordSys Earth Projection 1, 104\r\n");
            StringBuilder mid = new StringBuilder();
            mif.Append("Columns ").Append(FieldList.Count).Append("\r\n");
            FieldList.ForEach(f => mif.Append("  ").Append(f.Name).Append(" Char(").Append(Math.Max(1, Math.Min(254, f.Width))).Append(")\r\n"));
            mif.Append("Data\r\n");
            foreach (IXGIS_Shape shape in ShapeList)
            {
                List<string> cells = FieldList.ConvertAll(f => "\"" + IXGIS_FieldInfo.Text(shape.GetField(f.Name)).Replace("\"", "\"\"") + "\"");
                mid.Append(string.Join(",", cells.ToArray())).Append("\r\n");
                bool area = shape.Type == XGIS_ShapeType.gisShapeTypePolygon;
                if (area || shape.Type == XGIS_ShapeType.gisShapeTypeArc)
                {
                    mif.Append(area ? "Region " : "Pline Multiple ").Append(shape.Parts.Count).Append("\r\n");
                    foreach (List<XGIS_Point> part in shape.Parts)
                    {
                        mif.Append("  ").Append(part.Count).Append("\r\n");
                        part.ForEach(p => mif.Append(FileFormat.Num(p.X)).Append(' ').Append(FileFormat.Num(p.Y)).Append("\r\n"));
                    }
                }
                else
                {
                    List<XGIS_Point> points = new List<XGIS_Point>();
                    shape.Parts.ForEach(points.AddRange);
                    mif.Append(points.Count == 1 ? "Point" : "MultiPoint " + points.Count);
                    points.ForEach(p => mif.Append(points.Count == 1 ? " " : "\r\n").Append(FileFormat.Num(p.X)).Append(' ').Append(FileFormat.Num(p.Y)));
                    mif.Append("\r\n");
                }
            }
            File.WriteAllText(Path, mif.ToString(), FileFormat.Latin1);
            File.WriteAllText(System.IO.Path.ChangeExtension(Path, ".mid"), mid.ToString(), FileFormat.Latin1);
        }
    }

    public class XGIS_LayerMIF : IXGIS_LayerMIF
    {
    }

    public class XGIS_LayerMIFClass : XGIS_LayerMIF
    {
    }

    /// <summary>Writes points as GPX waypoints and lines and polygon rings as tracks.</summary>
    public class IXGIS_LayerGPX : XGIS_LayerVectorClass
    {
        internal override void WriteData()
        {
            const string Gpx = "http://www.topografix.com/GPX/1/1";
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter w = XmlWriter.Create(Path, settings))
            {
                w.WriteStartElement("gpx", Gpx);
                w.WriteAttributeString("version", "1.1");
                w.WriteAttributeString("creator", "TatukGIS_DK stand-in");
                foreach (IXGIS_Shape shape in ShapeList)
                {
                    bool track = shape.Type == XGIS_ShapeType.gisShapeTypeArc || shape.Type == XGIS_ShapeType.gisShapeTypePolygon;
                    if (track)
                    {
                        w.WriteStartElement("trk", Gpx);
                        w.WriteElementString("name", Gpx, FileFormat.Label(this, shape));
                    }
                    foreach (List<XGIS_Point> part in shape.Parts)
                    {
                        if (track)
                        {
                            w.WriteStartElement("trkseg", Gpx);
                        }
                        foreach (XGIS_Point p in part)
                        {
                            w.WriteStartElement(track ? "trkpt" : "wpt", Gpx);
                            w.WriteAttributeString("lat", FileFormat.Num(p.Y));
                            w.WriteAttributeString("lon", FileFormat.Num(p.X));
                            if (!track)
                            {
                                w.WriteElementString("name", Gpx, FileFormat.Label(this, shape));
                            }
                            w.WriteEndElement();
                        }
                        if (track)
                        {
                            w.WriteEndElement();
                        }
                    }
                    if (track)
                    {
                        w.WriteEndElement();
                    }
                }
                w.WriteEndElement();
            }
        }
    }

    public class XGIS_LayerGPX : IXGIS_LayerGPX
    {
    }

    public class XGIS_LayerGPXClass : XGIS_LayerGPX
    {
    }
}
