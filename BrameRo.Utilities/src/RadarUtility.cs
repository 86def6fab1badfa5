/*
 * Decodes radar product files: it checks whether a file decodes as one of two product types, turns
 * a file into a shapefile or CSV output, and copies the decoded product information into a header
 * record. A RadarProcessor is built for one input file and group name. Its Generate methods take
 * an object argument they never read, so they match a thread-pool work-item callback. Each one
 * subscribes to the decoder's static progress event only while decoding, fills the header from the
 * decoded product, sets OutputFile and then raises RadarProcessed.
 */
namespace BrameRo.Utilities
{
    using System;
    using System.IO;
    using System.Threading;
    using BrameRo.RadarDecoding;

    /// <summary>
    /// Holds the header values as display strings, except ScanTime, which stays a DateTime.
    /// </summary>
    public class RadarHeader
    {
        public string WFO;
        public string SiteID;
        public string Altitude;
        public string Latitude;
        public string Longitude;
        public DateTime ScanTime;
        public string Tilt;
        public string Mode;
        public string ProductID;
        public string ProductDesc;

        public RadarHeader()
        {

        }

        /// <summary>
        /// Converts the scan time to local time in 12-hour form, e.g. 2:05:09 PM, then adds mode,
        /// tilt and elevation on separate CRLF lines.
        /// </summary>
        public override string ToString()
        {
            string mystr = "";
            mystr += "Scan:  ";
            mystr += this.ScanTime.ToLocalTime().ToString("h:mm:ss tt");
            mystr += "\r\nMode:  ";
            mystr += this.Mode;
            mystr += "\r\nTilt:  ";
            mystr += this.Tilt;
            mystr += " degrees\r\nElevation:  ";
            mystr += this.Altitude;
            return mystr;
        }
    }

    public static class RadarUtility
    {
        /// <summary>
        /// Returns true only for P19 or P94 products; any exception while opening or decoding, such
        /// as a missing or undecodable file, gives false instead of propagating.
        /// </summary>
        public static bool IsRadarFile(string filename)
        {
            try
            {
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    RadarProduct.Information info = RadarDecoder.DecodeInformation(fs);
                    if ((info.Type == ProductType.P19) || (info.Type == ProductType.P94))
                        return true;
                    else
                        return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }

    public class RadarProcessor
    {
        public event RadarEventHandler RadarProcessed;
        public event RadarProgressHandler ReportProgress;
        public event RadarProgressHandler ReportShpProgress;
        public event RadarProgressHandler ReportTxtProgress;
        private string _inputFile;
        private string _addToGroup;
        /// <summary>
        /// The shapefile path stores only the file name here, while the CSV path stores the full
        /// input path plus extension.
        /// </summary>
        public string OutputFile;
        private RadarHeader _header;

        /// <summary>
        /// The header starts empty and is filled only by LoadHeader.
        /// </summary>
        public RadarProcessor(string inputFile, string addToGroup)
        {
            this._header = new RadarHeader();
            this._inputFile = inputFile;
            this._addToGroup = addToGroup;
        }

        public RadarHeader Header
        {
            get { return _header; }
        }

        /// <summary>
        /// Decodes only the product information and closes the stream before filling the header;
        /// open or decode failures propagate to the caller.
        /// </summary>
        public void LoadHeader()
        {
            RadarProduct.Information info;

            using (FileStream fs = new FileStream(this._inputFile, FileMode.Open, FileAccess.Read))
            {
                info = RadarDecoder.DecodeInformation(fs);
            }

            this.LoadHeader(info);
        }

        public void LoadHeader(RadarProduct.Information info)
        {
            // Builds the type name, "r" and the zero-based elevation index; e.g. type P19 with
            // ElevationNumber 1 gives "P19r0".
            this._header.ProductID = Convert.ToString(info.Type) + "r" + Convert.ToString(info.ElevationNumber - 1);
            this._header.ProductDesc = info.Description;
            // Math.Round with zero digits rounds midpoints to even, so a height of 12.5 is shown
            // as "12".
            this._header.Altitude = Math.Round(info.Height, 0).ToString();
            this._header.Latitude = info.Latitude.ToString();
            this._header.Longitude = info.Longitude.ToString();
            this._header.WFO = info.WFO;
            this._header.SiteID = info.SiteID.Trim();
            this._header.ScanTime = info.ScanDateTime;
            this._header.Mode = info.OperationalMode.ToString();
            this._header.Tilt = info.ElevationAngle.ToString();
        }

        // Generate shapefile
        public void GenerateShapefilePolygon(object threadContext)
        {
            ManualResetEvent evt = new ManualResetEvent(false);

            RadarProduct product;

            // The decoder's event is static, so the handler is removed again once this decode
            // is done; otherwise later decodes would report to this processor too.
            RadarDecoder.ReportProgress += new EventHandler(this.RadarDecoder_ReportProgress);

            using (FileStream fs = new FileStream(this._inputFile, FileMode.Open, FileAccess.Read))
            {
                // Listeners to RadarProcessed are given the input path plus ".shp" as the output
                // path.
                product = RadarDecoder.DecodeAndSave(fs, this._inputFile, OutputType.ShapeFile, 230);
            }
            // Removing a new delegate instance works because delegates compare equal when they
            // have the same target and method.
            RadarDecoder.ReportProgress -= new EventHandler(this.RadarDecoder_ReportProgress);

            // The header must be filled before RadarProcessed fires, because listeners receive it.
            // It is the same object on every call, so each call overwrites the previous values.
            this.LoadHeader(product.Info);

            // generate output filename
            string outputFile = this._inputFile + ".shp";

            // name for output file
            this.OutputFile = Path.GetFileName(this._inputFile) + ".shp";

            // notify gis application about this product
            if (this.RadarProcessed != null)
                this.RadarProcessed(this._inputFile, outputFile, this._header, this._addToGroup);

            // work complete
            evt.Set();
        }

        /// <summary>
        /// Follows the same decode, header and notify sequence as the shapefile method, but writes
        /// CSV output.
        /// </summary>
        public void GenerateTextFile(object threadContext)
        {
            ManualResetEvent evt = new ManualResetEvent(false);

            RadarProduct product;

            RadarDecoder.ReportProgress += new EventHandler(this.RadarDecoder_ReportProgress);

            using (FileStream fs = new FileStream(this._inputFile, FileMode.Open, FileAccess.Read))
            {
                product = RadarDecoder.DecodeAndSave(fs, this._inputFile, OutputType.Csv, 230);
            }
            RadarDecoder.ReportProgress -= new EventHandler(this.RadarDecoder_ReportProgress);

            this.LoadHeader(product.Info);

            // generate output filename
            this.OutputFile = this._inputFile + ".csv";

            // notify gis application about this product
            if (this.RadarProcessed != null)
                this.RadarProcessed(this._inputFile, this.OutputFile, this._header, this._addToGroup);

            // work complete
            evt.Set();
        }

        private void RadarDecoder_ReportProgress(object sender, EventArgs e)
        {
            // The decoder passes the percentage as the sender; the unboxing cast throws unless
            // sender is a boxed float.
            float percent = (float)sender;

            // Progress is forwarded with this processor as the sender, so listeners can tell
            // concurrent processors apart.
            if (this.ReportProgress != null)
                this.ReportProgress(this, percent);
        }
    }
}
