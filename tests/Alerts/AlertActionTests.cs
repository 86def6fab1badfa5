/*
 * Runs the alert programs on one shared argument list. The popup program is started through its
 * entry point on its own STA thread, and its window is read back. The email program's argument
 * parser and placeholder filler are checked on their own. Its sender is pointed at a minimal SMTP
 * server running on a loopback socket. The settings form test works on the shared default settings
 * in memory and checks that OK with an empty sender keeps the settings from being marked as
 * entered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BrameRo.Tests.Alerts
{
    public class AlertActionTests
    {
        // The arguments Perimeter.InitiateAction builds.
        static readonly string[] Breach =
        {
            "/time:12/14/2026 5:54:46 PM", "/perimeter:Home", "/center:-97.278,35.333", "/layer:NEXRAD KTLX",
            "/threat:-97.2,35.4", "/distance:6.5", "/bearing:41.2", "/fields:VALUE=45&TIME=12:30&X=-97.2&Y=35.4"
        };

        [Fact]
        public void PopupAlertShowsTheAlertAndEachField()
        {
            Form shown = null;
            string[][] rows = null;
            // WinForms needs an STA thread. The timer is created on that thread before the entry
            // point runs, so it ticks once a message loop runs there.
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += delegate
                {
                    // Polls every 200 ms until the alert window is open. It then reads the list
                    // rows and closes the window, and the Join below waits up to 30 seconds for
                    // the thread to end.
                    shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is Popup_Alert.AlertForm);
                    if (shown == null) return;
                    timer.Stop();
                    rows = ((Popup_Alert.AlertForm)shown).DetailsListView.Items.Cast<ListViewItem>()
                        .Select(i => new[] { i.SubItems[0].Text, i.SubItems[1].Text }).ToArray();
                    shown.Close();
                };
                timer.Start();
                typeof(Popup_Alert.AlertForm).Assembly.EntryPoint.Invoke(null, new object[] { Breach });
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(30000));

            // The caption is built from the /perimeter argument.
            Assert.Equal("Perimeter Alert: Home", shown.Text);
            var values = rows.ToDictionary(r => r[0], r => r[1]);
            Assert.Equal("NEXRAD KTLX", values["Layer"]);
            Assert.Equal("6.5 miles", values["Distance"]);
            Assert.Equal("12:30", values["TIME"]);
            Assert.Equal("35.4", values["Y"]);
            // The /time argument is read as UTC and shown in local time, so the expected text
            // depends on the machine's time zone.
            Assert.Equal(new DateTime(2026, 12, 14, 17, 54, 46, DateTimeKind.Utc).ToLocalTime().ToString(), values["Time"]);
        }

        [Fact]
        public void EmailAlertFillsEveryVariable()
        {
            var alert = EmailAlert.Program.ParseArguments(Breach);
            string text = EmailAlert.Program.FillPlaceholders(
                "{PerimeterName}|{LayerName}|{DistanceInMiles}|{DistanceInKilometers}|{DistanceInDegrees}|{BearingInCompass}|{BearingInDegrees}|{UtcTime}|{AllFields}", alert);

            // The expected text fixes the rounding. 6.5 miles × 1.609 ≈ 10.46 gives 10.5 km, and
            // 41.2° gives 41. Each /fields pair goes on its own line as 'NAME: value'. Newlines
            // are made CRLF first, so the check holds on any platform.
            Assert.Equal("Home|NEXRAD KTLX|6.5|10.5|0.094|NE|41|" + new DateTime(2026, 12, 14, 17, 54, 46).ToShortTimeString()
                + "|VALUE: 45\r\nTIME: 12:30\r\nX: -97.2\r\nY: 35.4\r\n", text.Replace(Environment.NewLine, "\r\n"));
        }

        [Theory]
        [InlineData("0", "N")]
        [InlineData("349", "N")]
        [InlineData("192", "SSW")]
        [InlineData("-90", "W")]
        public void BearingBecomesTheNearestCompassPoint(string degrees, string compass)
        {
            // Compass points lie 22.5° apart. 349 is 11° from N at 360, and 192 is 10.5° from SSW
            // at 202.5 against 12° from S at 180. -90 must come out as W, the same as 270.
            var alert = new Dictionary<string, string> { { "/bearing", degrees } };
            Assert.Equal(compass, EmailAlert.Program.FillPlaceholders("{BearingInCompass}", alert));
        }

        [Fact]
        public void EmailAlertSendsTheMailThroughItsSmtpServer()
        {
            // Port 0 lets the system pick a free port, which the sender is pointed at below.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var received = new List<string>();
            // Accepts one connection and speaks just enough SMTP: a greeting, 250 for most
            // commands, 354 after DATA until the lone '.' line, and 221 on QUIT, which ends the
            // thread. Every line, headers and body included, is recorded.
            var server = new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream()))
                using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    writer.WriteLine("220 test");
                    bool data = false;
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        received.Add(line);
                        if (data) { if (line == ".") { data = false; writer.WriteLine("250 ok"); } }
                        else if (line.StartsWith("EHLO")) writer.WriteLine("250 test");
                        else if (line == "DATA") { data = true; writer.WriteLine("354 go"); }
                        else if (line == "QUIT") { writer.WriteLine("221 bye"); break; }
                        else writer.WriteLine("250 ok");
                    }
                }
            });
            server.Start();

            var settings = new EmailAlert.Properties.Settings();
            settings.EmailFrom = "radar@example.test";
            settings.EmailTo = "ops@example.test, duty@example.test";
            settings.SMTPServer = "127.0.0.1";
            settings.SMTPPort = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            EmailAlert.Program.SendAlert(EmailAlert.Program.ParseArguments(Breach), settings);
            // The server thread ends only after QUIT, so a finished Join means the whole session
            // was sent.
            Assert.True(server.Join(10000));
            listener.Stop();

            // One RCPT TO is expected per address in the comma-separated list, with the space
            // after the comma dropped.
            Assert.Contains("RCPT TO:<ops@example.test>", received);
            Assert.Contains("RCPT TO:<duty@example.test>", received);
            Assert.Contains("Subject: Alert: Home", received);
            Assert.Contains(received, l => l.StartsWith("Perimeter Home was breached by NEXRAD KTLX") && l.Contains("6.5 miles NE"));
        }

        [Fact]
        public void EmailSettingsRefuseAnEmptyFrom()
        {
            // These are the shared defaults, changed in memory only, because the form's OK handler
            // reads them directly.
            EmailAlert.Properties.Settings.Default.EmailFrom = "";
            EmailAlert.Properties.Settings.Default.SettingsEntered = false;
            using (var form = new EmailAlert.SettingsForm())
            {
                var ok = (Button)form.Controls.Find("OKButton", true)[0];
                var from = form.Controls.Find("FromTextBox", true)[0];
                // errorProvider1 is private, so it is read by reflection.
                var errors = (ErrorProvider)typeof(EmailAlert.SettingsForm)
                    .GetField("errorProvider1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // Shown first because PerformClick does nothing on a button that cannot be
                // selected, as on a form not yet shown.
                form.Show();
                ok.PerformClick();
                Assert.Equal("Please specify the 'From' email address", errors.GetError(from));
                // Not taken as entered, so the next alert opens the settings again.
                Assert.False(EmailAlert.Properties.Settings.Default.SettingsEntered);
            }
        }
    }
}
