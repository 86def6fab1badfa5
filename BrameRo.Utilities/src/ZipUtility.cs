using System;
using System.IO;
using System.Text;

using ICSharpCode.SharpZipLib.Zip;


namespace BrameRo.Utilities
{
    public static class ZipUtility
    {
        /// <summary>
        /// Returns array of files in the KMZ.
        /// </summary>
        /// <param name="tempFile"></param>
        /// <returns></returns>
        public static string[] Unzip(string tempFile)
        {
            if (!File.Exists(tempFile))
            {
                return new string[] { };  // Fail silently.
            }

            // First, create a unique folder for this kmz file.
            string extractionDir = System.Text.RegularExpressions.Regex.Replace(tempFile.ToLower(), @"\.zip", "_zip").Replace(".anim", "_anim").Replace(".kmz", "_kmz") + Path.DirectorySeparatorChar;
            // The first line of the report is the extraction folder itself, followed by one line
            // per accepted entry.
            StringBuilder report = new StringBuilder(extractionDir);

            if (!Directory.Exists(extractionDir))
            {
                Directory.CreateDirectory(extractionDir);
            }

            // Now extract the contents of the file.
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(tempFile)))
            {
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // Skips any entry whose name would resolve outside the extraction folder, such
                    // as one containing "..", so nothing is written above it.
                    if (theEntry.Name != String.Empty && !IsInsideFolder(extractionDir, extractionDir + theEntry.Name))
                    {
                        continue;
                    }
                    // A folder entry is neither reported nor written; the folders a file's path
                    // names are created below when that file is extracted.
                    if (theEntry.IsDirectory)
                    {
                        continue;
                    }
                    // The report also lists entries with an empty name, so callers can get a line
                    // that is not a file.
                    report.AppendFormat("{0}{1}{2}", '\n', extractionDir, theEntry.Name);
                    if (theEntry.Name != String.Empty)
                    {
                        // Creates every parent folder named in the entry path before the file is
                        // created.
                        if (theEntry.Name.Contains("/"))
                        {   // Doesn't handle nested folders.
                            String[] temp = theEntry.Name.Split('/');
                            for (int i = 0; i < temp.Length - 1; i++)
                            {
                                if (!Directory.Exists(extractionDir + temp[i]))
                                {
                                    Directory.CreateDirectory(extractionDir + temp[i]);
                                }
                            }
                        }

                        using (FileStream streamWriter = File.Create(extractionDir + theEntry.Name))
                        {
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                // Read returns 0 at the end of the current entry, which ends the
                                // copy for this entry only.
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Paths in the report are lowercased because the folder name was built from a
            // lowercased path.
            return report.ToString().Split('\n');
        }

        private static bool IsInsideFolder(string baseDir, string path)
        {
            // The trailing separator stops "c:\a_kmz2\x" from matching the base "c:\a_kmz".
            string fullBase = Path.GetFullPath(baseDir);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullBase += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Appends the file to the zip folder using the filename only.
        /// </summary>
        /// <param name="zipFile"></param>
        /// <param name="addFile"></param>
        public static void AddToZip(string zipFile, string addFile)
        {
            AddToZip(zipFile, addFile, Path.GetFileName(addFile));
        }


        /// <summary>
        /// Appends the file to the zip folder.
        /// </summary>
        /// <param name="zipFile"></param>
        /// <param name="sourceFile">Filename on local machine.</param>
        /// <param name="addFile">Filename to use for new file in the archive.</param>
        public static void AddToZip(string zipFile, string sourceFile, string addFile)
        {
            // An existing archive is updated in place and its current entries stay; otherwise a
            // new archive is created.
            if (File.Exists(zipFile))
            {
                ZipFile zip = new ZipFile(zipFile);
                zip.BeginUpdate();

                zip.Add(new MemoryDataSource(sourceFile), addFile);
                // The source file is read here, when the update is committed.
                zip.CommitUpdate();
                zip.Close();
            }
            else
            {
                ZipFile zip = ZipFile.Create(zipFile);
                zip.BeginUpdate();

                zip.Add(new MemoryDataSource(sourceFile), addFile);
                zip.CommitUpdate();
                zip.Close();
            }
        }

        /// <summary>
        /// Returns true if the file is a zipfile.
        /// </summary>
        /// <param name="saveto"></param>
        /// <returns></returns>
        public static Boolean IsZip(String saveto)
        {
            try
            {
                // A zip's first entry is read; any other file has none or fails to read.
                ZipInputStream s = new ZipInputStream(File.OpenRead(saveto));
                bool isZip = s.GetNextEntry() != null;
                s.Close();
                s.Dispose();
                return isZip;
            }
            catch
            {
                return false;
            }
        }
    }
}
