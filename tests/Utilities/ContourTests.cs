/*
 * Checks the contour step end to end against readings taken from a known plane. Each test builds a
 * temporary folder holding a CSV of readings and a three-stop palette, runs the contour step, and
 * reads the written shapefile, dBASE table or gridded CSV back with small hand-written parsers.
 * The readings are exact plane values, so any output coordinate can be checked by evaluating the
 * plane there. The shapefile and dbf readers assume the standard binary layouts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using Xunit;

namespace BrameRo.Tests.Utilities
{
    public class ContourTests
    {
        /// <summary>
        /// The readings lie on a plane, 195 at the south-west corner to 225 at the north-east one.
        /// Linear gridding reproduces a plane exactly, so a contour vertex inside the readings lies
        /// at the value its shape carries. Low mode makes 10 levels: 198, 201, ..., 225.
        /// </summary>
        static double Plane(double lon, double lat)
        {
            return 10 * lon + 5 * lat + 1000;
        }

        /// <summary>
        /// Ten levels 3 apart: i = 1 gives 198 and i = 10 gives 225, which matches the low contour
        /// mode given to the layer.
        /// </summary>
        static readonly double[] Levels = Enumerable.Range(1, 10).Select(i => 195 + 3.0 * i).ToArray();

        /// <summary>
        /// Tests whether a point lies in the readings' extent of 98W-96W, 35N-37N, edges included;
        /// vertices outside this extent are not checked against the plane.
        /// </summary>
        static bool InsideReadings(double[] p)
        {
            return p[0] >= -98 && p[0] <= -96 && p[1] >= 35 && p[1] <= 37;
        }

        /// <summary>
        /// A layer in a new folder whose effects contour the given CSV of lon,lat,value readings (a
        /// 21 x 21 lattice over 98W-96W, 35N-37N, or none), with a palette beside it.
        /// </summary>
        static LayerBase Layer(ShapefileType type, bool withReadings, out string folder, out string csv)
        {
            // A new GUID-named folder on each call keeps this call's output apart from the output
            // of other tests.
            folder = Path.Combine(Path.GetTempPath(), "contour-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var text = new StringBuilder("lon,lat,value\n");
            // When withReadings is false the loop never runs, so the CSV holds only its header
            // row.
            for (int i = 0; withReadings && i <= 20; i++)
            {
                for (int j = 0; j <= 20; j++)
                {
                    // Steps of 0.1 degree give 21 x 21 = 441 readings; the first, at (-98, 35),
                    // has value 195.
                    double lon = -98 + i * 0.1, lat = 35 + j * 0.1;
                    // The invariant culture writes a decimal point whatever the thread's culture
                    // is.
                    text.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2}\n", lon, lat, Plane(lon, lat));
                }
            }
            csv = Path.Combine(folder, "readings.csv");
            File.WriteAllText(csv, text.ToString());
            File.WriteAllText(Path.Combine(folder, "plane.pal"), "195,#0000FF\n210,#00FF00\n225,#FF0000\n");

            // The tests expect output names such as plane_contoured.shp and plane_gridded.csv,
            // built on this "plane" stem.
            var layer = new LayerBase("Plane " + Guid.NewGuid().ToString("N"), Path.Combine(folder, "plane"));
            var settings = new EffectsSettings(ContourMode.Low);
            settings.ShapefileType = type;
            settings.Field = "value";
            layer.EffectSettings = settings;
            layer.PalettePath = Path.Combine(folder, "plane.pal");
            return layer;
        }

        /// <summary>The shape type and, per record, every vertex of every part.</summary>
        static List<List<double[]>> Shapes(string shp, out int type)
        {
            byte[] b = File.ReadAllBytes(shp);
            // The shape type sits little-endian at byte 32 of the 100-byte main header; 5 is
            // polygon and 3 is polyline.
            type = BitConverter.ToInt32(b, 32);
            var shapes = new List<List<double[]>>();
            // Records start after the 100-byte header and run to the end of the file, each with an
            // 8-byte header followed by its content.
            for (int at = 100; at < b.Length; )
            {
                // The content length is big-endian and counted in 16-bit words, so it is doubled
                // to give bytes.
                int length = (b[at + 4] << 24 | b[at + 5] << 16 | b[at + 6] << 8 | b[at + 7]) * 2;
                // The 8-byte record header, the 4-byte shape type and the 32-byte bounding box
                // come first, which puts the part and point counts at offsets 44 and 48. This
                // layout fits only polylines and polygons, the types these tests read.
                int parts = BitConverter.ToInt32(b, at + 44), points = BitConverter.ToInt32(b, at + 48);
                // Points follow the part index array of 4 bytes per part; parts are not split, so
                // one list holds every vertex of the record.
                int first = at + 52 + 4 * parts;
                shapes.Add(Enumerable.Range(0, points)
                    .Select(p => new[] { BitConverter.ToDouble(b, first + 16 * p), BitConverter.ToDouble(b, first + 16 * p + 8) })
                    .ToList());
                at += 8 + length;
            }
            return shapes;
        }

        /// <summary>The VALUE field of each dbf record.</summary>
        static double[] Values(string dbf)
        {
            byte[] b = File.ReadAllBytes(dbf);
            // dBASE header: the record count is at byte 4, the header length at byte 8 and the
            // record length at byte 10, all little-endian.
            int count = BitConverter.ToInt32(b, 4), header = BitConverter.ToInt16(b, 8), length = BitConverter.ToInt16(b, 10);
            // The offset starts at 1 to skip the deletion-flag byte that opens each record.
            int offset = 1, width = 0;
            // Field descriptors are 32 bytes each, from byte 32 up to the 0x0D terminator; the
            // first 11 bytes hold the zero-padded name and byte 16 holds the field width.
            for (int f = 32; b[f] != 0x0D; f += 32)
            {
                if (Encoding.ASCII.GetString(b, f, 11).TrimEnd('\0') == "VALUE")
                {
                    width = b[f + 16];
                    break;
                }
                // The widths of the fields before VALUE add up to VALUE's offset within a record.
                offset += b[f + 16];
            }
            // A width of zero means no VALUE field was found.
            Assert.NotEqual(0, width);
            // Record i is read at header + i * length + offset and parsed with the invariant
            // culture.
            return Enumerable.Range(0, count)
                .Select(i => double.Parse(Encoding.ASCII.GetString(b, header + i * length + offset, width), CultureInfo.InvariantCulture))
                .ToArray();
        }

        [Fact]
        public void ContourPolygonsCoverTheBandTheirValueStarts()
        {
            string folder, csv;
            LayerBase layer = Layer(ShapefileType.Polygon, true, out folder, out csv);

            layer.ProcessContourEffectWithDataFile(csv);

            string shp = Path.Combine(folder, "plane_contoured.shp");
            int type;
            List<List<double[]>> shapes = Shapes(shp, out type);
            double[] values = Values(Path.Combine(folder, "plane_contoured.dbf"));
            // 5 is the polygon shape type.
            Assert.Equal(5, type);
            Assert.Equal(shapes.Count, values.Length);
            // The band below the first level starts at the lowest reading.
            Assert.Contains(values, v => Math.Abs(v - 195) < 1e-6);
            // Each of the first nine levels must start a band; the test does not require a band
            // starting at 225.
            foreach (double level in Levels.Take(9))
            {
                Assert.Contains(values, v => Math.Abs(v - level) < 1e-6);
            }
            for (int i = 0; i < shapes.Count; i++)
            {
                // A band's top is the next level above its start, or 225 if there is none. For a
                // value of 201, the top is 204.
                double top = Levels.Where(l => l > values[i] + 1e-6).DefaultIfEmpty(225).Min();
                foreach (double[] p in shapes[i].Where(InsideReadings))
                {
                    // Inside the readings, a polygon vertex must lie within its band, with a
                    // tolerance of 1e-3 at either end.
                    Assert.InRange(Plane(p[0], p[1]), values[i] - 1e-3, top + 1e-3);
                }
            }
            // A settings file is expected beside the output shapefile.
            Assert.True(File.Exists(shp + ".ini"));
        }

        [Fact]
        public void ContourLinesLieAtTheirValues()
        {
            string folder, csv;
            LayerBase layer = Layer(ShapefileType.Polyline, true, out folder, out csv);

            layer.ProcessContourEffectWithDataFile(csv);

            string shp = Path.Combine(folder, "plane_contoured.shp");
            int type;
            List<List<double[]>> shapes = Shapes(shp, out type);
            double[] values = Values(Path.Combine(folder, "plane_contoured.dbf"));
            // 3 is the polyline shape type.
            Assert.Equal(3, type);
            Assert.Equal(shapes.Count, values.Length);
            // Every line must carry one of the ten levels.
            Assert.All(values, v => Assert.Contains(Levels, l => Math.Abs(l - v) < 1e-6));
            foreach (double level in Levels.Take(9))
            {
                Assert.Contains(values, v => Math.Abs(v - level) < 1e-6);
            }
            for (int i = 0; i < shapes.Count; i++)
            {
                foreach (double[] p in shapes[i].Where(InsideReadings))
                {
                    // Unlike polygons, a line is held to one value: its plane value must match
                    // within 1e-3.
                    Assert.InRange(Plane(p[0], p[1]), values[i] - 1e-3, values[i] + 1e-3);
                }
            }
            Assert.True(File.Exists(shp + ".ini"));
        }

        [Fact]
        public void GriddedPointsHoldTheGriddedValues()
        {
            string folder, csv;
            LayerBase layer = Layer(ShapefileType.Point, true, out folder, out csv);

            layer.ProcessContourEffectWithDataFile(csv);

            string gridded = Path.Combine(folder, "plane_gridded.csv");
            string[] lines = File.ReadAllLines(gridded);
            Assert.Equal("X,Y,value", lines[0]);
            // One header line plus a 50 x 50 grid of points.
            Assert.Equal(1 + 50 * 50, lines.Length);
            foreach (string line in lines.Skip(1))
            {
                double[] p = line.Split(',').Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();
                // Coordinates are rounded to 9 places before the extent test, so floating error at
                // an edge, such as -96.0000000001, is not counted as outside.
                Assert.True(InsideReadings(new[] { Math.Round(p[0], 9), Math.Round(p[1], 9) }));
                // Precision 6 compares both values rounded to six decimal places.
                Assert.Equal(Plane(p[0], p[1]), p[2], 6);
            }
            Assert.True(File.Exists(gridded + ".ini"));
        }

        [Fact]
        public void PointsOfAVectorLayerAreGriddedFromItsSettingsUnderACommaCulture()
        {
            string folder, csv;
            // This layer gets no readings; its points come from the vector layer built from
            // points.csv below.
            LayerBase layer = Layer(ShapefileType.Point, false, out folder, out csv);
            var text = new StringBuilder("X,Y,value\n");
            for (int i = 0; i <= 20; i++)
            {
                for (int j = 0; j <= 10; j++)
                {
                    double lon = -98 + i * 0.1, lat = 35 + j * 0.2;
                    // These values lie on the same plane: Plane(-98 + 0.1i, 35 + 0.2j) = -980 + i
                    // + 175 + j + 1000 = 195 + i + j.
                    text.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2}\n", lon, lat, 195 + i + j);
                }
            }
            string points = Path.Combine(folder, "points.csv");
            File.WriteAllText(points, text.ToString());
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE writes decimals with a comma, so output written in the thread's culture
                // would not parse with the invariant culture below.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                using (var form = new BrameRo.Forms.LayerSettingsForm(layer, new TatukGIS_DK.XGIS_Utils().GisCreateLayer("points", points)))
                {
                    form.ProcessContourEffect();
                }
            }
            finally
            {
                // The saved culture is restored even if the form throws, so later tests on this
                // thread are not affected.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // The gridded CSV still takes its name from the layer's "plane" stem, not from
            // points.csv.
            string[] lines = File.ReadAllLines(Path.Combine(folder, "plane_gridded.csv"));
            Assert.Equal(1 + 50 * 50, lines.Length);
            foreach (string line in lines.Skip(1))
            {
                double[] p = line.Split(',').Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();
                Assert.True(InsideReadings(new[] { Math.Round(p[0], 9), Math.Round(p[1], 9) }));
                Assert.Equal(Plane(p[0], p[1]), p[2], 6);
            }
        }

        [Fact]
        public void NoReadingsGiveAnEmptyShapefile()
        {
            string folder, csv;
            LayerBase layer = Layer(ShapefileType.Polygon, false, out folder, out csv);

            layer.ProcessContourEffectWithDataFile(csv);

            int type;
            // With no readings the shapefile holds no records but still has the polygon type, and
            // its dbf holds no rows.
            Assert.Empty(Shapes(Path.Combine(folder, "plane_contoured.shp"), out type));
            Assert.Equal(5, type);
            Assert.Empty(Values(Path.Combine(folder, "plane_contoured.dbf")));
        }
    }
}
