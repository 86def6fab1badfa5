/*
 * Reads scattered points from a comma-separated text file, hands them to the native
 * ContourPolygons library to interpolate onto a regular grid, and writes either contours as a
 * shapefile or the gridded values as a CSV file. GenerateContouredShapefile drives a run: for each
 * data field it calls OpenFile, InitGridding, ContourPolygons (which builds the grid through
 * CreateGrid) and SetGridValues, then calls either GenerateGriddedFile or ContourGridValues and
 * saves the result. Every step reads and writes the shared instance arrays and the native handle
 * in GlnObjectHandle, so the steps must run in that order on one instance. A static counter lets
 * only one run proceed at a time across all instances, and ReportProgress receives fractions from
 * 0.01 up to 1 as the run advances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Globalization;
using BrameRo.Utilities.Classes;

namespace BrameRo.Utilities
{
    public class ContourUtility
    {
        #region constants
        /// <summary>
        /// Return codes that the native calls' results are compared against;
        /// ContourPolygonsCreate's return value is checked against the same codes as well as
        /// serving as the handle.
        /// </summary>
        private int TRIANGULATION_RC_OK = 0;
        private int TRIANGULATION_RC_ERROR = -1;
        private int TRIANGULATION_RC_NO_MEMORY = -2;
        private int TRIANGULATION_RC_EXIST = 1;
        private int TRIANGULATION_RC_NO_EXIST = 2;
        /// <summary>
        /// Codes passed to the native shapefile writers; GlnShapeFileType is also compared directly
        /// against 3 and 4 in GenerateContouredShapefile.
        /// </summary>
        private int SHAPEFILE_TYPE_POLYGON = 1;
        private int SHAPEFILE_TYPE_POLYLINE = 2;
        #endregion

        #region De
        /// <summary>
        /// Native entry points in ContourPolygons.dll; each one takes the integer handle returned
        /// by ContourPolygonsCreate.
        /// </summary>
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetOpenContoursCount(int nObjectHandle);

        /// <summary>
        /// Open-contour variants, used in place of the plain contour calls when GlnShapeFileType is
        /// 3.
        /// </summary>
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetOpenLineParameter(int nObjectHandle,
                                                                     int nI,
                                                                     out int lVerticesCount,
                                                                     out double dValue);
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetOpenContourVertices(int nObjectHandle,
                                                                       int nI,
                                                                       out int lVerticesCount,
                                                                       out double aCoordX,
                                                                       out double aCoordY);
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsCalculateOpenSplines(int nObjectHandle, int nSmooth);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsCreate();

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsDelete(int nObjectHandle);

        /// <summary>
        /// This file passes the first element of a coordinate or value array by reference, which
        /// gives the native side the start of that array's storage.
        /// </summary>
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsSetGrid(int nObjectHandle, 
                                                        int nColumn, out double pCoordX,
                                                        int nRow, out double pCoordY);
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsSetData(int nObjectHandle, 
                                                        int n, out double pX, out double pY, out double pZ);
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsCalculate(int nObjectHandle);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetValues(int nObjectHandle,
                                    out double dV); 
        
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetTypes(int nObjectHandle,
                                    out int dV);

        /// <summary>
        /// GenerateContouredShapefile passes double.MinValue as the empty-cell value.
        /// </summary>
        [DllImport("ContourPolygons.dll")]
        public static extern double ContourPolygonsSetEmptyValue(int nObjectHandle,
                                    double dV);

        // threading
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsCalculateInThread(int nObjectHandle);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsCancel(int nObjectHandle);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsIsFinish(int nObjectHandle);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetCurrentProgress(int nObjectHandle);
        // threading 

        // save shape
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsSaveContoursAsShapefile(int nObjectHandle, string sName, int nCode);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsSaveSplinesAsShapefile(int nObjectHandle, string sName, int nCode);


        /// <summary>
        /// Sends the grid coordinates, values and cell types back to the native object;
        /// SetGridValues uses it after the cell types have been masked by the value bounds.
        /// </summary>
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsSetGridValuesEx(int nObjectHandle,
                                        int nX, int nY,
                                        out double aX, out double aY,
                                        out double aV,
                                        out int aT);
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGridGetMinMax(int nObjectHandle,
                                        out double dMin,
                                        out double dMax);

        [DllImport("ContourPolygons.dll")]
        public static extern double ContourPolygonsSetDistanceFromPointsFilter(int nObjectHandle,
                                        double dD);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsSetMinLineLenghtFilter(int nObjectHandle,
                                        int nMin);

        /// <summary>
        /// ContourGridValues calls this with the contour count minus one and the first computed
        /// contour level.
        /// </summary>
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsCalculateContours(int nObjectHandle,
                                        int i,
                                        out double d);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetContoursCount(int nObjectHandle);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetLineParameter(int nObjectHandle,
                                    int nI,
                                    out int lVerticesCount,
                                    out double dValue);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetContourVertices(int nObjectHandle,
                                    int nI,
                                    out int lVerticesCount,
                                    out double aCoordX,
                                    out double aCoordY);

        // Splines
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsCalculateSplines(int nObjectHandle,
                                int nSmooth);
        
        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetSplinesCount(int nObjectHandle);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetSplineParameter(int nObjectHandle,
                                                    int nI,
                                                    out int lVerticesCount,
                                                    out double dValue);

        [DllImport("ContourPolygons.dll")]
        public static extern int ContourPolygonsGetSplineVertices(int nObjectHandle,
                                                    int nI,
                                                    out int lVerticesCount,
                                                    out double GldLineCoordX,
                                                    out double GldLineCoordY);
                                                        
        #endregion

        #region Private Member Variables
        /// <summary>
        /// OpenFile checks this cap before storing each point, and it matches the length of the
        /// point arrays below.
        /// </summary>
        private int GlMaxCount = 1000000;
        private int GlnCount, GlnObjectHandle;

        /// <summary>
        /// Point coordinates and values filled by OpenFile; only the first GlnCount entries belong
        /// to the current run, and later entries can hold data from an earlier run.
        /// </summary>
        private double[] GlardX = new double[1000000];
        private double[] GlardY = new double[1000000];
        private double[] GlardZ = new double[1000000];
        /// <summary>
        /// The native library fills these with grid values and cell types. SetGridValues sends them
        /// back after masking, and a clone of GlardV is kept for each field because the next field
        /// overwrites the array.
        /// </summary>
        private double[] GlardV = new double[1000000];
        private int[] GlarnT = new int[1000000];

        private int GlnShapeFileType, GlnRowCount, GlnColumnCount;
        /// <summary>
        /// Grid column and row coordinates built by CreateGrid; with 1500 slots each, the column
        /// and row counts must not exceed 1500.
        /// </summary>
        private double[] GldColumnCoord = new double[1500];
        private double[] GldRowCoord = new double[1500];

        private double GldMinDist;
        private int GlnContourCount, GlnMinLineLength;
        /// <summary>
        /// Scratch buffers that receive one line's vertices at a time; each line overwrites the one
        /// before it.
        /// </summary>
        private double[] GldLineCoordX = new double[10000];
        private double[] GldLineCoordY = new double[10000];
        private int GlnPoints;

        /// <summary>
        /// Contour levels computed by ContourGridValues; before the first run every entry is 0, so
        /// HighestValue and LowestValue both return 0.
        /// </summary>
        private double[] GdaContourValues = new double[1000];

        private int _splines;
        /// <summary>
        /// Value bounds used in two places: OpenFile keeps only points strictly between them, and
        /// ContourPolygons marks grid cells outside them as type 0.
        /// </summary>
        private double _minValue = double.MinValue;
        private double _maxValue = double.MaxValue;

        /// <summary>
        /// Static, so one contour run at a time across all instances; a run claims it with an
        /// atomic compare-exchange and releases it by decrementing.
        /// </summary>
        private static int _filesBeingContoured;

        /// <summary>
        /// Target path, set at the start of GenerateContouredShapefile and read by
        /// GenerateGriddedFile.
        /// </summary>
        public string OutputFile;

        /// <summary>
        /// One cloned grid-value array per data field, gathered only for the gridded-file output
        /// type (4).
        /// </summary>
        private List<double[]> GriddingValues = new List<double[]>();

        /// <summary>
        /// Comma-separated list of value column names; one name selects a column by header match,
        /// and several names are read from columns 2, 3 and so on, in order.
        /// </summary>
        public string DataField;
        #endregion

        /// <summary>
        /// Raised with a fraction of the work done, from 0.01 to 1.
        /// </summary>
        public event ContourProgressEventHandler ReportProgress;

        #region Constructors
        /// <summary>
        /// Uses the settings produced for ContourMode.Low.
        /// </summary>
        public ContourUtility()
            : this(new EffectsSettings(ContourMode.Low))
        { }

        /// <summary>
        /// Copies every setting into instance fields; changing the properties afterwards affects
        /// the next run only.
        /// </summary>
        public ContourUtility(EffectsSettings settings)
        {
            GlnColumnCount = settings.GridDimensions.Width;
            GlnRowCount = settings.GridDimensions.Height;
            GlnContourCount = settings.ContourCount;
            GldMinDist = settings.MinimumDistanceFilter;
            GlnMinLineLength = settings.MinimumLineLengthFilter;
            GlnShapeFileType = (int)settings.ShapefileType;
            _splines = settings.Splines;
            DataField = settings.Field;
            _minValue = settings.MinimumValue;
            _maxValue = settings.MaximumValue;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the highest value contoured.
        /// </summary>
        public double HighestValue { 
            // Scans only the first GlnContourCount levels. With levels 25, 50, 75 and 100, it
            // returns 100.
            get
            {
                if (GdaContourValues.Length > 0)
                {
                    double highest = GdaContourValues[0];
                    for (int i = 1; i < GlnContourCount; i++)
                    {
                        if (GdaContourValues[i] > highest)
                        {
                            highest = GdaContourValues[i];
                        }
                    }
                    return highest;
                }
                else
                    return 0;
            }
        }
        
        /// <summary>
        /// Gets the lowest value contoured.
        /// </summary>
        public double LowestValue { 
            // Scans only the first GlnContourCount levels. With levels 25, 50, 75 and 100, it
            // returns 25.
            get 
            {
                if (GdaContourValues.Length > 0)
                {
                    double lowest = GdaContourValues[0];
                    for (int i = 1; i < GlnContourCount; i++)
                    {
                        if (GdaContourValues[i] < lowest)
                        {
                            lowest = GdaContourValues[i];
                        }
                    }
                    return lowest;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Returns the live array itself, including its unused tail, rather than a copy trimmed to
        /// GlnContourCount.
        /// </summary>
        public double[] ContourValues
        {
            get { return GdaContourValues; }
        }

        public double MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        public int GridColumns
        {
            get { return GlnColumnCount; }
            set { GlnColumnCount = value; }
        }

        public int GridRows
        {
            get { return GlnRowCount; }
            set { GlnRowCount = value; }
        }

        public int Splines
        {
            get { return _splines; }
            set { _splines = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the native object and stores its handle for every later call; a returned code of
        /// 1, -1 or -2 is turned into an exception.
        /// </summary>
        private void InitGridding()
        {
            try
            {
                GlnObjectHandle = ContourPolygonsCreate();
                if (GlnObjectHandle == TRIANGULATION_RC_EXIST)
                {
                    throw new Exception("Error gridding: Object exists.");
                }
                if (GlnObjectHandle == TRIANGULATION_RC_ERROR)
                {
                    throw new Exception("Error gridding: Can't create object.");
                }
                if (GlnObjectHandle == TRIANGULATION_RC_NO_MEMORY)
                {
                    throw new Exception("Error gridding: Not enough memory.");
                }
            }
            catch (Exception ex)
            {
                // Also wraps the exceptions thrown just above, so each failure message carries
                // both prefixes.
                throw new Exception("General error gridding:" + ex.Message,ex);
            }
        }

        /// <summary>
        /// Finds the value column from the header before reading the data. For example, with
        /// DataField "Temp" and the header "lon,lat,elev,temp", the case-insensitive match gives
        /// column 3. With no match, or with an empty DataField, column 2 is used.
        /// </summary>
        private void OpenFile(string sFile)
        {
            int dataFieldColumn = 2;

            if (DataField.Length > 0)
            {
                StreamReader sr;
                try
                {
                    sr = File.OpenText(sFile);
                }
                catch (Exception ex)
                {
                    throw new Exception("Error opening '" + sFile + "': " + ex.Message,ex);
                }

                // Only the first line is read here; the second overload reads the file again from
                // the top.
                string first = sr.ReadLine();
                string s = first;
                string[] words = s.Split(',');

                for (int i = 0; i < words.Length; i++)
                {
                    if (words[i].ToLower() == DataField.ToLower())
                    {
                        dataFieldColumn = i;
                        break;
                    }
                }

                sr.Close();
            }

            // The header line is read again there and is dropped if its fields do not parse as
            // numbers.
            OpenFile(sFile, null, dataFieldColumn);
        }

        /// <summary>
        /// Opens the specified csv file.
        /// </summary>
        /// <param name="sFile">File to open.</param>
        private void OpenFile(string sFile, string dataField, int valueColumn)
        {
            int ln;
            StreamReader sr;
            try
            {
                sr = File.OpenText(sFile);
            }
            catch (Exception ex)
            {
                throw new Exception("Error opening '" + sFile + "': " + ex.Message, ex);
            }
               
            try
            {
                ln = 0;
                string sInputLine = null;
                double lon = double.MinValue, lat = double.MinValue, val = double.MinValue;
                while ((sInputLine = sr.ReadLine()) != null)
                {
                    string s;
                    s = sInputLine;
                    string[] words = s.Split(',');

                    // Quotes are removed only from the three columns that are read.
                    if (words.Length > 2 && (words[0].Contains("\"") || words[1].Contains("\"") || words[valueColumn].Contains("\"")))
                    {
                        words[0] = words[0].Replace("\"", "");
                        words[1] = words[1].Replace("\"", "");
                        words[valueColumn] = words[valueColumn].Replace("\"", "");
                    }

                    if (words.Length > 2)
                    {
                        // Checked only for rows with at least three fields, before storing, so at
                        // most GlMaxCount points are kept.
                        if (ln >= GlMaxCount)
                        {
                            sr.Close();
                            throw new Exception("Error opening '" + sFile + "': Too many points (" + Convert.ToString(GlMaxCount) + "is max)");
                        }

                        try
                        {
                            // TryParse uses the invariant culture, so values are read with a dot
                            // as the decimal mark whatever the current culture is.
                            if (
                                double.TryParse(words[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out lon) && 
                                double.TryParse(words[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out lat) && 
                                double.TryParse(words[valueColumn], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val) &&
                                val > _minValue && val < _maxValue)
                            {
                                GlardX[ln] = lon;
                                GlardY[ln] = lat;
                                GlardZ[ln] = val;
                                // ln advances only for stored points, so the arrays stay packed
                                // with no gaps.
                                ln++;
                            }
                        }
                        catch
                        {
                            throw new Exception("Error opening '" + sFile + "': Invalid data. First 3 columns must be '[Longitude],[Latitude],[Value]'");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sr.Close();
                throw new Exception("Line of data file is invalid: " + ex.Message, ex);
            }
            // Set only on success; after an exception GlnCount keeps its previous value.
            GlnCount = ln;
            sr.Close();
        }

        /// <summary>
        /// Builds the uniform grid, loads the points, runs the native calculation, then reads back
        /// the grid values and cell types. InitGridding must have created the handle first, and
        /// OpenFile must have filled the point arrays.
        /// </summary>
        private void ContourPolygons()
        {
            CreateGrid();
            int Res;

            // Create grid with uniform grid
            try
            {
                // CreateGrid has already filled the column and row coordinate arrays passed here.
                Res = ContourPolygonsSetGrid(GlnObjectHandle, GlnColumnCount, out GldColumnCoord[0], GlnRowCount, out GldRowCoord[0]);
                if (Res == TRIANGULATION_RC_ERROR)
                {
                    throw new Exception("Error creating grid.");
                }
                if (Res == TRIANGULATION_RC_NO_MEMORY)
                {
                    throw new Exception("Error creating grid: Out of memory.");
                }
                ContourPolygonsSetEmptyValue(GlnObjectHandle, double.MinValue);
            }
            catch (Exception ex)
            {
                throw new Exception("Error creating grid: " + ex.Message,ex);
            }

            // Set grid data
            try
            {
                // Passes only the GlnCount points read by OpenFile.
                Res = ContourPolygonsSetData(GlnObjectHandle, GlnCount, out GlardX[0], out GlardY[0], out GlardZ[0]);
                if (Res == TRIANGULATION_RC_ERROR)
                {
                    throw new Exception("Error setting grid data.");
                }
                if (Res == TRIANGULATION_RC_NO_MEMORY)
                {
                    throw new Exception("Error setting grid data: Out of memory.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error setting grid data: " + ex.Message, ex);
            }

            try
            {
                // Calculate polygons
                Res = ContourPolygonsCalculate(GlnObjectHandle);
                
                if (Res == TRIANGULATION_RC_ERROR)
                {
                    throw new Exception("Error calculating polygons.");
                }
                if (Res == TRIANGULATION_RC_NO_MEMORY)
                {
                    throw new Exception("Error calculating polygons: Out of memory.");
                }

                // Get calculated grid values 
                Res = ContourPolygonsGetValues(GlnObjectHandle, out GlardV[0]);
                
                // Get grid cell types
                Res = ContourPolygonsGetTypes(GlnObjectHandle, out GlarnT[0]);

                // Runs only when at least one bound differs from its default. For example, with
                // _maxValue 50, a cell whose value is 60 gets type 0. The loop covers the full
                // 1,000,000-entry arrays, not just the grid cells.
                if (_minValue > double.MinValue || _maxValue < double.MaxValue)
                {
                    for (int j = 0; j < GlardV.Length; j++)
                    {
                        if (GlardV[j] < _minValue)
                            GlarnT[j] = 0;
                        if (GlardV[j] > _maxValue)
                            GlarnT[j] = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error calculating polygons: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Spaces the grid evenly over the points' bounding box. For example, with X from 0 to 10
        /// and six columns, the step is 10 / 5 = 2, which gives columns at 0, 2, 4, 6, 8 and 10.
        /// Each coordinate is the previous one plus the step, so the last one can differ slightly
        /// from the maximum because of rounding.
        /// </summary>
        private void CreateGrid()
        {
            double GldXmax, GldYmax, GldXmin, GldYmin;
            double GldDx, GldDy;
            int j;

            CalculateMinMaxPointsCoordinates(out GldXmin, out GldYmin, out GldXmax, out GldYmax);

            GldDx = (GldXmax - GldXmin) / (GlnColumnCount - 1);
            GldDy = (GldYmax - GldYmin) / (GlnRowCount - 1);

            GldColumnCoord[0] = GldXmin;
            for (j = 1; j <= GlnColumnCount - 1; j++)
            {
                GldColumnCoord[j] = GldColumnCoord[j - 1] + GldDx;
            }

            GldRowCoord[0] = GldYmin;
            for (j = 1; j <= GlnRowCount - 1; j++)
            {
                GldRowCoord[j] = GldRowCoord[j - 1] + GldDy;
            }
        }

        /// <summary>
        /// Scans the first GlnCount points, starting from point 0. With no points loaded, it
        /// returns point 0's stale or zero values.
        /// </summary>
        private void CalculateMinMaxPointsCoordinates(out double dXmin, out double dYmin, out double dXmax, out double dYmax)
        {
            int i;
            dXmin = GlardX[0];
            dXmax = GlardX[0];
            dYmin = GlardY[0];
            dYmax = GlardY[0];
            for (i = 1; i <= (GlnCount - 1); i++)
            {
                if (dXmin > GlardX[i]) 
                    dXmin = GlardX[i];
                if (dXmax < GlardX[i]) 
                    dXmax = GlardX[i];
                if (dYmin > GlardY[i]) 
                    dYmin = GlardY[i];
                if (dYmax < GlardY[i]) 
                    dYmax = GlardY[i];
            }
        }

        /// <summary>
        /// Sends the grid, including the masked cell types, back to the native object; it must
        /// follow ContourPolygons, which fills the values and types.
        /// </summary>
        private void SetGridValues()
        {
            try
            {
                int Res = ContourPolygonsSetGridValuesEx(GlnObjectHandle, GlnColumnCount, GlnRowCount, out GldColumnCoord[0],
                out GldRowCoord[0], out GlardV[0], out GlarnT[0]);
                if (Res == TRIANGULATION_RC_ERROR)
                {
                    throw new Exception("Error setting grid values.");
                }
                if (Res == TRIANGULATION_RC_NO_MEMORY)
                {
                    throw new Exception("Error setting grid values: Out of memory.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error setting grid values: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Spaces the contour levels evenly between the grid's minimum and maximum. Each level is
        /// Min plus (i + 1) steps, so Min itself is never a level. For example, with Min 0, Max 100
        /// and 4 contours, the step is 25 and the levels are 25, 50, 75 and 100; the final i = 4
        /// pass writes 125 into index 4.
        /// </summary>
        private void ContourGridValues()
        {
            try
            {
                double Min, Max;

                ContourPolygonsGridGetMinMax(GlnObjectHandle, out Min, out Max);

                double dMaxMinDif = Max - Min;
                double dContourProportion = 1.0 / (GlnContourCount);

                for (int i = 0; i <= GlnContourCount; i++)
                {
                    GdaContourValues[i] = Min + dMaxMinDif * (dContourProportion * (i + 1));
                }

                int n = GlnContourCount - 1;

                // The distance and line-length filters are set before the contours are calculated.
                ContourPolygonsSetDistanceFromPointsFilter(GlnObjectHandle, GldMinDist);
                ContourPolygonsSetMinLineLenghtFilter(GlnObjectHandle, GlnMinLineLength);
                ContourPolygonsCalculateContours(GlnObjectHandle, n, out GdaContourValues[0]);
            }
            catch (Exception ex)
            {
                throw new Exception("Error contouring grid values: " + ex.Message, ex);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Splits the first 80% of the progress range evenly across the fields. For example, with 3
        /// fields, pass 1 and percent 0.4: each = 0.8 / 3 ≈ 0.267, and the result is 0.267 + 0.4 ×
        /// 0.267 ≈ 0.373. With a single field, the fraction is returned unchanged.
        /// </summary>
        private float CalcProgress(float percent, int pass, int total)
        {
            if (total == 1)
            {
                return percent;
            }

            float each = 0.8f / total;

            float current = each * pass;

            return current + (percent * each);
        }

        /// <summary>
        /// Runs the whole pipeline for each field in DataField, then writes either a gridded CSV
        /// (type 4) or contours, saving splines when _splines is at least 2. Each failure path
        /// decrements the static counter before throwing, so a failed run releases its claim. For
        /// every output type except 4, each field's handle is deleted when the next field starts,
        /// so only the last field gets contoured.
        /// </summary>
        public void GenerateContouredShapefile(string inputFilename, string outputFilename)
        {
            OutputFile = outputFilename;

            // delay for synchonous operation
            while (_filesBeingContoured > 0)
            {
                System.Threading.Thread.Sleep(1);
            }


            if (ReportProgress != null)
            {
                ReportProgress(this, .01f);
            }

            // Only the thread whose exchange changes 0 to 1 leaves this loop; the other threads
            // keep sleeping until the counter returns to 0.
            while (System.Threading.Interlocked.CompareExchange(ref _filesBeingContoured, 1, 0) != 0)
            {
                System.Threading.Thread.Sleep(1);
            }

            string[] fields = DataField.Split(',');
            // Cleared so that gridded output holds only this run's fields.
            GriddingValues.Clear();
            for (int FieldCounter = 0; FieldCounter < fields.Length; FieldCounter++ )
            {
                try
                {
                    // Open csv file
                    if (fields.Length == 1)
                        OpenFile(inputFilename);
                    else
                        OpenFile(inputFilename, fields[FieldCounter], 2 + FieldCounter );

                    if (ReportProgress != null)
                    {
                        ReportProgress(this, CalcProgress(0.2f, FieldCounter, fields.Length));
                    }
                }
                catch (Exception ex)
                {
                    _filesBeingContoured--;
                    throw new Exception("Error opening source data.", ex);
                }

                try
                {
                    // Init gridding
                    if (FieldCounter > 0)
                        ContourPolygonsDelete(GlnObjectHandle);
                    InitGridding();
                    if (ReportProgress != null)
                    {
                        ReportProgress(this, CalcProgress(0.4f, FieldCounter, fields.Length));
                    }
                }
                catch (Exception ex)
                {
                    _filesBeingContoured--;
                    throw new Exception("Error initializing grid.", ex);
                }

                try
                {
                    // Create data grid
                    ContourPolygons();
                    if (ReportProgress != null)
                    {
                        ReportProgress(this, CalcProgress(0.6f, FieldCounter, fields.Length));
                    }
                }
                catch (Exception ex)
                {
                    _filesBeingContoured--;
                    throw new Exception("Error calculating contours.", ex);
                }

                try
                {
                    SetGridValues();
                    if (ReportProgress != null)
                    {
                        ReportProgress(this, CalcProgress(0.7f, FieldCounter, fields.Length));
                    }
                }
                catch (Exception ex)
                {
                    _filesBeingContoured--;
                    throw new Exception("Error setting grid values.", ex);
                }

                // A clone is stored because the next field's pass overwrites GlardV.
                if (GlnShapeFileType == 4)
                    GriddingValues.Add((double[])GlardV.Clone());
            }

            if (GlnShapeFileType == 4)
            {
                try
                {
                    GenerateGriddedFile(fields.Length);
                    if (ReportProgress != null)
                    {
                        ReportProgress(this, 0.8f);
                    }
                }
                catch (Exception ex)
                {
                    _filesBeingContoured--;
                    throw new Exception("Error generating gridded file.", ex);
                }
            }
            else
            {
                try
                {
                    ContourGridValues();
                    if (ReportProgress != null)
                    {
                        ReportProgress(this, 0.8f);
                    }
                }
                catch (Exception ex)
                {
                    _filesBeingContoured--;
                    throw new Exception("Error contouring grid values.", ex);
                }

                try
                {
                    // Values below 2 save the contours as they are; values of 2 or more pass
                    // _splines to the spline calculation as its smoothing argument.
                    if (_splines < 2)
                    {
                        int nCount;
                        if (GlnShapeFileType == 3)
                            nCount = ContourPolygonsGetOpenContoursCount(GlnObjectHandle);
                        else
                            nCount = ContourPolygonsGetContoursCount(GlnObjectHandle);
                        for (int i = 0; i < nCount; i++)
                        {
                            int verticesCount;
                            double lineValue;
                            if (GlnShapeFileType == 3)
                            {
                                GlnPoints = ContourPolygonsGetOpenLineParameter(GlnObjectHandle, i,
                                    out verticesCount, out lineValue);
                                // Lines with 10000 or more vertices are not copied into the
                                // 10000-slot buffers.
                                if (verticesCount < 10000)
                                    ContourPolygonsGetOpenContourVertices(GlnObjectHandle, i, out verticesCount,
                                        out GldLineCoordX[0], out GldLineCoordY[0]);
                            }
                            else
                            {
                                GlnPoints = ContourPolygonsGetLineParameter(GlnObjectHandle, i,
                                    out verticesCount, out lineValue);
                                if (verticesCount < 10000)
                                    ContourPolygonsGetContourVertices(GlnObjectHandle, i, out verticesCount,
                                        out GldLineCoordX[0], out GldLineCoordY[0]);
                            }
                        }
                        // Saves with GlnShapeFileType itself as the type code; both the error code
                        // and the out-of-memory code count as failures.
                        int saveRes = ContourPolygonsSaveContoursAsShapefile(GlnObjectHandle, outputFilename, GlnShapeFileType);
                        if (saveRes == TRIANGULATION_RC_ERROR || saveRes == TRIANGULATION_RC_NO_MEMORY)
                        {
                            throw new Exception("Error saving contours.");
                        }
                    }
                    else
                    {
                        int Res;
                        if (GlnShapeFileType == 3)
                        {
                            Res = ContourPolygonsCalculateOpenSplines(GlnObjectHandle, _splines);
                        }
                        else
                        {
                            Res = ContourPolygonsCalculateSplines(GlnObjectHandle, _splines);
                        }
                        if (Res == TRIANGULATION_RC_ERROR)
                        {
                            throw new Exception("Error setting grid values.");
                        }
                        if (Res == TRIANGULATION_RC_NO_MEMORY)
                        {
                            throw new Exception("Error setting grid values: Out of memory.");
                        }
                        // The spline count is read only after the spline calculation has
                        // succeeded.
                        int nCount = ContourPolygonsGetSplinesCount(GlnObjectHandle);
                        for (int i = 0; i < nCount; i++)
                        {
                            int verticesCount;
                            double lineValue;
                            GlnPoints = ContourPolygonsGetSplineParameter(GlnObjectHandle, i,
                                out verticesCount, out lineValue);
                            if (verticesCount < 10000)
                                Res = ContourPolygonsGetSplineVertices(GlnObjectHandle, i, out verticesCount,
                                    out GldLineCoordX[0], out GldLineCoordY[0]);
                        }
                        // Splines are saved as polygons only for type 1; every other type is saved
                        // as polylines.
                        if (GlnShapeFileType == SHAPEFILE_TYPE_POLYGON)
                        {
                            Res = ContourPolygonsSaveSplinesAsShapefile(GlnObjectHandle, outputFilename, SHAPEFILE_TYPE_POLYGON);
                        }
                        else
                        {
                            Res = ContourPolygonsSaveSplinesAsShapefile(GlnObjectHandle, outputFilename, SHAPEFILE_TYPE_POLYLINE);
                        }
                        if (Res == TRIANGULATION_RC_ERROR || Res == TRIANGULATION_RC_NO_MEMORY)
                        {
                            throw new Exception("Error saving splines.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    _filesBeingContoured--;
                    throw new Exception("Error saving contoured shapefile.", ex);
                }
            }

            try
            {
                // Free resources and delete data
                ContourPolygonsDelete(GlnObjectHandle);
                if (ReportProgress != null)
                {
                    ReportProgress(this, 1f);
                }
            }
            catch (Exception ex)
            {
                _filesBeingContoured--;
                throw new Exception("Error deleting contour objects.", ex);
            }

            // Releases the run's claim so that another waiting run can proceed.
            _filesBeingContoured--;
        }

        /// <summary>
        /// Writes one row per grid node, looping over rows and then columns, with X and Y followed
        /// by one value for each field in GriddingValues. It depends on OutputFile, the grid
        /// coordinates and GriddingValues, which GenerateContouredShapefile sets beforehand.
        /// </summary>
        public void GenerateGriddedFile(int dataFieldColumns)
        {
            try
            {
                StreamWriter swContours;
                swContours = new StreamWriter(OutputFile, false);
                // Because DataField is the comma-separated list of fields, the header gets one
                // column name for each value column.
                swContours.Write("X,Y," + DataField);
                swContours.WriteLine();

                for (int r = 0; r < GlnRowCount; r++)
                {
                    for (int c = 0; c < GlnColumnCount; c++)
                    {
                        swContours.Write(string.Format(CultureInfo.InvariantCulture, "{0},{1}", GldColumnCoord[c], GldRowCoord[r]));
                        for (int d = 0; d < GriddingValues.Count; d++)
                        {
                            // The values are read in row-major order: with 3 columns, row 1 and
                            // column 2 read index 3 × 1 + 2 = 5.
                            double value = GriddingValues[d][GlnColumnCount * r + c];
                            // The invariant culture writes a dot as the decimal mark, so the
                            // output keeps its comma separators in any culture.
                            swContours.Write(string.Format(CultureInfo.InvariantCulture, ",{0}", value));
                        }
                        swContours.WriteLine();
                    }
                }

                swContours.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Error saving gridded file.", ex);
            }
            
        }
        #endregion
        
    }
}
