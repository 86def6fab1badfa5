using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using Xunit;

namespace BrameRo.Tests.Utilities
{
    public class PaletteTests
    {
        internal static string WritePalette(params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pal");
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void PaletteIsReadBlendedAndWrittenBack()
        {
            // Stops out of order, keys in any case; the palette sorts its stops.
            string path = WritePalette("; a palette", "10,#FF0000", "0,#0000FF", "Filter<2", "TRANSPARENCY=60", "OutlineWidth=2", "OutlineColor=#00FF00");
            ContourPalette palette = new ContourPalette(path);

            Assert.Equal(0, palette.MinimumValue);
            Assert.Equal(10, palette.MaximumValue);
            // 5 is halfway from blue at 0 to red at 10. 255 x 0.5 rounds to 128 for both red and
            // blue.
            Assert.Equal(Color.FromArgb(128, 0, 128).ToArgb(), palette.ParseColor(5).ToArgb());

            string copy = Path.ChangeExtension(path, ".copy.pal");
            palette.SavePalette(copy);
            ContourPalette again = new ContourPalette(copy);

            // The comment line and the settings lines are not stops.
            Assert.Equal(2, again.ColorArray.Count);
            // Red is the second stop after sorting, although the file listed it first.
            Assert.Equal(Color.Red.ToArgb(), again.ColorArray[1].Color.ToArgb());
            Assert.Equal(2, again.Filter);
            Assert.Equal(60, again.Transparency);
            Assert.Equal(2, again.OutlineWidth);
            Assert.True(FormatUtility.IsValidPaletteFile(copy));
        }

        [Fact]
        public void FractionalStopsAreWrittenAndReadWithADotUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // This culture writes 2.5 as "2,5". The palette file must still use a dot.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                ContourPalette palette = new ContourPalette(WritePalette("0,#0000FF", "2.5,#FF0000"));
                string copy = Path.ChangeExtension(palette.PaletteFile, ".copy.pal");
                palette.SavePalette(copy);

                Assert.Equal(new[] { 0, 2.5 }, new ContourPalette(copy).ColorArray.Select(c => c.Value));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ValuesOutsideTheStopsAreTransparentBelowAndLastColourAbove()
        {
            ContourPalette palette = new ContourPalette(WritePalette("0,#0000FF", "10,#FF0000"));

            // Compared as Color, not as ARGB, so only the named Transparent matches.
            Assert.Equal(Color.Transparent, palette.ParseColor(-1));
            Assert.Equal(Color.Red.ToArgb(), palette.ParseColor(99).ToArgb());
            // (2.5 - 0) / (10 - 0).
            Assert.Equal(0.25, palette.GetPercent(2.5));
        }

        [Fact]
        public void AFileWithoutStopsIsNoPalette()
        {
            Assert.False(FormatUtility.IsValidPaletteFile(WritePalette("; nothing", "Transparency=50")));
            // A missing file gives false, not an exception.
            Assert.False(FormatUtility.IsValidPaletteFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))));
        }

        [Fact]
        public void ContourIniHasASectionPerShownLevelInItsColour()
        {
            ContourPalette palette = new ContourPalette(WritePalette("0,#0000FF", "10,#FF0000", "Filter<5"));
            string ini = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".shp.ini");

            // Each section's query runs from its level to the next shown level, and the last one
            // is open-ended.
            GisUtility.GenerateContouredIni(palette, ShapefileType.Polygon, new double[] { -5, 0, 5, 10 }, ini);

            // -5 lies under the lowest stop and 0 under the filter: only 5 and 10 are drawn.
            IniReader reader = new IniReader(ini);
            reader.Section = "TatukGIS Layer\\Section1";
            Assert.Equal("VALUE >= 5 AND VALUE < 10", reader.ReadString("Query", ""));
            // The colour at 5 is the midpoint of blue and red: 127.5 rounds to 0x80.
            Assert.Equal("#800080", reader.ReadString("Area.Color", ""));
            reader.Section = "TatukGIS Layer\\Section2";
            Assert.Equal("VALUE >= 10", reader.ReadString("Query", ""));
            Assert.Equal("#FF0000", reader.ReadString("Area.Color", ""));
            reader.Section = "TatukGIS Layer\\Section3";
            // Only two levels are drawn, so there is no third section.
            Assert.Null(reader.ReadString("Query", null));
        }
    }
}
