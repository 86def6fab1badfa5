/*
 * Handles the main form's ribbon actions for map layers, screen and animation captures, chat over
 * an XMPP connection, team position sharing, GPS tracking and dialog appearance. Most map handlers
 * check ActiveMap for null, act on the map currently in front, then call RaiseRefreshLayers so the
 * layer view catches up. Chat starts in StartChat, which connects; authentication then either
 * opens the room picker or rejoins the saved room through SwitchRooms, whose OnJoin handler
 * announces the user and may start position sharing. State shared across these handlers includes
 * _jabberClient, _jabberRoom, _jabberMembers, _reconnect, _gpsPosition, _lastCapture and several
 * Settings.Default values, and form timers drive timed captures, position broadcasts and GPS
 * change checks.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Media;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using DevComponents.DotNetBar;
using TatukGIS_DK;
using GeoFramework;
using GeoFramework.Gps;
using jabber;
using jabber.protocol;
using jabber.protocol.client;
using jabber.connection;
using BrameRo.Classes;
using BrameRo.Forms;
using BrameRo.Properties;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes.Layers;
namespace BrameRo
{
    #region Main
    /// <summary>
    /// The program's main form, which presents all map, chat, and GPS activities.
    /// </summary>
    public partial class Main : Office2007RibbonForm
    {
        #region Layers
        /// <summary>
        /// Shows the group settings dialog seeded with the name "New Group"; a group is added only
        /// when the user confirms with OK and a map is open, so cancelling or having no map leaves
        /// everything unchanged.
        /// </summary>
        private void AddLayerGroup()
        {
            LayerGroupSettingsForm sf = new LayerGroupSettingsForm("New Group");
            if (sf.ShowDialog() == DialogResult.OK)
                if (this.ActiveMap != null)
                    this.ActiveMap.AddLayerGroup(sf.GroupName, sf.Behavior);
        }

        private void ShowLayerBrowser()
        {
            // A new browser is built and wired only when none exists or the last one is no longer
            // visible; a visible browser that is minimized is flashed in the taskbar instead, and
            // a visible normal one is left alone.
            if (layerBrowserForm == null || !layerBrowserForm.Visible)
            {
                layerBrowserForm = new LayerBrowserForm();
                // The three add requests go to handlers that each use whatever map is active when
                // the request arrives, not the map that was active when the browser opened.
                layerBrowserForm.AddLayerFromDisk += new FileEventHandler(layerBrowserForm_AddLayerFromDisk);
                layerBrowserForm.AddLayerFromUrl += new StringEventHandler(layerBrowserForm_AddLayerFromUrl);
                layerBrowserForm.AddLayerFromDefinition += new LayerDefinitionEventHandler(layerBrowserForm_AddLayerFromDefinition);
                // Showing with this form as owner keeps the browser above the main window and
                // makes it one of OwnedForms.
                layerBrowserForm.Show(this);
            }
            else if (layerBrowserForm.WindowState == FormWindowState.Minimized)
                InteropUtility.FlashWindow(layerBrowserForm.Handle, true);
        }
        #endregion

        #region RaiseEvents
        private void RetrieveCaptureFolder()
        {
            // The folder dialog appears only when the saved capture folder does not exist; if the
            // user cancels, the setting is left as it was.
            if (!System.IO.Directory.Exists(Settings.Default.CaptureFolder))
            {
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    Settings.Default.CaptureFolder = folderBrowserDialog1.SelectedPath;
            }
        }

        private void mapViewsCaptureNowButton_Click(object sender, EventArgs e)
        {
            // Captures the active map once with a file name, size and world-file choice from the
            // user, on a thread-pool thread so the UI keeps responding.
            if (this.ActiveMap != null)
            {
                // Only one capture may run at a time, so this request is refused with a message
                // while IOUtility reports one in progress.
                if (IOUtility.ScreenCaptureInProgress)
                {
                    MessageBox.Show("Please wait for current capture to finish.");
                    return;
                }

                // The dialog is seeded with the active map's title.
                ScreenCaptureNowForm f = new ScreenCaptureNowForm(this.ActiveMap.MapTitle);

                if (f.ShowDialog() == DialogResult.OK)
                {
                    ScreenCapture sp = new ScreenCapture(this.ActiveMap);
                    sp.CaptureNowFilename = f.FilenameTextBox.Text;
                    // The up-down controls hold decimal values, so the height and width are cast
                    // to int before being handed to the capture.
                    sp.CaptureNowHeight = (int)f.HeightUpDown.Value;
                    sp.CaptureNowWidth = (int)f.WidthUpDown.Value;
                    sp.CaptureNowWorldFile = f.WorldFileCheckBox.Checked;
                    // QueueUserWorkItem is given no state object, so PerformCapture receives null
                    // as its argument.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(sp.PerformCapture));
                }
            }
        }

        /// <summary>
        /// Starts a capture with the ScreenCapture object's own defaults; used by the capture timer
        /// and the settings dialog, and unlike the capture-now button it skips silently when a
        /// capture is already running.
        /// </summary>
        private void PerformScreenCapture()
        {
            if (this.ActiveMap != null)
            {
                if (IOUtility.ScreenCaptureInProgress) return;

                ScreenCapture sp = new ScreenCapture(this.ActiveMap);
                ThreadPool.QueueUserWorkItem(new WaitCallback(sp.PerformCapture));
            }
        }

        private void timerScreenCapture_Tick(object sender, EventArgs e)
        {
            // The timer ticks on its own interval, but a capture happens only once CaptureInterval
            // seconds have passed since _lastCapture. E.g. with CaptureInterval 30 and a capture
            // at t=0 s, a tick at 29 s does nothing and the first tick after 30 s captures.
            if (DateTime.Now > _lastCapture.AddSeconds(Settings.Default.CaptureInterval))
            {
                PerformScreenCapture();
                // _lastCapture is reset even when PerformScreenCapture skipped because a capture
                // was still running, so the next attempt waits a full interval.
                _lastCapture = DateTime.Now;
            }
        }

        private void mapViewsTimedCaptureButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.mapViewsTimedCaptureButton.Checked)
            {
                // Makes sure a capture folder exists first; _lastCapture is set to now so the
                // first timed capture comes one full interval later rather than on the first tick.
                RetrieveCaptureFolder();
                _lastCapture = DateTime.Now;
                timerScreenCapture.Start();
            }
            else
                timerScreenCapture.Stop();
        }

        private void mapViewsCaptureSettings_Click(object sender, EventArgs e)
        {
            // The settings dialog gets the active map's visible extent, or null when no map is
            // open.
            XGIS_Extent extent = null;

            if (this.ActiveMap != null)
                extent = this.ActiveMap.GISEngine.VisibleExtent;

            ScreenCaptureSettingsForm scsf = new ScreenCaptureSettingsForm(extent);
            // The dialog's CaptureNow event runs a capture while the modal dialog is still open.
            scsf.CaptureNow += new EventHandler(ScreenCaptureSettingsForm_CaptureNow);
            scsf.ShowDialog(this);

            // After the dialog closes, a saved auto-start option turns timed capture on by
            // checking the button, which runs its CheckedChanged handler to pick a folder and
            // start the timer.
            if (Settings.Default.CaptureTimedAutoStart && !this.mapViewsTimedCaptureButton.Checked)
                this.mapViewsTimedCaptureButton.Checked = true;
        }

        private void ScreenCaptureSettingsForm_CaptureNow(object sender, EventArgs e)
        {
            PerformScreenCapture();
        }

        private void mapCaptureAnimationButton_Click(object sender, EventArgs e)
        {
            // The animation viewer is expected next to the running executable; with a map open,
            // the map's animation capture file is passed in quotes so a path with spaces stays one
            // argument.
            string filePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "AnimationViewer.exe");

            if (this.ActiveMap != null)
            {
                ProcessStartInfo info = new ProcessStartInfo(filePath, "\"" + this.ActiveMap.AnimationCaptureFile + "\"");
                Process.Start(info);
            }
            else
                Process.Start(filePath);
        }

        private void mapCaptureAnimationSettingsButton_Click(object sender, EventArgs e)
        {
            XGIS_Extent extent = null;

            if (this.ActiveMap != null)
                extent = this.ActiveMap.GISEngine.VisibleExtent;

            AnimationSettingsForm asf = new AnimationSettingsForm(extent);
            asf.ShowDialog(this);

            // AnimationTimerChanged subscribers receive the saved animation interval after the
            // dialog closes, whether or not the user changed it.
            if (AnimationTimerChanged != null)
                AnimationTimerChanged(Settings.Default.CaptureAnimInterval);
        }

        private void mapCaptureAnimationResetButton_Click(object sender, EventArgs e)
        {
            // Asks subscribers to reset their animations, when any are attached.
            if (AnimationReset != null)
                AnimationReset();
        }

        private void mapCaptureAnimationDisableButton_CheckedChanged(object sender, EventArgs e)
        {
            // The button means disabled, so its checked state is inverted into AnimationsEnabled
            // and saved at once before subscribers are asked to reset.
            Settings.Default.AnimationsEnabled = !this.mapCaptureAnimationDisableButton.Checked;
            Settings.Default.Save();

            if (AnimationReset != null)
                AnimationReset();
        }

        /// <summary>
        /// Each of the three layer browser handlers does nothing when no map is open; otherwise it
        /// adds the layer and refreshes the layer list.
        /// </summary>
        void layerBrowserForm_AddLayerFromDefinition(LayerDefinition layerDef)
        {
            if (this.ActiveMap != null)
            {
                this.ActiveMap.AddLayerFromLayerDefinition(layerDef);
                this.ActiveMap.RaiseRefreshLayers();
            }
        }

        void layerBrowserForm_AddLayerFromUrl(string url)
        {
            if (this.ActiveMap != null)
            {
                this.ActiveMap.AddLayerFromUrl(url);
                this.ActiveMap.RaiseRefreshLayers();
            }
        }

        void layerBrowserForm_AddLayerFromDisk(string filePath)
        {
            if (this.ActiveMap != null)
            {
                // Layers from disk are placed in the group named Ungrouped.
                this.ActiveMap.AddSingleLayer(filePath, "Ungrouped");
                this.ActiveMap.RaiseRefreshLayers();
            }
        }

        private void mapLayersAddLayerButton_Click(object sender, EventArgs e)
        {
            // Trial users get a message instead of the layer browser.
            if (UserProfile.IsTrialUser)
            {
                MessageBox.Show("Sorry, this function is not available in the trial version.", "Browse All Layers");
                return;
            }

            ShowLayerBrowser();
        }

        /// <summary>
        /// Toggles the active map's lock and mirrors the new state on the button before refreshing
        /// layers; trial users cannot change the lock.
        /// </summary>
        private void customizeLockButton_Click(object sender, EventArgs e)
        {
            if (UserProfile.IsTrialUser)
            {
                MessageBox.Show("Sorry, this function is not available in the trial version.", "Unlock Map");
                return;
            }

            if (this.ActiveMap != null)
            {
                this.ActiveMap.Locked = !this.ActiveMap.Locked;
                this.customizeLockButton.Checked = this.ActiveMap.Locked;
                this.ActiveMap.RaiseRefreshLayers();
            }
        }

        private void mapLayersColorPicker_SelectedColorChanged(object sender, EventArgs e)
        {
            // The chosen colour goes straight to the active map's GIS engine; with no map open the
            // pick is applied nowhere.
            if (this.ActiveMap != null)
                this.ActiveMap.GISEngine.Color = this.mapLayersColorPicker.SelectedColor;
        }

        private void mapLayersAddFromDiskButton_Click(object sender, EventArgs e)
        {
            openFileDialog.Title = "Import GIS";
            openFileDialog.InitialDirectory = IOUtility.GetDesktopFolder();
            // The file name is cleared so the previous pick is not offered again, and the filter
            // lists the supported GIS formats.
            openFileDialog.FileName = "";
            openFileDialog.Filter = FormatUtility.GetSupportedGISFormatsAsDialogFilter();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (this.ActiveMap != null)
                {
                    // A locked map cannot take new layers; the check runs after a file has been
                    // picked, and the user is asked to unlock first.
                    if (this.ActiveMap.Locked)
                    {
                        MessageBox.Show("This map is locked and cannot be customized.\nPlease unlock before attempting to add layers.", "Map Locked");
                        return;
                    }

                    this.ActiveMap.AddSingleLayer(openFileDialog.FileName, "Ungrouped");
                    this.ActiveMap.RaiseRefreshLayers();
                }
            }
        }

        private void mapLayersAddRecentButton_ExpandChange(object sender, EventArgs e)
        {
            // The drop-down sound plays only when the recent list opens, not when it closes, and
            // only with sound effects on.
            if (this.mapLayersAddRecentButton.Expanded)
            {
                if (Settings.Default.SoundEffects)
                    SoundUtility.ButtonDropDown();
            }
        }

        private void mapLayersPaletteEditorButton_Click(object sender, EventArgs e)
        {
            // Starts the palette editor from the application folder with no arguments.
            string filePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "PaletteEditor.exe");
            Process.Start(filePath);
        }

        private void mapLayersAddGroupButton_Click(object sender, EventArgs e)
        {
            AddLayerGroup();
        }

        private void mapLayersAddFromUrlTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter submits the URL typed in the ribbon text box; the box is cleared even when no
            // map is open to take the layer.
            if (e.KeyCode == Keys.Return)
            {
                // The sender is taken as the TextBoxItem that raised the key event.
                string url = (sender as TextBoxItem).ControlText;
                (sender as TextBoxItem).ControlText = "";

                if (this.ActiveMap != null)
                    this.ActiveMap.AddLayerFromUrl(url);
            }
        }
        #endregion

        #region Chat
        /// <summary>
        /// Moves the user into the given room: needs an authenticated client, leaves any current
        /// room after posting a leave notice, then joins the new room, hands it to the chat dialog
        /// and saves it as LastChatRoom.
        /// </summary>
        private void SwitchRooms(string room)
        {
            if (!_jabberClient.IsAuthenticated) return;

            if (_jabberRoom != null && _jabberRoom.IsParticipating)
            {
                // The request is compared with the saved LastChatRoom, so asking again for the
                // room already joined keeps the conversation as it is.
                if (room == Settings.Default.LastChatRoom)
                {
                    // same conversation
                    return;
                }

                // The <leave> notice is posted before Leave so other members still receive it, and
                // OnJoin is unhooked so the old room object can no longer post join notices.
                _jabberRoom.PublicMessage("<leave>" + _jabberRoom.JID.User + "</leave>");
                _jabberRoom.OnJoin -= new RoomEvent(_jabberRoom_OnJoin);
                _jabberRoom.Leave("");
            }

            // Room names become a node by turning slashes into dashes and @ into _at_, so
            // "ops/north@x" becomes "ops-north_at_x"; the room lives on ChatConferenceServer and
            // the client's user name is the nickname.
            JID roomJid = new JID(room.Replace("/", "-").Replace("@", "_at_"), Settings.Default.ChatConferenceServer, _jabberClient.User);
            // Members are cleared before joining so entries from the old room do not linger in the
            // new list.
            _jabberMembers.Clear();
            _jabberRoom = _jabberConference.GetRoom(roomJid);
            // DefaultConfig accepts the server's default room settings should this join create the
            // room.
            _jabberRoom.DefaultConfig = true;
            _jabberRoom.OnJoin += new RoomEvent(_jabberRoom_OnJoin);
            _jabberRoom.Join();

            this.chatDialogForm.SetJabberRoom(_jabberRoom);

            // Saved after the join is requested, so a later authentication rejoins this room
            // instead of opening the room picker.
            Settings.Default.LastChatRoom = room;
        }

        private void _jabberRoom_OnJoin(Room room)
        {
            // Runs once the join is confirmed: posts a <join> notice with the room nickname,
            // updates the menus and restarts position sharing when it is switched on.
            _jabberRoom.PublicMessage("<join>" + room.JID.User + "</join>");
            SetMenus();

            if (this.teamPositionShareButton.Checked)
                SharePosition();
        }

        private void _jabberClient_OnAuthError(object sender, XmlElement rp)
        {
            try
            {
                // A not-authorized reply leads the client to register the saved username on the
                // chat server; any other error, and any failure while registering, is logged
                // through the catch.
                if (rp.LastChild.Name == "not-authorized")
                    _jabberClient.Register(new JID(Settings.Default.Username, Settings.Default.ChatServer, null));
                else
                    throw new Exception("Unexpected authorization error: UserID=" + Settings.Default.Username);
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(ex);
            }
        }

        private void _jabberClient_OnRegistered(object sender, IQ iq)
        {
            // After a successful registration the connection is closed and opened again so the new
            // account can log in; a failed one is logged with the reply's XML and the connection
            // is closed.
            if (iq.Type == IQType.result)
            {
                _jabberClient.Close();
                _jabberClient.Connect();
            }
            else
            {
                ErrorUtility.LogError(new Exception("Error while registering. IQType=" + iq.Type + ". XML=" + iq.OuterXml));
                _jabberClient.Close();
            }
        }

        private void _jabberClient_OnConnect(object sender, StanzaStream stream)
        {
            // A fresh ConferenceManager is made on every connect and bound to the client, so later
            // room lookups in SwitchRooms use the current stream.
            _jabberConference = new ConferenceManager();
            _jabberConference.Stream = _jabberClient;
        }

        private void _jabberClient_OnMessage(object sender, jabber.protocol.client.Message msg)
        {
            // Each incoming message is wrapped in a ChatMessage and handed to ChatEvent
            // subscribers.
            ChatMessage m = new ChatMessage(msg);

            if (ChatEvent != null)
                ChatEvent(m);
        }

        private void StartChat()
        {
            if (UserProfile.IsTrialUser)
            {
                MessageBox.Show("Sorry, this function is not available in the trial version.", "Chat");
                return;
            }

            // Connects only when not yet authenticated, using the username and server from
            // settings; the chat dialog is shown either way, and room joining follows later in
            // _jabberClient_OnAuthenticate.
            if (!_jabberClient.IsAuthenticated)
            {
                // Members are cleared before a new connection so entries from a previous session
                // are gone.
                _jabberMembers.Clear();
                _jabberClient.User = Settings.Default.Username;
                _jabberClient.Password = "<chat-password>";
                _jabberClient.Server = Settings.Default.ChatServer;
                _jabberClient.Connect();
            }

            if (!this.chatDialogForm.Visible)
                this.chatDialogForm.Show(this);
        }

        private void _jabberClient_OnError(object sender, Exception ex)
        {
            ErrorUtility.LogError(ex);
        }

        private void interfaceDialogsChatButton_Click(object sender, EventArgs e)
        {
            if (UserProfile.IsTrialUser)
            {
                MessageBox.Show("Sorry, this function is not available in the trial version.", "Chat");
                return;
            }

            // The chat dialog's visibility follows the checked state of the button that raised the
            // event.
            this.chatDialogForm.Visible = (sender as ButtonItem).Checked;
        }

        /// <summary>
        /// Keeps _jabberMembers in step with presence updates, matching entries by JID resource:
        /// unavailable removes the first match, available replaces a match or appends a new member,
        /// and the dialog is refreshed afterwards.
        /// </summary>
        private void _jabberClient_OnPresence(object sender, Presence pres)
        {
            string resource = pres.From.Resource;
            // A resource of a single space is ignored entirely, including the dialog refresh at
            // the end.
            if (resource == " ") return;

            if (pres.Type == PresenceType.unavailable)
            {
                foreach (JID member in _jabberMembers)
                {
                    if (member.Resource == resource)
                    {
                        _jabberMembers.Remove(member);
                        // The loop ends right after Remove, so it never continues over the changed
                        // list.
                        break;
                    }
                }
            }
            else if (pres.Type == PresenceType.available)
            {
                bool found = false;
                foreach (JID member in _jabberMembers)
                {
                    if (member.Resource == resource)
                    {
                        // An existing entry is replaced in place with the newer JID, keeping its
                        // position in the list.
                        _jabberMembers[_jabberMembers.IndexOf(member)] = pres.From;
                        found = true;
                        break;
                    }
                }

                // A resource not seen before is appended as a new member.
                if (!found)
                    _jabberMembers.Add(pres.From);
            }

            this.chatDialogForm.SetJabberMembers(_jabberMembers);
        }

        private void _jabberClient_OnAuthenticate(object sender)
        {
            // With no saved room, the rooms dialog is shown modally so the user can pick one, and
            // a pick reaches SwitchRooms through JoinedChatRoom; otherwise the saved room is
            // rejoined directly.
            if (Settings.Default.LastChatRoom == "")
            {
                ChatRoomsForm form = new ChatRoomsForm(this.UserProfile);
                form.JoinedChatRoom += new StringArrayEventHandler(ChatRoomsForm_JoinedChatRoom);
                form.JabberClient = _jabberClient;
                form.JabberRoom = _jabberRoom;
                form.ShowDialog(this);
                // A closed dialog is only hidden; disposing it stops its room-list timer.
                form.Dispose();
            }
            else
                SwitchRooms(Settings.Default.LastChatRoom);
        }
        #endregion

        #region GPS
        private void interfaceDialogsGPSButton_Click(object sender, EventArgs e)
        {
            // The GPS dialog's visibility follows the checked state of the button that raised the
            // event.
            this.gpsDialogForm.Visible = (sender as ButtonItem).Checked;
        }
        #endregion

        #region Membership
        public void SharePosition()
        {
            // Sends one position right away and then lets timerSharePosition repeat it;
            // HidePosition only stops the timer and sends nothing further.
            BroadcastPosition();
            timerSharePosition.Start();
        }

        public void HidePosition()
        {
            timerSharePosition.Stop();
        }

        private void checkBoxItem1_CheckedChanged(object sender, CheckBoxChangeEventArgs e)
        {
            // The team share button decides whether sharing starts or stops.
            if (this.teamPositionShareButton.Checked)
                SharePosition();
            else
                HidePosition();
        }

        private void BroadcastPosition()
        {
            // Posts a <position> message to the current room only while sharing is on, the client
            // is authenticated and a room exists; otherwise the call does nothing.
            if (this.teamPositionShareButton.Checked
                && _jabberClient.IsAuthenticated
                && _jabberRoom != null)
            {
                // FixQuality Unknown decides between the GPS branch and the home-position branch.
                if (gpsDevice.FixQuality != FixQuality.Unknown)
                {
                    try
                    {
                        // Status and rank are free text, so SecurityElement.Escape keeps them from
                        // breaking the XML ("A&B" becomes "A&amp;B"). The bearing is cast to int,
                        // which truncates, so 271.8 is sent as 271.
                        string pos = string.Format("<position status=\"{0}\" direction=\"{1}\" rank=\"{2}\" level=\"{3}\">{4},{5}</position>"
                            , SecurityElement.Escape(UserProfile.Status)
                            , (int)gpsDevice.Bearing.DecimalDegrees
                            , SecurityElement.Escape(UserProfile.Rank)
                            , UserProfile.RankLevel
                            , gpsDevice.Position.Longitude.DecimalDegrees
                            , gpsDevice.Position.Latitude.DecimalDegrees);

                        // Failures while formatting or sending are logged, so a timer tick never
                        // throws out of this method.
                        _jabberRoom.PublicMessage(pos);
                    }
                    catch (Exception ex)
                    {
                        ErrorUtility.LogError(new Exception("Error in broadcasting position:", ex));
                    }
                }
                else
                {
                    // device is not connected, send default position...
                    try
                    {
                        // Without a fix, a fixed direction of -1 is sent in place of a bearing,
                        // and the coordinates are the saved home longitude and latitude, in the
                        // same order as the GPS branch.
                        string pos = string.Format("<position status=\"{0}\" direction=\"-1\" rank=\"{1}\" level=\"{2}\">{3},{4}</position>"
                            , SecurityElement.Escape(UserProfile.Status)
                            , SecurityElement.Escape(UserProfile.Rank)
                            , UserProfile.RankLevel
                            , Settings.Default.HomeLongitude
                            , Settings.Default.HomeLatitude);

                        _jabberRoom.PublicMessage(pos);
                    }
                    catch (Exception ex)
                    {
                        ErrorUtility.LogError(ex);
                    }
                }
            }
        }

        private void timerSharePosition_Tick(object sender, EventArgs e)
        {
            BroadcastPosition();
        }

        private void ExitChat()
        {
            // Leaves the room with a <leave> notice, closes the connection with reconnecting
            // turned off, hides the chat dialog or unchecks its button, updates menus and asks
            // subscribers to drop team layers.
            if (_jabberRoom != null
                && _jabberRoom.IsParticipating)
            {
                try
                {
                    _jabberRoom.PublicMessage("<leave>" + _jabberRoom.JID.User + "</leave>");
                    _jabberRoom.Leave("");
                    // The room reference is cleared here only when leaving succeeded;
                    // _jabberClient_OnDisconnect also clears it when the connection drops.
                    _jabberRoom = null;
                }
                catch (Exception ex)
                {
                    ErrorUtility.LogError(ex);
                }
            }

            // _reconnect must be false before Close, because the disconnect handler connects again
            // while it is true.
            _reconnect = false;
            _jabberClient.Close(true);

            if (this.chatDialogForm.Visible)
                this.chatDialogForm.Hide();
            else
                this.teamCollaborateChatButton.Checked = false;

            SetMenus();

            // RemoveTeamLayers subscribers are asked to drop team layers once the session has
            // ended.
            if (RemoveTeamLayers != null)
                RemoveTeamLayers();
        }

        private void teamCollaborateLogoutButton_Click(object sender, EventArgs e)
        {
            ExitChat();
        }

        private void teamCollaborateShareViewButton_Click(object sender, EventArgs e)
        {
            // Posts the active map's visible extent as "XMin,YMin XMax,YMax" inside <extent>, only
            // while in a room; e.g. an extent from 10,20 to 30,40 is sent as <extent>10,20
            // 30,40</extent>.
            if (this.ActiveMap != null
                && _jabberRoom != null
                && _jabberRoom.IsParticipating)
            {
                _jabberRoom.PublicMessage("<extent>"
                    + this.ActiveMap.GISEngine.VisibleExtent.XMin + "," + this.ActiveMap.GISEngine.VisibleExtent.YMin + " "
                    + this.ActiveMap.GISEngine.VisibleExtent.XMax + "," + this.ActiveMap.GISEngine.VisibleExtent.YMax
                + "</extent>");
            }
        }

        private void mapToolsHomeButton_Click(object sender, EventArgs e)
        {
            // Asks SetHomeMode subscribers to enter home-setting mode, when any are attached.
            if (SetHomeMode != null)
                SetHomeMode();
        }

        private void teamCollaborateShareMarkerButton_Click(object sender, EventArgs e)
        {
            // Trial users get a message; others have AddMarkerMode raised for its subscribers.
            if (UserProfile.IsTrialUser)
            {
                MessageBox.Show("Sorry, this function is not available in the trial version.", "Share Marker");
                return;
            }

            if (AddMarkerMode != null)
                AddMarkerMode();
        }

        private void _jabberClient_OnDisconnect(object sender)
        {
            // Every disconnect drops the room reference; when a reconnect was requested the flag
            // is cleared first, so exactly one reconnect follows.
            _jabberRoom = null;

            if (_reconnect)
            {
                _reconnect = false;
                _jabberClient.Connect();
            }
        }

        private void teamCollaborateReconnectButton_Click(object sender, EventArgs e)
        {
            // The flag is set before closing so the resulting disconnect event connects again; any
            // current room is left first.
            _reconnect = true;
            if (_jabberRoom != null)
                _jabberRoom.Leave("");

            _jabberClient.Close(true);
        }

        private void timerGPS_Tick(object sender, EventArgs e)
        {
            // GPSPositionChanged fires only on a real change: bearing by more than 5 degrees,
            // latitude or longitude by more than 0.0001 degrees, or a different number of fixed
            // satellites. E.g. bearing 90 to 94 alone does not count, 90 to 96 does, and 359 to 1
            // counts as a difference of 358. Checks stop at the first change found.
            Azimuth bearing = gpsDevice.Bearing;
            bool changed = Math.Abs(bearing.DecimalDegrees - _gpsPosition.Direction) > 5.0;

            if (!changed)
            {
                Latitude lat = gpsDevice.Position.Latitude;
                changed = Math.Abs(lat.DecimalDegrees - _gpsPosition.Latitude) > .0001;
            }

            if (!changed)
            {
                Longitude lon = gpsDevice.Position.Longitude;
                changed = Math.Abs(lon.DecimalDegrees - _gpsPosition.Longitude) > .0001
                    || gpsDevice.Satellites.FixedSatellites.Count != _gpsPosition.Signal;
            }

            if (!changed) return;

            // All fields are refreshed together, so later comparisons start from the last reported
            // values; Speed is copied too but is never compared.
            _gpsPosition.Latitude = gpsDevice.Position.Latitude.DecimalDegrees;
            _gpsPosition.Longitude = gpsDevice.Position.Longitude.DecimalDegrees;
            _gpsPosition.Direction = gpsDevice.Bearing.DecimalDegrees;
            _gpsPosition.Speed = gpsDevice.Speed.Value;
            _gpsPosition.Signal = gpsDevice.Satellites.FixedSatellites.Count;

            if (GPSPositionChanged != null)
                GPSPositionChanged(_gpsPosition);
        }

        private void gpsDevice_PositionChanged(object sender, PositionEventArgs e)
        {
            // Only the report time is stored here; the other fields change only in timerGPS_Tick,
            // and only when a change is found.
            _gpsPosition.ReportTime = e.PositionTimeStamp;
        }

        private void teamCollaborateChatButton_Click(object sender, EventArgs e)
        {
            if (UserProfile.IsTrialUser)
            {
                MessageBox.Show("Sorry, this function is not available in the trial version.", "Chat");
                return;
            }

            // Checking the button shows the chat dialog; unchecking it ends the whole chat session
            // through ExitChat rather than only hiding the dialog. Trial users get a message
            // instead.
            if (this.teamCollaborateChatButton.Checked)
                this.chatDialogForm.Visible = true;
            else // no, no! we are closing our connection here!
                ExitChat();

            SetMenus();
        }

        void MembershipBrowser_Closed(object sender, FormClosedEventArgs e)
        {
            // The user's profile is reloaded when the membership browser closes.
            LoadProfile();
        }

        private void teamCollaborateChatRoomsButton_Click(object sender, EventArgs e)
        {
            // Opens the rooms dialog without blocking, handing it the current client and room; a
            // pick reaches SwitchRooms through JoinedChatRoom.
            ChatRoomsForm form = new ChatRoomsForm(this.UserProfile);
            form.JoinedChatRoom += new StringArrayEventHandler(ChatRoomsForm_JoinedChatRoom);
            form.JabberClient = _jabberClient;
            form.JabberRoom = _jabberRoom;
            form.Show(this);
        }

        private void ChatRoomsForm_JoinedChatRoom(string[] s)
        {
            // Only the first element of the event's array is used as the room name.
            SwitchRooms(s[0]);
       }

        private void communityProfileStatusTextBox_LostFocus(object sender, EventArgs e)
        {
            UpdateStatusText();
        }

        private void UpdateStatusText()
        {
            // Empty input is ignored. Otherwise the text becomes the profile status, is shown as
            // the watermark, and the box is cleared; HomePositionChanged then fires with the saved
            // home latitude and longitude.
            if (this.communityProfileStatusTextBox.ControlText.Length > 0)
            {
                this.UserProfile.Status = this.communityProfileStatusTextBox.ControlText;
                this.communityProfileStatusTextBox.WatermarkText = this.UserProfile.Status;
                this.communityProfileStatusTextBox.ControlText = "";

                if (HomePositionChanged != null)
                    HomePositionChanged(new BrameRo.Utilities.Classes.Position(Settings.Default.HomeLatitude, Settings.Default.HomeLongitude));
            }
        }

        private void teamProfileRefreshButton_Click(object sender, EventArgs e)
        {
            LoadProfile();
        }

        private void communityProfileStatusTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the status just as losing focus does.
            if (e.KeyCode == Keys.Return)
                UpdateStatusText();
        }
        #endregion

        #region Team
        private void teamPositionGPSButton_Click(object sender, EventArgs e)
        {
            // Unchecking stops the device, fades out the GPS dialog and resets the label. Checking
            // shows the dialog, starts the device and the GPS timer; if any of those steps throws,
            // the error is logged, the device stopped, the button reset to unchecked, the dialog
            // shows a connection error and the user is warned.
            if (!this.teamPositionGPSButton.Checked)
            {
                gpsDevice.Stop();
                this.gpsDialogForm.CloseFade();
                this.teamPositionGPSButton.Text = "Start GPS";
                return;
            }
            else
            {
                try
                {
                    this.gpsDialogForm.ShowFade();
                    this.teamPositionGPSButton.Text = "Stop GPS";
                    this.gpsDialogForm.Refresh();
                    gpsDevice.Start();
                    this.timerGPS.Start();
                }
                catch (Exception ex)
                {
                    ErrorUtility.LogError(ex);
                    gpsDevice.Stop();
                    this.teamPositionGPSButton.Checked = false;
                    this.teamPositionGPSButton.Text = "Start GPS";
                    this.gpsDialogForm.SetConnectionError();
                    MessageBox.Show(ex.Message, "Error Connecting to GPS!",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        #endregion

        #region Interface

        private void interfaceLayersButton_Click(object sender, EventArgs e)
        {
            // Toggles the layer dialog between shown and hidden.
            this.layerDialogForm.Visible = !this.layerDialogForm.Visible;
        }

        private void interfaceDialogTransparencyDefaultsButton_Click(object sender, EventArgs e)
        {
            // Restores the default range of 40% to 90%, moves both sliders and their labels to
            // match, then applies the minimum as the dialog opacity.
            Settings.Default.DialogTransparencyMin = 0.4f; // 40%
            Settings.Default.DialogTransparencyMax = 0.9f; // 90%

            this.interfaceDialogTransparencyMaxSlider.Value = (int)(Settings.Default.DialogTransparencyMax * 100.0);
            this.interfaceDialogTransparencyMaxSlider.Text = this.interfaceDialogTransparencyMaxSlider.Value + "%";
            this.interfaceDialogTransparencyMinSlider.Value = (int)(Settings.Default.DialogTransparencyMin * 100.0);
            this.interfaceDialogTransparencyMinSlider.Text = this.interfaceDialogTransparencyMinSlider.Value + "%";
            SetDialogOpacity(Settings.Default.DialogTransparencyMin);
        }
        private void AppCommandQuality_Executed(object sender, EventArgs e)
        {
            // The command parameter is parsed as an integer and cast to GraphicsQuality, then
            // every owned DialogForm is repainted so the new quality shows at once.
            ICommandSource cs = sender as ICommandSource;
            Settings.Default.GraphicsQuality = (GraphicsQuality)int.Parse(cs.CommandParameter.ToString());
            
            foreach (Form form in this.OwnedForms)
            {
                if (form is DialogForm)
                    form.Refresh();
            }
        }

        private void interfaceDialogTransparencyMinSlider_ValueChanged(object sender, EventArgs e)
        {
            // A slider value of 0 is lifted to 1, so the stored minimum never reaches 0; slider
            // values are divided by 100 as floats, so 40 becomes 0.4.
            if (this.interfaceDialogTransparencyMinSlider.Value == 0)
                this.interfaceDialogTransparencyMinSlider.Value = 1;

            Settings.Default.DialogTransparencyMin = this.interfaceDialogTransparencyMinSlider.Value / 100f;

            // The minimum may not exceed the maximum. Moving min to 95 while max is 90 sets both
            // the setting and the slider back to 90 (rounded: a float 0.7 is 69.99999 percent).
            if (Settings.Default.DialogTransparencyMin > Settings.Default.DialogTransparencyMax)
            {
                Settings.Default.DialogTransparencyMin = Settings.Default.DialogTransparencyMax;
                this.interfaceDialogTransparencyMinSlider.Value = (int)Math.Round(Settings.Default.DialogTransparencyMax * 100.0);
            }

            this.interfaceDialogTransparencyMinSlider.Text = this.interfaceDialogTransparencyMinSlider.Value + "%";
            SetDialogOpacity(Settings.Default.DialogTransparencyMin);
        }

        private void interfaceDialogTransparencyMaxSlider_ValueChanged(object sender, EventArgs e)
        {
            // Works like the minimum handler in reverse: the maximum may not fall below the
            // minimum, so moving max to 30 while min is 40 sets both the setting and the slider
            // back to 40. The maximum is then applied as the dialog opacity.
            if (this.interfaceDialogTransparencyMaxSlider.Value == 0) this.interfaceDialogTransparencyMaxSlider.Value = 1;

            Settings.Default.DialogTransparencyMax = this.interfaceDialogTransparencyMaxSlider.Value / 100f;

            if (Settings.Default.DialogTransparencyMax < Settings.Default.DialogTransparencyMin)
            {
                Settings.Default.DialogTransparencyMax = Settings.Default.DialogTransparencyMin;
                this.interfaceDialogTransparencyMaxSlider.Value = (int)Math.Round(Settings.Default.DialogTransparencyMin * 100.0);
            }

            this.interfaceDialogTransparencyMaxSlider.Text = this.interfaceDialogTransparencyMaxSlider.Value + "%";
            SetDialogOpacity(Settings.Default.DialogTransparencyMax);
        }

        private void interfaceThemesCustomButton_Click(object sender, EventArgs e)
        {
            // Opens the theme colour picker's drop-down.
            this.interfaceThemesColorPicker.Expanded = true;
        }

        private void interfaceDialogSettingsResetButton_Click(object sender, EventArgs e)
        {
            // Resets the saved dialog window settings and lays the windows out again.
            IOUtility.ResetWindowDialogs();
            LayoutWindows();
        }

        private void interfaceDialogSettingsRedrawButton_Click(object sender, EventArgs e)
        {
            // Asks the layer dialog to redraw itself.
            this.layerDialogForm.Redraw();
        }

        private void interfaceSoundButton_Click(object sender, EventArgs e)
        {
            // Toggles sound effects and swaps the button image to match the new state.
            if (Settings.Default.SoundEffects)
            {
                Settings.Default.SoundEffects = false;
                this.interfaceSoundButton.Image = Resources.Sound_Mute;
            }
            else
            {
                Settings.Default.SoundEffects = true;
                this.interfaceSoundButton.Image = Resources.Sound_On;
            }
        }

        private void interfaceDialogLegendButton_Click(object sender, EventArgs e)
        {
            // Toggles the legend dialog between shown and hidden.
            this.legendDialogForm.Visible = !this.legendDialogForm.Visible;
        }
        #endregion
    }
    #endregion
}
