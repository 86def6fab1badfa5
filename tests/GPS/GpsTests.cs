using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrameRo.Tests.MainWindow;
using DevComponents.DotNetBar;
using TatukGIS_DK;
using Xunit;

namespace BrameRo.Tests.GPS
{
    /// <summary>
    /// Start GPS on the Team tab with the receiver a file of NMEA sentences (BRAMERO_GPS_NMEA),
    /// as the program is run; the fix reaches the map's "_GPSPosition" layer on the next tick.
    /// </summary>
    public class GpsTests
    {
        /// <summary>
        /// One folder, made when the class is first used, holds the receiver files of every test
        /// here.
        /// </summary>
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "GpsTests")).FullName;

        /// <summary>
        /// GetField with NonPublic does not return private fields declared on a base class, so each
        /// base type is tried in turn; a name found on no type ends in a NullReferenceException.
        /// </summary>
        static T Get<T>(object o, string name)
        {
            Type t = o.GetType();
            while (t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null) t = t.BaseType;
            return (T)t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static string Sentence(string body)
        {
            // The NMEA checksum is the XOR of every character between "$" and "*", written as two
            // upper-case hex digits; for a body "AB" it is 0x41 ^ 0x42 = 0x03, giving "*03".
            return "$" + body + "*" + body.Aggregate(0, (s, c) => s ^ c).ToString("X2");
        }

        /// <summary>A receiver file with one fix: 8 satellites in view and in the fix.</summary>
        static string Receiver(string name, string lat, string lon)
        {
            string path = Path.Combine(Dir, name);
            File.WriteAllLines(path, new[]
            {
                Sentence("GPGGA,120000.00," + lat + ",N," + lon + ",W,1,08,0.9,370.0,M,-26.0,M,,"),
                Sentence("GPRMC,120000.00,A," + lat + ",N," + lon + ",W,16.2,45.0,140624,,"),
                Sentence("GPGSA,A,3,04,05,09,12,24,25,29,31,,,,,1.8,0.9,1.5"),
                Sentence("GPGSV,2,1,08,04,45,090,42,05,30,180,38,09,60,270,45,12,15,045,25"),
                Sentence("GPGSV,2,2,08,24,70,120,44,25,20,300,33,29,50,210,41,31,10,330,22"),
            });
            // The program reads this variable when GPS is started, so it must be set before the
            // click.
            Environment.SetEnvironmentVariable("BRAMERO_GPS_NMEA", path);
            return path;
        }

        static ButtonItem GpsButton(BrameRo.Main main)
        {
            return Get<ButtonItem>(main, "teamPositionGPSButton");
        }

        static Control StatusLabel(BrameRo.Main main)
        {
            return Get<Control>(Get<Control>(Get<Form>(main, "gpsDialogForm"), "gpsDialog1"), "StatusLabel");
        }

        static IXGIS_Shape GpsShape(BrameRo.Main main)
        {
            var layer = (IXGIS_LayerVector)main.ActiveMap.GISEngine.Get("_GPSPosition");
            // Null until GPS has made the layer; the empty query takes the first shape, which is
            // the only one.
            return layer == null ? null : layer.FindFirst(null, "", null, "", true);
        }

        static bool At(BrameRo.Main main, double lat, double lon)
        {
            IXGIS_Shape shape = GpsShape(main);
            if (shape == null) return false;
            XGIS_Point p = shape.GetPoint(0, 0);
            // The NMEA ddmm.mmmm is turned to degrees: 3528.0560 is 35 + 28.056 / 60 = 35.4676,
            // and a W longitude is negative. The tolerance is only for floating point rounding.
            return Math.Abs(p.Y - lat) < 1e-6 && Math.Abs(p.X - lon) < 1e-6;
        }

        [Fact]
        public void StartedGpsPutsItsFixOnTheMapAndFollowsIt()
        {
            MainRunner.Run(BrameRo.Utilities.IOUtility.GetStarterMapFileName(),
                main => main.ActiveMap != null,
                main =>
                {
                    // The layer is made only once GPS starts.
                    Assert.Null(main.ActiveMap.GISEngine.Get("_GPSPosition"));
                    Receiver("first.nmea", "3528.0560", "09730.9840");
                    GpsButton(main).RaiseClick();
                    Assert.Equal("Stop GPS", GpsButton(main).Text);
                    Assert.True(Get<Form>(main, "gpsDialogForm").Visible);
                    return true;
                },
                // 35°28.056' N 97°30.984' W; the end of the file disconnects the receiver.
                main => At(main, 35.4676, -97.5164) && StatusLabel(main).Text == "GPS Disconnected.",
                main =>
                {
                    Assert.Equal("Acquiring signal", GpsShape(main).GetField("WDToolTip"));
                    // GPS is stopped before the variable is pointed at the second file, so the
                    // next start reads the new one.
                    GpsButton(main).RaiseClick();
                    Assert.Equal("Start GPS", GpsButton(main).Text);
                    Receiver("second.nmea", "3513.3560", "09726.3700");
                    GpsButton(main).RaiseClick();
                    return true;
                },
                // The shape moves; 8 satellites in the fix are a good signal.
                main => At(main, 35.2226, -97.4395),
                main =>
                {
                    Assert.Equal("GPS Position", GpsShape(main).GetField("WDToolTip"));
                    GpsButton(main).RaiseClick();
                    return true;
                });
        }

        [Fact]
        public void MissingReceiverFileShowsTheConnectionError()
        {
            // Set before the program starts, so the click reads a path that does not exist.
            Environment.SetEnvironmentVariable("BRAMERO_GPS_NMEA", Path.Combine(Dir, "missing.nmea"));
            MainRunner.Run(BrameRo.Utilities.IOUtility.GetStarterMapFileName(),
                main => main.ActiveMap != null,
                main =>
                {
                    // The message box waits in the click, so the click runs after this step.
                    main.Tag = "clicking";
                    // The click is posted rather than run here, so this step can return and the
                    // next one can find and answer the box. Tag stays set until the click has
                    // returned, even when it throws.
                    main.BeginInvoke((MethodInvoker)delegate
                    {
                        try { GpsButton(main).RaiseClick(); }
                        finally { main.Tag = null; }
                    });
                    return true;
                },
                main =>
                {
                    // The box is matched by its type name, since the code refers to no type for
                    // it.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box == null) return false;
                    Assert.Equal("Error Connecting to GPS!", box.Text);
                    // The array may hold nulls for buttons the box does not show.
                    Get<Button[]>(box, "buttons").First(b => b != null && b.Text == "OK").PerformClick();
                    return true;
                },
                main =>
                {
                    // The step waits until the posted click has returned, so the state it checks
                    // is the state the click leaves.
                    if (main.Tag != null) return false;
                    Assert.False(GpsButton(main).Checked);
                    Assert.Equal("Start GPS", GpsButton(main).Text);
                    Assert.Equal("Error.", StatusLabel(main).Text);
                    return true;
                });
        }
    }
}
