/*
 * Opens the main window through MainRunner.Run with a map or layer file as its argument. It then
 * waits on conditions and runs steps that call the window's private handlers by reflection,
 * answering modal dialogs with a timer. A local HttpListener serves radar products, a GML report
 * layer, the common layer list and the member profile, all with one Last-Modified that tests can
 * move forward. Each test gets its own temporary folder, and the settings it changes are put back
 * and saved in Dispose. Layers are checked in three places: the layer panel, the GIS engine by
 * name and the files on disk.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BrameRo.Controls;
using BrameRo.Net;
using BrameRo.Properties;
using BrameRo.RadarDecoding;
using BrameRo.Tests.Radar;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using DevComponents.DotNetBar;
using TatukGIS_DK;
using Xunit;

namespace BrameRo.Tests.MainWindow
{
    /// <summary>
    /// The map and layer jobs of the main window, tried as a person would from the program's
    /// start: the handlers behind the ribbon and the layer panel, with their dialogs answered.
    /// </summary>
    public class MapAndLayerTests : IDisposable
    {
        /// <summary>
        /// Unique per test, since xUnit makes a new instance for each test; Dispose deletes it.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "maps-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read before any test changes it, so Dispose can restore it.
        /// </summary>
        readonly string _lastMap = Settings.Default.LastOpenedMap;
        readonly string _profileUrl = Settings.Default.CommunityGetProfileUrl;
        readonly Web _web = new Web();
        /// <summary>
        /// The caption of the dialog Answer last pressed a button in, or null if none has appeared
        /// since Answer was armed.
        /// </summary>
        static string _answered;

        public MapAndLayerTests()
        {
            Directory.CreateDirectory(_folder);
            // The map given is opened, not the first run's starter map.
            Settings.Default.CreateFirstRunMap = false;
        }

        public void Dispose()
        {
            // Others' runs open the last map: it is put back as it was.
            Settings.Default.LastOpenedMap = _lastMap;
            // Saved because runs of the window may have saved settings that still hold the test's
            // values.
            Settings.Default.CommunityGetProfileUrl = _profileUrl;
            Settings.Default.Save();
            // Url stays readable after the listener is closed. Files downloaded from it sit in a
            // folder derived from that URL, which is removed below when present.
            _web.Dispose();
            Directory.Delete(_folder, true);
            if (Directory.Exists(IOUtility.GetGISFolderFromUrl(new Uri(_web.Url))))
                Directory.Delete(IOUtility.GetGISFolderFromUrl(new Uri(_web.Url)), true);
        }

        /// <summary>
        /// One hail report as a GML feature collection, served as a downloadable vector layer.
        /// </summary>
        static readonly byte[] Reports = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><gml:FeatureCollection xmlns:gml=\"http://www.opengis.net/gml\">" +
            "<gml:featureMember><Report><TYPE>Hail</TYPE><gml:pointProperty><gml:Point><gml:coordinates>-97.5,35.2</gml:coordinates>" +
            "</gml:Point></gml:pointProperty></Report></gml:featureMember></gml:FeatureCollection>");

        [Fact]
        public void MapsAreSavedClosedOpenedReloadedResetAndSavedAs()
        {
            // The starter map is copied under one unique name into both the application data root
            // and the project root. The finally deletes both copies.
            string name = "Test" + Guid.NewGuid().ToString("N");
            string archive = Path.Combine(IOUtility.GetApplicationDataFolderRoot(), name + ".map");
            string map = Path.Combine(IOUtility.GetProjectFolderRoot(), name + ".map");
            File.Copy(Starter(), archive);
            File.Copy(Starter(), map);
            string scan = Scan("scan", 0x35);
            try
            {
                // Opens the project copy and runs the steps once the window has an active map;
                // returning true ends the steps.
                MainRunner.Run(map,
                    m => m.ActiveMap != null,
                    m =>
                    {
                        Assert.Equal(name, m.ActiveMap.MapTitle);
                        // Answer is armed before each handler that opens a modal dialog, because
                        // the handler does not return until that dialog closes.
                        Answer("Open", scan);
                        Call(m, "mapLayersAddFromDiskButton_Click");
                        Call(m, "startSaveProjectButton_Click");
                        Call(m, "startCloseProjectButton_Click");
                        Assert.Null(m.ActiveMap);
                        // Reload with no map open has nothing to open again.
                        Call(m, "helpRestoreMapButton_Click");
                        Assert.Null(m.ActiveMap);

                        Answer("Open", map);
                        Call(m, "startOpenProjectButton_Click");
                        // The scan saved with the map comes back when the map is opened.
                        Assert.NotNull(Gis(m, "scan"));
                        // Home is made anew at each opening, so it is not saved with the map.
                        Assert.Single(Layers(m), l => l.Name == "_HomePosition");

                        // Reload builds a new Map object from the saved file, so the scan is still
                        // present.
                        Map before = m.ActiveMap;
                        Call(m, "helpRestoreMapButton_Click");
                        Assert.NotSame(before, m.ActiveMap);
                        Assert.NotNull(Gis(m, "scan"));

                        // Reset is confirmed with Yes. It keeps the title and drops the scan added
                        // since.
                        Answer("Yes");
                        Call(m, "helpRestoreResetMapButton_Click");
                        Assert.Equal(name, m.ActiveMap.MapTitle);
                        Assert.Null(Gis(m, "scan"));

                        // Added again so that Save As writes a map listing it. The typed name
                        // carries no extension.
                        m.ActiveMap.AddSingleLayer(scan, "Ungrouped");
                        Answer("Save", Path.Combine(_folder, "Storm"));
                        Call(m, "startSaveAsButton_Click");
                        Assert.Equal("Storm", m.ActiveMap.MapTitle);
                        return true;
                    });
                // Saved with the extension Open Map lists; the reset map keeps its original.
                Assert.Contains("scan.shp", File.ReadAllText(Path.Combine(_folder, "Storm.map")));
                Assert.Equal(File.ReadAllText(Starter()), File.ReadAllText(map));
            }
            finally
            {
                File.Delete(archive);
                File.Delete(map);
                // A .TTKGP file is written beside the map and is removed with it.
                File.Delete(Path.ChangeExtension(map, ".TTKGP"));
            }
        }

        [Fact]
        public void LayersComeFromALayerFileAUrlAndTheRecentListAndRadarIsRedrawnWhenNewer()
        {
            // A P19 product whose radials start at level 0x35. It is replaced later by one at
            // 0x59, so the downloaded file must change.
            _web.Files["/radar/p19r0"] = RadarDecoderTests.Product(19, 2, false, Radials(0x35));
            _web.Files["/reports.gml"] = Reports;
            string layerFile = Path.Combine(_folder, "radar.layer");
            // The layer file names the layer, its group, the download URL and a refresh interval.
            File.WriteAllText(layerFile, "<layer><name>KTLX</name><group>Radar</group><download refreshInterval=\"5\"><url>" +
                _web.Url + "radar/p19r0</url></download></layer>");
            // The .layer argument goes onto the map last opened.
            Settings.Default.LastOpenedMap = MapCopy();
            IXGIS_LayerAbstract first = null;
            byte[] firstScan = null;

            MainRunner.Run(layerFile,
                m => Gis(m, "KTLX") != null,
                m =>
                {
                    // Downloaded, decoded, contoured, attached and drawn, in sight of the overlay.
                    Assert.IsType<LayerRadar>(m.ActiveMap.Layers.GetLayer("KTLX"));
                    // At least 500 of the 200 by 200 pixels, 40000 in all, must be clearly
                    // coloured.
                    Assert.InRange(Coloured(m, "KTLX"), 500, 40000);
                    Control overlay = Field<Control>(m.ActiveMap, "transparentControl1");
                    // A lower child index is nearer the front of the z-order, so the engine must
                    // lie in front of the overlay control.
                    Assert.True(m.ActiveMap.Controls.GetChildIndex(m.ActiveMap.GISEngine) < m.ActiveMap.Controls.GetChildIndex(overlay));
                    Assert.Contains(Legend(m), l => l.Name == "KTLX");

                    first = Gis(m, "KTLX");
                    firstScan = File.ReadAllBytes(first.Path);
                    _web.Files["/radar/p19r0"] = RadarDecoderTests.Product(19, 2, false, Radials(0x59));
                    // Moving Last-Modified a minute ahead makes the served product newer than the
                    // copy already downloaded.
                    _web.Modified = DateTime.UtcNow.AddMinutes(1);
                    // The refresh is asked of the layer dialog as its Refresh Now event would ask
                    // it. The next step waits until the GIS layer object has been replaced.
                    Call(Field<object>(m, "layerDialogForm"), "layerDialog1_LayerRefreshNow", m.ActiveMap.Layers.GetLayer("KTLX"));
                    return true;
                },
                m => Gis(m, "KTLX") != first,
                m =>
                {
                    Assert.NotEqual(firstScan, File.ReadAllBytes(Gis(m, "KTLX").Path));

                    // The settings with a coarser contour effect.
                    LayerBase radar = m.ActiveMap.Layers.GetLayer("KTLX");
                    // Opens the layer settings form, whose URL grid lists the layer's download URL
                    // in its first row.
                    m.ActiveMap.Layers_LayerPropertiesLoaded(radar);
                    Form settings = Application.OpenForms.Cast<Form>().Single(f => f.Name == "LayerSettingsForm");
                    Assert.Equal(_web.Url + "radar/p19r0", Field<DataGridView>(settings, "UpdateUrlsDataGridView").Rows[0].Cells[0].Value);
                    byte[] contoured = File.ReadAllBytes(Gis(m, "KTLX").Path);
                    // The medium preset and OK re-contour the layer. The engine's layer then reads
                    // the contour output file with the medium contour count, and its bytes change.
                    Field<RadioButton>(settings, "ContourPresetsMediumButton").Checked = true;
                    Field<Button>(settings, "OKButton").PerformClick();
                    Assert.Equal(radar.ProcessContourOutputFile, Path.GetFullPath(Gis(m, "KTLX").Path));
                    Assert.Equal(new EffectsSettings(ContourMode.Medium).ContourCount, radar.EffectSettings.ContourCount);
                    Assert.NotEqual(contoured, File.ReadAllBytes(Gis(m, "KTLX").Path));

                    TextBoxItem url = Field<TextBoxItem>(m, "mapLayersAddFromUrlTextBox");
                    url.ControlText = _web.Url + "reports.gml";
                    // Return in the URL box adds the layer, which is then found under the last
                    // part of the URL.
                    Call(m, "mapLayersAddFromUrlTextBox_KeyDown", url, new KeyEventArgs(Keys.Return));
                    return true;
                },
                m => Gis(m, "reports.gml") != null,
                m =>
                {
                    // Deleting removes the GIS layer. The Recent menu still lists the layer, and
                    // clicking it there adds the layer back.
                    m.ActiveMap.Layers_LayerDeleted(m.ActiveMap.Layers.GetLayer("reports.gml"));
                    Assert.Null(Gis(m, "reports.gml"));
                    ButtonItem recent = Field<ButtonItem>(m, "mapLayersAddRecentButton").SubItems.Cast<ButtonItem>().First(b => b.Text == "reports.gml");
                    Call(m, "CommonLayer_Click", recent, EventArgs.Empty);
                    return true;
                },
                m => Gis(m, "reports.gml") != null);
        }

        [Fact]
        public void CommonLayersFillTheAddLayerMenuAndTheSavedCopyStandsInWhenTheirListIsUnreachable()
        {
            // The common list has a separator entry and a layer with a caption; the menu shows the
            // caption.
            _web.Files["/reports.gml"] = Reports;
            _web.Files["/common.xml"] = Encoding.UTF8.GetBytes("<layers><layer separator=\"true\"><name>Storm_Data</name></layer>" +
                "<layer><name>Reports</name><caption>Storm Reports</caption><download><url>" + _web.Url + "reports.gml</url></download></layer></layers>");
            string saved = IOUtility.GetCommonLayersSettingsFile(), url = Settings.Default.CommonLayersUrl;
            // Deleted so the first pass must download the list and write the saved copy itself.
            File.Delete(saved);
            Func<Main, BaseItem[]> menu = m => Field<ButtonItem>(m, "mapLayersAddLayerButton").SubItems.Cast<BaseItem>().ToArray();
            try
            {
                // The first pass can reach the list. The second gets a 404, and the copy saved on
                // the first pass must fill the same menu.
                foreach (string list in new[] { "common.xml", "missing.xml" })
                {
                    Settings.Default.CommonLayersUrl = _web.Url + list;
                    MainRunner.Run(MapCopy(),
                        m => m.ActiveMap != null && menu(m).Length > 4,
                        m =>
                        {
                            // Four fixed items frame the common entries, so a menu of more than
                            // four items means the list has been applied. The separator's
                            // underscore shows as a space, and the separator becomes a label, not
                            // a button.
                            Assert.Equal(new[] { "Recently Added", "Storm Data", "Storm Reports", "Browse All Layers...", "Import GIS from Disk...", "Import GIS from URL" }, menu(m).Select(i => i.Text));
                            Assert.IsType<LabelItem>(menu(m)[1]);
                            // Clicking 'Storm Reports' adds the layer under its name, 'Reports',
                            // not its caption.
                            Call(m, "CommonLayer_Click", menu(m)[2], EventArgs.Empty);
                            return true;
                        },
                        m => Gis(m, "Reports") != null);
                    // The saved copy keeps the list as downloaded, underscore included.
                    Assert.Contains("<name>Storm_Data</name>", File.ReadAllText(saved));
                }
            }
            finally
            {
                Settings.Default.CommonLayersUrl = url;
                File.Delete(saved);
            }
        }

        [Fact]
        public void ImportedLayersAreListedDrawnSavedAndOpenedAgainInOneOrder()
        {
            // The same map file is opened twice: once to import and save, once to check.
            string map = MapCopy();
            Func<Main, string[]> listed = m => Layers(m).Select(l => l.Name).ToArray();
            // Drawn order lists the layers that have a GIS layer, sorted by ascending ZOrder.
            Func<Main, string[]> drawn = m => Layers(m).Where(l => Gis(m, l.Name) != null).OrderBy(l => Gis(m, l.Name).ZOrder).Select(l => l.Name).ToArray();
            string[] order = null;
            MainRunner.Run(map,
                m => m.ActiveMap != null,
                m =>
                {
                    foreach (string name in new[] { "low", "high", "top" })
                    {
                        Answer("Open", Scan(name, 0x35));
                        Call(m, "mapLayersAddFromDiskButton_Click");
                    }
                    // The order is taken from the first run, not fixed in the test, and must match
                    // again after saving and reopening.
                    order = listed(m);
                    Assert.Equal(order, drawn(m));
                    Call(m, "startSaveProjectButton_Click");
                    return true;
                });
            MainRunner.Run(map,
                m => m.ActiveMap != null,
                m =>
                {
                    Assert.Equal(order, listed(m));
                    Assert.Equal(order, drawn(m));
                    return true;
                });
        }

        [Fact]
        public void LayersAreToggledOrderedGroupedExportedAndRemoved()
        {
            string exported = Path.Combine(_folder, "exported.shp");
            MainRunner.Run(MapCopy(),
                m => m.ActiveMap != null,
                m =>
                {
                    Map map = m.ActiveMap;
                    // Two scans at different levels, both in the Ungrouped group.
                    map.AddSingleLayer(Scan("low", 0x35), "Ungrouped");
                    map.AddSingleLayer(Scan("high", 0x59), "Ungrouped");
                    LayerBase low = map.Layers.GetLayer("low"), high = map.Layers.GetLayer("high");

                    // Switching a layer off in the panel and telling the map must switch its GIS
                    // layer off, and then on again.
                    low.Active = false;
                    map.Layers_LayerStateChanged(low);
                    Assert.False(Gis(m, "low").Active);
                    low.Active = true;
                    map.Layers_LayerStateChanged(low);
                    Assert.True(Gis(m, "low").Active);

                    // Dropped above high: the map draws the layers in the panel's order.
                    map.Layers_LayerOrderChanged(high, low, null, null);
                    Assert.Equal(Layers(m).Select(l => l.Name), Layers(m).OrderBy(l => Gis(m, l.Name).ZOrder).Select(l => l.Name));
                    Assert.True(Gis(m, "high").ZOrder < Gis(m, "low").ZOrder);

                    map.AddLayerGroup("Storms", GroupBehavior.MultiSelect);
                    LayerGroup storms = map.Layers.Get("Storms");
                    // Moving a layer with no target layer but a target group puts it into that
                    // group.
                    map.Layers_LayerOrderChanged(low, null, null, storms);
                    Assert.Same(storms, map.Layers.GetGroupFromLayer("low"));
                    // A layer not downloaded yet is listed but has no GIS layer.
                    map.Layers.AddLayer(new LayerStatic("pending", ""), "Ungrouped");
                    // The move must work even though the engine has no layer to move for it.
                    map.Layers_LayerOrderChanged(map.Layers.GetLayer("pending"), null, null, storms);
                    Assert.Same(storms, map.Layers.GetGroupFromLayer("pending"));

                    Answer("Save", exported);
                    // The export asks for a file name through a save dialog. The exported
                    // shapefile's XMax must match the layer's to six places.
                    map.Layers_ExportLayer(low);
                    Assert.Equal(Gis(m, "low").Extent.XMax, new XGIS_Utils().GisCreateLayer("x", exported).Extent.XMax, 6);

                    // Removing the group takes its layers out of the engine and the group out of
                    // the panel; layers in other groups stay.
                    map.Layers_RemoveGroup(storms);
                    Assert.Null(Gis(m, "low"));
                    Assert.Null(map.Layers.Get("Storms"));
                    Assert.NotNull(Gis(m, "high"));

                    return true;
                });
        }

        [Fact]
        public void AnEffectTheMapCannotAttachLeavesItsLayersAndTheMapUnlocked()
        {
            MainRunner.Run(MapCopy(),
                m => m.ActiveMap != null,
                m =>
                {
                    Map map = m.ActiveMap;
                    // Contoured while its GIS layer is missing: the error is shown, no nameless layer is added.
                    LayerStatic pending = new LayerStatic("pending", "");
                    map.Layers.AddLayer(pending, "Ungrouped");
                    // An effect set on a layer that has no GIS layer yet.
                    pending.EffectSettings = new EffectsSettings(ContourMode.Low);
                    Answer("OK");
                    // ApplyChanges gets a settings form with ProcessEffect set, as if OK had been
                    // pressed with an effect chosen.
                    Call(map, "layerSettingsForm_ApplyChanges", new BrameRo.Forms.LayerSettingsForm(pending, null) { ProcessEffect = true }, EventArgs.Empty);
                    Assert.Equal("Effect Error", _answered);
                    // No layer with an empty name may appear in the engine.
                    Assert.Null(Gis(m, ""));

                    // Effect taken off a layer whose source the map cannot open.
                    map.AddSingleLayer(Scan("low", 0x35), "Ungrouped");
                    LayerBase low = map.Layers.GetLayer("low");
                    var settings = new BrameRo.Forms.LayerSettingsForm(low, Gis(m, "low")) { ProcessEffect = true };
                    // OriginalFile now points at a plain text file the map cannot open as a layer
                    // source.
                    low.OriginalFile = Path.Combine(_folder, "readings.txt");
                    File.WriteAllText(low.OriginalFile, "-97.5,35.2,10\n");
                    Call(map, "layerSettingsForm_ApplyChanges", settings, EventArgs.Empty);
                    // The engine's lock count must be back at zero after the failed attempt, so
                    // the map is not left locked.
                    Assert.Equal(0, Field<int>(map.GISEngine, "_lockCount"));
                    return true;
                });
        }

        [Fact]
        public void TrialMembersAreRefusedNewMapAndBrowseAllLayers()
        {
            MainRunner.Run(MapCopy(),
                m => m.ActiveMap != null,
                m =>
                {
                    Map before = m.ActiveMap;
                    // Each refusal is a dialog captioned after the action and answered with OK.
                    // The map stays the same, and no layer browser opens.
                    Answer("OK");
                    Call(m, "startNewProjectButton_Click");
                    Assert.Equal("New Map", _answered);
                    Answer("OK");
                    Call(m, "mapLayersAddLayerButton_Click");
                    Assert.Equal("Browse All Layers", _answered);
                    Assert.Same(before, m.ActiveMap);
                    Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is BrameRo.Forms.LayerBrowserForm);
                    return true;
                });
        }

        [Fact]
        public void PaidMembersGetANewMapAndTheLayerBrowser()
        {
            // The profile served here reports a gold member; {0} in the URL takes the user name.
            _web.Member = "gold";
            Settings.Default.CommunityGetProfileUrl = _web.Url + "profile?user={0}";
            // Records whether the Layers panel was visible. After the run ends, this is compared
            // with the window layout file.
            bool layersShown = false;
            MainRunner.Run(MapCopy(),
                m => m.ActiveMap != null && m.UserProfile != null && !m.UserProfile.IsTrialUser,
                m =>
                {
                    // The run waits until a profile that is not a trial one has loaded, so both
                    // actions are allowed.
                    Call(m, "startNewProjectButton_Click");
                    Assert.Equal("Blank", m.ActiveMap.MapTitle);
                    Call(m, "mapLayersAddLayerButton_Click");
                    Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is BrameRo.Forms.LayerBrowserForm);
                    // The blank map is never saved over: closing it asks, and the answer is no.
                    layersShown = Field<Form>(m, "layerDialogForm").Visible;
                    Answer("No");
                    Call(m, "startCloseProjectButton_Click");
                    Assert.Equal("Please Confirm...", _answered);
                    return true;
                });
            // Left with no map open, the Layers panel is saved as the next map will show it.
            Assert.Contains("\"LayerDialogForm\" state=\"0\" active=\"" + layersShown + "\"", File.ReadAllText(IOUtility.GetWindowLayoutSettingsFile()));
        }

        [Fact]
        public void ALayerWithNoFileYetIsDownloadedEvenWhenItsLocalCopyIsCurrent()
        {
            // The served file keeps one Last-Modified, so the second download finds its local copy
            // current.
            _web.Files["/reports.gml"] = Encoding.UTF8.GetBytes("<reports/>");
            // Events arrive from download threads, and the collection lets the test wait for them
            // with a timeout.
            var events = new System.Collections.Concurrent.BlockingCollection<string>();
            DownloadManager dlm = new DownloadManager();
            dlm.UpdateComplete += r => events.Add("complete");
            dlm.ReportStatus += (r, s) => events.Add(s);
            try
            {
                // Each pass uses a new layer with no file of its own but the same URL. After
                // Start, the first event must be completion, not a status message.
                for (int i = 0; i < 2; i++)
                {
                    LayerStatic layer = new LayerStatic("Reports" + i, "");
                    layer.SourceUrls.Add(new DownloadUrl(_web.Url + "reports.gml"));
                    dlm.AddResource(new Resource(layer));
                    dlm.Start();
                    string e;
                    Assert.True(events.TryTake(out e, 30000));
                    Assert.Equal("complete", e);
                }
            }
            finally
            {
                // Stop runs even when an assertion fails, so no download thread outlives the test.
                dlm.Stop();
            }
        }

        [Fact]
        public void WorkForAControlDisposedMeanwhileIsDropped()
        {
            Control control = new Control();
            // The handle is created and the control disposed before any work is sent to it.
            control.CreateControl();
            control.Dispose();
            bool ran = false;
            Exception error = null;
            Thread worker = new Thread(() =>
            {
                // Called from another thread, the call must neither throw nor run the delegate.
                try { control.SyncBeginInvoke(delegate { ran = true; }); }
                catch (Exception e) { error = e; }
            });
            worker.Start();
            worker.Join();
            Assert.Null(error);
            Assert.False(ran);
        }

        #region Helpers

        /// <summary>36 radials of a P19 product: the first run of bins, then one bin per level 6 to 12.</summary>
        static byte[][] Radials(byte first)
        {
            // The same eight-byte array fills all 36 entries, so every radial is alike and none
            // may be changed alone.
            return Enumerable.Repeat(new byte[] { first, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C }, 36).ToArray();
        }

        /// <summary>The shapefile BrameRo.RadarDecoding.ShapeFileFormatters writes from a radar product, under the given name.</summary>
        string Scan(string name, byte level)
        {
            // Decoded into a shapefile set at path. Tests then find the layer by the file name
            // without extension.
            string path = Path.Combine(_folder, name);
            RadarDecoder.DecodeAndSave(new MemoryStream(RadarDecoderTests.Product(19, 2, false, Radials(level))), path, OutputType.ShapeFile);
            return path + ".shp";
        }

        static string Starter()
        {
            // The starter map in the application's Data folder. Tests open copies of it, since
            // maps get saved over.
            return Path.Combine(IOUtility.GetApplicationRoot(), "Data", "Starter.map");
        }

        string MapCopy()
        {
            // Six hex digits of a GUID keep names short and distinct within one test's folder.
            string map = Path.Combine(_folder, "Map" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".map");
            File.Copy(Starter(), map);
            return map;
        }

        static IXGIS_LayerAbstract Gis(Main m, string name)
        {
            // Null while no map is open, so wait conditions can be checked at any time.
            return m.ActiveMap == null ? null : m.ActiveMap.GISEngine.Get(name);
        }

        static List<LayerBase> Layers(Main m)
        {
            // Panel order: groups as listed, each group's layers in turn.
            List<LayerBase> layers = new List<LayerBase>();
            foreach (LayerGroup group in m.ActiveMap.Layers)
                layers.AddRange(group.Cast<LayerBase>());
            return layers;
        }

        static IEnumerable<LayerBase> Legend(Main m)
        {
            // The legend's entries are private and are reached through legendDialogForm and
            // legendDialog1.
            return Field<IEnumerable<LayerBase>>(Field<object>(Field<object>(m, "legendDialogForm"), "legendDialog1"), "_entries");
        }

        /// <summary>The pixels the map draws for a layer's extent that are neither white nor black.</summary>
        static int Coloured(Main m, string layer)
        {
            string image = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            // Exports just the layer's extent at 200 by 200 to a temporary PNG.
            m.ActiveMap.GISEngine.ExportToImage(image, Gis(m, layer).Extent, 200, 200, 0, 0, 0);
            int coloured = 0;
            using (Bitmap bitmap = new Bitmap(image))
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        Color c = bitmap.GetPixel(x, y);
                        // White, black and greys have saturation 0, so only pixels clearly
                        // coloured, above 0.3, are counted.
                        if (c.GetSaturation() > 0.3)
                            coloured++;
                    }
            // The using block has disposed the bitmap, so the file is no longer held open.
            File.Delete(image);
            return coloured;
        }

        /// <summary>
        /// Answers the next modal dialog the window opens: types the file name, when one is given,
        /// and presses the button; its caption is kept in _answered.
        /// </summary>
        static void Answer(string button, string file = null)
        {
            _answered = null;
            // A WinForms timer ticks on the UI thread and keeps ticking inside a modal dialog's
            // own message loop while the handler that opened it waits. It polls every 100 ms until
            // a modal form is open.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                timer.Stop();
                _answered = dialog.Text;
                // The file name goes into the dialog's first editable combo box, and the button is
                // found by its exact text.
                if (file != null)
                    dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = file;
                dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            };
            timer.Start();
        }

        static void Call(object target, string method, params object[] args)
        {
            // With no arguments, the method is called as an event handler, with a null sender and
            // EventArgs.Empty.
            if (args.Length == 0)
                args = new object[] { null, EventArgs.Empty };
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                // Declared methods are searched from the most derived type upward, matching name
                // and number of parameters only; the first type with a match wins.
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null)
                    continue;
                try
                {
                    m.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    // Rethrows the handler's own exception with its stack trace, rather than the
                    // reflection wrapper.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }

        static T Field<T>(object target, string name)
        {
            // Walks the base types because GetField does not return private fields declared on a
            // base class.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// The web service of these tests on 127.0.0.1: files by path, all with one Last-Modified,
        /// and the profile with the membership the test sets.
        /// </summary>
        sealed class Web : IDisposable
        {
            readonly HttpListener _listener = new HttpListener();
            public readonly string Url;
            public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
            /// <summary>
            /// One Last-Modified for every file, a day back by default; tests move it forward to
            /// make content newer.
            /// </summary>
            public DateTime Modified = DateTime.UtcNow.AddDays(-1);
            /// <summary>
            /// The membership sent in the profile, trial unless a test changes it.
            /// </summary>
            public string Member = "trial";

            public Web()
            {
                // Port 0 gives the probe a free port, which is closed so the HttpListener can take
                // that number.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                _listener.Prefixes.Add(Url);
                _listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            void Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once Dispose closes the listener, which ends the serving
                    // thread.
                    try { context = _listener.GetContext(); }
                    catch (Exception) { return; }
                    string path = context.Request.Url.AbsolutePath;
                    byte[] body;
                    // The profile path answers whatever user is asked for, and other paths are
                    // looked up in Files. Unknown paths get a 404 with no body, since TryGetValue
                    // leaves body null.
                    if (path == "/profile")
                        body = Encoding.UTF8.GetBytes("<profile><username>storm</username><status></status><member>" + Member + "</member></profile>");
                    else if (!Files.TryGetValue(path, out body))
                        context.Response.StatusCode = 404;
                    if (body != null)
                    {
                        context.Response.ContentType = path.EndsWith(".gml") ? "text/xml" : "application/octet-stream";
                        // The "R" format writes the RFC 1123 date form that HTTP headers use.
                        context.Response.Headers.Set("Last-Modified", Modified.ToString("R"));
                        // HEAD requests get headers only, so a client can compare Last-Modified
                        // without downloading.
                        if (context.Request.HttpMethod != "HEAD")
                            context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                _listener.Close();
            }
        }

        #endregion
    }
}
