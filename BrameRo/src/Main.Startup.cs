/*
 * Builds the main ribbon window at startup and fills it from settings and web data. The
 * constructors take an optional command-line path, and the form's Load handler creates the dialog
 * windows and then runs LoadEverything. LoadEverything sets up the download manager, the user
 * profile and the common-layer list, opens a map, and queues the profile and alert-preset
 * downloads on pool threads. Results from those threads (layer lists, profile data, status text)
 * reach the controls only through ThreadUtility.SyncBeginInvoke. The Client* properties give the
 * docked map area's edges in screen terms, and the events let map views follow ribbon commands.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Xml.XPath;
using System.Net.Security;
using System.Reflection;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using DevComponents.DotNetBar.Controls;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Net;
using BrameRo.Controls;
using BrameRo.Forms;
using BrameRo.Classes;
using BrameRo.Utilities.Classes.Layers;
using System.Net.Sockets;
using jabber;
using jabber.connection;
using jabber.protocol.iq;
using jabber.protocol.client;
using System.Timers;
using BrameRo.Properties;
using GeoFramework.Gps;

using TatukGIS = TatukGIS_DK;

namespace BrameRo
{
    public partial class Main : DevComponents.DotNetBar.Office2007RibbonForm
    {
        /// <summary>
        /// Events the form raises so listeners such as map views can act on ribbon commands; in
        /// this file only HomePositionChanged is raised, after a null check because it may have no
        /// subscribers.
        /// </summary>
        public event BrameRo.Utilities.EmptyEventHandler MapViewLast;
        public event BrameRo.Utilities.EmptyEventHandler MapViewNext;
        public event BrameRo.Utilities.PositionEventHandler HomePositionChanged;
        public event BrameRo.Classes.ChatEventHandler ChatEvent;
        public event EventHandler MoveToExtent;
        public event BrameRo.Utilities.PositionEventHandler MoveToPosition;
        public event BrameRo.Utilities.StringEventHandler CenterOnUser;
        public event BrameRo.Utilities.EmptyEventHandler SetHomeMode;
        public event BrameRo.Utilities.EmptyEventHandler AddMarkerMode;
        public event BrameRo.Utilities.EmptyEventHandler ForecastMode;
        public event BrameRo.Utilities.EmptyEventHandler AlertPerimeterMode;
        public event BrameRo.Utilities.EmptyEventHandler MeasureMode;
        public event BrameRo.Utilities.EmptyEventHandler AddPointMode;
        public event BrameRo.Utilities.EmptyEventHandler DrawLineMode;
        public event BrameRo.Utilities.GISPointEventHandler AddPointByCoordinate;
        public event BrameRo.Utilities.GISPointEventHandler AddPerimeterByCoordinate;
        public event BrameRo.Utilities.EmptyEventHandler EraseDrawingMode;
        public event BrameRo.Utilities.EmptyEventHandler ClearDrawings;
        public event BrameRo.Utilities.Classes.Layers.LayerEventHandler ExportLayer;
        public event BrameRo.Utilities.PositionEventHandler GPSPositionChanged;
        public event BrameRo.Utilities.intEventHandler AnimationTimerChanged;
        public event BrameRo.Utilities.EmptyEventHandler AnimationReset;
        public event BrameRo.Utilities.MarkerEventHandler MarkerPositionAdded;
        public event BrameRo.Utilities.EmptyEventHandler ClientAreaSizeChanged;
        public event BrameRo.Utilities.EmptyEventHandler RemoveTeamLayers;
        public event BrameRo.Utilities.EmptyEventHandler RefreshMap;

        
        /// <summary>
        /// The map that ribbon commands act on; it may be null, and CommonLayer_Click then does
        /// nothing.
        /// </summary>
        public Controls.Map ActiveMap
        {
            get { return _activeMap; }
            set
            {
                _activeMap = value;
                // Menus are rebuilt on every assignment so their enabled state follows the new
                // map, including when it becomes null.
                SetMenus();
            }
        }
        
        
        /// <summary>
        /// Left edge of the docked map area, in screen pixels; e.g. a form at Left 100 whose docked
        /// site sits at 4 gives 104.
        /// </summary>
        public int ClientLeft
        {
            get
            {
                if (this.WindowState == FormWindowState.Maximized) // no side borders
                {
                    // When maximized the form offset is not added, so a fixed small inset is
                    // returned.
                    return 2; // almost zero, but not zero
                }
                else // return Main.Left + DockedSite.Left pixels
                {
                    return ProjectMDI.DockedSite.Left + base.Left;
                }
            }
        }

        /// <summary>
        /// Right edge of the docked area; when maximized it is the site's own Right less 2, with no
        /// form offset.
        /// </summary>
        public int ClientRight
        {
            get
            {
                if (this.WindowState == FormWindowState.Maximized) // no side borders
                {
                    return ProjectMDI.DockedSite.Right - 2;
                }
                else // return Main.Left + DockedSite.Right pixels
                {
                    return ProjectMDI.DockedSite.Right + base.Left;
                }
            }
        }

        /// <summary>
        /// Top edge of the docked area in screen pixels, pushed down by _clientTopMargin; unlike
        /// the side edges it does not depend on window state.
        /// </summary>
        public int ClientTop
        {
            get
            {
                return ProjectMDI.DockedSite.Top + base.Top + _clientTopMargin;
            }
        }

        /// <summary>
        /// Bottom edge of the docked area; no margin is applied here.
        /// </summary>
        public int ClientBottom
        {
            get
            {
                return ProjectMDI.DockedSite.Bottom + base.Top;
            }
        }

        //Jabber
        List<JID> _jabberMembers = new List<JID>();

        /// <summary>
        /// Starts at latitude 0, longitude 0 until a real GPS fix replaces it.
        /// </summary>
        Position _gpsPosition = new Position(0d, 0d);

        List<string> _mruList = new List<string>();
        List<TatukGIS.IXGIS_ProjectionAbstract> _projectionList = new List<TatukGIS.IXGIS_ProjectionAbstract>();

        /// <summary>
        /// Path of a .layer file passed on the command line; an empty string means none was given.
        /// </summary>
        private string loadLayerAtStartup = "";
        /// <summary>
        /// Stays at MinValue until LoadProfile first queues a profile request.
        /// </summary>
        private DateTime LastProfileCheckDt = DateTime.MinValue;
        
        /// <summary>
        /// The parameterless constructor runs first, so the controls exist before the path is
        /// handled. The extension test ignores case, and paths with any other extension are
        /// ignored.
        /// </summary>
        public Main(string mapPath) : this()
        {
            if (mapPath.ToUpper().EndsWith(".MAP"))
            {
                // Only changes the in-memory setting; LoadEverything then opens this map unless
                // the first-run map wins.
                Properties.Settings.Default.LastOpenedMap = mapPath;
            }
            else if (mapPath.ToUpper().EndsWith(".LAYER"))
            {
                // In this file the value only chooses the starter-map branch in LoadEverything.
                loadLayerAtStartup = mapPath;
            }
        }

        public Main()
        {
            ErrorUtility.LogMessage("Registering components...");
            GeoFramework.Licensing.GeoFrameworksLicenseProvider.AddLicense("YOUR-GEOFRAMEWORK-LICENSE-KEY-1");
            GeoFramework.Licensing.GeoFrameworksLicenseProvider.AddLicense("YOUR-GEOFRAMEWORK-LICENSE-KEY-2");
            ErrorUtility.LogMessage("Initializing controls...");
            // Both license registrations happen before InitializeComponent, so the GPS components
            // are licensed by the time the designer code creates them.
            InitializeComponent();

            ribbonControl.SelectFirstVisibleRibbonTab();

            // Status messages may arrive from any thread; the handler hands them to the UI thread.
            ErrorUtility.StatusMessage += new BrameRo.Utilities.StringEventHandler(ErrorUtility_StatusMessage);
        }

        /// <summary>
        /// Runs once from Main_Load, after the dialog windows exist, because it gives them the
        /// download manager and then fades and refreshes them.
        /// </summary>
        private void LoadEverything()
        {
            ErrorUtility.LogMessage("Building interface...");

            GisUtility.LoadRadarSitesIntoMemory();

            // The manager is created and given its credentials before it is shared, so both
            // dialogs receive the same configured instance.
            this.DLM = new DownloadManager();
            DLM.UpdateComplete += new DownloadManager.ResourceEventHandler(DLM_UpdateComplete);

            this.DLM.Username = Properties.Settings.Default.Username;
            this.DLM.Password = Properties.Settings.Default.Password;
            this.DLM.Version = Application.ProductVersion;
            this.layerDialogForm.DLM = DLM;
            this.legendDialogForm.DLM = DLM;

            BrameRo.Utilities.SettingsUtility.LoadViews();
            BrameRo.Utilities.SettingsUtility.LoadPositions();

            // Kept as a field so UserProfile_ProfileUpdated can still set the home position after
            // the setting itself is cleared below.
            if (Properties.Settings.Default.CreateFirstRunMap)
                _firstRunMap = true;

            // The profile URL setting is a format string; the user name is URL-encoded before it
            // is placed into it.
            UserProfile = new Profile(String.Format(
                Properties.Settings.Default.CommunityGetProfileUrl,
                System.Web.HttpUtility.UrlEncode(Properties.Settings.Default.Username)));
            UserProfile.ProfileUpdated += new EventHandler(UserProfile_ProfileUpdated);
            UserProfile.Status = Properties.Settings.Default.UserStatus;

            // Both clock labels show the current time, one as local weekday, date and 12-hour
            // time, the other as 24-hour UTC.
            this.ribbonClockLocalLabel.Text = DateTime.Now.ToString("dddd, MMM d  h:mm tt");
            this.ribbonClockUTCLabel.Text = DateTime.Now.ToUniversalTime().ToString("H:mm UTC");

            mapToolsNavigateButton.Checked = true;

            _recentLayers = new LayerDefinitionCollection();

            // The saved copy of the common layers fills the Add Layer menu at once; the list from
            // the web service replaces it when it arrives.
            _commonLayers = new LayerDefinitionCollection(Properties.Settings.Default.CommonLayersUrl);
            if (System.IO.File.Exists(IOUtility.GetCommonLayersSettingsFile()))
            {
                _commonLayers.LoadLayersFromDisk(IOUtility.GetCommonLayersSettingsFile());
                PopulateCommonLayers();
            }
            _commonLayers.LayersUpdated += new EventHandler(CommonLayers_LayersUpdated);
            // The web fetch runs on a pool thread; CommonLayers_LayersUpdated takes over when it
            // completes.
            ThreadPool.QueueUserWorkItem(new WaitCallback(_commonLayers.LoadLayers));

            BuildMenus();
            SetTheme(Properties.Settings.Default.Theme);
            RefreshViews();
            SetMenus();

            layerDialogForm.CloseFade();
            layerDialogForm.Refresh();
            legendDialogForm.CloseFade();
            legendDialogForm.Refresh();

            // Map choice by priority: first-run starter map, then the last opened map if its file
            // still exists, then the starter map when a layer file was passed, otherwise the blank
            // start panel with both dialogs hidden.
            if (_firstRunMap)
            {
                OpenProject(IOUtility.GetStarterMapFileName());
                // The flag is cleared and saved only after the starter map has opened, so later
                // starts open the last map instead.
                Properties.Settings.Default.CreateFirstRunMap = false;
                Properties.Settings.Default.Save();
            }
            else if (System.IO.File.Exists(Properties.Settings.Default.LastOpenedMap))
            {
                OpenProject(Properties.Settings.Default.LastOpenedMap);
            }
            else if (loadLayerAtStartup != "")
            {
                OpenProject(IOUtility.GetStarterMapFileName());
            }
            else
            {
                this.BlankStartGroupPanel.Visible = true;
                this.layerDialogForm.Visible = false;
                this.legendDialogForm.Visible = false;
            }

            if (Properties.Settings.Default.CaptureTimedAutoStart)
            {
                mapViewsTimedCaptureButton.Checked = true;
            }

            // Profile and alert-preset downloads are queued last, after a map is open, so the UI
            // can be shown while they run.
            LoadProfile();
            LoadAlertPresets();
        }

        /// <summary>
        /// Downloads the alert presets to a local file on a pool thread; nothing here waits for the
        /// download or handles its completion.
        /// </summary>
        private void LoadAlertPresets()
        {
            DownloadResource dl = new DownloadResource(Properties.Settings.Default.AlertPresetsUrl,
                    IOUtility.GetAlertPresetsFile(), true);
            ThreadPool.QueueUserWorkItem(new WaitCallback(dl.BeginDownload));
        }

        /// <summary>
        /// Status text is dropped while any open form is named LayerSettingsForm; otherwise the
        /// label is updated on the UI thread.
        /// </summary>
        void ErrorUtility_StatusMessage(string s)
        {
            //skip status updates while a layer settings form is open
            foreach (Form frm in Application.OpenForms)
            {
                if (frm.Name == "LayerSettingsForm")
                {
                    return;
                }
            }

            ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(delegate()
            {
                statusbarStatusLabel.Text = s;
            }));
        }

        /// <summary>
        /// The menu rebuild is queued to the UI thread, while the save runs right away on this pool
        /// thread.
        /// </summary>
        void CommonLayers_LayersUpdated(object sender, EventArgs e)
        {
            // Raised on the pool thread that loaded the list.
            ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(PopulateCommonLayers));
            // The settings file keeps the list the menu shows, for the next start.
            _commonLayers.SaveLayers(IOUtility.GetCommonLayersSettingsFile());
        }

        /// <summary>
        /// Rebuilds the Recent submenu from scratch; each button keeps the layer's definition
        /// string in Tag for CommonLayer_Click to parse.
        /// </summary>
        private void PopulateRecentLayers()
        {
            this.mapLayersAddRecentButton.SubItems.Clear();
            int x = 0;
            foreach (LayerDefinition layerDef in _recentLayers.Layers)
            {
                // The running index keeps each button name unique within the submenu.
                ButtonItem bi = new ButtonItem("mapLayersRecentButton" + x, layerDef.Layer.Caption);
                bi.Tag = layerDef.Definition;
                bi.Command = AppCommandButtonClick;
                bi.Tooltip = layerDef.Layer.Comments;
                bi.Click += new EventHandler(CommonLayer_Click);
                this.mapLayersAddRecentButton.SubItems.Add(bi);
                x++;
            }
        }

        /// <summary>
        /// Rebuilt from scratch each time it is called: once from the saved file at startup and
        /// again when the web list arrives. The menu order is the Recent submenu, then the common
        /// entries, then the browse, from-disk and from-URL buttons.
        /// </summary>
        private void PopulateCommonLayers()
        {
            this.mapLayersAddLayerButton.SubItems.Clear();

            this.mapLayersAddLayerButton.SubItems.Add(this.mapLayersAddRecentButton);

            int x = 0;
            foreach (LayerDefinition layerDef in _commonLayers.Layers)
            {
                if (layerDef.IsSeparator)
                {
                    // Separator entries become styled heading labels, with underscores in the
                    // layer name shown as spaces.
                    LabelItem lbl = new LabelItem("mapLayersCommonLabel" + x, layerDef.Layer.Name.Replace("_", " "));
                    lbl.BackColor = Color.FromArgb(221, 231, 238);
                    lbl.ForeColor = Color.FromArgb(0, 21, 110);
                    lbl.BorderSide = eBorderSide.Bottom;
                    lbl.BorderType = eBorderType.SingleLine;
                    lbl.PaddingLeft = 5;
                    lbl.PaddingTop = 1;
                    lbl.PaddingBottom = 1;
                    this.mapLayersAddLayerButton.SubItems.Add(lbl);
                }
                else
                {
                    ButtonItem bi = new ButtonItem("mapLayersCommonButton" + x, layerDef.Layer.Caption);
                    bi.Tag = layerDef.Definition;
                    bi.Tooltip = layerDef.Layer.Comments;
                    bi.Command = AppCommandButtonClick;

                    bi.Click +=new EventHandler(CommonLayer_Click);

                    // x also counts separators, so only a button in first position starts a group;
                    // if the list opens with a separator, no button gets BeginGroup.
                    if (x == 0) //start a begin group
                    {
                        bi.BeginGroup = true;
                    }
                    this.mapLayersAddLayerButton.SubItems.Add(bi);
                }

                x++;
            }

            this.mapLayersAddLayerButton.SubItems.Add(this.mapLayersBrowseAllButton);
            this.mapLayersAddLayerButton.SubItems.Add(this.mapLayersAddFromDiskButton);
            this.mapLayersAddLayerButton.SubItems.Add(this.mapLayersAddFromUrlButton);
        }

        /// <summary>
        /// Shared by common and recent layer buttons: it rebuilds a LayerDefinition from the string
        /// in Tag and adds it to the active map.
        /// </summary>
        void CommonLayer_Click(object sender, EventArgs e)
        {
            ButtonItem bi = sender as ButtonItem;

            if (ActiveMap != null)
            {
                try
                {
                    ActiveMap.AddLayerFromLayerDefinition(new LayerDefinition(bi.Tag.ToString()));
                }
                catch (Exception ex)
                {
                    // A failed add is logged and swallowed, so a bad definition does not stop the
                    // application.
                    ErrorUtility.LogError(new Exception("Error adding CommonLayer:", ex));
                }
            }
        }

        /// <summary>
        /// The title is a markup template whose {0} placeholder is filled elsewhere; the commercial
        /// license adds an edition label.
        /// </summary>
        private void Main_Load(object sender, EventArgs e)
        {
            if (USER_LICENSE == LicenseType.Commercial) BRAMERO_TITLE = "<font face=\"Gill Sans MT\" size=\"10\">" + "WEATHER <b>DEFENDER</b> - COMMERCIAL EDITION " + "{0}" + "</font>";
            else BRAMERO_TITLE = "<font face=\"Gill Sans MT\" size=\"10\">" + "WEATHER <b>DEFENDER</b>" + "{0}" + "</font>";

            try
            {
                // A failure here is logged and startup continues into LoadEverything.
                CreateDialogWindows();
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error Creating Dialog Windows: ", ex));
            }

            LoadEverything();

        }

        /// <summary>
        /// Refresh repaints the label at once, since the UI thread keeps working while the profile
        /// loads on a pool thread.
        /// </summary>
        private void LoadProfile()
        {
            teamProfileUserNameLabel.Text = "Loading...";
            teamProfileUserNameLabel.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(UserProfile.LoadProfile));
            LastProfileCheckDt = DateTime.Now;
            
        }

        /// <summary>
        /// Raised from the loading thread; all control updates are marshalled to the UI thread.
        /// </summary>
        void UserProfile_ProfileUpdated(object sender, EventArgs e)
        {
            ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(delegate()
            {
                //Set the picture
                if (System.IO.File.Exists(UserProfile.Picture))
                {
                    // The image is copied into a second Bitmap and the first is disposed so the
                    // file is released and can be deleted; the copy no longer depends on the file.
                    Bitmap temp = new Bitmap(UserProfile.Picture);
                    Image pic = new Bitmap(temp);
                    temp.Dispose();
                    System.IO.File.Delete(UserProfile.Picture);

                    this.communityProfilePictureButton.Image = pic;
                }

                //Set the images for the rank
                if (UserProfile.Rank.ToLower() == "silver")
                {
                    teamProfileRankLabel.Image = Properties.Resources.Shield_Silver_16;
                    if (UserProfile.RankLevel == 1)
                        teamProfileRankLevelLabel.Image = Properties.Resources.SilverLevel1;
                    else if (UserProfile.RankLevel == 2)
                        teamProfileRankLevelLabel.Image = Properties.Resources.SilverLevel2;
                    else if (UserProfile.RankLevel == 3)
                        teamProfileRankLevelLabel.Image = Properties.Resources.SilverLevel3;
                    else if (UserProfile.RankLevel == 4)
                        teamProfileRankLevelLabel.Image = Properties.Resources.SilverLevel4;
                }
                else if (UserProfile.Rank.ToLower() == "gold")
                {
                    teamProfileRankLabel.Image = Properties.Resources.Shield_Gold_16;
                    if (UserProfile.RankLevel == 1)
                        teamProfileRankLevelLabel.Image = Properties.Resources.GoldLevel1;
                    else if (UserProfile.RankLevel == 2)
                        teamProfileRankLevelLabel.Image = Properties.Resources.GoldLevel2;
                    else if (UserProfile.RankLevel == 3)
                        teamProfileRankLevelLabel.Image = Properties.Resources.GoldLevel3;
                    else if (UserProfile.RankLevel == 4)
                        teamProfileRankLevelLabel.Image = Properties.Resources.GoldLevel4;
                }
                else if (UserProfile.Rank.ToLower() == "black")
                {
                    teamProfileRankLabel.Image = Properties.Resources.Shield_Black_16;
                    if (UserProfile.RankLevel == 1)
                        teamProfileRankLevelLabel.Image = Properties.Resources.BlackLevel1;
                    else if (UserProfile.RankLevel == 2)
                        teamProfileRankLevelLabel.Image = Properties.Resources.BlackLevel2;
                    else if (UserProfile.RankLevel == 3)
                        teamProfileRankLevelLabel.Image = Properties.Resources.BlackLevel3;
                    else if (UserProfile.RankLevel == 4)
                        teamProfileRankLevelLabel.Image = Properties.Resources.BlackLevel4;
                }
                else
                {
                    // Any other rank shows the sepia shield with no level image.
                    teamProfileRankLabel.Image = Properties.Resources.Shield_Sepia_16;
                    teamProfileRankLevelLabel.Image = null;
                }
                
                string rankBlurb = string.Format(" Rank: {0} Defender, Level {1} ({2} points)", UserProfile.Rank, UserProfile.RankLevel, UserProfile.Points);

                teamProfileRankLabel.Text = UserProfile.Rank + " Defender";
                teamProfileRankLabel.Tooltip = rankBlurb;
                teamProfileRankLevelLabel.Tooltip = rankBlurb;

                teamProfileUserNameLabel.Text = UserProfile.UserName;

                if (UserProfile.IsTrialUser == true)
                {
                    ribbonTrialUpgradeButton.Visible = true;

                    // MinValue means no expiry date is known, so the label is left as it was.
                    if (UserProfile.TrialExpires > DateTime.MinValue)
                    {
                        TimeSpan tsTime = new TimeSpan();
                        tsTime = UserProfile.TrialExpires - DateTime.Now;

                        // Days left are rounded to the nearest whole day: 1.4 days gives 1 and
                        // shows the singular text, 0.4 gives 0 and shows the last-day text.
                        int iTimeRemaining = (int)Math.Round(tsTime.TotalDays, 0);
                        if (iTimeRemaining > 1)
                        {
                            ribbonTrialPeriodLabel.Text = string.Format("TRIAL VERSION: <b>{0} Days Remaining</b>", iTimeRemaining);
                        }
                        else if (iTimeRemaining == 1)
                        {
                            ribbonTrialPeriodLabel.Text = string.Format("TRIAL VERSION: <b>{0} Day Remaining!</b>", iTimeRemaining);
                        }
                        else if (iTimeRemaining == 0)
                        {
                            ribbonTrialPeriodLabel.Text = string.Format("TRIAL VERSION: <b>Last Day to Upgrade!</b>");
                        }
                        ribbonTrialPeriodLabel.Visible = true;
                    }


                }
                else
                {
                    ribbonTrialPeriodLabel.Visible = false;
                    ribbonTrialUpgradeButton.Visible = false;
                }

                // Only on the first run, and only when the profile has a position: the home
                // settings take it, listeners are told, and the map moves home.
                if (_firstRunMap && UserProfile.Position != null)
                {
                    // The home settings are changed in memory but not saved here.
                    Properties.Settings.Default.HomeLatitude = UserProfile.Position.Latitude;
                    Properties.Settings.Default.HomeLongitude = UserProfile.Position.Longitude;
                    Position pos = new Position(Properties.Settings.Default.HomeLatitude, Properties.Settings.Default.HomeLongitude);
                    if (this.HomePositionChanged != null)
                    {
                        this.HomePositionChanged(pos);
                    }
                    mapNavigateHomeButton_Click(null, EventArgs.Empty);
                }
            }));
        }

    }


}
