using System;

namespace BrameRo.Utilities.Classes.Layers {
    /// <summary>
    /// MRMS Radar layer dynamic layer class
    /// </summary>
    public class LayerRadar : LayerDynamic {
        #region Private Variables
        private RadarHeader _header;
        private string _productID;
        private double[] _dbzValues;
        #endregion

        #region Construction
        /// <summary>
        /// Instantiates an blank LayerRadar object
        /// </summary>
        public LayerRadar() {
        }
        /// <summary>
        /// Instantiates a LayerRadar object based on the sent parameters
        /// </summary>
        /// <param name="name">The name for the layer</param>
        /// <param name="path">The root directory of the project file</param>
        public LayerRadar(string name, string path) {
            Initialize(name, path);
        }
        /// <summary>
        /// Instantiates a LayerRadar object based on the sent parameters
        /// </summary>
        /// <param name="layer">The LayerBase to copy data from</param>
        public LayerRadar(LayerBase layer) {
            LoadDynamicSettings(layer);
            // A layer copied from a LayerBase always starts with this default product ID; the
            // IniReader constructor falls back to the same value.
            _productID = "p19r0";
        }
        /// <summary>
        /// Instantiates a LayerRadar object based on the sent parameters
        /// </summary>
        /// <param name="project">The project IniReader that is currently being loaded</param>
        public LayerRadar(IniReader project) {
            LoadDynamicSettings(project);
            _productID = project.ReadString("_Radar.ProductID", "p19r0");
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Get/Set the dbz values that should be used to generate contour lines
        /// </summary>
		public double[] DbzValues {
            get {
                return _dbzValues;
            }
            set {
                _dbzValues = value;
            }
        }
		/// <summary>
		/// Get/Set the MRMS radar product ID for this layer
		/// </summary>
		public string RadarProductID {
			get {
				return _productID;
			}
			set {
				_productID = value;
			}
		}
		/// <summary>
		/// Get the path to the shapefile that has been generated for the radar polygons in this layer
		/// </summary>
        public string ShapeFile {
            get {
                return GetBinPath() + ".shp";
            }
        }
		/// <summary>
		/// Get/Set the RadarHeader object containing information about the Binary data within this layer
		/// </summary>
		public RadarHeader Header {
			get {
				return _header;
			}
			set {
				_header = value;
                // Setting the header also overwrites the product ID, so a null header throws here
                // and any ID set earlier through RadarProductID is replaced.
                _productID = _header.ProductID;
			}
		}
		/// <summary>
		/// Gets the type of dynamic layer this is
		/// </summary>
		public override LayerType Type {
			get {
				return LayerType.Radar;
			}
		}
		/// <summary>
		/// Gets the comments for this layer. If a RadarHeader is loaded, the text is the header's ToString
		/// function instead of any comments that are loaded into the layer
		/// </summary>
        public override string Comments {
            get {
                // With a header loaded, stored comments are hidden but still kept, since the
                // setter writes through to the base.
                if (_header != null) {
                    return _header.ToString();
                }
                return base.Comments;
            }
            set {
                base.Comments = value;
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// A private function that returns a path based on the root file name + bin extension
        /// </summary>
        /// <returns>File path</returns>
        private string GetBinPath() {
            // The bin file name is the last path segment of the first update URL, so UpdateUrls
            // must hold at least one entry or this throws. For a URL ending in "/data/file.bin"
            // the result is "file.bin".
            string filename = this.UpdateUrls[0].Uri.Segments[this.UpdateUrls[0].Uri.Segments.Length - 1].ToString();
            // The bin file sits beside the project file, so FilePath must be set for the directory
            // to resolve.
            string file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(FilePath), filename);

            return file;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Loads the radar header based on the root bin file name
        /// </summary>
        public void LoadHeader() {
            RadarProcessor proc = new RadarProcessor(GetBinPath(), "Radar");
            proc.LoadHeader();

            _header = proc.Header;
        }
        /// <summary>
        /// Processes the contour effect with the data file
        /// </summary>
        /// <param name="contourDataFile">Not used for radar</param>
        public override void ProcessContourEffectWithDataFile(string contourDataFile) {
            this.GenerateInputValues();

            // The argument is ignored; the contour runs on OriginalFile, which GenerateInputValues
            // has just pointed at the CSV.
            base.ProcessContourEffectWithDataFile(this.OriginalFile);
        }
        /// <summary>
        /// Generates the input values based on the case current root file. If no current
        /// root file is defined it will fail with an exception
        /// </summary>
        public void GenerateInputValues() {
            GenerateInputValues(GetBinPath());
        }
        /// <summary>
        /// Generates the input values readable by BrameRo based on the sent file
        /// </summary>
        /// <param name="inputBinFile">The path to the binary radar data</param>
        public void GenerateInputValues(string inputBinFile) {
            RadarProcessor radProc = new RadarProcessor(inputBinFile, "Radar");
            radProc.ReportProgress += new RadarProgressHandler(radProc_ReportProgress);
            string csvFile;

            System.IO.FileInfo csv = new System.IO.FileInfo(inputBinFile + ".csv");
            System.IO.FileInfo bin = new System.IO.FileInfo(inputBinFile);
            // The cached CSV is reused only when it was written strictly after the bin file; an
            // equal or older timestamp regenerates it, so a fresh download always wins over stale
            // text data.
            if (csv.Exists && csv.LastWriteTime > bin.LastWriteTime) {
                csvFile = inputBinFile + ".csv";
            }
            else {
                radProc.GenerateTextFile(null);

                // Header is only refreshed when the text file is regenerated; on the cached path
                // it keeps whatever was loaded before, which may be null.
                Header = radProc.Header;
                csvFile = radProc.OutputFile;
            }

            this.OriginalFile = csvFile;
            // Unsubscribing a new delegate instance still works because delegate equality compares
            // target and method. GenerateRadarShapefile never unsubscribes, so its processor keeps
            // a reference to this layer.
            radProc.ReportProgress -= new RadarProgressHandler(radProc_ReportProgress);
        }
        /// <summary>
        /// Generates the radar shape file based on the root bin file
        /// </summary>
        public void GenerateRadarShapefile() {
            GenerateRadarShapefile(GetBinPath());
        }
        /// <summary>
        /// Generates the radar shapefile based on the sent binary file
        /// </summary>
        /// <param name="binFile"></param>
        public void GenerateRadarShapefile(string binFile) {
            RadarProcessor radProc = new RadarProcessor(binFile, "Radar");
            radProc.ReportProgress += new RadarProgressHandler(radProc_ReportProgress);

            radProc.GenerateShapefilePolygon(null);
            Header = radProc.Header;
            
            // The INI name is the shapefile path plus ".ini", matching the ShapeFile property's
            // ".shp" naming.
            GenerateRadarShapefileIni(binFile + ".shp.ini");
        }
        /// <summary>
        /// Generates the radar shapefile ini so that it can be loaded into BrameRo properly
        /// </summary>
        /// <param name="outputFile">The path to where the .INI file should be saved (including the shapefile extension)</param>
        public void GenerateRadarShapefileIni(string outputFile) {
            // The levels step by 4 below zero and by 5 above it.
            // The array is rebuilt on every call, replacing any values set through DbzValues.
            _dbzValues = new double[] { -32, -28, -24, -20, -16, -12, -8, -4, 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75 };
            // The palette is reloaded from PalettePath each time, so palette edits on disk show up
            // in the generated INI.
            Palette = new ContourPalette(this.PalettePath);

            GisUtility.GenerateContouredIni(Palette, ShapefileType.Polygon, _dbzValues, outputFile);
        }

        private void radProc_ReportProgress(RadarProcessor radProc, float percentComplete) {
            RaiseProgressEvent(percentComplete);
        }
        #endregion
    }
}
