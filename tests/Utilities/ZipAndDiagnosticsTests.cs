/*
 * Tests ZipUtility's packing and unpacking and the diagnostics log kept by ErrorUtility. The
 * archives are written either through AddToZip or directly with SharpZipLib's ZipOutputStream,
 * then unpacked with Unzip, whose returned report is checked along with the files on disk. The
 * diagnostics tests write through ErrorUtility and read the file at IOUtility.GetDiagnosticsFile,
 * a single file that every logging call writes to.
 */
using System;
using System.IO;
using System.Linq;
using BrameRo.Utilities;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace BrameRo.Tests.Utilities
{
    public class ZipAndDiagnosticsTests
    {
        static string TempFolder()
        {
            // Lower case, as ZipUtility lower-cases the archive's path.
            string folder = Path.Combine(Path.GetTempPath(), "ziptest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void PackageIsUnpackedIntoAFolderBesideIt()
        {
            string folder = TempFolder();
            string zip = Path.Combine(folder, "warnings.zip");
            foreach (string name in new[] { "warnings.shp", "warnings.dbf" })
            {
                File.WriteAllText(Path.Combine(folder, name), "data of " + name);
                // AddToZip is called once per file on the same archive, so the second call must
                // add to what the first wrote.
                ZipUtility.AddToZip(zip, Path.Combine(folder, name));
            }

            Assert.True(ZipUtility.IsZip(zip));
            string[] report = ZipUtility.Unzip(zip);

            // The first line is the folder unpacked into, then one line per entry.
            Assert.Equal(Path.Combine(folder, "warnings_zip") + Path.DirectorySeparatorChar, report[0]);
            // Entry order is not asserted, so the names are sorted before comparing.
            Assert.Equal(new[] { "warnings.dbf", "warnings.shp" }, report.Skip(1).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("data of warnings.shp", File.ReadAllText(report.Single(f => f.EndsWith(".shp"))));
        }

        [Fact]
        public void APackageWithAFolderEntryIsUnpackedFileByFile()
        {
            string folder = TempFolder();
            string zip = Path.Combine(folder, "storms.zip");
            using (ZipOutputStream s = new ZipOutputStream(File.Create(zip)))
            {
                // A directory entry comes before the file; it must produce no line in the report.
                s.PutNextEntry(new ZipEntry("storms/"));
                s.PutNextEntry(new ZipEntry("storms/storms.shp"));
                s.Write(new byte[] { 65 }, 0, 1);
            }

            string[] report = ZipUtility.Unzip(zip);

            // The folder nesting inside the archive is kept under storms_zip.
            Assert.Equal(new[] { Path.Combine(folder, "storms_zip", "storms", "storms.shp") }, report.Skip(1));
            Assert.Equal("A", File.ReadAllText(report[1]));
        }

        [Fact]
        public void EntriesReachingOutsideTheFolderAreSkipped()
        {
            string folder = TempFolder();
            string zip = Path.Combine(folder, "evil.zip");
            using (ZipOutputStream s = new ZipOutputStream(File.Create(zip)))
            {
                // ../outside.txt would resolve to the test folder itself, one level above the
                // evil_zip target.
                foreach (string name in new[] { "../outside.txt", "inside.txt" })
                {
                    s.PutNextEntry(new ZipEntry(name));
                    s.Write(new byte[] { 65 }, 0, 1);
                }
            }

            string[] report = ZipUtility.Unzip(zip);

            // The report holds just two lines: the target folder and inside.txt.
            Assert.Equal(2, report.Length);
            Assert.EndsWith("inside.txt", report[1]);
            Assert.False(File.Exists(Path.Combine(folder, "outside.txt")));
        }

        [Fact]
        public void ErrorsAreLoggedToTheDiagnosticsFile()
        {
            string message = "Test failure " + Guid.NewGuid().ToString("N");
            string status = null;
            // Several events may contain the message; the last matching event wins, and it must be
            // the status line.
            StringEventHandler handler = delegate(string s) { if (s.Contains(message)) status = s; };
            ErrorUtility.StatusMessage += handler;
            try
            {
                ErrorUtility.LogError(new Exception(message, new IOException("inner cause")));
                ErrorUtility.LogMessage("Status " + message);
            }
            finally
            {
                // StatusMessage is static, so the handler is removed even if logging throws.
                ErrorUtility.StatusMessage -= handler;
            }

            string log = File.ReadAllText(IOUtility.GetDiagnosticsFile());
            Assert.Contains("Message:\t" + message, log);
            Assert.Contains(">>> Inner Exception:\tinner cause", log);
            // LogMessage lines carry a "> " prefix in the log that the event text lacks.
            Assert.Contains("> Status " + message, log);
            Assert.Equal("Status " + message, status);
        }

        [Fact]
        public void DiagnosticsFileIsCutToItsNewest200KBOnceOver250KB()
        {
            // 260,000 characters push the file past the 250KB limit.
            File.AppendAllText(IOUtility.GetDiagnosticsFile(), new string('x', 260000));
            ErrorUtility.LogMessage("after the cut", false);

            FileInfo diagnostics = new FileInfo(IOUtility.GetDiagnosticsFile());
            // The newest 200KB remain, plus up to 1,000 bytes of slack for the new line.
            Assert.True(diagnostics.Length <= 200000 + 1000);
            Assert.Contains("after the cut", File.ReadAllText(diagnostics.FullName));
        }

        [Fact]
        public void FoldersEndInASeparatorAndSampleFilesAreFoundAtFirstRun()
        {
            Assert.EndsWith(Path.DirectorySeparatorChar.ToString(), IOUtility.GetPalettesFolderRoot());
            Assert.True(Directory.Exists(IOUtility.GetSettingsFolderRoot()));

            Assert.Contains("<name>Popup Alert</name>", File.ReadAllText(IOUtility.GetPerimeterActionsSettingsFile()));
            Assert.StartsWith("[TatukGIS]", File.ReadAllText(IOUtility.GetStarterMapFileName()));
            Assert.True(File.Exists(IOUtility.GetBlankMapFileName()));
            // The station id comes back in lower case.
            Assert.Equal("ktlx", GisUtility.GetNearestRadarStation(35.4, -97.5));
        }
    }
}
