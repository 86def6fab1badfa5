using System;
using System.Collections.Generic;
using BrameRo.RadarDecoding;
using BrameRo.RadarDecoding.CSVFileFormatter;
using BrameRo.RadarDecoding.Shapes;
using BrameRo.RadarDecoding.ShapeFileFormatters;
using BrameRo.RadarDecoding.ShapeFileFormatters.Elements;

namespace BrameRo.RadarDecoding
{
    public class RadarProduct
    {
        private List<Shape> shapes = new List<Shape>();

        public RadarProduct.Information Info
        {
            get { return _Info; }
            internal set { _Info = value; }
        }
        private RadarProduct.Information _Info;

        public IEnumerable<Shape> Shapes { get { return shapes; } }

        /// <summary>
        /// Every shape is cast to Radial, so a non-Radial shape would throw InvalidCastException.
        /// Each call builds a new list.
        /// </summary>
        public IEnumerable<Radial> Radials { get { return shapes.ConvertAll(s => ((Radial)s)); } }

        internal void Add(Shape shape)
        {
            shapes.Add(shape);
            if (shape is Radial)
            {
                // Only Radial shapes are counted. GetLevels uses this count to place the midpoint
                // of each radial.
                ++this.NumberOfRadials;
            }
        }

        public int NumberOfRadials
        {
            get { return _NumberOfRadials; }
            private set { _NumberOfRadials = value; }
        }
        private int _NumberOfRadials;

        #region Propiedades del radar
        //Conversion de grados a radianes
        float Deg2Rad = 0.017453292f;
        //Conversion de radianes a grados
        float Rad2Deg = 57.295776f;
        //Radio ecuatorial de la tierra(Km)
        float RE = 6371;
        //Altura de la antena del radar
        float fTwrHt;
        //Angulos
        float fArcB;
        float fSinB;
        float fCosB;
        #endregion
        public void SaveShapeFile(string shapeFileName, int maxNumberOfBins)
        {
            var shapeFile = new ShapeFileWriter(shapeFileName);
            SaveRadials(new List<Radial>(this.Radials).ToArray(), maxNumberOfBins, shapeFile);
            shapeFile.Close();
        }

        public void SaveCSV(string csvFileName, int maxNumberOfBins)
        {
            var csvFile = new CSVFileManager(csvFileName);
            SaveRadials(new List<Radial>(this.Radials).ToArray(), maxNumberOfBins, csvFile);
            csvFile.Close();
        }

        #region Sadr
        /// <summary>
        /// Beam height for a slant range: range²·cos²(elev)/15288 + range·sin(elev). Example: range
        /// 100 at elevation 0 gives 10000/15288 ≈ 0.654. GetLevels multiplies the result by 1000.
        /// </summary>
        private float fxBeamHtNws(float range, float sinElevation, float cosElevation)
        {
            return range * range * cosElevation * cosElevation / 15288 + range * sinElevation;
        }

        #region FxRadialRng
        /// <summary>
        /// Returns the point at azimuth angAlpha (radians) and ground arc arcC (radians) from the
        /// radar on a sphere. It uses fArcB, fSinB and fCosB, so these must already be set. It
        /// always returns true.
        /// </summary>
        private bool fxTryGetCoordinates(Coordinates radar, float angAlpha, float arcC, out Coordinates coordinates)
        {
            coordinates = new Coordinates();
            float fSinAlpha = MathF.Sin(angAlpha);
            float fCosAlpha = MathF.Cos(angAlpha);

            float fCosC = MathF.Cos(arcC);
            float fSinC = MathF.Sin(arcC);

            float a = (float)(fCosC * fCosB + fSinC * fSinB * fCosAlpha);
            // Arccos written as atan(-a/√(1-a²)) + π/2, which gives the target colatitude.
            // Example: a = 0 gives π/2. When a = ±1 the square root is zero, so the division
            // fails.
            a = (float)(MathF.Atan(-a / MathF.Sqrt(1 - a * a)) + Math.PI / 2.0f);
            coordinates.Latitude = radar.Latitude + (fArcB - a) * Rad2Deg;

            float sinA = (float)(fSinAlpha * fSinC / MathF.Sin(a));
            // Arcsin written as atan(x/√(1-x²)). It divides by sin of the colatitude from the
            // previous step, which is zero at zero arc. That is why bin 0 is never placed at range
            // 0.
            sinA = MathF.Atan(sinA / MathF.Sqrt(1 - sinA * sinA));
            coordinates.Longitude = radar.Longitude + sinA * Rad2Deg;
            return true;
        }
        #endregion FxRadialRng
        #endregion

        /// <summary>
        /// An iterator: nothing here runs, including setting fArcB, until the result is enumerated.
        /// It yields one DataLevel per bin per radial, in radial order.
        /// </summary>
        private IEnumerable<DataLevel> GetLevels(Radial[] radials, int maxNumberOfBins)
        {
            // fAngle is the range step per bin. Bin c spans ranges c-1 to c.
            float fAngle = 1.0f, fSinPsi, fCosPsi;

            //FxNWSBeamHt constants
            fSinPsi = MathF.Sin(this.Info.ElevationAngle * this.Deg2Rad);
            fCosPsi = MathF.Cos(this.Info.ElevationAngle * this.Deg2Rad);

            #region FxSpherical Variable initialization
            Coordinates radarCoordinates;
            radarCoordinates = new Coordinates(this.Info.Longitude, this.Info.Latitude);

            //Predefining array size (as live array) - Variable inizialization
            var pResult1 = new Coordinates[this.Info.NumberOfBins + 1];
            var pResult2 = new Coordinates[this.Info.NumberOfBins + 1];
            var pResult3 = new Coordinates[this.Info.NumberOfBins + 1];

            var pValues = new short[this.Info.NumberOfBins + 1];
            var pheights = new float[this.Info.NumberOfBins + 1];
            var pgroundrange = new float[this.Info.NumberOfBins + 1];
            var pgroundrange2 = new float[this.Info.NumberOfBins + 1];

            float fz;

            //FxRadialRng constants
            fArcB = (float)((90 - radarCoordinates.Latitude) * Deg2Rad);
            fSinB = MathF.Sin(fArcB);
            fCosB = MathF.Cos(fArcB);
            #endregion


            #region FxBeamHtNws and Considering the curvature
            for (int c = 0; c <= this.Info.NumberOfBins; c++)
            {
                var angle2Store = c * fAngle;
                if (c == 0)
                {
                    // At range 0 the arc is zero, which would divide by zero in
                    // fxTryGetCoordinates. With fAngle 1, the innermost edge is placed at range
                    // 0.1 instead.
                    angle2Store = 0.1f * fAngle; //divide by zero easy maths avoidance trick.
                }
                fz = fxBeamHtNws(angle2Store, fSinPsi, fCosPsi);

                /* Earth's Curvature calculations */
                var groundRange = angle2Store * fCosPsi * (1.0f - fz / this.RE);
                pgroundrange2[c] = groundRange / (this.RE);

                if (c > 0)
                {
                    // Bin centres lie half a step inside the outer edge. Example: bin 3 is centred
                    // at range 2.5.
                    angle2Store = ((float)c - 0.5F) * fAngle;

                    fz = fxBeamHtNws(angle2Store, fSinPsi, fCosPsi);

                    /* Earth's Curvature calculations */
                    groundRange = angle2Store * fCosPsi * (1.0f - fz / this.RE);
                    pgroundrange[c] = groundRange / (this.RE);
                    pheights[c] = fz * 1000 + this.Info.Height + this.fTwrHt;
                    // pValues starts at the bin index and is overwritten by decoded data.
                    pValues[c] = (short)c;
                }
            }
            #endregion

            #region FxSpherical and Applying
            for (int radialCount = 0; radialCount < radials.Length; radialCount++)
            {
                var radial = radials[radialCount];
                var startAngle = radial.StartAngle * this.Deg2Rad;
                var endAngle = startAngle + radial.DeltaAngle * this.Deg2Rad;
                // The midpoint assumes evenly spaced radials and ignores DeltaAngle. Example: 360
                // radials puts it 0.5° past the start.
                var midPoint = startAngle + (360.0f / (this.NumberOfRadials) / 2.0f)*this.Deg2Rad;

                for (int i = 0; i <= this.Info.NumberOfBins; i++)
                {
                    // Adjacent radials share an edge. The end edge of one radial becomes the start
                    // edge of the next, so start edges are computed only for the first radial.
                    // This relies on radials being ordered contiguously.
                    if (radialCount == 0)
                    {
                        fxTryGetCoordinates(radarCoordinates, startAngle, pgroundrange2[i], out pResult1[i]);
                    }
                    else
                    {
                        pResult1[i] = pResult3[i];
                    }
                    fxTryGetCoordinates(radarCoordinates, endAngle, pgroundrange2[i], out pResult3[i]);

                    if (i > 0)
                    {
                        fxTryGetCoordinates(radarCoordinates, midPoint, pgroundrange[i], out pResult2[i]);
                    }
                }

                var jSize = 0;

                // jSize counts bins filled so far for this radial. Data fills
                // pValues[1..NumberOfBins] in order.
                for (int j = 0; j < radial.Length; j++)
                {
                    switch (this.Info.Type)
                    {
                        case ProductType.P19:
                            {
                                var dataParts = radial.Data[j];
                                // Run-length data: the high nibble is the number of bins and the
                                // low nibble is the level code. Example: byte 0x35 gives 3 bins of
                                // code 5, which is 25 in Precipitation mode and -12 in ClearAir
                                // mode.
                                int NPairs = dataParts.MSNibble;
                                int Val2 = dataParts.LSNibble;
                                var LSW = Val2;

                                switch (this.Info.OperationalMode)
                                {
                                    case OperationalMode.Precipitation:
                                        Val2 = LSW * 5;

                                        break;
                                    case OperationalMode.ClearAir:
                                        Val2 = LSW * 4 - 32;    // DBz
                                        break;
                                    case OperationalMode.Maintenance:
                                        Val2 = LSW;
                                        break;
                                    default:
                                        break;
                                }

                                for (int n = 0; n < NPairs; n++)
                                {
                                    // Runs beyond NumberOfBins are dropped rather than overflowing
                                    // pValues.
                                    if (jSize < pValues.Length - 1)
                                    {
                                        jSize++;
                                        pValues[jSize] = (short)Val2;
                                    }
                                }
                                break;
                            }
                        case ProductType.P94:
                            var value = radial.Data[j];
                            int NPairs1 = 1;
                            int Val1 = value.Value;
                            int LSW1 = Val1;
                            int nLevels = ((P94Information)this.Info).NumberOfLevels;
                            var increment = ((P94Information)this.Info).Increment;
                            var minimum = ((P94Information)this.Info).Minimum;

                            // Codes 0 and 1 both map to -33. Any other code maps to minimum +
                            // (code-2)·increment, truncated toward zero. Example: minimum -32,
                            // increment 0.5, code 11 gives -27.5, which becomes -27.
                            if (LSW1 == 0 || LSW1 == 1)
                            {
                                Val1 = -33;
                            }
                            else
                            {
                                Val1 = (int)(minimum + (LSW1 - 2) * increment);
                            }

                            for (int n = 0; n < NPairs1; n++)
                            {
                                if (jSize < pValues.Length - 1)
                                {
                                    jSize++; //increment first
                                    pValues[jSize] = (short)Val1; //assign later
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }

                for (int j = 1; j <= this.Info.NumberOfBins; j++)
                {
                    /* Populate polygon with coordinates */
                    var polygon = new List<Coordinates>(5);
                    polygon.Add(pResult1[j - 1]);
                    polygon.Add(pResult1[j]);
                    polygon.Add(pResult3[j]);
                    polygon.Add(pResult3[j - 1]);
                    polygon.Add(pResult1[j - 1]);

                    var dataLevel = new DataLevel();
                    dataLevel.Level = pValues[j];
                    dataLevel.Z = pheights[j];
                    dataLevel.Polygon = polygon;
                    yield return dataLevel;

                    // The check comes after the yield, so maxNumberOfBins 0 or 1 still yields bin
                    // 1.
                    if (j >= maxNumberOfBins)
                    {
                        break;
                    }
                }
            }
            #endregion
        }

        private void SaveRadials(Radial[] radials, int maxNumberOfBins, ShapeFileWriter shapeFile)
        {
            string data;
            foreach (var level in GetLevels(radials, maxNumberOfBins))
            {
                var value = level.Level;
                var height = level.Z;
                var polygon = level.Polygon;

                // Only Precipitation values above 0 and ClearAir values above -32 are written.
                // Maintenance mode writes nothing here, unlike the CSV output, which writes every
                // bin.
                if ((this.Info.OperationalMode == OperationalMode.Precipitation && value > 0)
                    || (this.Info.OperationalMode == OperationalMode.ClearAir && value > -32))
                {
                    // The minus sign takes a column, so negatives get one pad space. Example: 5 →
                    // "  05", -12 → " -12". Height is truncated and zero-padded: 1234.7 → "01234".
                    data = value >= 0 ? "  " : " "; //Para aquellos numeros positivos, aungmentar un espacio
                    data += value.ToString("D2");
                    data += ((int)height).ToString("D5");
                    shapeFile.WriteData(data);

                    var shpPolygon = new Polygon();
                    shpPolygon.AddPart();

                    shpPolygon.Add(new Point2D(polygon[0].Longitude, polygon[0].Latitude));
                    shpPolygon.Add(new Point2D(polygon[1].Longitude, polygon[1].Latitude));
                    shpPolygon.Add(new Point2D(polygon[2].Longitude, polygon[2].Latitude));
                    shpPolygon.Add(new Point2D(polygon[3].Longitude, polygon[3].Latitude));
                    shpPolygon.Add(new Point2D(polygon[4].Longitude, polygon[4].Latitude));
                    shapeFile.Write(shpPolygon);
                }
            }

        }

        /// <summary>
        /// Averages every vertex, including the repeated closing one, so the first corner counts
        /// twice. An empty list gives NaN from the float division.
        /// </summary>
        private Coordinates Center(List<Coordinates> polygon)
        {
            float lon = 0, lat = 0;
            foreach (var c in polygon)
            {
                lon += c.Longitude;
                lat += c.Latitude;
            }
            return new Coordinates(lon / polygon.Count, lat / polygon.Count);
        }


        private void SaveRadials(Radial[] radials, int maxNumberOfBins, CSVFileManager csvFile)
        {
            foreach (var level in GetLevels(radials, maxNumberOfBins))
            {
                var value = level.Level;
                var polygon = level.Polygon;
                var center = Center(polygon);
                csvFile.WriteData(center.Longitude, center.Latitude, value);
            }
        }

        private struct Coordinates
        {
            public Coordinates(float lon, float lat)
            {
                Longitude = lon;
                Latitude = lat;
            }

            public float Latitude, Longitude;
        }

        private struct DataLevel
        {
            public List<Coordinates> Polygon;
            public double Z;
            public short Level;
        }

        public abstract class Information
        {
            public string Message
            {
                get { return _Message; }
                internal set { _Message = value; }
            }
            private string _Message;

            public ProductType Type
            {
                get { return _Type; }
                internal set { _Type = value; }
            }
            private ProductType _Type;

            public float Latitude
            {
                get { return _Latitude; }
                internal set { _Latitude = value; }
            }
            private float _Latitude;

            public float Longitude
            {
                get { return _Longitude; }
                internal set { _Longitude = value; }
            }
            private float _Longitude;

            public float Height
            {
                get { return _Height; }
                internal set { _Height = value; }
            }
            private float _Height;

            public OperationalMode OperationalMode
            {
                get { return _OperationalMode; }
                internal set { _OperationalMode = value; }
            }
            private OperationalMode _OperationalMode;

            public DateTime ScanDateTime
            {
                get { return _ScanDateTime; }
                internal set { _ScanDateTime = value; }
            }
            private DateTime _ScanDateTime;

            public int ElevationNumber
            {
                get { return _ElevationNumber; }
                internal set { _ElevationNumber = value; }
            }
            private int _ElevationNumber;

            public float ElevationAngle
            {
                get { return _ElevationAngle; }
                internal set { _ElevationAngle = value; }
            }
            private float _ElevationAngle;

            public string Description
            {
                get
                {
                    switch (ElevationNumber)
                    {
                        case 1: return "Reflectivity";
                        default: return "Reflectivity Tilt " + ElevationNumber;
                    }
                }
            }

            public string WFO
            {
                get
                {
                    // Second space-separated token of Message. Any failure, such as too few tokens
                    // or a null Message, yields "".
                    try { return Message.Split(' ')[1]; }
                    catch { return ""; }
                }
            }

            public string SiteID
            {
                get
                {
                    // Second line of Message without its first three characters. Any failure
                    // yields "".
                    try { return Message.Split('\n')[1].Substring(3); }
                    catch { return ""; }
                }
            }

            public int NumberOfBins
            {
                get { return _NumberOfBins; }
                internal set { _NumberOfBins = value; }
            }
            private int _NumberOfBins;

        }

        public class P19Information : Information
        {


            public float Minimum
            {
                get { return _Minimum; }
                internal set { _Minimum = value; }
            }
            private float _Minimum;

            public float Increment
            {
                get { return _Increment; }
                internal set { _Increment = value; }
            }
            private float _Increment;

            public int NumberOfLevels
            {
                get { return _NumberOfLevels; }
                internal set { _NumberOfLevels = value; }
            }
            private int _NumberOfLevels;

        }

        public class P94Information : Information
        {
            public float Minimum
            {
                get { return _Minimum; }
                internal set { _Minimum = value; }
            }
            private float _Minimum;

            public float Increment
            {
                get { return _Increment; }
                internal set { _Increment = value; }
            }
            private float _Increment;

            public int NumberOfLevels
            {
                get { return _NumberOfLevels; }
                internal set { _NumberOfLevels = value; }
            }
            private int _NumberOfLevels;
        }
    }

}
