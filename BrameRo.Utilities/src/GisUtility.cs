using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using BrameRo.Utilities.Classes;
using TatukGIS_DK;

namespace BrameRo.Utilities
{
    /// <summary>
    /// Map arithmetic on longitude/latitude points (X is longitude, Y latitude, in degrees), shape
    /// field access, the radar sites list, and the layer .ini files that colour contoured and
    /// gridded layers.
    /// </summary>
    public static class GisUtility
    {
        /// <summary>
        /// Miles in one degree of a great circle: the figure the map uses (69.047 * cos(latitude)
        /// miles per degree of longitude).
        /// </summary>
        public const double MilesPerDegree = 69.047;

        private static List<string[]> _radarSites;

        #region Fields
        /// <summary>
        /// A field's value as text; null when the shape's layer has no such field or it is unset.
        /// </summary>
        public static string GetField(IXGIS_Shape shp, string name)
        {
            object value = shp.GetField(name);
            if (value == null)
            {
                return null;
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static string GetField(IXGIS_Shape shp, string name, string defaultValue)
        {
            string value = GetField(shp, name);
            return String.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public static DateTime GetDateField(IXGIS_Shape shp, string name, DateTime defaultValue)
        {
            object value = shp.GetField(name);
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            DateTime date;
            string text = GetField(shp, name, "");
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ||
                DateTime.TryParse(text, out date))
            {
                return date;
            }
            return defaultValue;
        }

        public static int GetIntegerField(IXGIS_Shape shp, string name, int defaultValue)
        {
            double value;
            return Double.TryParse(GetField(shp, name, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (int)value : defaultValue;
        }

        /// <summary>
        /// True, T, Y or 1 read as true, False, F, N or 0 as false.
        /// </summary>
        public static bool GetBoolField(IXGIS_Shape shp, string name, bool defaultValue)
        {
            switch (GetField(shp, name, "").ToUpperInvariant())
            {
                case "TRUE":
                case "T":
                case "Y":
                case "1":
                    return true;
                case "FALSE":
                case "F":
                case "N":
                case "0":
                    return false;
                default:
                    return defaultValue;
            }
        }
        #endregion

        #region Distances and screen positions
        public static double DegreeToRadian(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        /// <summary>
        /// The great-circle distance between two points, in miles (the unit of the /distance
        /// argument a perimeter alert passes).
        /// </summary>
        public static double Distance(IXGIS_Point from, IXGIS_Point to)
        {
            double lat1 = DegreeToRadian(from.Y);
            double lat2 = DegreeToRadian(to.Y);
            double dLat = lat2 - lat1;
            double dLon = DegreeToRadian(to.X - from.X);
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * Math.Asin(Math.Min(1, Math.Sqrt(a))) * 180.0 / Math.PI * MilesPerDegree;
        }

        /// <summary>
        /// The initial bearing from one point to another, in degrees clockwise from north, 0 to
        /// 360 (the unit of the /bearing argument).
        /// </summary>
        public static double Bearing(IXGIS_Point from, IXGIS_Point to)
        {
            double lat1 = DegreeToRadian(from.Y);
            double lat2 = DegreeToRadian(to.Y);
            double dLon = DegreeToRadian(to.X - from.X);
            double y = Math.Sin(dLon) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon);
            return (Math.Atan2(y, x) * 180.0 / Math.PI + 360.0) % 360.0;
        }

        /// <summary>
        /// A perimeter's range, given in degrees of longitude, in miles at the center's latitude,
        /// to two decimals.
        /// </summary>
        public static double DistanceInMiles(double range, IXGIS_Point center)
        {
            return Math.Round(range * MilesPerDegree * Math.Cos(DegreeToRadian(center.Y)), 2);
        }

        public static double PixelsPerDegreeX(IXGIS_Extent extent, int width)
        {
            return width / (extent.XMax - extent.XMin);
        }

        /// <summary>
        /// Where a map point falls in a picture of width by height pixels showing extent.
        /// </summary>
        public static Point CalculatePixelPosition(IXGIS_Point point, IXGIS_Extent extent, int width, int height)
        {
            return new Point(
                (int)Math.Round((point.X - extent.XMin) * width / (extent.XMax - extent.XMin)),
                (int)Math.Round((extent.YMax - point.Y) * height / (extent.YMax - extent.YMin)));
        }

        /// <summary>
        /// An extent written as "xmin,ymin,xmax,ymax" (invariant numbers), e.g. "-125,24,-66,50".
        /// </summary>
        public static XGIS_Extent GetExtentFromString(string text)
        {
            string[] parts = text.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            XGIS_Extent extent = new XGIS_ExtentClass();
            extent.XMin = Double.Parse(parts[0], CultureInfo.InvariantCulture);
            extent.YMin = Double.Parse(parts[1], CultureInfo.InvariantCulture);
            extent.XMax = Double.Parse(parts[2], CultureInfo.InvariantCulture);
            extent.YMax = Double.Parse(parts[3], CultureInfo.InvariantCulture);
            return extent;
        }
        #endregion

        #region Radar sites
        /// <summary>
        /// Reads the radar sites list shipped in the program's Data folder: one site a line,
        /// "id,latitude,longitude,name".
        /// </summary>
        public static void LoadRadarSitesIntoMemory()
        {
            List<string[]> sites = new List<string[]>();
            foreach (string line in File.ReadAllLines(Path.Combine(Path.Combine(IOUtility.GetApplicationRoot(), "Data"), "RadarSites.txt")))
            {
                string[] site = line.Split(new char[] { ',' }, 4);
                if (site.Length >= 3 && !line.StartsWith(";"))
                {
                    sites.Add(site);
                }
            }
            _radarSites = sites;
        }

        /// <summary>
        /// The id of the radar site nearest to the point, as the list spells it (e.g. "ktlx").
        /// </summary>
        public static string GetNearestRadarStation(double latitude, double longitude)
        {
            if (_radarSites == null)
            {
                LoadRadarSitesIntoMemory();
            }
            XGIS_Point here = new XGIS_PointClass();
            here.X = longitude;
            here.Y = latitude;
            string nearest = "";
            double best = Double.MaxValue;
            foreach (string[] site in _radarSites)
            {
                XGIS_Point p = new XGIS_PointClass();
                p.Y = Double.Parse(site[1], CultureInfo.InvariantCulture);
                p.X = Double.Parse(site[2], CultureInfo.InvariantCulture);
                double d = Distance(here, p);
                if (d < best)
                {
                    best = d;
                    nearest = site[0].Trim();
                }
            }
            return nearest;
        }
        #endregion

        #region Layer .ini files
        private static string Html(Color c)
        {
            return String.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
        }

        private static string Number(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes the .ini beside a contoured or radar shapefile: one section per level, choosing
        /// the shapes whose VALUE lies from that level up to the next, filled (polygons) or drawn
        /// (lines) in the palette's colour for the level. Levels under the palette's filter or
        /// lowest stop are left out, so they are not drawn.
        /// </summary>
        public static void GenerateContouredIni(ContourPalette palette, ShapefileType type, double[] levels, string iniPath)
        {
            File.Delete(iniPath);
            IniReader ini = new IniReader(iniPath);
            ini.Section = "TatukGIS Layer";
            ini.WriteString("Transparency", palette.Transparency.ToString());
            ini.WriteString("Area.OutlineWidth", palette.OutlineWidth.ToString());
            ini.WriteString("Area.OutlineColor", Html(palette.OutlineColor));
            ini.WriteString("Line.Width", palette.LineWidth.ToString());

            int section = 0;
            for (int i = 0; i < levels.Length; i++)
            {
                Color color = palette.ParseColor(levels[i]);
                if (color == Color.Transparent || levels[i] < palette.Filter)
                {
                    continue;
                }
                ini.Section = "TatukGIS Layer\\Section" + (++section);
                string query = "VALUE >= " + Number(levels[i]);
                if (i + 1 < levels.Length)
                {
                    query += " AND VALUE < " + Number(levels[i + 1]);
                }
                ini.WriteString("Query", query);
                ini.WriteString("Legend", Number(levels[i]));
                ini.WriteString(type == ShapefileType.Polygon ? "Area.Color" : "Line.Color", Html(color));
            }
            ini.Save();
        }

        /// <summary>
        /// Writes the .ini beside a gridded point layer: the marker the effect settings name, its
        /// labels, and one section per size or colour ramp over the render field.
        /// </summary>
        public static void GenerateGriddedSymbolsIni(EffectsSettings settings, string path)
        {
            SymbolMarker marker = settings.SymbolSettings;
            File.Delete(path);
            IniReader ini = new IniReader(path);
            ini.Section = "TatukGIS Layer";
            ini.WriteString("Marker.Style", marker.Type.ToString());
            ini.WriteString("Marker.Symbol", marker.Type == SymbolType.CGM ? marker.Path : "");
            ini.WriteString("Marker.Size", marker.Size.ToString());
            ini.WriteString("Marker.Color", Html(marker.Color));
            ini.WriteString("Marker.OutlineWidth", marker.OutlineWidth.ToString());
            ini.WriteString("Marker.OutlineColor", Html(marker.OutlineColor));
            ini.WriteString("Marker.SymbolRotate", marker.Rotate.ToString());
            ini.WriteString("Marker.RotateField", marker.RotateField);
            if (settings.ShowLabels)
            {
                ini.WriteString("Label.Field", settings.Field);
                ini.WriteString("Label.Font", settings.LabelFont.Name);
                ini.WriteString("Label.Size", Number(settings.LabelFont.Size));
                ini.WriteString("Label.Color", Html(settings.LabelColor));
                ini.WriteString("Label.Shadow", settings.LabelShadow.ToString());
            }

            if ((marker.RenderSize || marker.RenderColor) && marker.RenderField.Length > 0)
            {
                for (int i = 0; i < marker.RenderSettings.Count; i++)
                {
                    RenderSettings rs = marker.RenderSettings[i];
                    ini.Section = "TatukGIS Layer\\Section" + (i + 1);
                    ini.WriteString("Query", String.Format("{0} >= {1} AND {0} <= {2}", marker.RenderField, Number(rs.MinValue), Number(rs.MaxValue)));
                    if (marker.RenderColor)
                    {
                        ini.WriteString("Render.StartColor", Html(rs.StartColor));
                        ini.WriteString("Render.EndColor", Html(rs.EndColor));
                    }
                    if (marker.RenderSize)
                    {
                        ini.WriteString("Render.StartSize", rs.StartSize.ToString());
                        ini.WriteString("Render.EndSize", rs.EndSize.ToString());
                    }
                }
            }
            ini.Save();
        }
        #endregion
    }
}
