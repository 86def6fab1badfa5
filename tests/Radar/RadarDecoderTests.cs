using System;
using System.IO;
using System.Linq;
using BrameRo.RadarDecoding;
using ICSharpCode.SharpZipLib.BZip2;
using Xunit;

namespace BrameRo.Tests.Radar
{
    public class RadarDecoderTests
    {
        /// <summary>
        /// Builds a Level III product: WMO header, message header, product description,
        /// symbology block with one radial packet (AF1F for 19, 16 for 94). Each radial spans
        /// 360 / radials.Length degrees.
        /// </summary>
        internal static byte[] Product(short code, short mode, bool bzip2, params byte[][] radials)
        {
            var ms = new MemoryStream();
            // Writes the low 16 bits of v big-endian, so negative values such as -1 come out as
            // FFFF.
            Action<int> h = v => { ms.WriteByte((byte)(v >> 8)); ms.WriteByte((byte)v); };
            // Writes a 32-bit big-endian value as its high halfword, then its low one.
            Action<int> w = v => { h(v >> 16); h(v); };
            // This header is 30 bytes. The station and site letters here come back as WFO and
            // SiteID.
            var wmo = System.Text.Encoding.ASCII.GetBytes("SDUS54 KOUN 202016\r\r\nN0RTLX\r\r\n");
            ms.Write(wmo, 0, wmo.Length);
            // Message header of 18 bytes. Date 17000, counted with day 1 as 1970-01-01, is
            // 2016-07-17. The final 3 is the block count.
            h(code); h(17000); w(0); w(0); h(0); h(0); h(3);
            // Latitude and longitude are in thousandths of a degree (35.333, -97.278). The height
            // is in feet: 1000 ft is 304.8 m.
            h(-1); w(35333); w(-97278); h(1000); h(code); h(mode);
            // The volume scan time of 72000 s is 20:00:00 UTC. Generation comes one second later.
            h(212); h(1); h(1); h(17000); w(72000); h(17000); w(72001); h(0); h(0);
            h(1); h(5);                                  // elevation number, angle x10
            // 16 threshold halfwords follow. P94 reads these three as -32 dBZ, 0.5 dBZ steps and
            // 25.4 levels.
            h(-320); h(5); h(254);                       // P94: minimum, increment, levels (x10)
            for (int i = 3; i < 16; i++) h(0);
            // The fifth halfword flags that everything from the symbology block on is
            // bzip2-compressed.
            h(0); h(0); h(0); h(0); h(bzip2 ? 1 : 0); h(0); h(0);
            ms.WriteByte(0); ms.WriteByte(0);
            // The symbology offset is 60 halfwords, or 120 bytes: the 18-byte message header plus
            // this 102-byte description. With the WMO header, the symbology starts at byte 150.
            w(60); w(0); w(0);

            var sym = new MemoryStream();
            Action<int> sh = v => { sym.WriteByte((byte)(v >> 8)); sym.WriteByte((byte)v); };
            // Block divider, block id 1, a zero 32-bit length, one layer, layer divider, zero
            // layer length.
            sh(-1); sh(1); sh(0); sh(0); sh(1); sh(-1); sh(0); sh(0);
            // First bin 0, 4 range bins, centre 256/280, scale 999, then the radial count.
            sh(code == 19 ? 0xAF1F : 16); sh(0); sh(4); sh(256); sh(280); sh(999); sh(radials.Length);
            for (int r = 0; r < radials.Length; r++)
            {
                // AF1F counts halfwords of two run bytes each. Packet 16 counts bytes, without the
                // pad byte.
                sh(code == 19 ? radials[r].Length / 2 : radials[r].Length);
                // Start angle and width in tenths of a degree. Four radials give 0, 900, 1800 and
                // 2700, each 900 wide.
                sh(r * 3600 / radials.Length); sh(3600 / radials.Length);
                sym.Write(radials[r], 0, radials[r].Length);
                // Keeps each packet 16 radial on a halfword boundary.
                if (code != 19 && radials[r].Length % 2 == 1) sym.WriteByte(0);
            }
            byte[] body = sym.ToArray();
            if (bzip2)
            {
                var packed = new MemoryStream();
                // Disposing flushes the compressor. MemoryStream.ToArray still works after the
                // stream is closed.
                using (var bz = new BZip2OutputStream(packed)) bz.Write(body, 0, body.Length);
                body = packed.ToArray();
            }
            ms.Write(body, 0, body.Length);
            return ms.ToArray();
        }

        /// <summary>
        /// A unique temp base name. The outputs are read back as base + ".dbf", ".shp" and ".csv".
        /// </summary>
        static string Decode(byte[] product, OutputType type)
        {
            string baseName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            RadarDecoder.DecodeAndSave(new MemoryStream(product), baseName, type);
            return baseName;
        }

        /// <summary>The VALUE field of each dbf record.</summary>
        internal static int[] DbfValues(string dbf)
        {
            byte[] b = File.ReadAllBytes(dbf);
            // dBase header: the record count is a 32-bit value at 4, the header and record lengths
            // are 16-bit values at 8 and 10.
            int count = BitConverter.ToInt32(b, 4), header = BitConverter.ToInt16(b, 8), length = BitConverter.ToInt16(b, 10);
            return Enumerable.Range(0, count)
                .Select(i => int.Parse(System.Text.Encoding.ASCII.GetString(b, header + i * length + 1, 3))).ToArray();
        }

        [Fact]
        public void P19ProductBecomesPolygonShapefile()
        {
            // 4 radials of 90 degrees: 3 bins of level 5 (25 dBZ), then 1 bin of level 3 (15 dBZ).
            var radial = new byte[] { 0x35, 0x13 };
            // 0x35 is a run of 3 bins at level 5, and 0x13 is 1 bin at level 3. In precipitation
            // mode level n is 5n dBZ.
            string baseName = Decode(Product(19, 2, false, radial, radial, radial, radial), OutputType.ShapeFile);

            Assert.Equal(new[] { 25, 25, 25, 15 }, DbfValues(baseName + ".dbf").Take(4));
            // One record per bin, not per run: 4 radials of 4 bins each.
            Assert.Equal(16, DbfValues(baseName + ".dbf").Length);
            byte[] shp = File.ReadAllBytes(baseName + ".shp");
            // Each record has an 8-byte header and 128 bytes of content: type 4, box 32, counts 8,
            // one part index 4, and five 16-byte points (a closed quadrilateral).
            Assert.Equal(100 + 16 * (8 + 128), shp.Length);
            Assert.Equal(5, BitConverter.ToInt32(shp, 32));
            double xmin = BitConverter.ToDouble(shp, 36), ymin = BitConverter.ToDouble(shp, 44);
            double xmax = BitConverter.ToDouble(shp, 52), ymax = BitConverter.ToDouble(shp, 60);
            Assert.InRange(-97.278, xmin, xmax);
            Assert.InRange(35.333, ymin, ymax);
            Assert.InRange(xmax - xmin, 0.08, 0.12);    // 4 km across at 35 degrees north
        }

        [Fact]
        public void P19ProductBecomesCsvOfEveryBin()
        {
            var radial = new byte[] { 0x35, 0x13 };
            string baseName = Decode(Product(19, 2, false, radial, radial, radial, radial), OutputType.Csv);

            string[] lines = File.ReadAllLines(baseName + ".csv");
            Assert.Equal("X,Y,dBZ", lines[0]);
            Assert.Equal(17, lines.Length);
            Assert.Equal(new[] { "25", "25", "25", "15" }, lines.Skip(1).Take(4).Select(l => l.Split(',')[2]));
            float lon = float.Parse(lines[1].Split(',')[0], System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(lon, -97.278f, -97.2f);
        }

        [Fact]
        public void CompressedP94ProductBecomesShapefile()
        {
            // Levels 0 and 1 are below threshold; level n is -32 + (n - 2) * 0.5 dBZ.
            var radial = new byte[] { 0, 100, 132, 2, 1 };
            string baseName = Decode(Product(94, 2, true, radial, radial), OutputType.ShapeFile);

            Assert.Equal(new[] { 17, 33, 17, 33 }, DbfValues(baseName + ".dbf"));
        }

        [Fact]
        public void HeaderIsReadAlone()
        {
            // Only the header: a product cut right after the product description still decodes.
            var info = RadarDecoder.DecodeInformation(new MemoryStream(Product(19, 1, false).Take(150).ToArray()));

            // The 150-byte cut keeps the 30-byte WMO header, the message header and the
            // description, and nothing after.
            Assert.Equal(ProductType.P19, info.Type);
            Assert.Equal(OperationalMode.ClearAir, info.OperationalMode);
            Assert.Equal(35.333f, info.Latitude);
            Assert.Equal(-97.278f, info.Longitude);
            Assert.Equal(304.8f, info.Height, 2);
            Assert.Equal(0.5f, info.ElevationAngle);
            Assert.Equal("Reflectivity", info.Description);
            Assert.Equal("KOUN", info.WFO);
            Assert.Equal("TLX", info.SiteID.Trim());
            Assert.Equal(new DateTime(2016, 7, 17, 20, 0, 0, DateTimeKind.Utc), info.ScanDateTime);
        }

        [Fact]
        public void OtherProductCodeIsRefused()
        {
            // The product is otherwise complete, so only the code 20 causes the refusal.
            Assert.Throws<NotSupportedException>(() => RadarDecoder.DecodeInformation(new MemoryStream(Product(20, 2, false))));
        }

        [Fact]
        public void ModeDecidesWhichBinsAreWritten()
        {
            // Levels 0..3 as single-bin runs: 0, 5, 10, 15 dBZ in precipitation mode;
            // -32, -28, -24, -20 dBZ in clear-air mode; maintenance mode writes no shapes.
            var radial = new byte[] { 0x10, 0x11, 0x12, 0x13 };
            // Mode 2 is precipitation, 1 is clear air, 0 is maintenance. Level 0 is written in
            // neither case.
            Assert.Equal(new[] { 5, 10, 15 }, DbfValues(Decode(Product(19, 2, false, radial), OutputType.ShapeFile) + ".dbf"));
            Assert.Equal(new[] { -28, -24, -20 }, DbfValues(Decode(Product(19, 1, false, radial), OutputType.ShapeFile) + ".dbf"));
            Assert.Empty(DbfValues(Decode(Product(19, 0, false, radial), OutputType.ShapeFile) + ".dbf"));
        }

        [Fact]
        public void ProgressReportsPercentAsFloat()
        {
            var percents = new System.Collections.Generic.List<float>();
            // Unboxing with (float) needs the sender to be a boxed float exactly.
            EventHandler handler = (s, e) => percents.Add((float)s);
            // The event is static, so it is detached in finally to keep other decodes from
            // reporting into this list.
            RadarDecoder.ReportProgress += handler;
            try
            {
                var radial = new byte[] { 0x35, 0x13 };
                Decode(Product(19, 2, false, radial, radial), OutputType.None);
            }
            finally { RadarDecoder.ReportProgress -= handler; }
            // One report per radial: two radials give 50 and then 100.
            Assert.Equal(new[] { 50f, 100f }, percents);
        }
    }
}
