using System;
using System.Text;
using System.IO;
using System.Management;

namespace BrameRo.Utilities {
    #region ErrorUtility Static Class
    /// <summary>
    /// A static class that provides error handling, logging and notification.
    /// </summary>
    public static class ErrorUtility {
        #region Global Events
        /// <summary>
        /// An event to the raised when an application-wide status message (such as general progress on a task) is sent.
        /// </summary>
        public static event StringEventHandler StatusMessage;

        /// <summary>
        /// Downloads log from pool threads while the interface logs too; one writer at a time, as
        /// a second one could not open the file and its line would be lost.
        /// </summary>
        private static readonly object DiagnosticsLock = new object();
        #endregion
        #region Notification
        /// <summary>
        /// Posts the given string to the StatusMessage share event handler.
        /// </summary>
        /// <param name="msg">The message to post.</param>
        public static void LogStatus(string msg) {
            // The null check skips raising when no handler is subscribed; raising a null event
            // would throw NullReferenceException.
            if (StatusMessage != null) {
                StatusMessage(msg);
            }
        }
        /// <summary>
        /// Posts a message to the diagnostics file and raises the StatusMessage event.
        /// </summary>
        /// <param name="msg">The message to log.</param>
        public static void LogMessage(string msg) {
            // Defaults to also raising StatusMessage, so every logged line also reaches status
            // listeners.
            LogMessage(msg, true);
        }
        /// <summary>
        /// Posts a message to the diagnostics file and if updateStatus is true also raises the StatusMessage event.
        /// </summary>
        /// <param name="msg">The message to log.</param>
        /// <param name="updateStatus">Flag indicating whether this message should also be passed to the StatusMessage event.</param>
        public static void LogMessage(string msg, bool updateStatus) {
            // Any failure here, including a failing StatusMessage handler, is swallowed so logging
            // can never throw back into the caller.
            lock (DiagnosticsLock)
            try {
                StreamWriter file = new StreamWriter(IOUtility.GetDiagnosticsFile(), true);
                // Each entry is one line: local time with two-digit year and 12-hour clock, then "
                // > " and the message.
                file.WriteLine(DateTime.Now.ToString("MM/dd/yy h:mm:ss tt") + " > " + msg);
                file.Close();
                // Runs after Close so the size check sees the line just written.
                TruncateDiagnosticsFile();
                if (StatusMessage != null) {
                    // The message still goes to the file when updateStatus is false; only the
                    // event is skipped.
                    if (updateStatus == true) {
                        StatusMessage(msg);
                    }
                }
            }
            catch (Exception e) {
                // could not log diagnostic message
            }
        }
        /// <summary>
        /// This function trims the diagnostics file to 200KB after it surpasses 250KB.
        /// </summary>
        private static void TruncateDiagnosticsFile() {
            FileInfo diag = new FileInfo(IOUtility.GetDiagnosticsFile());
            // Trimming starts above 250000 bytes, leaving a 50000-byte gap so the file is not
            // rewritten on every message.
            if (diag.Length > 250000) {
                byte[] bytes = new byte[200000];
                FileStream sr = diag.OpenRead();
                // Keeps the newest 200000 bytes, the tail of the file; the cut may land mid-line.
                sr.Seek(diag.Length - 200000, SeekOrigin.Begin);
                sr.Read(bytes, 0, 200000);
                sr.Close();
                // FileMode.Truncate empties the existing file before the kept tail is written
                // back.
                sr = new FileStream(diag.FullName, FileMode.Truncate);
                sr.Write(bytes, 0, bytes.Length);
                sr.Close();
            }
        } 
        #endregion
        #region Logging
        /// <summary>
        /// Posts the given exception to the diagnostics file for logging.
        /// </summary>
        /// <param name="ex">An exception most likely caught in a try/catch somewhere in the application that now needs loging.</param>
        public static void LogError(Exception ex) {
            // Uses the same swallow-everything rule as LogMessage, and never raises StatusMessage.
            lock (DiagnosticsLock)
            try {
                StreamWriter file = new StreamWriter(IOUtility.GetDiagnosticsFile(), true);
                file.WriteLine(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
                file.WriteLine("EXCEPTION - " + DateTime.Now.ToString("MM/dd/yy h:mm:ss tt"));
                file.WriteLine(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
                file.WriteLine("Message:\t" + ex.Message);
                file.WriteLine("Trace:\t" + ex.StackTrace);
                // Writes at most two levels of inner exceptions; deeper ones are not logged.
                if (ex.InnerException != null) {
                    file.WriteLine(">>> Inner Exception:\t" + ex.InnerException.Message);
                    file.WriteLine(">>> Inner Trace:\t" + ex.InnerException.StackTrace);
                    if (ex.InnerException.InnerException != null) {
                        file.WriteLine(">>> >>> Inner Exception:\t" + ex.InnerException.InnerException.Message);
                        file.WriteLine(">>> >>> Inner Trace:\t" + ex.InnerException.InnerException.StackTrace);
                    }
                }
                file.WriteLine();
                file.WriteLine();
                file.Close();
                // Trims after each exception write, so a long trace can push the file past 250000
                // bytes and trigger a rewrite.
                TruncateDiagnosticsFile();
            }
            catch {
                // could not log exception
            }
        }
        #endregion
        #region Utilities
        /// <summary>
        /// Builds a tab-indented hardware and OS summary for the diagnostics log; each section has
        /// its own try so one failed query only drops its own lines.
        /// </summary>
        public static string GetFormattedEnvironmentString() {
            StringBuilder sb = new StringBuilder();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
            int cpuCount = 0;
            double tempSpeed;
            try {
                foreach (ManagementObject mo in searcher.Get()) {
                    tempSpeed = 0;
                    // CurrentClockSpeed is in MHz; a value that does not parse leaves 0 and prints
                    // "0 Ghz".
                    double.TryParse(mo["CurrentClockSpeed"].ToString(), out tempSpeed);
                    // Example: 2400 MHz becomes 2.4 Ghz, rounded to three decimals.
                    sb.AppendFormat("\t          CPU {0}: {1} - {2} Ghz\r\n", cpuCount, mo["Name"], Math.Round(tempSpeed / 1000.0, 3));
                    ++cpuCount;
                }
            }
            catch {
            }
            double tempSize;
            try {
                searcher = new ManagementObjectSearcher("SELECT TotalPhysicalMemory FROM Win32_ComputerSystem");
                foreach (ManagementObject mo in searcher.Get()) {
                    tempSize = 0;
                    double.TryParse(mo["TotalPhysicalMemory"].ToString(), out tempSize);
                    // Divides by 1000000 (decimal megabytes), not 1048576; 8589934592 bytes prints
                    // as 8589.93 MB.
                    sb.AppendFormat("\tPhysical Memory:\t{0} MB\r\n", Math.Round(((double)tempSize) / 1000000.0, 2));
                }
                searcher.Dispose();
            }
            catch {
            }
            try {
                ManagementObject mo = new ManagementObject("Win32_LogicalMemoryConfiguration.Name=\"LogicalMemoryConfiguration\"");
                tempSize = 0;
                double.TryParse(mo["TotalVirtualMemory"].ToString(), out tempSize);
                sb.AppendFormat("\t Virtual Memory:\t{0} MB\r\n", Math.Round(((double)tempSize) / 1000000.0, 2));
                mo.Dispose();
            }
            catch {
            }
            try {
                // Each DriveInfo is built from the first character of the folder path, so it
                // assumes a drive-letter path such as "C:\...".
                DriveInfo root = new DriveInfo(IOUtility.GetApplicationRoot()[0].ToString());
                DriveInfo data = new DriveInfo(IOUtility.GetApplicationDataFolderRoot()[0].ToString());
                DriveInfo gis = new DriveInfo(IOUtility.GetGISFolderRoot()[0].ToString());
                DriveInfo temp = new DriveInfo(IOUtility.GetTempRootFolder()[0].ToString());
                // Free space is rounded to whole decimal megabytes.
                sb.AppendFormat("\t App Root ({0}):\t{1} MB Free\r\n", root.Name, Math.Round(root.AvailableFreeSpace / 1000000.0, 0));
                sb.AppendFormat("\t App Data ({0}):\t{1} MB Free\r\n", data.Name, Math.Round(data.AvailableFreeSpace / 1000000.0, 0));
                sb.AppendFormat("\t  My Docs ({0}):\t{1} MB Free\r\n", gis.Name, Math.Round(gis.AvailableFreeSpace / 1000000.0, 0));
                sb.AppendFormat("\t Tmp Data ({0}):\t{1} MB Free\r\n", temp.Name, Math.Round(temp.AvailableFreeSpace / 1000000.0, 0));
            }
            catch {
            }
            try {
                sb.AppendFormat("\t             OS:\t{0}\r\n", Environment.OSVersion.ToString());
                sb.AppendFormat("\t       .NET CLR:\t{0}\r\n\r\n", Environment.Version.ToString());
            }
            catch { 
            }
            return sb.ToString();
        } 
        #endregion
    } 
    #endregion
}
