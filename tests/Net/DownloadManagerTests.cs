/*
 * Tests DownloadManager against a local HttpListener that serves fixed bodies for a handful of
 * paths and answers 404 for any other. The constructor picks a free loopback port, starts the
 * listener and a background thread running Serve, and routes the manager's completion, status and
 * error events into a blocking queue. Each test adds a Resource, calls Start and reads those
 * events in order through Next. xUnit builds a new instance for each test, so every test gets its
 * own server, port and download folder, and Dispose tears all of them down.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrameRo.Net;
using BrameRo.Tests.Radar;
using BrameRo.Tests.Utilities;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using Xunit;

namespace BrameRo.Tests.Net
{
    public class DownloadManagerTests : IDisposable
    {
        /// <summary>When the served files last changed: an hour ago.</summary>
        static readonly DateTime Modified = DateTime.UtcNow.AddHours(-1);

        readonly HttpListener _listener = new HttpListener();
        readonly string _url;
        readonly DownloadManager _dlm = new DownloadManager();
        /// <summary>
        /// Holds "complete", the raw status text, or "error: " plus the exception message, in the
        /// order the manager raised them.
        /// </summary>
        readonly BlockingCollection<string> _events = new BlockingCollection<string>();
        /// <summary>
        /// Holds back the second half of /data/slow until it is set, either by the cancel test's
        /// progress handler or by Dispose.
        /// </summary>
        readonly ManualResetEvent _cancelled = new ManualResetEvent(false);

        /// <summary>
        /// Serves on 127.0.0.1 a radar product (octet-stream) and a warnings list (text/xml),
        /// both with Last-Modified; anything else is 404.
        /// </summary>
        public DownloadManagerTests()
        {
            // Port 0 makes the OS pick a free port; the probe is stopped so that HttpListener can
            // bind that same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _listener.Prefixes.Add(_url);
            _listener.Start();
            // The thread is a background thread so it cannot keep the test process alive if Serve
            // is still blocked.
            new Thread(Serve) { IsBackground = true }.Start();

            _dlm.UpdateComplete += delegate(Resource r) { _events.Add("complete"); };
            _dlm.ReportStatus += delegate(Resource r, string status) { _events.Add(status); };
            _dlm.UpdateError += delegate(Resource r, Exception e) { _events.Add("error: " + e.Message); };
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext blocks; when Dispose closes the listener it throws one of these
                // exceptions, which ends the thread.
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                // A body that is still null after the switch means an unknown path, which gets a
                // 404.
                byte[] body = null;
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/radar/ktlx/p19r0":
                        body = RadarLayerTests.Product();
                        context.Response.ContentType = "application/octet-stream";
                        break;
                    case "/data/warnings":
                        body = Encoding.UTF8.GetBytes("<warnings><warning type=\"Tornado\"/></warnings>");
                        context.Response.ContentType = "text/xml";
                        break;
                    case "/data/towns.csv":
                        body = Encoding.UTF8.GetBytes("NAME,X,Y\nNorman,-97.44,35.22\n");
                        context.Response.ContentType = "text/csv";
                        break;
                    case "/data/towns.txt":
                        // This is the same CSV text as towns.csv but sent as text/plain; the
                        // mixed-source test expects it to be saved as towns.txt.csv.
                        body = Encoding.UTF8.GetBytes("NAME,X,Y\nNorman,-97.44,35.22\n");
                        context.Response.ContentType = "text/plain";
                        break;
                    case "/data/slow":
                        // Half is sent, the rest once the download has been cancelled.
                        body = new byte[16384];
                        context.Response.ContentType = "text/plain";
                        // This case writes its own headers because it skips the common write
                        // below.
                        context.Response.Headers.Set("Last-Modified", Modified.ToString("R"));
                        // The declared length is 16384 but only 8192 bytes are sent, so the client
                        // sees a partial body and reports progress above zero.
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length / 2);
                        context.Response.OutputStream.Flush();
                        // Waits at most 30 seconds. A write after the client has gone can throw,
                        // so both the write and the close swallow exceptions.
                        _cancelled.WaitOne(30000);
                        try { context.Response.OutputStream.Write(body, 0, body.Length / 2); }
                        catch (Exception) { }
                        try { context.Response.Close(); }
                        catch (Exception) { }
                        // The response is already closed, so continue skips the shared 404, write
                        // and Close steps.
                        continue;
                    case "/data/towns.zip":
                        body = Zipped("towns.shp", "towns.shx", "towns.dbf");
                        context.Response.ContentType = "application/zip";
                        break;
                }
                if (body == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    // The "R" format gives the RFC 1123 date form that HTTP headers use.
                    context.Response.Headers.Set("Last-Modified", Modified.ToString("R"));
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // The manager is stopped first. Setting _cancelled then frees a Serve thread stuck in
            // the slow case, and closing the listener ends Serve's loop.
            _dlm.Stop();
            _cancelled.Set();
            _listener.Close();
            // The downloads are filed under a folder named after this server's port.
            Directory.Delete(IOUtility.GetGISFolderFromUrl(new Uri(_url)), true);
        }

        static byte[] Zipped(params string[] names)
        {
            // Each entry's content is its own name, so a test can check that towns.dbf was
            // unpacked by reading its text.
            MemoryStream bytes = new MemoryStream();
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(bytes))
            {
                foreach (string name in names)
                {
                    zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(name));
                    // name.Length is used as the byte count, which equals the UTF-8 length only
                    // for ASCII names like the ones passed here.
                    zip.Write(Encoding.UTF8.GetBytes(name), 0, name.Length);
                }
            }
            // Disposing the zip stream above finishes the archive, and MemoryStream.ToArray still
            // works after the stream is closed.
            return bytes.ToArray();
        }

        string Next()
        {
            string e;
            // Waits up to 30 seconds for the next event and fails the test if none arrives.
            Assert.True(_events.TryTake(out e, 30000), "no event from the download manager");
            return e;
        }

        [Fact]
        public void RadarLayerIsDownloadedTurnedIntoAShapefileAndThenFoundUnchanged()
        {
            LayerRadar layer = new LayerRadar("KTLX", Path.Combine(Path.GetTempPath(), "KTLX.shp"));
            layer.UpdateUrls.Add(new DownloadUrl(_url + "radar/ktlx/p19r0"));
            layer.PalettePath = PaletteTests.WritePalette("5,#00FF00", "50,#FF0000");
            Resource resource = new Resource(layer);
            _dlm.AddResource(resource);
            _dlm.Start();

            Assert.Equal("complete", Next());
            // The output is named after the URL's last segment with .shp appended, inside the
            // folder derived from the URL.
            Assert.Equal(Path.Combine(IOUtility.GetGISFolderFromUrl(new Uri(_url + "radar/ktlx/p19r0")), "p19r0.shp"), resource.OutputFolderFile);
            Assert.Equal(16, RadarDecoderTests.DbfValues(Path.ChangeExtension(resource.OutputFolderFile, ".dbf")).Length);
            Assert.True(File.Exists(resource.OutputFolderFile + ".ini"));
            Assert.Equal(resource.OutputFolderFile, layer.FilePath);

            // The server's Last-Modified is not newer than the file now kept: nothing to fetch.
            _dlm.RefreshNow("KTLX");
            Assert.Equal("Not updated", Next());
        }

        Resource Download(string path)
        {
            // The layer is named after its path. Start is called again for each download and waits
            // only for the first "complete".
            LayerStatic layer = new LayerStatic(path, "");
            layer.SourceUrls.Add(new DownloadUrl(_url + path));
            Resource resource = new Resource(layer);
            _dlm.AddResource(resource);
            _dlm.Start();
            Assert.Equal("complete", Next());
            return resource;
        }

        [Fact]
        public void XmlAndCsvAreFiledByTheirContentTypeAndAZippedShapefileIsUnpacked()
        {
            Resource resource = Download("data/warnings");
            Assert.EndsWith("warnings.xml", resource.OutputFolderFile);
            Assert.Contains("Tornado", File.ReadAllText(resource.OutputFolderFile));
            // The file name alone isn't enough here; the saved content must also be recognised as
            // XML.
            Assert.True(FormatUtility.IsXmlFormat(resource.OutputFolderFile));

            resource = Download("data/towns.csv");
            Assert.EndsWith("towns.csv", resource.OutputFolderFile);
            Assert.Contains("Norman", File.ReadAllText(resource.OutputFolderFile));

            resource = Download("data/towns.zip");
            Assert.EndsWith("towns.shp", resource.OutputFolderFile);
            // The .dbf beside the returned .shp shows that the archive was unpacked next to it.
            Assert.Equal("towns.dbf", File.ReadAllText(Path.ChangeExtension(resource.OutputFolderFile, ".dbf")));

            // A later address's CSV text is filed under its own name; the layer keeps the first one's.
            LayerStatic both = new LayerStatic("both", "");
            both.SourceUrls.Add(new DownloadUrl(_url + "data/warnings"));
            both.SourceUrls.Add(new DownloadUrl(_url + "data/towns.txt"));
            resource = new Resource(both);
            _dlm.AddResource(resource);
            _dlm.Start();
            Assert.Equal("complete", Next());
            Assert.EndsWith("warnings.xml", resource.OutputFolderFile);
            Assert.True(File.Exists(resource.OutputFolderFile));
            // The text/plain download is saved under its own name with .csv appended, in the same
            // output folder.
            Assert.True(File.Exists(Path.Combine(resource.OutputFolder, "towns.txt.csv")));
        }

        [Fact]
        public void ADownloadCancelledPartWayIsReportedAndNotFiled()
        {
            LayerStatic layer = new LayerStatic("slow", "");
            layer.SourceUrls.Add(new DownloadUrl(_url + "data/slow"));
            Resource resource = new Resource(layer);
            // The layer is removed once the first part has arrived.
            _dlm.UpdateProgress += delegate(Resource r, float percent)
            {
                // Progress at zero is skipped so that the removal happens only after the first
                // half has actually arrived.
                if (percent <= 0) return;
                // Removing the resource mid-download is what leads to the "Cancelled" status.
                // Setting the event then lets the server finish.
                _dlm.RemoveResource(r);
                _cancelled.Set();
            };
            _dlm.AddResource(resource);
            _dlm.Start();

            Assert.Equal("Cancelled", Next());
            // No partial file named after the last segment is left in the download folder.
            Assert.False(File.Exists(Path.Combine(IOUtility.GetGISFolderFromUrl(new Uri(_url + "data/slow")), "slow")));
        }

        [Fact]
        public void MissingFileRaisesUpdateError()
        {
            LayerStatic layer = new LayerStatic("Missing", "");
            layer.SourceUrls.Add(new DownloadUrl(_url + "data/missing"));
            _dlm.AddResource(new Resource(layer));
            _dlm.Start();

            // The 404 status code appears in the message of the UpdateError exception.
            Assert.Contains("404", Next());
        }
    }
}
