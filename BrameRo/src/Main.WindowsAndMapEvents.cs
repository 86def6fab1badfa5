/*
 * Part of the Main ribbon form that applies the colour theme, saves the main window and its four
 * dialog windows to an XML layout file and restores them from it, and wires the dialogs' events to
 * handlers that mostly forward to Main's own events or ribbon click handlers. Map events are
 * turned into ribbon button states, status bar text, chat room marker messages and changes to the
 * DLM resource list. Shared state runs through ActiveMap, DLM, _jabberClient and Settings.Default.
 * CreateDialogWindows builds the dialogs and then lays them out. On closing, the layout is written
 * before any dialog is hidden, so each window's visibility is recorded as the user left it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BrameRo.Forms;
using BrameRo.Properties;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo
{
    public partial class Main : DevComponents.DotNetBar.Office2007RibbonForm
    {
        /// <summary>
        /// Picks the base Office 2007 scheme from the theme name, compared in lower case, and
        /// checks the matching gallery button. Any unrecognised name falls back to Black. A saved
        /// custom colour is then tinted over that base.
        /// </summary>
        void SetTheme(string theme)
        {
            switch (theme.ToLower())
            {
                case "black":
                    ribbonControl.Office2007ColorTable =
                        DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black;
                    interfaceThemesBlackButton.Checked = true;
                    break;
                case "blue":
                    ribbonControl.Office2007ColorTable =
                        DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Blue;
                    interfaceThemesBlueButton.Checked = true;
                    break;
                case "silver":
                    ribbonControl.Office2007ColorTable =
                        DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Silver;
                    interfaceThemesSilverButton.Checked = true;
                    // Only the Silver case scrolls the theme gallery to bring its button into
                    // view.
                    galleryContainer2.EnsureVisible(interfaceThemesSilverButton);
                    break;
                default:
                    ribbonControl.Office2007ColorTable =
                        DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black;
                    interfaceThemesBlackButton.Checked = true;
                    break;
            }

            // The base scheme is captured after the switch, so a custom colour is always applied
            // over the scheme chosen above.
            m_BaseColorScheme = ribbonControl.Office2007ColorTable;

            // ThemeCustom is read as "a,r,g,b" for Color.FromArgb. For example, "255,30,60,120"
            // gives alpha 255, red 30, green 60 and blue 120. Any other number of comma-separated
            // parts, including a blank setting that splits into one part, leaves the plain base
            // scheme.
            string[] custom = Settings.Default.ThemeCustom.Split(new char[] { ',' });
            if (custom.Length == 4)
            {
                Color color = Color.FromArgb(int.Parse(custom[0]), int.Parse(custom[1]), int.Parse(custom[2]), int.Parse(custom[3]));
                try
                {
                    DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(this,
                        m_BaseColorScheme, color);
                    interfaceThemesCustomButton.CommandParameter = color;
                }
                catch (Exception ex)
                {
                    // If the colour table change fails, the error is logged and the custom button
                    // is still checked and scrolled into view below.
                    ErrorUtility.LogError(ex);
                }
                interfaceThemesCustomButton.Checked = true;
                galleryContainer2.EnsureVisible(interfaceThemesCustomButton);
            }
        }

        private void Main_FormClosing(object sender,
            FormClosingEventArgs e)
        {
            ErrorUtility.LogMessage("", false);
            ErrorUtility.LogMessage("###############################################################################", false);
            ErrorUtility.LogMessage(string.Format("# BrameRo {0} - Shutting Down...", Application.ProductVersion));
            ErrorUtility.LogMessage("###############################################################################", false);

            // The layout is saved before the dialogs are hidden, because GetWindowLayout records
            // frm.Visible as the "active" attribute. Hiding them first would store every dialog as
            // closed.
            SaveWindowLayout();

            chatDialogForm.Hide();
            // The chat session is only ended when the client is authenticated.
            if (_jabberClient.IsAuthenticated)
            {
                ExitChat();
            }
            gpsDialogForm.Hide();
            legendDialogForm.Hide();
            layerDialogForm.Hide();


            // The open map's project is saved before the form is hidden and the DLM is stopped.
            if (ActiveMap != null)
            {
                SaveProject(ActiveMap);
            }
            Hide();

            DLM.Stop();
            // All Settings values are assigned first, so the single Save call below persists the
            // user status, the QAT layout and anything stored earlier.
            Settings.Default.UserStatus = UserProfile.Status;

            SaveQATButtons();   //save Quick Access Toolbar buttons
            Settings.Default.Save();

            // Animation files are removed only after settings are saved, and only when the user
            // has chosen this option.
            if (Settings.Default.DeleteAnimationsOnExit)
            {
                IOUtility.DeleteAnimationsFolder();
            }

            // Closing is never vetoed here, whatever the steps above did.
            e.Cancel = false;
        }

        private void SaveQATButtons()
        {
            // The QAT layout is written back only when the ribbon reports a change, so an
            // untouched toolbar keeps its stored layout string.
            if (ribbonControl.QatLayoutChanged)
            {
                Settings.Default.QATLayout = ribbonControl.QatLayout;
            }
        }

        /// <summary>
        /// Builds a "windows" root element holding one "window" element per form and writes it to
        /// the layout settings file. LayoutWindows reads the same file on startup.
        /// </summary>
        private void SaveWindowLayout()
        {
            XmlDocument browser = new System.Xml.XmlDocument();

            browser.AppendChild(browser.CreateElement("", "windows", ""));
            // The append order matters: Main at index 0, layers at 1, chat at 2, GPS at 3 and
            // legend at 4. The index lookups below depend on it.
            browser.DocumentElement.AppendChild(GetWindowLayout(this, browser));
            browser.DocumentElement.AppendChild(GetWindowLayout(layerDialogForm, browser));
            browser.DocumentElement.AppendChild(GetWindowLayout(chatDialogForm, browser));
            browser.DocumentElement.AppendChild(GetWindowLayout(gpsDialogForm, browser));
            browser.DocumentElement.AppendChild(GetWindowLayout(legendDialogForm, browser));
            // With no map open, the map's dialogs are hidden: they are saved as the next map shows them.
            if (ActiveMap == null)
            {
                ((XmlElement)browser.DocumentElement.ChildNodes[1]).SetAttribute("active", _showLayerDialogOnOpen.ToString());
                ((XmlElement)browser.DocumentElement.ChildNodes[4]).SetAttribute("active", _showLegendDialogOnOpen.ToString());
            }

            // The file is overwritten on each save. Only these five windows are stored.
            browser.Save(IOUtility.GetWindowLayoutSettingsFile());
        }

        /// <summary>
        /// Creates one "window" element for a form: its name, its WindowState as an integer,
        /// whether it is visible, its bounds, and for DialogForm its Dock value as an integer.
        /// SetWindowLayout parses these same attributes back.
        /// </summary>
        private System.Xml.XmlElement GetWindowLayout(System.Windows.Forms.Form frm,
            System.Xml.XmlDocument doc)
        {
            XmlElement elemt = doc.CreateElement("", "window", "");

            elemt.SetAttribute("name", frm.Name);
            elemt.SetAttribute("state", ((int)frm.WindowState).ToString());
            elemt.SetAttribute("active", frm.Visible.ToString());

            // A maximised form reports its full-screen bounds, so RestoreBounds is stored instead.
            // After a restart, un-maximising then returns the window to its last normal size.
            if (frm.WindowState != System.Windows.Forms.FormWindowState.Maximized)
            {
                elemt.SetAttribute("left", frm.Left.ToString());
                elemt.SetAttribute("top", frm.Top.ToString());
                elemt.SetAttribute("width", frm.Width.ToString());
                elemt.SetAttribute("height", frm.Height.ToString());
            }
            else
            {
                //restore bounds when maximized to save the "restore" position and size
                elemt.SetAttribute("left", frm.RestoreBounds.Left.ToString());
                elemt.SetAttribute("top", frm.RestoreBounds.Top.ToString());
                elemt.SetAttribute("width", frm.RestoreBounds.Width.ToString());
                elemt.SetAttribute("height", frm.RestoreBounds.Height.ToString());
            }

            // Only DialogForm instances get a "dock" attribute, and SetWindowLayout only reads it
            // for DialogForm.
            if (frm is DialogForm)
            {
                elemt.SetAttribute("dock", ((int)(frm as DialogForm).Dock).ToString());
            }

            return elemt;
        }

        /// <summary>
        /// The current size is copied into origWidth and origHeight on every resize, so these
        /// always hold the latest size, not the size at startup.
        /// </summary>
        private void Main_Resize(object sender,
            EventArgs e)
        {
            origWidth = this.Width;
            origHeight = this.Height;
        }
        #region Clock & Chat Update & Profile Load

        /// <summary>
        /// Refreshes the local clock label (day name, short month, day, 12-hour time) and the
        /// 24-hour UTC label. The ribbon is invalidated with its children so the new text is drawn.
        /// </summary>
        private void timerClock_Tick(object sender, EventArgs e)
        {
            ribbonClockLocalLabel.Text = DateTime.Now.ToString(@"dddd, MMM d  h:mm tt");
            ribbonControl.Invalidate(true);

            ribbonClockUTCLabel.Text = DateTime.Now.ToUniversalTime().ToString(@"H:mm UTC");

            // Reloads the profile once more than 12 hours have passed since LastProfileCheckDt.
            // For example, a check 12 h 1 min ago gives TotalHours of about 12.02, which triggers
            // LoadProfile. A check exactly 12 h ago does not.
            TimeSpan ts = (DateTime.Now - LastProfileCheckDt);
            if (ts.TotalHours > 12)
            {
                LoadProfile();
            }
        }
        #endregion

        #region Dialog forms
        /// <summary>
        /// Creates the four dialogs, makes Main their owner and subscribes Main's handlers.
        /// LayoutWindows then positions them and may show some, and their resulting visibility is
        /// remembered for when no map is open.
        /// </summary>
        private void CreateDialogWindows()
        {
            layerDialogForm = new LayerDialogForm();
            layerDialogForm.SetOwner(this);
            layerDialogForm.VisibleChanged += new EventHandler(layerDialogForm_VisibleChanged);
            layerDialogForm.MapLockClicked += new EmptyEventHandler(layerDialogForm_MapLockClicked);
            layerDialogForm.AddLayerClicked += new EmptyEventHandler(layerDialogForm_AddLayerClicked);
            layerDialogForm.AddGroupClicked += new EmptyEventHandler(layerDialogForm_AddGroupClicked);
            layerDialogForm.CloseFade();

            chatDialogForm = new ChatDialogForm();
            chatDialogForm.SetOwner(this);
            chatDialogForm.VisibleChanged += new EventHandler(chatDialogForm_VisibleChanged);
            // The chat dialog shares Main's jabber client, so connection state seen by Main and by
            // the dialog is the same object.
            chatDialogForm.SetJabberClient(_jabberClient);
            chatDialogForm.MoveToExtent += new EventHandler(chatDialogForm_MoveExtent);
            chatDialogForm.CenterOnUser += new StringEventHandler(chatDialogForm_MoveUser);
            chatDialogForm.ShareView += new EmptyEventHandler(chatDialogForm_ShareView);
            chatDialogForm.PlaceMarker += new EmptyEventHandler(chatDialogForm_PlaceMarker);
            chatDialogForm.Reconnect += new EmptyEventHandler(chatDialogForm_Reconnect);
            chatDialogForm.MoveToPosition += new PositionEventHandler(chatDialogForm_MoveToPosition);
            chatDialogForm.LoadRoomsMenu += new EmptyEventHandler(chatDialogForm_LoadRoomsMenu);
            chatDialogForm.ExitChat += new EmptyEventHandler(chatDialogForm_ExitChat);

            gpsDialogForm = new GpsDialogForm();
            gpsDialogForm.SetOwner(this);
            gpsDialogForm.VisibleChanged += new EventHandler(gpsDialogForm_VisibleChanged);
            // The GPS dialog is given the same gpsDevice instance that Main holds.
            gpsDialogForm.GPSDevice = gpsDevice;

            legendDialogForm = new LegendDialogForm();
            legendDialogForm.SetOwner(this);
            legendDialogForm.VisibleChanged += new EventHandler(legendDialogForm_VisibleChanged);

            // Layout runs only after every dialog exists, because LayoutWindows may call
            // SetWindowLayout on any of them.
            LayoutWindows();

            // These flags capture what the saved layout showed. SaveWindowLayout writes them back
            // while ActiveMap is null, so closing with no map open keeps the user's choice.
            _showLayerDialogOnOpen = layerDialogForm.Visible;
            _showLegendDialogOnOpen = legendDialogForm.Visible;
        }

        private void LayoutWindows()
        {
            // On a first run, IOUtility resets the dialog layout before the file is read below.
            if (Settings.Default.CreateFirstRunMap)
            {
                IOUtility.ResetWindowDialogs();
            }

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            try
            {
                // A missing or unreadable file is only logged. DocumentElement then stays null,
                // the loop is skipped and every window keeps its designer defaults.
                doc.Load(IOUtility.GetWindowLayoutSettingsFile());
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(ex);
            }

            if (doc.DocumentElement != null)
            foreach (System.Xml.XmlElement frmElement in doc.DocumentElement.ChildNodes)
            {
                try
                {
                    // Elements are matched by lower-cased name. Unknown names are ignored, and
                    // each element has its own try, so one bad entry does not stop the rest.
                    switch (frmElement.GetAttribute("name").ToLower())
                    {
                        case "main":
                            SetWindowLayout(this, frmElement);
                            break;
                        case "layerdialogform":
                            SetWindowLayout(layerDialogForm, frmElement);
                            break;
                        case "chatdialogform":
                            SetWindowLayout(chatDialogForm, frmElement);
                            break;
                        case "gpsdialogform":
                            SetWindowLayout(gpsDialogForm, frmElement);
                            break;
                        case "legenddialogform":
                            SetWindowLayout(legendDialogForm, frmElement);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ErrorUtility.LogError(ex);
                }
            }

            // ClientAreaSizeChanged is raised after all windows are placed, and only if something
            // has subscribed.
            if (ClientAreaSizeChanged != null)
            {
                ClientAreaSizeChanged();
            }
        }

        /// <summary>
        /// Applies one saved "window" element to a form. The state is applied first, and size and
        /// position are applied only for Normal. Dock is restored for dialogs, and a dialog marked
        /// active is shown owned by Main.
        /// </summary>
        private void SetWindowLayout(Form frm, XmlElement el)
        {
            // A Manual start position is needed so that the Left and Top values set below are
            // honoured, rather than Windows choosing the location.
            frm.StartPosition = FormStartPosition.Manual;
            // A missing or non-numeric attribute makes int.Parse throw here. The per-element catch
            // in LayoutWindows logs it and the remaining windows still load.
            frm.WindowState = (FormWindowState)int.Parse(el.GetAttribute("state"));

            if (frm.WindowState == FormWindowState.Normal)
            {
                frm.Width = int.Parse(el.GetAttribute("width"));
                frm.Height = int.Parse(el.GetAttribute("height"));
                // On a first run the main form is centred on the primary screen's working area
                // instead of using the saved position. For example, a 1920×1040 working area and a
                // 1200×800 form give Left = 360 and Top = 120.
                if (Settings.Default.CreateFirstRunMap && frm.Name == "Main")
                {
                    frm.Left = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - frm.Width) / 2;
                    frm.Top = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - frm.Height) / 2;
                }
                else
                {
                    frm.Left = int.Parse(el.GetAttribute("left"));
                    frm.Top = int.Parse(el.GetAttribute("top"));
                }
            }

            if (frm is DialogForm)
            {
                (frm as DialogForm).Dock = (DockPosition)int.Parse(el.GetAttribute("dock"));
            }

            if (frm is DialogForm && el.GetAttribute("active") != null && bool.Parse(el.GetAttribute("active")))
            {
                // The chat and GPS dialogs are not reopened from the saved layout, even when saved
                // as active. Other active dialogs are shown with Main as owner.
                if (frm.Name != "ChatDialogForm" && frm.Name != "GPSDialogForm")
                {
                    frm.Show(this);
                }
            }
        }

        private void chatDialogForm_ExitChat()
        {
            ExitChat();
        }
        private void chatDialogForm_LoadRoomsMenu()
        {
            // Opening the rooms menu reuses the ribbon's chat-rooms click handler, with Main as
            // the sender.
            teamCollaborateChatRoomsButton_Click(this, EventArgs.Empty);
        }

        private void legendDialogForm_VisibleChanged(object sender, EventArgs e)
        {
            interfaceDialogLegendButton.Checked = legendDialogForm.Visible;
        }

        private void layerDialogForm_AddLayerClicked()
        {
            ShowLayerBrowser();
        }

        private void layerDialogForm_AddGroupClicked()
        {
            AddLayerGroup();
        }

        private void layerDialogForm_MapLockClicked()
        {
            // The lock request goes through the ribbon button's click, so the button's own handler
            // runs just as if the user had clicked it.
            customizeLockButton.RaiseClick();
        }

        /// <summary>
        /// Applies the min and max transparency settings and the given opacity to every owned form
        /// that is a DialogForm. Other owned forms are left alone. The bounds are assigned before
        /// Opacity.
        /// </summary>
        private void SetDialogOpacity(double opacity)
        {
            foreach (System.Windows.Forms.Form frm in OwnedForms)
            {
                if (frm is DialogForm)
                {
                    ((DialogForm)frm).MinOpacity = Settings.Default.DialogTransparencyMin;
                    ((DialogForm)frm).MaxOpacity = Settings.Default.DialogTransparencyMax;
                    ((DialogForm)frm).Opacity = opacity;
                }
            }
        }

        private void gpsDialogForm_VisibleChanged(object sender, EventArgs e)
        {
            interfaceDialogsGPSButton.Checked = gpsDialogForm.Visible;
        }

        /// <summary>
        /// Forwarding handlers like this raise Main's matching event only when it has subscribers.
        /// Otherwise the request is dropped.
        /// </summary>
        private void chatDialogForm_MoveToPosition(Position p)
        {
            if (MoveToPosition != null)
                MoveToPosition(p);
        }
        private void chatDialogForm_Reconnect()
        {
            // The flag is set before the client is closed, so it is already true by the time the
            // close takes effect.
            _reconnect = true;
            _jabberClient.Close(true);
        }

        private void chatDialogForm_PlaceMarker()
        {
            // Marker placement and view sharing reuse the ribbon button handlers, with a null
            // sender.
            teamCollaborateShareMarkerButton_Click(null, EventArgs.Empty);
        }

        private void chatDialogForm_ShareView()
        {
            teamCollaborateShareViewButton_Click(null, EventArgs.Empty);
        }

        private void chatDialogForm_SwitchRooms(string s)
        {
            SwitchRooms(s);
        }

        private void chatDialogForm_MoveUser(string s)
        {
            if (CenterOnUser != null)
                CenterOnUser(s);
        }

        private void chatDialogForm_MoveExtent(object sender, EventArgs e)
        {
            if (MoveToExtent != null)
                MoveToExtent(sender, e);
        }

        private void chatDialogForm_ChatEvent(BrameRo.Classes.ChatMessage chatMsg)
        {
            if (ChatEvent != null)
                ChatEvent(chatMsg);
        }

        private void layerDialogForm_VisibleChanged(object sender, EventArgs e)
        {
            interfaceDialogsLayersButton.Checked = layerDialogForm.Visible;
        }

        /// <summary>
        /// Both chat buttons mirror the dialog's visibility. StartChat is called every time the
        /// dialog becomes visible.
        /// </summary>
        private void chatDialogForm_VisibleChanged(object sender, EventArgs e)
        {
            teamCollaborateChatButton.Checked = chatDialogForm.Visible;
            interfaceDialogsChatButton.Checked = chatDialogForm.Visible;

            if (chatDialogForm.Visible)
                StartChat();
        }
        #endregion

        #region Map/DLM

        private void DLM_UpdateComplete(BrameRo.Net.Resource resource)
        {
            // Completion is only signalled by sound, and only when sound effects are enabled.
            if (Settings.Default.SoundEffects)
                SoundUtility.SomethingFinished();
        }

        /// <summary>
        /// Stop followed by Start restarts the interval. A burst of zoom or view changes therefore
        /// produces a single DLM update once the changes pause.
        /// </summary>
        private void StartRepositionDLMTimer()
        {
            timerRepositionDLM.Stop();
            timerRepositionDLM.Start();
        }
        /// <summary>
        /// The timer stops itself on the first tick, so it acts as a one-shot delay.
        /// </summary>
        private void timerRepositionDLM_Tick(object sender, EventArgs e)
        {
            timerRepositionDLM.Stop();
            UpdateGisPropertiesInDLM();
        }
        /// <summary>
        /// Passes the active map's zoom and centre to the DLM. Center.Y is used as latitude and
        /// Center.X as longitude. With no map open, all three are set to 0.
        /// </summary>
        private void UpdateGisPropertiesInDLM()
        {
            if (ActiveMap != null)
            {
                DLM.GisZoom = ActiveMap.GISEngine.Zoom;
                DLM.GisCenterLatitude = ActiveMap.GISEngine.Center.Y;
                DLM.GisCenterLongitude = ActiveMap.GISEngine.Center.X;
            }
            else
            {
                DLM.GisZoom = 0;
                DLM.GisCenterLatitude = 0;
                DLM.GisCenterLongitude = 0;
            }
        }

        /// <summary>
        /// Ignores mode changes from viewers other than the active map's, matched by ProjectName.
        /// It then clears every tool button and the map's measure, draw-line and add-point modes
        /// before checking the one button that matches the new mode.
        /// </summary>
        private void Map_GisModeChanged(AxTatukGIS_DK.AxXGIS_ViewerWnd gis)
        {
            if (ActiveMap != null && ActiveMap.GISEngine.ProjectName == gis.ProjectName)
            {
                mapToolsNavigateButton.Checked = false;
                mapToolsZoomButton.Checked = false;
                mapToolsHomeButton.Checked = false;
                mapToolsForecastButton.Checked = false;
                mapToolsMeasureButton.Checked = false;
                mapToolsPerimeterButton.Checked = false;
                mapToolsAddPointButton.Checked = false;
                mapToolsDrawLineButton.Checked = false;
                teamCollaborateShareMarkerButton.Checked = false;

                ActiveMap.GISModeMeasure = false;
                ActiveMap.GISModeDrawLine = false;
                ActiveMap.GISModeAddPoint = false;
                gis.Invalidate();


                if (gis.Mode == TatukGIS_DK.XGIS_ViewerMode.gisDrag)
                {
                    mapToolsNavigateButton.Checked = true;
                }
                else if (gis.Mode == TatukGIS_DK.XGIS_ViewerMode.gisZoom)
                {
                    mapToolsZoomButton.Checked = true;
                }
                else if (gis.Mode == TatukGIS_DK.XGIS_ViewerMode.gisUserDefined)
                {
                    // User-defined modes are told apart by the cursor id. An id not listed here
                    // leaves every tool button unchecked.
                    switch (gis.CursorForUserDefined)
                    {
                        case 2050: 		// home
                            mapToolsHomeButton.Checked = true;
                            break;
                        case 2051: 		// collaborate
                            teamCollaborateShareMarkerButton.Checked = true;
                            break;
                        case 2052: 		// forecast
                            mapToolsForecastButton.Checked = true;
                            break;
                        case 2053: 		// perimeter
                            mapToolsPerimeterButton.Checked = true;
                            break;
                        case 2054: 		// measure
                            mapToolsMeasureButton.Checked = true;
                            break;
                        case 2055: 		// add point
                            mapToolsAddPointButton.Checked = true;
                            break;
                        case 2056: 		// drawline
                            mapToolsDrawLineButton.Checked = true;
                            break;
                    }
                }
            }
        }

        private void Map_MapTitleChanged(string s)
        {
            // Title changes from maps other than the active one are ignored, so the window title
            // always follows the active map.
            if (ActiveMap != null && ActiveMap.MapTitle == s)
            {
                ribbonControl.TitleText = string.Format(BRAMERO_TITLE, " - " + s);
                this.Text = "BrameRo - " + s;
            }
        }

        private void Map_ZoomLevelChanged(double d)
        {
            // The status bar and DLM are not updated while animation frames are being captured.
            // Outside capture, a scale of 24999.6 is shown as "1:25000".
            if (!IOUtility.AnimationFrameCaptureInProgress)
            {
                statusBarZoomLevel.Text = "1:" + System.Math.Round(d, 0);

                StartRepositionDLMTimer();
            }
        }

        private void Map_LayerAddedToMap(LayerDefinition layerDef)
        {
            // Each added layer is put into the recent list, the menu is rebuilt and the list is
            // saved to disk at once.
            _recentLayers.AddToList(layerDef);
            PopulateRecentLayers();
            _recentLayers.SaveLayers(IOUtility.GetRecentLayersSettingsFile());
        }

        private void Map_DisplayCoordinates(TatukGIS_DK.IXGIS_Point p)
        {
            try
            {
                // Only points strictly inside ±181 in X and ±91 in Y are shown. Points outside
                // leave the labels showing the last valid values.
                if (p.X < 181 && p.X > -181 && p.Y < 91 && p.Y > -91)
                {
                    // Y is passed as latitude and X as longitude, as strings parsed with the
                    // current culture.
                    GeoFramework.Position pos = new GeoFramework.Position(p.Y.ToString(), p.X.ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    String mouseLatitude = "{0}° {1}' {2}\" {3}";
                    // Each label shows the absolute degree field, the minutes, the seconds rounded
                    // to two places and the first letter of the hemisphere name. The sign is
                    // carried by that letter rather than by the degrees.
                    mouseLatitude = String.Format(mouseLatitude, Math.Abs(pos.Latitude.Hours), pos.Latitude.Minutes, Math.Round(pos.Latitude.Seconds, 2), pos.Latitude.Hemisphere.ToString()[0]);
                    String mouseLongitude = String.Format("{0}° {1}' {2}\" {3}", Math.Abs(pos.Longitude.Hours), pos.Longitude.Minutes, Math.Round(pos.Longitude.Seconds, 2), pos.Longitude.Hemisphere.ToString()[0]);
                    statusBarLatitudeLabel.Text = mouseLatitude;
                    statusBarLongitudeLabel.Text = mouseLongitude;
                }
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(ex);
            }
        }

        /// <summary>
        /// Unchecks the share-marker tool. Then, when authenticated and in a room, posts the marker
        /// to the room as an XML "marker" element, before always raising MarkerPositionAdded.
        /// </summary>
        private void Map_MarkerAdded(Marker m)
        {
            teamCollaborateShareMarkerButton.Checked = false;

            if (_jabberClient.IsAuthenticated && _jabberRoom != null)
            {
                StringBuilder sb = new StringBuilder();

                // Every value is passed through SecurityElement.Escape so that quotes, ampersands
                // and angle brackets cannot break the element. For example, a title of A&B is sent
                // as A&amp;B.
                sb.AppendFormat("<marker title=\"{0}\" icon=\"{1}\" size=\"{2}\"",
                    System.Security.SecurityElement.Escape(m.Title),
                    System.Security.SecurityElement.Escape(m.Icon),
                    System.Security.SecurityElement.Escape(m.IconSize));

                // Position, time and info are optional attributes. They are added only when the
                // text is not blank, or, for time, when it is not DateTime.MinValue.
                if (m.IconPosition.Trim().Length > 0)
                {
                    sb.AppendFormat(" position=\"{0}\"",
                        System.Security.SecurityElement.Escape(m.IconPosition));
                }

                if (m.Time != DateTime.MinValue)
                {
                    // The time is converted to UTC before formatting, so receivers get a single
                    // time base.
                    sb.AppendFormat(" time=\"{0}\"",
                        System.Security.SecurityElement.Escape(m.Time.ToUniversalTime().ToString()));
                }

                if (m.Info.Trim().Length > 0)
                {
                    sb.AppendFormat(" info=\"{0}\"",
                        System.Security.SecurityElement.Escape(m.Info));
                }

                // The marker's position becomes the element's text content rather than an
                // attribute.
                sb.AppendFormat(">{0}</marker>",
                                System.Security.SecurityElement.Escape(m.Position.ToString()));

                _jabberRoom.PublicMessage(sb.ToString());
            }

            MarkerPositionAdded(m);
        }

        private void Map_HomePositionSet(Position p)
        {
            // The new home is stored in settings and broadcast before HomePositionChanged is
            // raised.
            Settings.Default.HomeLatitude = (double)p.Latitude;
            Settings.Default.HomeLongitude = (double)p.Longitude;
            BroadcastPosition();

            HomePositionChanged(p);
        }

        /// <summary>
        /// Enables the view-history back and forward buttons to match the map's report. The DLM
        /// reposition timer is then restarted, since the view has moved.
        /// </summary>
        private void Map_MapViewChanged(ToolBarItems items)
        {
            switch (items)
            {
                case ToolBarItems.Both: 	// Both Buttons
                    mapViewsLastButton.Enabled = true;
                    mapViewsNextButton.Enabled = true;
                    break;
                case ToolBarItems.Back: 	// Back Button
                    mapViewsLastButton.Enabled = true;
                    mapViewsNextButton.Enabled = false;
                    break;
                case ToolBarItems.Forward: 	// Forward Button
                    mapViewsLastButton.Enabled = false;
                    mapViewsNextButton.Enabled = true;
                    break;
                case ToolBarItems.None: 	// No Buttons
                    mapViewsLastButton.Enabled = false;
                    mapViewsNextButton.Enabled = false;
                    break;
            }

            StartRepositionDLMTimer();
        }

        /// <summary>
        /// Rebuilds the menus, then registers a DLM resource for each active dynamic layer in every
        /// group. Inactive layers and other layer types are skipped.
        /// </summary>
        private void Map_ProjectUpdated(BrameRo.Utilities.Classes.Layers.LayerList layers)
        {
            SetMenus();
            foreach (LayerGroup group in layers)
            {
                foreach (LayerBase layerBase in group)
                {
                    if (layerBase is LayerDynamic)
                    {
                        if (layerBase.Active)
                        {
                            LayerDynamic layer = layerBase as LayerDynamic;

                            BrameRo.Net.Resource resource = new BrameRo.Net.Resource(layer);
                            DLM.AddResource(resource);
                        }
                    }
                }
            }
        }

        private void Map_LayerDeleted(LayerBase layer)
        {
            // Only dynamic layers are removed from the DLM, and they are looked up by layer name.
            if (layer is LayerDynamic)
            {
                DLM.RemoveResource(layer.Name);
            }
        }

        private void Map_LayerStateChanged(LayerBase layer)
        {
            LayerBase layerBase = layer;
            // An active layer is queued for download if it is dynamic or has a pending download
            // request. Every other case, including an active static layer with no request, removes
            // the layer by name.
            if (layerBase.Active && (layerBase is LayerDynamic || layerBase.SourceDownloadRequested))
            {
                BrameRo.Net.Resource resource = new BrameRo.Net.Resource(layerBase);
                DLM.AddResource(resource);

                // The request flag is cleared once the resource is queued, so a one-time download
                // is not queued again on the next state change.
                layerBase.SourceDownloadRequested = false;
            }
            else
            {
                DLM.RemoveResource(layerBase.Name);
            }
        }
        #endregion

        /// <summary>
        /// Restores the ribbon's expanded state and QAT layout, points the open dialog at the
        /// project folder, and loads the recent-files and recent-layers lists when their files
        /// exist.
        /// </summary>
        private void BuildMenus()
        {
            ribbonControl.Expanded = Settings.Default.ToolbarExpanded;
            ribbonControl.QatLayout = Settings.Default.QATLayout;

            openFileDialog.InitialDirectory = IOUtility.GetProjectFolderRoot();

            if (System.IO.File.Exists(IOUtility.GetMRUFile()))
            {
                System.IO.StreamReader reader = new StreamReader(IOUtility.GetMRUFile());
                // The file is split on '\n' and each entry is trimmed, which also removes a
                // trailing '\r', so files with CRLF line endings load correctly.
                string[] list = reader.ReadToEnd().Split(new char[] { '\n' });
                for (int i = 0; i < list.Length; i++)
                {
                    // Only entries that still point to existing files are added to the MRU list.
                    // Blank lines and deleted projects are dropped.
                    if (System.IO.File.Exists(list[i].Trim()))
                    {
                        _mruList.Add(list[i].Trim());
                    }
                }
                reader.Close();
                RefreshMRUList();
            }

            mapViewsTextBoxAdd.WatermarkText = "Nickname";
            mapViewsTextBoxAdd.ControlText = "";

            if (System.IO.File.Exists(IOUtility.GetRecentLayersSettingsFile()))
            {
                // The recent-layers menu is filled only when its settings file exists.
                _recentLayers.LoadLayersFromDisk(IOUtility.GetRecentLayersSettingsFile());
                PopulateRecentLayers();
            }
        }
    }
}
