/*
 * Runs screen capture, animation recording and address lookup with helpers that keep each test
 * apart. Each test gets its own subfolder emptied by NewFolder, and settings are swapped in memory
 * and restored by WithSettings. Servers run on free loopback ports: a python3 pyftpdlib child
 * process for FTP and an HttpListener thread for geocoding. Capture results are read straight from
 * disk: file names, image size and the map's background colour at a centre pixel. Animation frames
 * are read back with the same classes the viewer uses.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BrameRo.AviEncoder;
using BrameRo.Classes;
using BrameRo.Controls;
using BrameRo.Forms;
using BrameRo.Utilities;
using Xunit;

namespace BrameRo.Tests.Forms
{
    /// <summary>
    /// BrameRo's capture, animation and address jobs through its own classes, on a map control that is
    /// not shown; settings are changed in memory only and put back, and the servers are started
    /// by the tests on 127.0.0.1.
    /// </summary>
    public class CaptureAndAddressTests
    {
        /// <summary>
        /// Created once for the type and shared by all its tests, each of which works in a
        /// subfolder from NewFolder.
        /// </summary>
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CaptureAndAddressTests")).FullName;

        static SettingsBase Settings
        {
            // The settings class is found by name in the assembly that holds Main and read through
            // its static Default property. Values can then be read and set by setting name through
            // the SettingsBase indexer.
            get { return (SettingsBase)typeof(Main).Assembly.GetType("BrameRo.Properties.Settings").GetProperty("Default").GetValue(null, null); }
        }

        /// <summary>
        /// Sets settings for the length of a test, then puts the old values back.
        /// </summary>
        static void WithSettings(Dictionary<string, object> values, Action test)
        {
            // Each old value is read just before it is overwritten. The finally restores them even
            // when the test throws, and nothing is saved to disk.
            var old = new Dictionary<string, object>();
            foreach (var pair in values)
            {
                old[pair.Key] = Settings[pair.Key];
                Settings[pair.Key] = pair.Value;
            }
            try
            {
                test();
            }
            finally
            {
                foreach (var pair in old) Settings[pair.Key] = pair.Value;
            }
        }

        static Map NewMap(Color background)
        {
            // A 320 by 240 map that is never shown; captures of it show the background colour
            // given here.
            var map = new Map();
            map.Size = new Size(320, 240);
            map.GISEngine.Color = background;
            return map;
        }

        static int FreePort()
        {
            // Binding to port 0 makes the system pick a free port, which is released again so a
            // server started later can take that number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static string NewFolder(string name)
        {
            string path = Path.Combine(Dir, name);
            // Removed with its contents first, so files from earlier runs cannot spoil the exact
            // file lists checked below.
            if (Directory.Exists(path)) Directory.Delete(path, true);
            return Directory.CreateDirectory(path).FullName;
        }

        [Fact]
        public void CaptureNowWritesTheImageChosenInItsForm()
        {
            string folder = NewFolder("now");
            var map = NewMap(Color.SteelBlue);
            var form = new ScreenCaptureNowForm("Storm Map");
            // Shown so the accept button can be clicked. With the world file box cleared, only the
            // image should be written.
            form.Show();
            form.FilenameTextBox.Text = Path.Combine(folder, "storm");
            form.WidthUpDown.Value = 200;
            form.HeightUpDown.Value = 150;
            form.WorldFileCheckBox.Checked = false;
            ((Button)form.AcceptButton).PerformClick();

            // The form adds the PNG extension; the capture takes its format from it.
            Assert.Equal(DialogResult.OK, form.DialogResult);
            string file = Path.Combine(folder, "storm.png");
            Assert.Equal(file, form.FilenameTextBox.Text);

            // The capture takes the form's values as they stand after OK, so the file name already
            // carries the added extension.
            var capture = new ScreenCapture(map);
            capture.CaptureNowFilename = form.FilenameTextBox.Text;
            capture.CaptureNowWidth = (int)form.WidthUpDown.Value;
            capture.CaptureNowHeight = (int)form.HeightUpDown.Value;
            capture.CaptureNowWorldFile = form.WorldFileCheckBox.Checked;
            capture.PerformCapture(null);

            Assert.Equal(new[] { file }, Directory.GetFiles(folder));
            using (var image = new Bitmap(file))
            {
                Assert.Equal(new Size(200, 150), image.Size);
                // (100, 75) is the centre of a 200 by 150 capture, and it shows the map's
                // background colour.
                Assert.Equal(Color.SteelBlue.ToArgb(), image.GetPixel(100, 75).ToArgb());
            }
        }

        [Fact]
        public void CaptureAgainUnderTheSameNameReplacesItsWorldFileAndOneThatCannotBeSavedEndsQuietly()
        {
            string folder = NewFolder("again");
            // Two captures to one path with world files on must leave one image and one world
            // file, not a second copy of either.
            for (int i = 0; i < 2; i++)
            {
                var capture = new ScreenCapture(NewMap(Color.SteelBlue));
                capture.CaptureNowFilename = Path.Combine(folder, "storm.png");
                capture.CaptureNowWidth = 200;
                capture.CaptureNowHeight = 150;
                capture.CaptureNowWorldFile = true;
                capture.PerformCapture(null);
            }
            // Ordinal order puts 'storm.PGW' before 'storm.png', since 'P' (0x50) sorts below 'p'
            // (0x70).
            Assert.Equal(new[] { "storm.PGW", "storm.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));

            // A timed capture into a folder removed since it was chosen is logged, and the capture ends.
            var settings = new Dictionary<string, object>
            {
                { "CaptureFolder", Path.Combine(folder, "gone") }, { "CaptureFilename", "timed" }, { "CaptureFormat", "PNG" },
                { "CaptureAffixTimestamp", false }, { "CaptureWidth", 160 }, { "CaptureHeight", 120 },
                { "CaptureVisibleExtent", true }, { "CaptureGenerateWorldFile", false },
                { "CaptureOverlayText", "" }, { "CaptureOverlayImagePath", "" }, { "CaptureFTPEnabled", false },
            };
            // The folder named 'gone' is never created, so writing the timed capture there fails.
            WithSettings(settings, delegate
            {
                var capture = new ScreenCapture(NewMap(Color.Olive));
                capture.PerformCapture(null);
                // WaitOne(0) checks, without waiting, that the capture has already signalled it is
                // done despite the failed write.
                Assert.True(capture._doneEvent.WaitOne(0));
            });
        }

        [Fact]
        public void TimedCaptureIsUploadedToTheFtpServerAndRenamed()
        {
            string folder = NewFolder("timed");
            string root = NewFolder("ftproot");
            Directory.CreateDirectory(Path.Combine(root, "radar"));
            string script = Path.Combine(Dir, "ftpd.py");
            // The script takes the port and the root folder as arguments and gives its one user
            // read, write, rename and delete rights in that root.
            File.WriteAllText(script,
                "import sys\n" +
                "from pyftpdlib.authorizers import DummyAuthorizer\n" +
                "from pyftpdlib.handlers import FTPHandler\n" +
                "from pyftpdlib.servers import FTPServer\n" +
                "a = DummyAuthorizer()\n" +
                "a.add_user('capture', 'secret', sys.argv[2], perm='elradfmw')\n" +
                "FTPHandler.authorizer = a\n" +
                "FTPServer(('127.0.0.1', int(sys.argv[1])), FTPHandler).serve_forever()\n");
            int port = FreePort();
            // The server runs as a child process and is killed in the finally whether the test
            // passes or not.
            Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "\"" + script + "\" " + port + " \"" + root + "\"") { UseShellExecute = false });
            try
            {
                // The capture must not start before the server accepts connections.
                WaitForPort(port);
                var settings = new Dictionary<string, object>
                {
                    { "CaptureFolder", folder }, { "CaptureFilename", "timed" }, { "CaptureFormat", "PNG" },
                    { "CaptureAffixTimestamp", false }, { "CaptureWidth", 160 }, { "CaptureHeight", 120 },
                    { "CaptureVisibleExtent", true }, { "CaptureGenerateWorldFile", false },
                    { "CaptureOverlayText", "" }, { "CaptureOverlayImagePath", "" },
                    { "CaptureFTPEnabled", true }, { "CaptureFTPServer", "127.0.0.1" }, { "CaptureFTPServerPort", port },
                    { "CaptureFTPUsername", "capture" }, { "CaptureFTPPassword", "secret" }, { "CaptureFTPPassive", true },
                    { "CaptureFTPDirectory", "radar" }, { "CaptureFTPRenameTo", "latest.png" },
                };
                WithSettings(settings, delegate
                {
                    new ScreenCapture(NewMap(Color.Olive)).PerformCapture(null);
                });

                // The local name joins CaptureFilename with CaptureFormat as given, so its
                // extension is upper case here.
                string local = Path.Combine(folder, "timed.PNG");
                string uploaded = Path.Combine(root, "radar", "latest.png");
                Assert.True(File.Exists(local), "the capture was not written");
                Assert.True(File.Exists(uploaded), "the capture was not uploaded and renamed");
                Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(uploaded));
                // Only the renamed file is left in the upload folder, so the upload was renamed,
                // not kept under a second name.
                Assert.Equal(new[] { uploaded }, Directory.GetFiles(Path.Combine(root, "radar")));
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
            }
        }

        static void WaitForPort(int port)
        {
            // Tries up to 100 times, 100 ms apart, about ten seconds in all. The first connection
            // that succeeds ends the wait and is closed at once.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("the FTP server (python3-pyftpdlib) did not start");
        }

        [Fact]
        public void AnimationFramesAreRecordedAndReadBack()
        {
            string file = Path.Combine(NewFolder("animation"), "Storm Map.avi");
            var map = NewMap(Color.Navy);
            map.AnimationCaptureFile = file;
            Color[] shades = { Color.Navy, Color.DarkRed, Color.Gold };
            int completed = 0;

            // Each capture appends one frame while the map shows the next colour, so frame i
            // should show shades[i].
            foreach (Color shade in shades)
            {
                map.GISEngine.Color = shade;
                DateTime before = DateTime.Now;
                var capture = new AnimationCapture(map);
                capture.CaptureComplete += delegate { completed++; };
                capture.PerformCapture(null);
                // StartCapture is set during the capture, not before it, and the in-progress flag
                // must be clear again after each capture returns.
                Assert.True(capture.StartCapture >= before);
                Assert.False(IOUtility.AnimationFrameCaptureInProgress);
            }
            Assert.Equal(3, completed);

            // Read back the way AnimationViewer plays it.
            var avi = new AviManager(file, true);
            VideoStream stream = avi.GetVideoStream();
            // The frame size follows the map's 320 by 240, not the capture settings.
            Assert.Equal(3, stream.CountFrames);
            Assert.Equal(320, stream.Width);
            Assert.Equal(240, stream.Height);
            var picture = new PictureBox();
            var player = new AviPlayer(stream, picture, new Label());
            for (int i = 0; i < shades.Length; i++)
            {
                // (160, 120) is the frame centre. Each channel may differ by up to 2 from the
                // shade drawn.
                player.ShowFrame(i);
                Color c = ((Bitmap)picture.Image).GetPixel(160, 120);
                Assert.True(Math.Abs(c.R - shades[i].R) <= 2 && Math.Abs(c.G - shades[i].G) <= 2 && Math.Abs(c.B - shades[i].B) <= 2,
                    "frame " + i + " shows " + c + " instead of " + shades[i]);
            }
            avi.Close();
        }

        [Fact]
        public void AddressLookupFindsAKnownPlaceAndNotAnUnknownOne()
        {
            int port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var asked = new List<string>();
            // Answers each request until the listener is closed; GetContext then throws one of the
            // two caught exceptions and the background thread ends. Only the /geocode path with
            // the one known address gets a location; anything else gets a 404.
            new Thread(delegate()
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        string address = context.Request.QueryString["address"];
                        asked.Add(address);
                        bool known = context.Request.Url.AbsolutePath == "/geocode" && address == "Norman, OK";
                        byte[] body = Encoding.UTF8.GetBytes(known
                            ? "<location><latitude>35.2226</latitude><longitude>-97.4395</longitude></location>" : "not found");
                        context.Response.StatusCode = known ? 200 : 404;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }) { IsBackground = true }.Start();

            try
            {
                // {0} in the URL takes the address being looked up.
                var settings = new Dictionary<string, object> { { "GeocodeUrl", "http://127.0.0.1:" + port + "/geocode?address={0}" } };
                WithSettings(settings, delegate
                {
                    var form = new AddressForm();
                    // The spaces around the address are trimmed before the request, as the
                    // recorded list at the end shows.
                    Assert.True(form.LookupAddress(" Norman, OK "));
                    Assert.Equal(35.2226, form.Latitude);
                    Assert.Equal(-97.4395, form.Longitude);

                    // A 404 makes the lookup report failure rather than throw.
                    Assert.False(new AddressForm().LookupAddress("Atlantis"));
                });
                // Each lookup made exactly one request, in the order called.
                Assert.Equal(new[] { "Norman, OK", "Atlantis" }, asked);
            }
            finally
            {
                // Closing the listener makes GetContext throw, which ends the server thread.
                listener.Close();
            }
        }
    }
}
