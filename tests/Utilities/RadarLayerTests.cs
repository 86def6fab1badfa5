/*
 * Runs radar products through a radar layer and a radar processor. The products are built in
 * memory by RadarDecoderTests and written to fresh temporary paths. The tests cover decoding to a
 * shapefile with bin values, header data and a palette-driven ini file. They also check that
 * progress is reported per processor and that a CSV of bins is written for contouring.
 */
using System;
using System.IO;
using System.Linq;
using BrameRo.Tests.Radar;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using Xunit;

namespace BrameRo.Tests.Utilities
{
    public class RadarLayerTests
    {
        /// <summary>A P19 product of 4 radials: 3 bins of 25 dBZ, then one of 15 dBZ.</summary>
        internal static byte[] Product()
        {
            // The same two-byte radial is used for all four radials.
            byte[] radial = { 0x35, 0x13 };
            return RadarDecoderTests.Product(19, 2, false, radial, radial, radial, radial);
        }

        [Fact]
        public void RadarProductBecomesAColouredShapefileLayer()
        {
            string folder = Path.Combine(Path.GetTempPath(), "radar-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string bin = Path.Combine(folder, "p19r0");
            File.WriteAllBytes(bin, Product());
            // The layer is built with KTLX.shp, but generation replaces ShapeFile with the
            // product's path plus .shp.
            LayerRadar layer = new LayerRadar("KTLX", Path.Combine(folder, "KTLX.shp"));
            layer.UpdateUrls.Add(new DownloadUrl("http://127.0.0.1:8765/radar/ktlx/p19r0"));
            layer.PalettePath = PaletteTests.WritePalette("5,#00FF00", "50,#FF0000");
            // The product is read while open for reading elsewhere.
            using (new FileStream(bin, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The decode runs while this handle is open for reading and shares only reading,
                // so it must open the file for reading and allow other readers.
                Assert.True(RadarUtility.IsRadarFile(bin));
                layer.GenerateRadarShapefile(bin);
            }

            Assert.Equal(bin + ".shp", layer.ShapeFile);
            // Only the first four dbf records are compared.
            Assert.Equal(new[] { 25, 25, 25, 15 }, RadarDecoderTests.DbfValues(bin + ".dbf").Take(4));
            Assert.Equal("TLX", layer.Header.SiteID);
            Assert.Contains("Mode:  Precipitation", layer.Comments);

            IniReader ini = new IniReader(layer.ShapeFile + ".ini");
            ini.Section = "TatukGIS Layer\\Section1";
            // The first ini section's query starts at the palette's lowest stop, 5.
            Assert.Equal("VALUE >= 5 AND VALUE < 10", ini.ReadString("Query", ""));
        }

        [Fact]
        public void EachDecodeReportsItsProgressOnlyToTheProcessorThatStartedIt()
        {
            string bin = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            File.WriteAllBytes(bin, Product());
            int first = 0, second = 0;
            RadarProcessor one = new RadarProcessor(bin, "Radar");
            one.ReportProgress += delegate { first++; };
            one.GenerateShapefilePolygon(null);
            // The count from a single decode is the baseline for both processors.
            int perDecode = first;
            Assert.True(perDecode > 0);

            RadarProcessor two = new RadarProcessor(bin, "Radar");
            two.ReportProgress += delegate { second++; };
            two.GenerateShapefilePolygon(null);

            // Processor two's decode must not raise processor one's handler, so first stays at the
            // single-decode count.
            Assert.Equal(perDecode, first);
            Assert.Equal(perDecode, second);
        }

        [Fact]
        public void RadarProductAlsoBecomesACsvOfBinsForContouring()
        {
            string bin = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            File.WriteAllBytes(bin, Product());
            LayerRadar layer = new LayerRadar("KTLX", bin + ".shp");

            layer.GenerateInputValues(bin);

            Assert.Equal(bin + ".csv", layer.OriginalFile);
            // The written CSV must be recognised as Lsi contour data and not as a radar product.
            Assert.Equal(FormatUtility.ContourFileFormat.Lsi, FormatUtility.IsContourDataFile(layer.OriginalFile));
            Assert.False(RadarUtility.IsRadarFile(layer.OriginalFile));
        }
    }
}
