/*
 * Drives the running program the way a user would, from start-up through the ribbon of `Main` and
 * the mouse handlers of the map viewer, and asserts on the settings, files, layers and forms that
 * result. Reflection helpers reach private fields and handlers (`Get`, `Call`, `Click`), and
 * `Mouse`/`Drag` call `Control`'s protected `OnMouse` methods. Dialogs that a click opens modally
 * are answered by polling timers (`Answer`), which must be set up before that click. Each test
 * starts its own loopback HTTP server with `Serve`, then hands `Run` a list of step functions that
 * take `Main` and return a bool. `Run` swaps in the test's settings around `MainRunner.Run` and
 * restores them afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BrameRo.Controls;
using BrameRo.Forms;
using BrameRo.Utilities;
using DevComponents.DotNetBar;
using TatukGIS_DK;
using Xunit;

namespace BrameRo.Tests.MainWindow
{
    /// <summary>
    /// The map tools, drawing, alert perimeters and interface jobs, tried from the program's start
    /// through Main's ribbon and Map's mouse handlers, each on a copy of the starter map of its
    /// own, with a web service of its own on 127.0.0.1. Settings are put back after each test.
    /// </summary>
    public class ToolsAndAlertsTests
    {
        /// <summary>
        /// Public and non-public instance members, so that private controls, fields and event
        /// handlers of the forms can be reached.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Named after the process id, so separate test processes get separate folders.
        /// CreateDirectory returns the existing folder when it is already there.
        /// </summary>
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ToolsAndAlertsTests-" + System.Diagnostics.Process.GetCurrentProcess().Id)).FullName;

        /// <summary>
        /// Reads the static `Default` property of the program's settings class through reflection,
        /// so settings can be read and written by name as `Settings[key]`.
        /// </summary>
        static ApplicationSettingsBase Settings =>
            (ApplicationSettingsBase)typeof(Main).Assembly.GetType("BrameRo.Properties.Settings").GetProperty("Default").GetValue(null, null);

        static object Get(object o, string name)
        {
            // Walks up the base types because an instance `GetField` lookup on a derived type does
            // not return private fields declared on its base classes.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null) return f.GetValue(o);
            }
            // Reached only when no type in the chain declares the field; the exception names the
            // runtime type and the field.
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>
        /// Looks the method up by name alone, so the name must not be overloaded on that type.
        /// Arguments are passed positionally to `Invoke`.
        /// </summary>
        static object Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, Any).Invoke(o, args);

        /// <summary>
        /// Looks a control up by its field name. A DotNetBar `ButtonItem` is clicked with
        /// `RaiseClick`; anything else is cast to a WinForms `Button`, so any other type throws
        /// `InvalidCastException`.
        /// </summary>
        static void Click(object owner, string item)
        {
            object found = Get(owner, item);
            if (found is ButtonItem) ((ButtonItem)found).RaiseClick();
            else ((Button)found).PerformClick();
        }

        /// <summary>
        /// Builds the method name from `what` (`"Down"`, `"Move"` or `"Up"`) and invokes
        /// `OnMouseDown`, `OnMouseMove` or `OnMouseUp` with a click count of 1 and no wheel delta.
        /// The viewer's handlers run without real input.
        /// </summary>
        static void Mouse(Control gis, string what, MouseButtons button, int x, int y) =>
            typeof(Control).GetMethod("OnMouse" + what, Any).Invoke(gis, new object[] { new MouseEventArgs(button, 1, x, y, 0) });

        /// <summary>A press, moves and a release of a mouse button on the map viewer.</summary>
        static void Drag(Control gis, MouseButtons button, params int[] xy)
        {
            // `xy` holds x,y pairs. The first pair is the press, each later pair is a move, and
            // the release lands on the last pair. With a single pair there is no move, and the
            // press and release fall on the same point: a plain click.
            Mouse(gis, "Down", button, xy[0], xy[1]);
            // Example: (200,150, 250,150, 300,150) presses at 200,150, moves to 250,150 and then
            // 300,150, and releases at 300,150.
            for (int i = 2; i < xy.Length; i += 2) Mouse(gis, "Move", button, xy[i], xy[i + 1]);
            Mouse(gis, "Up", button, xy[xy.Length - 2], xy[xy.Length - 1]);
        }

        /// <summary>
        /// Converts map coordinates (x is longitude, y is latitude in these tests) to pixel
        /// coordinates on the viewer at its current extent.
        /// </summary>
        static XPoint Screen(Main main, double x, double y) => main.ActiveMap.GISEngine.MapToScreen(new XGIS_PointClass { X = x, Y = y });

        /// <summary>
        /// Returns the most recently opened visible form of that type, or null when none is open.
        /// </summary>
        static T Open<T>() where T : Form => Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);

        /// <summary>Once a form that matches opens (a modal one included), acts on it.</summary>
        static void Answer(Func<Form, bool> match, Action<Form> act)
        {
            // A WinForms timer ticks on the UI thread, including while a modal dialog runs its own
            // message loop. That lets it act on a dialog opened by a click that has not returned
            // yet.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                // Nothing matches yet, so it keeps polling every 100 ms. If no matching form ever
                // opens, the timer keeps running.
                if (form == null) return;
                // Stopped before acting, so `act` runs once even if the form stays open across
                // later ticks.
                timer.Stop();
                act(form);
            };
            timer.Start();
        }

        /// <summary>Presses a button of the next message box; its text goes to the list given.</summary>
        static void AnswerMessageBox(string button, List<string> said = null) => Answer(f => f.GetType().Name == "MessageBoxForm", box =>
        {
            // The message text is read from the box's private field. Buttons are matched by text
            // with the `&` accelerator marks removed, so `"&Yes"` matches `"Yes"`. Empty slots in
            // the button array are skipped.
            if (said != null) said.Add((string)Get(box, "msgbox_text"));
            ((Button[])Get(box, "buttons")).First(b => b != null && b.Text.Replace("&", "") == button).PerformClick();
        });

        /// <summary>
        /// Fills in the coordinate form and accepts it through its `AcceptButton`, as pressing
        /// Enter would.
        /// </summary>
        static void AnswerCoordinate(decimal latitude, decimal longitude) => Answer(f => f is CoordinateForm, f =>
        {
            ((CoordinateForm)f).LatitudeNumericUpDown.Value = latitude;
            ((CoordinateForm)f).LongitudeNumericUpDown.Value = longitude;
            // Whatever the form's accept button does with the values decides the map point used by
            // the tool that opened it.
            f.AcceptButton.PerformClick();
        });

        /// <summary>The text an info popup (or the help page drawn the same way) shows.</summary>
        static string Shown(Control infoDialog) => string.Join(" ", ((IEnumerable)Get(infoDialog, "_runs")).Cast<object>().Select(r => (string)Get(r, "Text")));

        /// <summary>
        /// Returns an empty string when the form is not open, so wait conditions that call
        /// `Contains` simply return false. `Single` throws if the form holds no `InfoDialog` or
        /// more than one.
        /// </summary>
        static string ShownIn(Form form) => form == null ? "" : Shown(form.Controls.OfType<InfoDialog>().Single());

        /// <summary>
        /// The tolerance is relative to `a` once |a| exceeds 1, and absolute below that. Example:
        /// with a = -97.4 and the default 1e-6, values within 9.74e-5 count as near; with a = 0.5
        /// the limit is 1e-6.
        /// </summary>
        static bool Near(double a, double b, double tolerance = 1e-6) => Math.Abs(a - b) < tolerance * Math.Max(1, Math.Abs(a));

        /// <summary>
        /// Serves on 127.0.0.1 the profile of a member of the given kind (at home in Oklahoma City)
        /// and the pages given by path; a byte array is served as a file that changed an hour ago.
        /// </summary>
        static string Serve(string member, Dictionary<string, object> pages = null)
        {
            // Any path the caller supplies is kept. `/profile` is always set, replacing a caller's
            // entry with that path.
            pages = pages ?? new Dictionary<string, object>();
            // The profile places the member in Oklahoma City with status `"Chasing"` and the
            // member kind given (`"trial"` or `"gold"` in these tests). Some tests later assert on
            // these values.
            pages["/profile"] = "<profile><username>storm</username><status>Chasing</status><latitude>35.4676</latitude><longitude>-97.5164</longitude>" +
                "<member>" + member + "</member><trialexpires>2030-01-31</trialexpires></profile>";
            // Binding to port 0 lets the operating system pick a free port. The listener is
            // stopped at once so that `HttpListener` can take that port number for its prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // Runs on a background thread so the endless loop does not keep the test process
            // alive. It serves one request at a time.
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext c = listener.GetContext();
                    object page;
                    // Looks the page up by path only, so a query string such as `?user=...` or
                    // `?lat=...` is ignored. An unknown path leaves the page null.
                    pages.TryGetValue(c.Request.Url.AbsolutePath, out page);
                    // A byte array is sent as it is, a string is sent as UTF-8, and a missing page
                    // becomes an empty body.
                    byte[] body = page as byte[] ?? Encoding.UTF8.GetBytes(page as string ?? "");
                    // A missing page gets 404, any other page 200.
                    c.Response.StatusCode = page == null ? 404 : 200;
                    c.Response.ContentType = page is byte[] ? "application/octet-stream" : "text/xml";
                    // Every response claims it changed an hour before the request, formatted as an
                    // RFC 1123 date by the `"R"` format.
                    c.Response.Headers.Set("Last-Modified", DateTime.UtcNow.AddHours(-1).ToString("R"));
                    c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return url;
        }

        /// <summary>
        /// Runs the program on a copy of the shipped starter map named after the test, with the
        /// profile from the server given and the settings given; the settings are put back after.
        /// </summary>
        static void Run(string title, string url, Dictionary<string, object> settings, params Func<Main, bool>[] steps)
        {
            // Removes alert perimeter files whose names start with the test title and an
            // underscore, so earlier runs with the same title leave nothing behind.
            foreach (string file in Directory.GetFiles(IOUtility.GetAlertPerimetersPath(), title + "_*")) File.Delete(file);
            // Each test title gets its own copy of the shipped starter map, so changes saved to
            // the map do not reach other tests or the shipped file.
            string map = Path.Combine(Dir, title + ".map");
            File.Copy(Path.Combine(IOUtility.GetApplicationRoot(), "Data", "Starter.map"), map, true);
            // `{0}` in the URL is left for the program to fill with the user name.
            settings["CommunityGetProfileUrl"] = url + "profile?user={0}";
            // Also disables creation of a first-run map, and points the last-opened map at the
            // copy so the program opens it at start-up.
            settings["CreateFirstRunMap"] = false;
            settings["LastOpenedMap"] = map;
            // The old values are read after the three keys above are added, so those settings are
            // restored along with the caller's. The caller's dictionary is changed in place.
            var old = settings.Keys.ToDictionary(k => k, k => Settings[k]);
            foreach (var pair in settings) Settings[pair.Key] = pair.Value;
            // Sounds are on only when the test passes `SoundEffects` as true; when the key is
            // absent, the `&&` never reads `sound`.
            MainRunner.Sounds = settings.TryGetValue("SoundEffects", out object sound) && (bool)sound;
            try
            {
                // Each step is a function of `Main` that returns a bool, handed over in order.
                MainRunner.Run(map, steps);
            }
            finally
            {
                // Runs even when a step or assertion throws, so the settings file on disk goes
                // back to its earlier values.
                foreach (var pair in old) Settings[pair.Key] = pair.Value;
                Settings.Save();
            }
        }

        [Fact]
        public void PanZoomMeasureBackForwardAndSavedViews()
        {
            // The saved views file is read first and written back at the end, because the test
            // adds a view and then clears all views.
            string views = File.ReadAllText(IOUtility.GetSettingsFolderRoot() + "views.xml");
            Run("Navigation", Serve("trial"), new Dictionary<string, object>(),
                main => main.ActiveMap != null,
                main =>
                {
                    var gis = main.ActiveMap.GISEngine;
                    // A fixed ten-degree extent, so the zoom and pan checks below start from the
                    // same view every run.
                    gis.VisibleExtent = new XGIS_ExtentClass { XMin = -100, YMin = 30, XMax = -90, YMax = 40 };
                    XGIS_Extent start = gis.VisibleExtent;
                    double zoom = gis.Zoom;
                    Click(main, "mapToolsZoomButton");
                    // A single click with the zoom tool is expected to double the zoom (pixels per
                    // map unit).
                    Drag(gis, MouseButtons.Left, 200, 150);
                    Assert.True(Near(zoom * 2, gis.Zoom));
                    XGIS_Extent zoomed = gis.VisibleExtent;
                    Click(main, "mapToolsNavigateButton");
                    // Pans by dragging 100 pixels to the right.
                    Drag(gis, MouseButtons.Left, 200, 150, 250, 150, 300, 150);
                    XGIS_Extent panned = gis.VisibleExtent;
                    // A 100-pixel drag to the right moves the view's left edge 100 / Zoom map
                    // units to the west. Example: at a zoom of 20 pixels per degree, XMin drops by
                    // 5 degrees.
                    Assert.True(Near(zoomed.XMin - 100 / gis.Zoom, panned.XMin));
                    Click(main, "mapToolsMeasureButton");
                    // Measures along a 100-pixel horizontal line: press, two moves, and release at
                    // 200,200.
                    Drag(gis, MouseButtons.Left, 100, 200, 150, 200, 200, 200);
                    XGIS_Point a = gis.ScreenToMap(new XPointClass { X = 100, Y = 200 }), b = gis.ScreenToMap(new XPointClass { X = 200, Y = 200 });
                    // The expected distance takes 69.047 miles per degree of longitude, scales it
                    // by the cosine of the latitude, and rounds to whole miles. Example: 2 degrees
                    // at latitude 60 gives 69.047 × 0.5 × 2 = 69.047, which rounds to 69.
                    Assert.Equal(Math.Round(69.047 * Math.Cos(b.Y * Math.PI / 180) * (b.X - a.X), 0), (double)Get(main.ActiveMap, "_measureDistance"));
                    // A right click is expected to end measuring and put the viewer back into drag
                    // mode.
                    Drag(gis, MouseButtons.Right, 200, 200);
                    Assert.Equal(XGIS_ViewerMode.gisDrag, gis.Mode);

                    // The zoom and the pan were each recorded as a view. Going back once restores
                    // the zoomed extent, and going back twice restores the start.
                    Click(main, "mapViewsLastButton");
                    Assert.True(Near(zoomed.XMin, gis.VisibleExtent.XMin));
                    Click(main, "mapViewsLastButton");
                    Assert.True(Near(start.XMin, gis.VisibleExtent.XMin));
                    // Going forward twice returns to the panned extent, the end of the history, so
                    // the forward button is then disabled.
                    Click(main, "mapViewsNextButton");
                    Click(main, "mapViewsNextButton");
                    Assert.True(Near(panned.XMin, gis.VisibleExtent.XMin));
                    Assert.False(((ButtonItem)Get(main, "mapViewsNextButton")).Enabled);

                    // A view saved under a name, gone back to from the Presets menu, then cleared.
                    var name = (TextBoxItem)Get(main, "mapViewsTextBoxAdd");
                    // Pressing Return in the text box saves the current (panned) view under the
                    // typed name, and the view is written to views.xml.
                    name.ControlText = "Test view";
                    Call(main, "MapViewsTextBoxAdd_KeyDown", name, new KeyEventArgs(Keys.Return));
                    Assert.Contains("Test view", File.ReadAllText(IOUtility.GetSettingsFolderRoot() + "views.xml"));
                    // The view is moved away first, so the jump to the named view can be seen.
                    gis.VisibleExtent = start;
                    ((ButtonItem)Get(main, "mapViewsButton")).SubItems.OfType<ButtonItem>().First(i => i.Text == "Test view").RaiseClick();
                    Assert.True(Near(panned.XMin, gis.VisibleExtent.XMin));
                    // Set up before the clear button is clicked, because clearing asks for
                    // confirmation in a modal message box.
                    AnswerMessageBox("Yes");
                    Click(main, "mapViewsClearButton");
                    Assert.Empty(SettingsUtility.MapViews);
                    return true;
                });
            // The views file is written back and then reloaded, so the program's in-memory list
            // matches the file again.
            File.WriteAllText(IOUtility.GetSettingsFolderRoot() + "views.xml", views);
            SettingsUtility.LoadViews();
        }

        [Fact]
        public void DrawingPointsAndLinesErasingExportingAndClearing()
        {
            string export = Path.Combine(Dir, "Drawings.shp");
            Run("Drawing", Serve("trial"), new Dictionary<string, object>(),
                main => main.ActiveMap != null,
                main =>
                {
                    var gis = main.ActiveMap.GISEngine;
                    // Both the point form and the coordinate form are answered ahead of the click.
                    // Each polling timer waits for its own form type, whatever order they open in.
                    Answer(f => f is AddPointForm, f => { ((AddPointForm)f).TitleTextBox.Text = "Spotter"; Call(f, "buttonX2_Click", null, EventArgs.Empty); });
                    AnswerCoordinate(35.2m, -97.4m);
                    Click(main, "mapDrawingAddPointFromCoordinateButton");
                    // Answers the label form that finishing the line is expected to open.
                    Answer(f => f is SetLabelForm, f => { ((SetLabelForm)f).TitleTextBox.Text = "Gust front"; Call(f, "SetButton_Click", null, EventArgs.Empty); });
                    Click(main, "mapToolsDrawLineButton");
                    // A line through three points. The following right click finishes it, which is
                    // when the label form appears.
                    Drag(gis, MouseButtons.Left, 50, 60, 90, 70, 130, 80);
                    Drag(gis, MouseButtons.Right, 130, 80);
                    // The drawings layer is expected to hold two items, the labelled point and the
                    // line, and its file on disk to contain both titles.
                    var drawings = (IXGIS_LayerVector)gis.Get("_Drawings");
                    Assert.Equal(2, drawings.Items.Count);
                    Assert.Contains("Spotter", File.ReadAllText(drawings.Path));
                    Assert.Contains("Gust front", File.ReadAllText(drawings.Path));

                    // Screen position of the point added above, at its current extent.
                    XPoint point = Screen(main, -97.4, 35.2);
                    Click(main, "mapDrawingEraseButton");
                    // The erase click lands 2 pixels beside the point and is expected to still
                    // pick it. The right click ends erasing.
                    Drag(gis, MouseButtons.Left, point.X + 2, point.Y);
                    Drag(gis, MouseButtons.Right, point.X, point.Y);
                    Assert.Equal(1, drawings.Items.Count);
                    Assert.DoesNotContain("Spotter", File.ReadAllText(drawings.Path));

                    // The save dialog is found by its framework type name. Its file name box and
                    // save button are reached through private fields of its owner object.
                    Answer(f => f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm", f =>
                    {
                        ((ComboBox)Get(Get(f, "owner"), "fileNameComboBox")).Text = export;
                        ((Button)Get(Get(f, "owner"), "openSaveButton")).PerformClick();
                    });
                    Click(main, "mapToolsDrawExportButton");
                    // The export is a shapefile; its `.dbf` attribute table is expected to hold
                    // the remaining line's label.
                    Assert.Contains("Gust front", File.ReadAllText(Path.ChangeExtension(export, "dbf")));
                    Click(main, "mapToolsDrawClearButton");
                    // Clearing the drawings removes the whole `_Drawings` layer, not just its
                    // items.
                    Assert.Null(main.ActiveMap.Layers.GetLayer("_Drawings"));
                    return true;
                });
        }

        [Fact]
        public void ForecastPopupHomeByCoordinateAndClickAndItsSmartIcon()
        {
            // Serves a forecast page and a profile page; the program's URL settings below point at
            // them.
            string url = Serve("trial", new Dictionary<string, object>
            {
                { "/forecast", "<html><body><h1>Forecast</h1>Storms likely</body></html>" },
                { "/view", "<html><body>Profile of a storm chaser</body></html>" }
            });
            SmartIconsContainer icons = null;
            // Home starts at 0,0 so that setting it from a coordinate later is a visible change.
            Run("Popups", url, new Dictionary<string, object>
                {
                    { "ForecastUrl", url + "forecast?lat={0}&lon={1}" }, { "CommunityViewProfileUrl", url + "view?user={0}" },
                    { "HomeLatitude", 0.0 }, { "HomeLongitude", 0.0 }
                },
                main => main.ActiveMap != null && main.UserProfile.Position != null,
                main =>
                {
                    // The forecast tool is clicked on a map point, and the next step waits until
                    // the popup's text holds the served page.
                    Click(main, "mapToolsForecastButton");
                    XPoint p = Screen(main, -97.4, 35.2);
                    Drag(main.ActiveMap.GISEngine, MouseButtons.Left, p.X, p.Y);
                    return true;
                },
                main => ShownIn(Open<InfoDialogForm>()).Contains("Storms likely"),
                main =>
                {
                    // The popup title is expected to begin with the clicked latitude, 35.2 here.
                    Assert.StartsWith("Forecast:   35.", Open<InfoDialogForm>().Controls.OfType<InfoDialog>().Single().TitleText);
                    Open<InfoDialogForm>().Close();
                    AnswerCoordinate(35.2m, -97.4m);
                    // Setting home from a coordinate stores it in the settings and centers the map
                    // on it.
                    Click(main, "mapToolsSetHomeFromCoordinate");
                    Assert.Equal(new[] { 35.2, -97.4 }, new[] { (double)Settings["HomeLatitude"], (double)Settings["HomeLongitude"] });
                    Assert.True(Near(-97.4, main.ActiveMap.GISEngine.Center.X) && Near(35.2, main.ActiveMap.GISEngine.Center.Y));
                    // The map's smart icon container; the next step waits until it holds a
                    // `"Home"` icon.
                    icons = (SmartIconsContainer)Get(main.ActiveMap, "transparentControl1");
                    return true;
                },
                // Once drawn, the home icon shows its tooltip and range rings when the pointer
                // comes onto it, and its details page when clicked.
                main => icons.Icons.Any(i => i.IconRef == "Home"),
                main =>
                {
                    var gis = main.ActiveMap.GISEngine;
                    var home = icons.Icons.Single(i => i.IconRef == "Home");
                    var center = new System.Drawing.Point(home.Bounds.X + home.Bounds.Width / 2, home.Bounds.Y + home.Bounds.Height / 2);
                    // A move to 0,0 comes first, so the next move counts as the pointer arriving
                    // on the icon.
                    Mouse(gis, "Move", MouseButtons.None, 0, 0);
                    // The system cursor is placed over the icon's center, as well as the event
                    // coordinates.
                    Cursor.Position = gis.PointToScreen(center);
                    Mouse(gis, "Move", MouseButtons.None, center.X, center.Y);
                    Assert.Same(home, icons.HoveringIcon);
                    // The tooltip is expected to end with the status from the served profile.
                    Assert.EndsWith(" - Chasing", home.Tooltip);
                    Assert.True((bool)Get(main.ActiveMap, "_drawRangeRings"));
                    // Clicking the icon is expected to open the profile page, which the next step
                    // waits for.
                    Drag(gis, MouseButtons.Left, center.X, center.Y);
                    return true;
                },
                main => ShownIn(Open<InfoDialogForm>()).Contains("Profile of a storm chaser"),
                main =>
                {
                    var gis = main.ActiveMap.GISEngine;
                    Click(main, "mapToolsHomeButton");
                    // With the home tool, a click at 120,80 sets home to that map point. Its
                    // latitude is stored exactly, and the first shape of `_HomePosition` sits
                    // there.
                    Drag(gis, MouseButtons.Left, 120, 80);
                    XGIS_Point clicked = gis.ScreenToMap(new XPointClass { X = 120, Y = 80 });
                    Assert.Equal(clicked.Y, (double)Settings["HomeLatitude"]);
                    Assert.True(Near(clicked.X, ((IXGIS_LayerVector)gis.Get("_HomePosition")).GetShape(1).Centroid().X));
                    // Navigating home is expected to center the view on the new home point.
                    Click(main, "mapNavigateHomeButton");
                    Assert.True(Near(clicked.X, gis.Center.X) && Near(clicked.Y, gis.Center.Y));
                    return true;
                });
        }

        [Fact]
        public void ThemeTransparencySoundQualityAndHelpPages()
        {
            string url = Serve("trial", new Dictionary<string, object> { { "/faq", "<html><body><h1>FAQ</h1>Questions answered here</body></html>" } });
            // Starts with the Black theme, sound on, high quality, and transparency bounds of 0.4
            // to 0.9. Each click below switches one of them away.
            Run("Interface", url, new Dictionary<string, object>
                {
                    { "FaqUrl", url + "faq" }, { "Theme", "Black" }, { "ThemeCustom", "" }, { "SoundEffects", true },
                    { "GraphicsQuality", GraphicsQuality.High }, { "DialogTransparencyMin", 0.4f }, { "DialogTransparencyMax", 0.9f }
                },
                main => main.ActiveMap != null,
                main =>
                {
                    Click(main, "interfaceThemesBlueButton");
                    Assert.Equal("Blue", (string)Settings["Theme"]);
                    Assert.Equal(DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Blue, ((RibbonControl)Get(main, "ribbonControl")).Office2007ColorTable);
                    // The sound button toggles the setting, here from true to false.
                    Click(main, "interfaceSoundButton");
                    Assert.False((bool)Settings["SoundEffects"]);
                    Click(main, "interfaceDialogsQualityLowButton");
                    Assert.Equal(GraphicsQuality.Low, (GraphicsQuality)Settings["GraphicsQuality"]);

                    // A minimum above the maximum is brought down to it; the panels follow.
                    ((SliderItem)Get(main, "interfaceDialogTransparencyMaxSlider")).Value = 70;
                    ((SliderItem)Get(main, "interfaceDialogTransparencyMinSlider")).Value = 80;
                    // The sliders work in percent and the setting is a fraction. With the maximum
                    // at 70, a minimum of 80 is lowered to 0.7, and the layer panel's minimum
                    // opacity and current opacity follow it.
                    Assert.Equal(0.7f, (float)Settings["DialogTransparencyMin"]);
                    var layers = (DialogForm)Get(main, "layerDialogForm");
                    Assert.Equal(0.7, layers.MinOpacity, 3);
                    Assert.Equal(0.7, layers.Opacity, 2);
                    // The FAQ page opens in a browser form; the next step waits for the served
                    // text to appear in it.
                    Click(main, "helpGuidanceFAQButton");
                    return true;
                },
                main => ShownIn(Open<GenericBrowserForm>()).Contains("Questions answered here"));
        }

        [Fact]
        public void SwitchUserAndExitSaveTheSettingsTheWindowLayoutAndTheMap()
        {
            string url = Serve("trial"), map = Path.Combine(Dir, "Saved.map");
            // The same session runs twice, closed once by switching user and once by exiting. Both
            // ways are expected to save the settings, the window layout and the map.
            foreach (string close in new[] { "startSwitchUserButton", "startExitButton" })
            {
                Main closed = null;
                int legendLeft = 0;
                // Sound starts on and auto-login on, so the assertions below can tell what each
                // way of closing wrote.
                Run("Saved", url, new Dictionary<string, object> { { "SoundEffects", true }, { "AutoLogin", true } },
                    main => main.ActiveMap != null,
                    main =>
                    {
                        closed = main;
                        // A distinctive extent, checked in the saved map file below.
                        main.ActiveMap.GISEngine.VisibleExtent = new XGIS_ExtentClass { XMin = -99, YMin = 34, XMax = -98, YMax = 35 };
                        Click(main, "interfaceSoundButton");
                        var legend = (Form)Get(main, "legendDialogForm");
                        // The legend panel is moved 7 pixels, so its saved left edge differs from
                        // the stored one.
                        legend.Left += 7;
                        legendLeft = legend.Left;
                        Click(main, close);
                        return true;
                    },
                    main =>
                    {
                        // This step runs after the close, so the main window must already be
                        // disposed.
                        Assert.True(main.IsDisposed);
                        // Reloads from disk, so the asserts check what was saved rather than what
                        // is held in memory.
                        Settings.Reload();
                        Assert.False((bool)Settings["SoundEffects"]);
                        // Switching user is expected to turn auto-login off; exiting keeps it on.
                        Assert.Equal(close == "startExitButton", (bool)Settings["AutoLogin"]);
                        return true;
                    });
                Assert.Equal(close == "startSwitchUserButton", closed._SwitchUser);
                // Only the latitudes are pinned, to 34 and 35. The longitudes may differ from
                // those set, so any number is accepted for them.
                Assert.Matches("VisibleExtent=-?[0-9.]+,34,-?[0-9.]+,35\n", File.ReadAllText(map));
                var layout = new System.Xml.XmlDocument();
                layout.Load(IOUtility.GetWindowLayoutSettingsFile());
                // The saved layout holds the legend panel's moved left edge.
                Assert.Equal(legendLeft.ToString(), ((System.Xml.XmlElement)layout.SelectSingleNode("//window[@name='LegendDialogForm']")).GetAttribute("left"));
            }
        }

        [Fact]
        public void TrialMembersAreTurnedAwayFromLockAndMarkersWhilePaidMembersLockAndPlaceThem()
        {
            var said = new List<string>();
            Run("Trial", Serve("trial"), new Dictionary<string, object>(),
                main => main.ActiveMap != null && main.UserProfile.Position != null,
                main =>
                {
                    // A trial profile shows the trial label and the upgrade button.
                    Assert.True(((LabelItem)Get(main, "ribbonTrialPeriodLabel")).Visible);
                    Assert.True(((ButtonItem)Get(main, "ribbonTrialUpgradeButton")).Visible);
                    // One message box is answered for each of the two refused functions, and each
                    // message text is collected in `said`.
                    AnswerMessageBox("OK", said);
                    Click(main, "customizeLockButton");
                    AnswerMessageBox("OK", said);
                    Click(main, "teamCollaborateShareMarkerButton");
                    // After both refusals the map stays unlocked, the viewer stays in drag mode,
                    // and the same trial message was shown twice.
                    Assert.False(main.ActiveMap.Locked);
                    Assert.Equal(XGIS_ViewerMode.gisDrag, main.ActiveMap.GISEngine.Mode);
                    Assert.Equal(Enumerable.Repeat("Sorry, this function is not available in the trial version.", 2), said);
                    return true;
                });

            Run("Paid", Serve("gold"), new Dictionary<string, object>(),
                main => main.ActiveMap != null && !main.UserProfile.IsTrialUser,
                main =>
                {
                    Assert.False(((LabelItem)Get(main, "ribbonTrialPeriodLabel")).Visible);
                    // The lock button toggles: the first click locks and the second unlocks.
                    Click(main, "customizeLockButton");
                    Assert.True(main.ActiveMap.Locked);
                    Click(main, "customizeLockButton");
                    Assert.False(main.ActiveMap.Locked);
                    // The share marker tool followed by a map click is expected to open the add
                    // marker form.
                    Click(main, "teamCollaborateShareMarkerButton");
                    XPoint p = Screen(main, -97.4, 35.2);
                    Drag(main.ActiveMap.GISEngine, MouseButtons.Left, p.X, p.Y);
                    return true;
                },
                main =>
                {
                    var form = Open<AddMarkerForm>();
                    // Returns false while the form has not opened yet.
                    if (form == null) return false;
                    ((Control)Get(form, "TitleTextBox")).Text = "Hail";
                    Call(form, "ShareButton_Click", null, EventArgs.Empty);
                    var markers = (IXGIS_LayerVector)main.ActiveMap.GISEngine.Get("_TeamMarkers");
                    // The shared marker is expected to be the last item on the team markers layer.
                    Assert.Equal("Hail", GisUtility.GetField((IXGIS_Shape)markers.Items[markers.Items.Count - 1], "Title"));
                    return true;
                });
        }

        /// <summary>Whether a file, perhaps being written by the program, holds a text.</summary>
        static bool Has(string path, string text)
        {
            // The program may be writing the file while it is read. The `IOException` that can
            // raise is treated as the text not being there yet.
            try
            {
                // A plain substring test on the whole file text.
                return File.ReadAllText(path).Contains(text);
            }
            catch (IOException)
            {
                // Returning false rather than throwing lets a wait condition be tried again.
                return false;
            }
        }

        /// <summary>The arguments of each run of the recording action that has written them.</summary>
        static string[][] Recorded(string runs) => Directory.GetFiles(runs).Select(File.ReadAllText).Where(t => t.EndsWith("\n")).Select(t => t.TrimEnd('\n').Split('\n')).ToArray();

        /// <summary>Sets the perimeter's one condition to the radar's VALUE in its advanced settings.</summary>
        static void Advanced(Main main, string op, string value)
        {
            ((ButtonItem)Get(main, "mapToolsPerimeterSettingsButton")).SubItems.OfType<ButtonItem>().Single(i => i.Text == "Radar site").RaiseClick();
            // The settings form opened by the submenu item. The answer for the advanced form is
            // set up before the link that opens it is clicked.
            PerimeterSettingsForm settings = Open<PerimeterSettingsForm>();
            Answer(f => f is PerimeterAdvancedSettingsForm, f =>
            {
                // The advanced form is expected to hold exactly one condition row with one combo
                // box, one operator button and one text box; each `Single` throws otherwise.
                var row = ((Panel)Get(f, "ConditionsPanel")).Controls;
                row.OfType<ComboBox>().Single().SelectedItem = "KTLX_Reflectivity:VALUE";
                row.OfType<ButtonX>().Single().SubItems.OfType<ButtonItem>().Single(i => i.Text == op).RaiseClick();
                row.OfType<TextBox>().Single().Text = value;
                Click(f, "OKButton");
            });
            // Opens the advanced form through the link's handler. Once the timer has answered it,
            // the settings form is accepted.
            Call(settings, "AdvancedSettingsLinkLabel_LinkClicked", null, null);
            Click(settings, "OKButton");
        }

        [Fact]
        public void PerimeterDrawnSetUpAndTriggeredByARadarUpdateStartsItsActionButNoEmailForATrialMember()
        {
            // The radar product bytes are served as a file.
            var pages = new Dictionary<string, object> { { "/radar/ktlx/p19r0", BrameRo.Tests.Utilities.RadarLayerTests.Product() } };
            string url = Serve("trial", pages);
            // Added after `Serve` because the preset needs the server's URL. The server thread
            // reads this same dictionary, so the new page is served. The preset's condition `* =
            // ""` is met by any feature on the layer.
            pages["/alertpresets.xml"] = "<presets><group name=\"Radar\"><preset><desc>Any radar echo</desc><conditions>KTLX_Reflectivity:* = \"\"</conditions>" +
                "<layers><layer><name>KTLX Reflectivity</name><group>Radar</group><download refreshInterval=\"5\"><url>" + url + "radar/ktlx/p19r0</url></download></layer></layers></preset></group></presets>";

            // The alert action is a script of the test's own that writes its arguments to a file of each run.
            string runs = Path.Combine(Dir, "runs"), script = Path.Combine(Dir, "record.sh");
            // Earlier runs' files are removed, so the counts below start from zero.
            if (Directory.Exists(runs)) Directory.Delete(runs, true);
            Directory.CreateDirectory(runs);
            // The script writes each argument on its own line into a file named with the shell's
            // process id (`$$`), so each run of the action leaves its own file.
            File.WriteAllText(script, "#!/bin/sh\nprintf '%s\\n' \"$@\" > " + runs + "/run.$$\n");
            // The script is made executable before the program starts it.
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            // The program's actions file gets the recording action appended inside `</actions>`.
            // The original text is kept and written back in `finally`.
            string actions = IOUtility.GetPerimeterActionsSettingsFile(), kept = File.ReadAllText(actions);
            File.WriteAllText(actions, kept.Replace("</actions>", "<action><name>Recorder</name><path>" + script + "</path><arguments></arguments></action></actions>"));
            PerimeterSettingsForm settings = null;
            IXGIS_Shape shape = null;
            try
            {
                Run("Alerts", url, new Dictionary<string, object> { { "AlertPresetsUrl", url + "alertpresets.xml" } },
                    main => main.ActiveMap != null && Has(IOUtility.GetAlertPresetsFile(), url),
                    main =>
                    {
                        // A perimeter around the radar site, its radius set by moving the mouse away.
                        AnswerCoordinate(35.333m, -97.278m);
                        Click(main, "mapToolsPerimeterAtCoordinateButton");
                        XPoint center = Screen(main, -97.278, 35.333);
                        Mouse(main.ActiveMap.GISEngine, "Move", MouseButtons.None, center.X + 30, center.Y);
                        Drag(main.ActiveMap.GISEngine, MouseButtons.Left, center.X + 30, center.Y);
                        return true;
                    },
                    main => (settings = Open<PerimeterSettingsForm>()) != null,
                    main =>
                    {
                        ((TextBox)Get(settings, "NameTextBox")).Text = "Radar site";
                        var list = (ListBox)Get(settings, "ActionListBox");
                        var said = new List<string>();
                        // The refusal message for a trial member is answered, and picking the
                        // e-mail action leaves nothing selected.
                        AnswerMessageBox("OK", said);
                        list.SelectedItem = list.Items.Cast<object>().First(a => a.ToString() == "Email Alert");
                        Assert.Equal(-1, list.SelectedIndex);
                        Assert.Equal(new[] { "Your license does not permit E-mail Alerts." }, said);
                        list.SelectedItem = list.Items.Cast<object>().First(a => a.ToString() == "Recorder");
                        // Configure and Test each start the selected action once, before any radar
                        // scan.
                        Click(settings, "ActionSettingsButton");
                        Click(settings, "ActionPreviewButton");
                        ((ListView)Get(settings, "AlertPresetsListView")).Items.Cast<ListViewItem>().Single(i => i.Text == "Any radar echo").Checked = true;
                        Click(settings, "OKButton");
                        // The new perimeter shape is looked up by its id on the perimeters layer.
                        // Its name, action and conditions fields hold what was chosen.
                        shape = ((IXGIS_LayerVector)main.ActiveMap.GISEngine.Get("_AlertPerimeters")).GetShape(settings.Perimeter.Shape.Uid);
                        Assert.Equal(new[] { "Radar site", "Recorder", "KTLX_Reflectivity:* = \"\"" }, new[] { "Name", "Action", "Conditions" }.Select(f => GisUtility.GetField(shape, f)));
                        return true;
                    },
                    // Configure and Test start the action at once; the preset's radar layer is
                    // downloaded, decoded and scanned, and a breach starts it with its arguments.
                    main => Recorded(runs).Length >= 3,
                    main =>
                    {
                        string[][] recorded = Recorded(runs);
                        // The configure run passes `/settings` and the perimeter name.
                        Assert.Contains(new[] { "/settings", "/perimeter:Radar site" }, recorded);
                        string[] preview = recorded.Single(r => r.Contains("/layer:TEST ALERT"));
                        // The test run, marked by its `TEST ALERT` layer, passes the same argument
                        // names in the same order as a real alert.
                        Assert.Equal(new[] { "/time", "/perimeter", "/center", "/layer", "/threat", "/distance", "/bearing", "/fields" }, preview.Select(a => a.Split(':')[0]));
                        string[] alert = recorded.Single(r => r.Contains("/layer:KTLX_Reflectivity"));
                        Assert.Equal("/perimeter:Radar site", alert[1]);
                        Assert.Equal("/center:-97.278,35.333", alert[2]);
                        // Drops the 8-character `/threat:` prefix, leaving the x,y of the feature
                        // that breached.
                        double[] threat = alert[4].Substring(8).Split(',').Select(double.Parse).ToArray();
                        // Drops the 10-character `/distance:` prefix.
                        double distance = double.Parse(alert[5].Substring(10));
                        // The reported distance is under 30 and agrees with the distance from the
                        // center to the threat point within a relative 1e-3.
                        Assert.True(distance < 30 && Near(GisUtility.Distance(new XGIS_PointClass { X = -97.278, Y = 35.333 }, new XGIS_PointClass { X = threat[0], Y = threat[1] }), distance, 1e-3), alert[5]);
                        // The fields argument carries the feature's VALUE and ends with its X and
                        // Y rounded to 4 places.
                        Assert.Matches("^/fields:.*VALUE=.*&X=" + Math.Round(threat[0], 4) + "&Y=" + Math.Round(threat[1], 4) + "$", alert[7]);
                        Assert.NotEqual("", GisUtility.GetField(shape, "LastAlert"));

                        // Within the perimeter's delay the next update starts nothing.
                        var radar = (IXGIS_LayerVector)main.ActiveMap.GISEngine.Get("KTLX_Reflectivity");
                        // Scanning again right after the alert is expected to start nothing. The
                        // pause gives any started process time to write its file before counting.
                        Call(main.ActiveMap, "ScanPerimeters", radar);
                        Thread.Sleep(1000);
                        Assert.Equal(3, Recorded(runs).Length);

                        // Advanced conditions, an hour after the alert: only values the radar has start the action.
                        Advanced(main, ">=", "1000");
                        Assert.Equal("KTLX_Reflectivity:VALUE >= 1000", GisUtility.GetField(shape, "Conditions"));
                        shape.SetField("LastAlert", DateTime.Now.AddHours(-1));
                        Call(main.ActiveMap, "ScanPerimeters", radar);
                        Advanced(main, "<", "1000");
                        Call(main.ActiveMap, "ScanPerimeters", radar);
                        return true;
                    },
                    main => Recorded(runs).Length == 4 && Recorded(runs).Count(r => r.Contains("/layer:KTLX_Reflectivity")) == 2,
                    main =>
                    {
                        // Every trailing AND layer must hold a match: home, set far away, has none in the perimeter.
                        main.ActiveMap.UpdateHomePosition(new BrameRo.Utilities.Classes.Position(40, -90));
                        // Three ANDed layers: radar, perimeters and home. Home was moved far away,
                        // so the test expects no run.
                        shape.SetField("Conditions", "KTLX_Reflectivity:* = \"\" AND _AlertPerimeters:* = \"\" AND _HomePosition:* = \"\"");
                        shape.SetField("LastAlert", DateTime.Now.AddHours(-1));
                        Call(main.ActiveMap, "ScanPerimeters", main.ActiveMap.GISEngine.Get("KTLX_Reflectivity"));
                        Thread.Sleep(1000);
                        Assert.Equal(4, Recorded(runs).Length);

                        // A copy on a layer of the user's, marked as a perimeter layer, alerts and keeps its own last alert time.
                        var perimeters = (IXGIS_LayerVector)main.ActiveMap.GISEngine.Get("_AlertPerimeters");
                        // Saves the perimeters so their `.gml` and `.xsd` files on disk hold the
                        // current shapes before they are copied.
                        perimeters.SaveAll();
                        string zones = Path.Combine(Dir, "zones.gml");
                        foreach (string ext in new[] { ".gml", ".xsd" })
                            File.Copy(Path.ChangeExtension(perimeters.Path, ext), Path.ChangeExtension(zones, ext), true);
                        // The copy is loaded as the user's layer `zones` and marked as a perimeter
                        // layer. Its shape keeps the same id as the original.
                        main.ActiveMap.AddSingleLayer(zones, "Ungrouped");
                        main.ActiveMap.Layers.GetLayer("zones").IsPerimeter = true;
                        IXGIS_Shape zone = ((IXGIS_LayerVector)main.ActiveMap.GISEngine.Get("zones")).GetShape(shape.Uid);
                        zone.SetField("Conditions", "KTLX_Reflectivity:* = \"\"");
                        zone.SetField("LastAlert", DateTime.Now.AddHours(-1));
                        // Only the zone's conditions can be met now; the original still needs a
                        // home match inside it.
                        Call(main.ActiveMap, "ScanPerimeters", main.ActiveMap.GISEngine.Get("KTLX_Reflectivity"));
                        // The zone's own last alert time is now recent, while the original's stays
                        // an hour back. Each layer keeps its own `LastAlert`.
                        Assert.InRange(GisUtility.GetDateField(zone, "LastAlert", DateTime.MinValue), DateTime.Now.AddMinutes(-5), DateTime.Now);
                        Assert.InRange(GisUtility.GetDateField(shape, "LastAlert", DateTime.MinValue), DateTime.MinValue, DateTime.Now.AddMinutes(-30));
                        return true;
                    });
            }
            finally
            {
                // Puts the actions file back even when the test fails, removing the recording
                // action.
                File.WriteAllText(actions, kept);
            }
        }
    }
}
