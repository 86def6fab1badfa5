using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace BrameRo.Utilities
{
    /// <summary>
    /// The folders and files the program keeps: the user's data under the application data folder
    /// (created when missing), temporary files under the system's temp folder, and the sample files
    /// shipped in the program's Data folder, copied to the user's folders on first use. Every
    /// folder returned ends in a separator, because callers add file names with +.
    /// </summary>
    public static class IOUtility
    {
        /// <summary>
        /// Set while a screen or animation frame is captured; downloads and contouring wait before
        /// they replace files the capture may be reading.
        /// </summary>
        public static volatile bool ScreenCaptureInProgress;
        public static volatile bool AnimationFrameCaptureInProgress;

        private static string Folder(string parent, string name)
        {
            string path = Path.Combine(parent, name);
            Directory.CreateDirectory(path);
            return path.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>Held while a shipped file is checked for and copied, as two threads may want it at once.</summary>
        private static readonly object _copying = new object();

        /// <summary>
        /// The file in folder, first copied there from the program's Data folder when missing.
        /// </summary>
        private static string Shipped(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            string source = Path.Combine(Path.Combine(GetApplicationRoot(), "Data"), name);
            lock (_copying)
            {
                if (!File.Exists(path) && File.Exists(source))
                {
                    File.Copy(source, path);
                }
            }
            return path;
        }

        /// <summary>
        /// A folder name made of the URL's host and port, e.g. "127.0.0.1_8765".
        /// </summary>
        private static string HostName(Uri uri)
        {
            return uri.IsDefaultPort ? uri.Host : uri.Host + "_" + uri.Port;
        }

        private static string SafeName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        #region Program and user folders
        public static string GetApplicationRoot()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        public static string GetApplicationDataFolderRoot()
        {
            return Folder(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrameRo");
        }

        public static string GetDesktopFolder()
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            return Directory.Exists(desktop) ? desktop : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public static string GetSettingsFolderRoot()
        {
            return Folder(GetApplicationDataFolderRoot(), "Settings");
        }

        /// <summary>
        /// The program's sounds, symbols and cursors are shipped beside it.
        /// </summary>
        public static string GetSoundsFolderRoot()
        {
            return Folder(GetApplicationRoot(), "Sounds");
        }

        public static string GetResourcesFolderRoot()
        {
            return Folder(GetApplicationRoot(), "Resources");
        }

        public static string GetCursorsFolderRoot()
        {
            return Folder(GetApplicationRoot(), "Cursors");
        }

        /// <summary>
        /// The icons folder; the layer icons shipped in the program's Data/Icons folder are copied
        /// into it when missing.
        /// </summary>
        public static string GetIconsFolderRoot()
        {
            string folder = Folder(GetApplicationDataFolderRoot(), "Icons");
            string data = Path.Combine(GetApplicationRoot(), "Data", "Icons");
            lock (_copying)
            {
                if (Directory.Exists(data))
                {
                    foreach (string icon in Directory.GetFiles(data))
                    {
                        if (!File.Exists(folder + Path.GetFileName(icon)))
                        {
                            File.Copy(icon, folder + Path.GetFileName(icon));
                        }
                    }
                }
            }
            return folder;
        }

        /// <summary>
        /// The palettes folder; while it holds no palette, the sample palettes shipped in the
        /// program's Data folder are copied into it.
        /// </summary>
        public static string GetPalettesFolderRoot()
        {
            string folder = Folder(GetApplicationDataFolderRoot(), "Palettes");
            string data = Path.Combine(GetApplicationRoot(), "Data");
            lock (_copying)
            {
                if (Directory.GetFiles(folder, "*.pal").Length == 0 && Directory.Exists(data))
                {
                    foreach (string sample in Directory.GetFiles(data, "*.pal"))
                    {
                        File.Copy(sample, folder + Path.GetFileName(sample));
                    }
                }
            }
            return folder;
        }

        public static string GetGISFolderRoot()
        {
            return Folder(GetApplicationDataFolderRoot(), "GIS");
        }

        public static string GetProjectFolderRoot()
        {
            return Folder(GetApplicationDataFolderRoot(), "Maps");
        }

        /// <summary>The drawings folder, with the display template new drawing layers copy.</summary>
        public static string GetDrawingsPath()
        {
            string folder = Folder(GetApplicationDataFolderRoot(), "Drawings");
            Shipped(folder, "Drawings.ini");
            return folder;
        }

        /// <summary>The perimeters folder, with the display template new perimeter layers copy.</summary>
        public static string GetAlertPerimetersPath()
        {
            string folder = Folder(GetApplicationDataFolderRoot(), "Perimeters");
            Shipped(folder, "Perimeters.ini");
            return folder;
        }

        public static string GetAnimationFolderRoot()
        {
            return Folder(GetApplicationDataFolderRoot(), "Animations");
        }

        public static void DeleteAnimationsFolder()
        {
            Directory.Delete(GetAnimationFolderRoot(), true);
        }
        #endregion

        #region Temporary folders
        // Their names are lower case, because ZipUtility lower-cases the path of the archive it
        // unpacks and case matters to the file system here.
        public static string GetTempRootFolder()
        {
            return Folder(Path.GetTempPath(), "bramero");
        }

        public static string GetAnimationTempFolder()
        {
            return Folder(GetTempRootFolder(), "animations");
        }

        /// <summary>
        /// A folder of its own for the layer being contoured; LayerBase moves all its files.
        /// </summary>
        public static string GetContourTempFolder(string name)
        {
            return Folder(Folder(GetTempRootFolder(), "contours"), SafeName(name));
        }

        /// <summary>
        /// A folder of its own per download address (query left out), because Resource moves every
        /// file in it after converting a radar product.
        /// </summary>
        public static string GetTempFolder(Uri uri)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(uri.GetLeftPart(UriPartial.Path)));
            return Folder(Folder(GetTempRootFolder(), "downloads"), HostName(uri) + "_" + BitConverter.ToString(hash, 0, 6).Replace("-", "").ToLower());
        }

        public static string GetTempFileName()
        {
            return Path.Combine(GetTempRootFolder(), Guid.NewGuid().ToString("N") + ".tmp");
        }
        #endregion

        #region Folders for downloads
        /// <summary>
        /// Where a download is kept: the GIS folder, then the host and the folders of the URL's
        /// path, e.g. GIS/127.0.0.1_8765/radar/ktlx/ for http://127.0.0.1:8765/radar/ktlx/p19r0.
        /// </summary>
        public static string GetGISFolderFromUrl(Uri uri)
        {
            string folder = Folder(GetGISFolderRoot(), HostName(uri));
            for (int i = 1; i < uri.Segments.Length - 1; i++)
            {
                folder = Folder(folder, SafeName(Uri.UnescapeDataString(uri.Segments[i].TrimEnd('/'))));
            }
            return folder;
        }

        /// <summary>
        /// Where icons downloaded from a URL are cached: the icons folder, then the host.
        /// </summary>
        public static string GetIconFolderFromUrl(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && !uri.IsFile)
            {
                return Folder(GetIconsFolderRoot(), HostName(uri));
            }
            return GetIconsFolderRoot();
        }
        #endregion

        #region Files
        public static string GetDiagnosticsFile()
        {
            return GetApplicationDataFolderRoot() + "Diagnostics.txt";
        }

        public static string GetMRUFile()
        {
            return GetSettingsFolderRoot() + "MRU.txt";
        }

        public static string GetRecentLayersSettingsFile()
        {
            return GetSettingsFolderRoot() + "RecentLayers.xml";
        }

        public static string GetCommonLayersSettingsFile()
        {
            return GetSettingsFolderRoot() + "CommonLayers.xml";
        }

        public static string GetWindowLayoutSettingsFile()
        {
            string path = GetSettingsFolderRoot() + "WindowLayout.xml";
            if (!File.Exists(path))
            {
                ResetWindowDialogs(path);
            }
            return path;
        }

        public static string GetAlertPresetsFile()
        {
            return GetSettingsFolderRoot() + "AlertPresets.xml";
        }

        public static string GetChatRoomFile()
        {
            return GetSettingsFolderRoot() + "ChatRooms.txt";
        }

        public static string GetGPSSymbol()
        {
            return GetResourcesFolderRoot() + "GPS.png";
        }

        /// <summary>
        /// The actions a perimeter alert can start; the shipped file names "Popup Alert" and
        /// "Email Alert".
        /// </summary>
        public static string GetPerimeterActionsSettingsFile()
        {
            return Shipped(GetSettingsFolderRoot(), "Actions.xml");
        }

        /// <summary>
        /// The map opened at first run, in the maps folder; a copy beside the application data
        /// root is what "restore map" copies back.
        /// </summary>
        public static string GetStarterMapFileName()
        {
            Shipped(GetApplicationDataFolderRoot(), "Starter.map");
            return Shipped(GetProjectFolderRoot(), "Starter.map");
        }

        public static string GetBlankMapFileName()
        {
            return Shipped(GetApplicationDataFolderRoot(), "Blank.map");
        }

        public static string[] GetPalettesFiles()
        {
            return Directory.GetFiles(GetPalettesFolderRoot(), "*.pal");
        }
        #endregion

        /// <summary>
        /// Loads an image without keeping its file open; null (and logged) when it cannot be read.
        /// </summary>
        public static Image SafeLoadImage(string path)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(path)))
                using (Image image = Image.FromStream(ms))
                {
                    return new Bitmap(image);
                }
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Writes the default window layout: the main window, the layer and legend dialogs shown,
        /// the chat and GPS dialogs hidden, none docked.
        /// </summary>
        public static void ResetWindowDialogs()
        {
            ResetWindowDialogs(GetWindowLayoutSettingsFile());
        }

        private static void ResetWindowDialogs(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("windows"));
            AddWindow(doc, "Main", true, 40, 40, 1024, 720, false);
            AddWindow(doc, "LayerDialogForm", true, 60, 200, 240, 420, true);
            AddWindow(doc, "ChatDialogForm", false, 60, 200, 260, 360, true);
            AddWindow(doc, "GPSDialogForm", false, 60, 200, 240, 300, true);
            AddWindow(doc, "LegendDialogForm", true, 800, 200, 200, 320, true);
            doc.Save(path);
        }

        private static void AddWindow(XmlDocument doc, string name, bool active, int left, int top, int width, int height, bool dialog)
        {
            XmlElement window = doc.CreateElement("window");
            window.SetAttribute("name", name);
            window.SetAttribute("state", "0");
            window.SetAttribute("active", active.ToString());
            window.SetAttribute("left", left.ToString());
            window.SetAttribute("top", top.ToString());
            window.SetAttribute("width", width.ToString());
            window.SetAttribute("height", height.ToString());
            if (dialog)
            {
                window.SetAttribute("dock", "0");
            }
            doc.DocumentElement.AppendChild(window);
        }
    }
}
