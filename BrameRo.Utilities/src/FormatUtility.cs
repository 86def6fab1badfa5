using System;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

namespace BrameRo.Utilities
{
    /// <summary>
    /// Tells the kinds of files and addresses apart, and formats text for XML, chat and overlays.
    /// </summary>
    public static class FormatUtility
    {
        /// <summary>
        /// What the contouring can start from: a shapefile's points, or a text file of
        /// longitude,latitude,value lines (what ContourUtility reads).
        /// </summary>
        public enum ContourFileFormat
        {
            None,
            ArcGisShapefile,
            Lsi
        }

        /// <summary>
        /// The layer files the GIS opens, and the export formats in the order Map's export reads
        /// the chosen filter index (1 shapefile, 2 DXF, 3 GML, 4 KML, 5 MapInfo, 6 GPX).
        /// </summary>
        private static readonly string[] GISFormats = { ".shp", ".gml", ".kml", ".csv", ".dxf", ".mif", ".gpx" };
        private const string GISFormatsFilter = "GIS layers (*.shp;*.gml;*.kml;*.csv;*.dxf;*.mif;*.gpx)|*.shp;*.gml;*.kml;*.csv;*.dxf;*.mif;*.gpx|All files (*.*)|*.*";
        private const string GISExportFormatsFilter = "ESRI Shapefile (*.shp)|*.shp|AutoCAD DXF (*.dxf)|*.dxf|GML (*.gml)|*.gml|Google Earth KML (*.kml)|*.kml|MapInfo (*.mif)|*.mif|GPS Exchange (*.gpx)|*.gpx";

        /// <summary>
        /// An absolute address: a web address, or a file given by its full path.
        /// </summary>
        public static bool IsUrl(string text)
        {
            Uri uri;
            return text != null && Uri.TryCreate(text.Trim(), UriKind.Absolute, out uri);
        }

        public static bool IsSupportedGISFormat(string path)
        {
            return Array.IndexOf(GISFormats, Path.GetExtension(path).ToLower()) >= 0;
        }

        public static string GetSupportedGISFormatsAsDialogFilter()
        {
            return GISFormatsFilter;
        }

        public static string GetSupportedGISExportFormatsAsDialogFilter()
        {
            return GISExportFormatsFilter;
        }

        public static ContourFileFormat IsContourDataFile(string path)
        {
            if (path.ToLower().EndsWith(".shp") && File.Exists(path))
            {
                return ContourFileFormat.ArcGisShapefile;
            }
            if (IsCSVFormat(path))
            {
                return ContourFileFormat.Lsi;
            }
            return ContourFileFormat.None;
        }

        /// <summary>
        /// The first lines of the file, as text; null when it is missing or binary.
        /// </summary>
        private static string ReadStart(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            char[] buffer = new char[4096];
            int count;
            using (StreamReader sr = new StreamReader(path))
            {
                count = sr.ReadBlock(buffer, 0, buffer.Length);
            }
            string text = new string(buffer, 0, count);
            return text.IndexOf('\0') >= 0 ? null : text.TrimStart();
        }

        /// <summary>
        /// Text whose first line holds comma-separated columns and which is not XML.
        /// </summary>
        public static bool IsCSVFormat(string path)
        {
            string text = ReadStart(path);
            if (text == null || text.StartsWith("<"))
            {
                return false;
            }
            return text.Split('\n')[0].Contains(",");
        }

        /// <summary>
        /// A file whose content starts with an XML root element.
        /// </summary>
        public static bool IsXmlFormat(string path)
        {
            return XmlRoot(path) != null;
        }

        /// <summary>
        /// An XML file holding one &lt;layer&gt; definition, which LayerDefinition reads.
        /// </summary>
        public static bool IsLayerDefinitionFromFile(string path)
        {
            return XmlRoot(path) == "layer";
        }

        private static string XmlRoot(string path)
        {
            string text = ReadStart(path);
            if (text == null || !text.StartsWith("<"))
            {
                return null;
            }
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(path, settings))
                {
                    reader.MoveToContent();
                    return reader.NodeType == XmlNodeType.Element ? reader.LocalName.ToLower() : null;
                }
            }
            catch (XmlException)
            {
                return null;
            }
        }

        /// <summary>
        /// A palette file that reads and holds at least one value,color stop.
        /// </summary>
        public static bool IsValidPaletteFile(string path)
        {
            try
            {
                return File.Exists(path) && new ContourPalette(path).ColorArray.Count > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The local time's offset from UTC in hours, e.g. -6 for Central Standard Time.
        /// </summary>
        public static double GetTimeZoneOffset()
        {
            return TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
        }

        public static string EscapeXml(string text)
        {
            return SecurityElement.Escape(text);
        }

        public static string UnescapeXml(this string text)
        {
            if (text == null)
            {
                return null;
            }
            return text.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }

        /// <summary>
        /// Keeps the digits, signs and decimal separator, so "45.5 dBZ" gives "45.5".
        /// </summary>
        public static string RemoveNonNumericElements(string text)
        {
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (char.IsDigit(c) || c == '-' || c == '+' || separator.IndexOf(c) >= 0)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Fills the tokens of an overlay text: {MapTitle}, {Date}, {Time}, {UtcDate}, {UtcTime}.
        /// </summary>
        public static string ReplaceTokens(this string text, string mapTitle)
        {
            DateTime now = DateTime.Now;
            return text.Replace("{MapTitle}", mapTitle)
                .Replace("{Date}", now.ToShortDateString())
                .Replace("{Time}", now.ToShortTimeString())
                .Replace("{UtcDate}", now.ToUniversalTime().ToShortDateString())
                .Replace("{UtcTime}", now.ToUniversalTime().ToShortTimeString());
        }
    }
}
