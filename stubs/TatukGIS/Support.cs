// Stand-in for the TatukGIS Developer Kernel (TatukGIS_DK): INI files, where clauses, the map
// view transform and the plain renderer.
namespace TatukGIS_DK
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>An INI file: ordered sections of ordered keys, names compared without case.</summary>
    internal class IniFile
    {
        private readonly string _path;
        private readonly List<KeyValuePair<string, List<KeyValuePair<string, string>>>> _sections =
            new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();

        internal IniFile(string path)
        {
            _path = path;
            if (!File.Exists(path))
            {
                return;
            }
            List<KeyValuePair<string, string>> keys = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    keys = Section(line.Substring(1, line.Length - 2).Trim(), true);
                }
                else if (keys != null && line.Length > 0 && !line.StartsWith(";") && line.Contains("="))
                {
                    int i = line.IndexOf('=');
                    keys.Add(new KeyValuePair<string, string>(line.Substring(0, i).Trim(), line.Substring(i + 1).Trim()));
                }
            }
        }

        internal IEnumerable<string> SectionNames
        {
            get
            {
                foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> s in _sections)
                {
                    yield return s.Key;
                }
            }
        }

        internal List<KeyValuePair<string, string>> Section(string name, bool create)
        {
            foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> s in _sections)
            {
                if (string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return s.Value;
                }
            }
            if (!create)
            {
                return null;
            }
            List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
            _sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(name, keys));
            return keys;
        }

        internal void RemoveSections(Predicate<string> match)
        {
            _sections.RemoveAll(s => match(s.Key));
        }

        internal string Read(string section, string key, string defaultValue)
        {
            List<KeyValuePair<string, string>> keys = Section(section, false);
            if (keys != null)
            {
                foreach (KeyValuePair<string, string> pair in keys)
                {
                    if (string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase))
                    {
                        return pair.Value;
                    }
                }
            }
            return defaultValue;
        }

        internal bool ReadBool(string section, string key, bool defaultValue)
        {
            string value = Read(section, key, null);
            if (value == null)
            {
                return defaultValue;
            }
            value = value.ToUpperInvariant();
            return value == "TRUE" || value == "1" || value == "YES" || value == "T";
        }

        internal void Write(string section, string key, string value)
        {
            List<KeyValuePair<string, string>> keys = Section(section, true);
            int i = keys.FindIndex(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));
            KeyValuePair<string, string> pair = new KeyValuePair<string, string>(key, value ?? "");
            if (i >= 0)
            {
                keys[i] = pair;
            }
            else
            {
                keys.Add(pair);
            }
        }

        internal void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> s in _sections)
            {
                text.Append('[').Append(s.Key).Append("]\r\n");
                foreach (KeyValuePair<string, string> pair in s.Value)
                {
                    text.Append(pair.Key).Append('=').Append(pair.Value).Append("\r\n");
                }
                text.Append("\r\n");
            }
            File.WriteAllText(_path, text.ToString());
        }

        /// <summary>
        /// Reads drawing parameters: the default set from a section, then the sets of the sections
        /// "section\Section1", "section\Section2" … (chosen by their Query), each starting from the
        /// default set. False when the file has none.
        /// </summary>
        internal bool ReadParams(XGIS_ParamsList list, string section)
        {
            List<KeyValuePair<string, string>> keys = Section(section, false) ?? new List<KeyValuePair<string, string>>();
            if (Section(section + "\\Section1", false) == null && !keys.Exists(k => k.Key.StartsWith("Area.") ||
                k.Key.StartsWith("Line.") || k.Key.StartsWith("Marker.") || k.Key == "Transparency"))
            {
                return false;
            }
            list.Sections.Clear();
            list.Sections.Add(ReadParams(section, new XGIS_ParamsSectionVector()));
            for (int i = 1; Section(section + "\\Section" + i, false) != null; i++)
            {
                list.Sections.Add(ReadParams(section + "\\Section" + i, list.Default.Copy()));
            }
            return true;
        }

        private XGIS_ParamsSectionVector ReadParams(string section, XGIS_ParamsSectionVector p)
        {
            p.Query = Read(section, "Query", "");
            p.Visible = ReadBool(section, "Visible", p.Visible);
            p.Transparency = ReadInt(section, "Transparency", p.Transparency);
            p.AreaColor = ReadColor(section, "Area.Color", p.AreaColor);
            p.AreaOutlineColor = ReadColor(section, "Area.OutlineColor", p.AreaOutlineColor);
            p.AreaOutlineWidth = ReadInt(section, "Area.OutlineWidth", p.AreaOutlineWidth);
            p.LineColor = ReadColor(section, "Line.Color", p.LineColor);
            p.LineWidth = ReadInt(section, "Line.Width", p.LineWidth);
            p.Marker.Color = ReadColor(section, "Marker.Color", p.Marker.Color);
            p.Marker.OutlineColor = ReadColor(section, "Marker.OutlineColor", p.Marker.OutlineColor);
            p.Marker.Size = ReadInt(section, "Marker.Size", p.Marker.Size);
            string symbol = Read(section, "Marker.Symbol", "");
            if (symbol.Length > 0)
            {
                p.Marker.Symbol = new XGIS_SymbolList().Prepare(symbol);
            }
            return p;
        }

        /// <summary>Writes the default set into a section and the others into its sub-sections.</summary>
        internal void WriteParams(XGIS_ParamsList list, string section)
        {
            ClearParams(section);
            for (int i = 0; i < list.Sections.Count; i++)
            {
                XGIS_ParamsSectionVector p = list.Sections[i];
                string name = i == 0 ? section : section + "\\Section" + i;
                if (i > 0)
                {
                    Write(name, "Query", p.Query);
                }
                Write(name, "Visible", p.Visible ? "TRUE" : "FALSE");
                Write(name, "Transparency", p.Transparency.ToString(CultureInfo.InvariantCulture));
                Write(name, "Area.Color", ColorText(p.AreaColor));
                Write(name, "Area.OutlineColor", ColorText(p.AreaOutlineColor));
                Write(name, "Area.OutlineWidth", p.AreaOutlineWidth.ToString(CultureInfo.InvariantCulture));
                Write(name, "Line.Color", ColorText(p.LineColor));
                Write(name, "Line.Width", p.LineWidth.ToString(CultureInfo.InvariantCulture));
                Write(name, "Marker.Color", ColorText(p.Marker.Color));
                Write(name, "Marker.OutlineColor", ColorText(p.Marker.OutlineColor));
                Write(name, "Marker.Size", p.Marker.Size.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>Removes the drawing parameters from a section and its sub-sections.</summary>
        internal void ClearParams(string section)
        {
            RemoveSections(s => s.StartsWith(section + "\\Section", StringComparison.OrdinalIgnoreCase));
            Section(section, true).RemoveAll(k => k.Key.StartsWith("Area.") || k.Key.StartsWith("Line.") ||
                k.Key.StartsWith("Marker.") || k.Key == "Transparency" || k.Key == "Visible");
        }

        private int ReadInt(string section, string key, int defaultValue)
        {
            int value;
            return int.TryParse(Read(section, key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>A colour as #RRGGBB, a decimal OLE colour (0xBBGGRR) or a colour name.</summary>
        private uint ReadColor(string section, string key, uint defaultValue)
        {
            string text = Read(section, key, "");
            uint value;
            if (text.StartsWith("#") && text.Length == 7 && uint.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return ((value & 0xFF) << 16) | (value & 0xFF00) | ((value >> 16) & 0xFF);
            }
            if (uint.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            Color named = Color.FromName(text);
            return named.IsKnownColor ? (uint)ColorTranslator.ToOle(named) : defaultValue;
        }

        private static string ColorText(uint ole)
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", ole & 0xFF, (ole >> 8) & 0xFF, (ole >> 16) & 0xFF);
        }
    }

    /// <summary>
    /// A where clause: comparisons (= &lt;&gt; != &lt; &gt; &lt;= &gt;=) of a field with a number, a
    /// 'text' or NULL, IS [NOT] NULL, joined by AND, OR, NOT and brackets. An empty clause matches all.
    /// </summary>
    internal class Query
    {
        private readonly List<string> _tokens;
        private int _pos;
        private IXGIS_Shape _shape;

        private Query(List<string> tokens)
        {
            _tokens = tokens;
        }

        internal static Query Parse(string where)
        {
            List<string> tokens = new List<string>();
            string s = where ?? "";
            for (int i = 0; i < s.Length;)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'')
                {
                    int end = i + 1;
                    StringBuilder text = new StringBuilder("'");
                    while (end < s.Length && (s[end] != '\'' || (end + 1 < s.Length && s[end + 1] == '\'')))
                    {
                        text.Append(s[end]);
                        end += s[end] == '\'' ? 2 : 1;
                    }
                    tokens.Add(text.ToString());
                    i = end + 1;
                }
                else if ("<>=!".IndexOf(c) >= 0)
                {
                    int len = i + 1 < s.Length && "<>=".IndexOf(s[i + 1]) >= 0 ? 2 : 1;
                    tokens.Add(s.Substring(i, len));
                    i += len;
                }
                else if (c == '(' || c == ')')
                {
                    tokens.Add(c.ToString());
                    i++;
                }
                else
                {
                    int end = i;
                    while (end < s.Length && !char.IsWhiteSpace(s[end]) && "<>=!()'".IndexOf(s[end]) < 0)
                    {
                        end++;
                    }
                    tokens.Add(s.Substring(i, end - i));
                    i = end;
                }
            }
            return new Query(tokens);
        }

        internal bool Matches(IXGIS_Shape shape)
        {
            if (_tokens.Count == 0)
            {
                return true;
            }
            _shape = shape;
            _pos = 0;
            return Or();
        }

        private string Peek()
        {
            return _pos < _tokens.Count ? _tokens[_pos] : "";
        }

        private bool Accept(string token)
        {
            if (string.Equals(Peek(), token, StringComparison.OrdinalIgnoreCase))
            {
                _pos++;
                return true;
            }
            return false;
        }

        private bool Or()
        {
            bool value = And();
            while (Accept("OR"))
            {
                value = And() | value;
            }
            return value;
        }

        private bool And()
        {
            bool value = Not();
            while (Accept("AND"))
            {
                value = Not() & value;
            }
            return value;
        }

        private bool Not()
        {
            if (Accept("NOT"))
            {
                return !Not();
            }
            if (Accept("("))
            {
                bool value = Or();
                Accept(")");
                return value;
            }
            return Comparison();
        }

        private bool Comparison()
        {
            object left = Operand();
            if (Accept("IS"))
            {
                bool not = Accept("NOT");
                Accept("NULL");
                return IsNull(left) != not;
            }
            string op = _pos < _tokens.Count ? _tokens[_pos++] : "";
            if (Accept("NULL"))
            {
                return op == "=" ? IsNull(left) : !IsNull(left);
            }
            object right = Operand();
            if (IsNull(left) || IsNull(right))
            {
                return false;
            }
            double a, b;
            int c = Number(left, out a) && Number(right, out b) ? a.CompareTo(b)
                : string.Compare(IXGIS_FieldInfo.Text(left).Trim(), IXGIS_FieldInfo.Text(right).Trim(), StringComparison.OrdinalIgnoreCase);
            // An operator this parser does not know, such as LIKE, falls through to false here.
            // TatukGIS evaluates LIKE in its where clauses.
            switch (op)
            {
                case "=": return c == 0;
                case "<>":
                case "!=": return c != 0;
                case "<": return c < 0;
                case ">": return c > 0;
                case "<=": return c <= 0;
                case ">=": return c >= 0;
                default: return false;
            }
        }

        private object Operand()
        {
            string token = _pos < _tokens.Count ? _tokens[_pos++] : "";
            double number;
            if (token.StartsWith("'"))
            {
                return token.Substring(1);
            }
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            return _shape.GetField(token.Trim('"', '[', ']'));
        }

        private static bool IsNull(object value)
        {
            return value == null || (value is string && ((string)value).Trim().Length == 0);
        }

        private static bool Number(object value, out double number)
        {
            if (value is double)
            {
                number = (double)value;
                return true;
            }
            return double.TryParse(IXGIS_FieldInfo.Text(value), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }
    }

    /// <summary>The linear map→screen transform: the top-left map point and pixels per map unit.</summary>
    internal class MapView
    {
        internal double Left;
        internal double Top;
        internal double Scale;
        internal int Width;
        internal int Height;

        internal PointF ToScreen(double x, double y)
        {
            return new PointF((float)((x - Left) * Scale), (float)((Top - y) * Scale));
        }

        internal XGIS_ExtentClass Extent
        {
            get { return IXGIS_Extent.Make(Left, Top - Height / Scale, Left + Width / Scale, Top); }
        }

        /// <summary>The view that shows an extent whole and centred in a window.</summary>
        internal static MapView Fit(IXGIS_Extent extent, int width, int height)
        {
            MapView view = new MapView();
            view.Width = Math.Max(1, width);
            view.Height = Math.Max(1, height);
            double w = Math.Max(extent.XMax - extent.XMin, 1e-9);
            double h = Math.Max(extent.YMax - extent.YMin, 1e-9);
            view.Scale = Math.Min(view.Width / w, view.Height / h);
            view.Left = (extent.XMin + extent.XMax) / 2 - view.Width / view.Scale / 2;
            view.Top = (extent.YMin + extent.YMax) / 2 + view.Height / view.Scale / 2;
            return view;
        }
    }

    /// <summary>Draws vector layers plainly: polygons filled and outlined, lines, point markers.</summary>
    internal static class Renderer
    {
        internal static void DrawLayer(Graphics g, MapView view, IXGIS_LayerVector layer)
        {
            XGIS_ExtentClass visible = view.Extent;
            List<KeyValuePair<XGIS_ParamsSectionVector, Query>> sections = new List<KeyValuePair<XGIS_ParamsSectionVector, Query>>();
            for (int i = 1; i < layer.ParamsList.Sections.Count; i++)
            {
                XGIS_ParamsSectionVector section = layer.ParamsList.Sections[i];
                sections.Add(new KeyValuePair<XGIS_ParamsSectionVector, Query>(section, Query.Parse(section.Query)));
            }
            foreach (IXGIS_Shape shape in layer.ShapeList.ToArray())
            {
                if (!shape.Extent.Intersects(visible))
                {
                    continue;
                }
                XGIS_ParamsSectionVector p = shape.OwnParams;
                if (p == null)
                {
                    p = layer.ParamsList.Default;
                    foreach (KeyValuePair<XGIS_ParamsSectionVector, Query> section in sections)
                    {
                        if (section.Value.Matches(shape))
                        {
                            p = section.Key;
                            break;
                        }
                    }
                }
                if (p.Visible)
                {
                    DrawShape(g, view, shape, p);
                }
            }
        }

        private static Color Ole(uint color)
        {
            return ColorTranslator.FromOle((int)(color & 0xFFFFFF));
        }

        private static void DrawShape(Graphics g, MapView view, IXGIS_Shape shape, XGIS_ParamsSectionVector p)
        {
            Color selected = Color.Yellow;
            if (shape.Type == XGIS_ShapeType.gisShapeTypePolygon || shape.Type == XGIS_ShapeType.gisShapeTypeArc)
            {
                bool area = shape.Type == XGIS_ShapeType.gisShapeTypePolygon;
                using (GraphicsPath path = new GraphicsPath(FillMode.Alternate))
                {
                    foreach (List<XGIS_Point> part in shape.Parts)
                    {
                        if (part.Count < 2)
                        {
                            continue;
                        }
                        PointF[] points = part.ConvertAll(q => view.ToScreen(q.X, q.Y)).ToArray();
                        path.StartFigure();
                        path.AddLines(points);
                        if (area)
                        {
                            path.CloseFigure();
                        }
                    }
                    int alpha = Math.Max(0, Math.Min(255, p.Transparency * 255 / 100));
                    if (area)
                    {
                        using (Brush brush = new SolidBrush(Color.FromArgb(alpha, Ole(p.AreaColor))))
                        {
                            g.FillPath(brush, path);
                        }
                    }
                    Color outline = shape.IsSelected ? selected : Ole(area ? p.AreaOutlineColor : p.LineColor);
                    using (Pen pen = new Pen(Color.FromArgb(shape.IsSelected ? 255 : alpha, outline), shape.IsSelected ? 3 : Math.Max(1, area ? p.AreaOutlineWidth : p.LineWidth)))
                    {
                        g.DrawPath(pen, path);
                    }
                }
                return;
            }
            XGIS_ParamsMarker m = p.Marker;
            int size = m.Pixels;
            foreach (List<XGIS_Point> part in shape.Parts)
            {
                foreach (XGIS_Point q in part)
                {
                    PointF c = view.ToScreen(q.X, q.Y);
                    if (m.Symbol != null && m.Symbol.Picture != null)
                    {
                        GraphicsState state = g.Save();
                        g.TranslateTransform(c.X, c.Y);
                        g.RotateTransform((float)(m.SymbolRotate * 180 / Math.PI));
                        float w = m.Symbol.Picture.Height == 0 ? size : size * m.Symbol.Picture.Width / (float)m.Symbol.Picture.Height;
                        g.DrawImage(m.Symbol.Picture, -w / 2, -size / 2f, w, size);
                        g.Restore(state);
                        continue;
                    }
                    RectangleF r = new RectangleF(c.X - size / 2f, c.Y - size / 2f, size, size);
                    using (Brush brush = new SolidBrush(Ole(m.Color)))
                    using (Pen pen = new Pen(shape.IsSelected ? selected : Ole(m.OutlineColor)))
                    {
                        g.FillEllipse(brush, r);
                        g.DrawEllipse(pen, r);
                    }
                }
            }
        }
    }
}
