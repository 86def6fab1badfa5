/*
 * Runs the main window's map project commands and its map tool ribbon buttons. Each open map is a
 * Map control inside its own tab in ProjectMDI, and ActiveMap is the map the ribbon acts on.
 * OpenProject is the central path: it moves the path to the front of the recent-files list and
 * saves that list, switches to an existing tab if the path is already open, and otherwise builds a
 * Map, wires its events to this form, makes it ActiveMap and loads it into a new tab. Most tool
 * buttons either set the active map's GIS mode directly or raise one of this form's events for
 * subscribers to handle. Preset views, the home position and the perimeter submenu are rebuilt
 * from SettingsUtility, application settings and the map's "_AlertPerimeters" layer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TatukGIS_DK;
using DevComponents.DotNetBar;
using System.IO;

using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using TatukGIS_DK.Projections;
using BrameRo.Forms;
using BrameRo.Controls;
using System.Web;

namespace BrameRo
{
    public partial class Main : DevComponents.DotNetBar.Office2007RibbonForm
    {
        #region private void SetMenus()

        /// <summary>
        /// Brings every ribbon tab in line with the current ActiveMap and the saved settings. It
        /// only reads state and sets checked, enabled, text and image properties, so it can be
        /// called again after any change. The map-dependent ribbons are disabled when there is no
        /// active map.
        /// </summary>
        private void SetMenus()
        {
            // The window title and the ribbon title both carry the active map's title. With no
            // map, BRAMERO_TITLE is formatted with an empty string.
            if (ActiveMap != null)
            {
                ribbonControl.TitleText = String.Format(BRAMERO_TITLE, " - " + ActiveMap.MapTitle);
                this.Text = "BrameRo - " + ActiveMap.MapTitle;
            }
            else
            {
                ribbonControl.TitleText = String.Format(BRAMERO_TITLE, "");
                this.Text = "BrameRo";
            }

            //MapNavigation
            if (ActiveMap == null)
            {
                ribbonMapNavigation.Enabled = false;
                ribbonMapTools.Enabled = false;
            }
            else
            {
                ribbonMapNavigation.Enabled = true;
                ribbonMapTools.Enabled = true;

                //tools
                XGIS_ViewerMode gisMode = ActiveMap.GISEngine.Mode;
                // Only zoom mode checks the zoom button. Every other viewer mode, including drag
                // and select, checks the navigate button.
                if (gisMode == XGIS_ViewerMode.XgisZoom)
                {
                    mapToolsZoomButton.Checked = true;
                }
                else
                {
                    mapToolsNavigateButton.Checked = true;
                }
                // SetPerimeterSettingsMenu reads ActiveMap.GISEngine, so it is called only inside
                // this branch, where ActiveMap is known to be set.
                SetPerimeterSettingsMenu();
            }

            //customize
            if (ActiveMap == null)
            {
                ribbonCustomize.Enabled = false;
            }
            else
            {
                ribbonCustomize.Enabled = true;
                if (ActiveMap.Locked)
                {
                    customizeLockButton.Checked = true;
                }
                else
                {
                    customizeLockButton.Checked = false;
                }
            }

            //Review 
            if (ActiveMap == null)
            {
                ribbonMapNavigation.Enabled = false;
            }
            else
            {
                ribbonMapNavigation.Enabled = true;
            }

            //Capture
            if (Properties.Settings.Default.AnimationsEnabled)
            {
                // This button means "animations disabled", so its checked state is the inverse of
                // the AnimationsEnabled setting.
                mapCaptureAnimationDisableButton.Checked = false;
            }
            else
            {
                mapCaptureAnimationDisableButton.Checked = true;
            }

            //Collaborate
            if (teamCollaborateChatButton.Checked)
            {
                // The chat button's checked state acts as the logged-in flag. Logout, reconnect
                // and chat rooms follow it. The share buttons also need an open map before they
                // are enabled.
                teamCollaborateLogoutButton.Enabled = true;
                teamCollaborateReconnectButton.Enabled = true;
                teamCollaborateChatRoomsButton.Enabled = true;
                if (ActiveMap != null)
                {
                    teamCollaborateShareViewButton.Enabled = true;
                    teamCollaborateShareMarkerButton.Enabled = true;
                }
            }
            else
            {
                teamCollaborateLogoutButton.Enabled = false;
                teamCollaborateReconnectButton.Enabled = false;
                teamCollaborateChatRoomsButton.Enabled = false;
                teamCollaborateShareViewButton.Enabled = false;
                teamCollaborateShareMarkerButton.Enabled = false;
            }

            //Community
            communityProfileStatusTextBox.WatermarkText = UserProfile.Status;

            //Interface
            switch (Properties.Settings.Default.GraphicsQuality)
            {
                // Only the button that matches the stored GraphicsQuality is checked here. A value
                // outside these four cases leaves all four buttons as they were.
                case Utilities.GraphicsQuality.Low:
                    {
                        interfaceDialogsQualityLowButton.Checked = true;
                        break;
                    }
                case Utilities.GraphicsQuality.Medium:
                    {
                        interfaceDialogsQualityMediumButton.Checked = true;
                        break;
                    }
                case Utilities.GraphicsQuality.MediumHigh:
                    {
                        interfaceDialogsQualityMedHighButton.Checked = true;
                        break;
                    }
                case Utilities.GraphicsQuality.High:
                    {
                        interfaceDialogsQualityHighButton.Checked = true;
                        break;
                    }
            }
            // The transparency settings are stored as fractions, and the sliders show them as
            // whole percentages. For example, 0.5 becomes 50 and shows "50%". The cast truncates,
            // so any fraction finer than 1% is dropped.
            interfaceDialogTransparencyMaxSlider.Value = (int)(Properties.Settings.Default.DialogTransparencyMax * 100);
            interfaceDialogTransparencyMaxSlider.Text = interfaceDialogTransparencyMaxSlider.Value + "%";
            interfaceDialogTransparencyMinSlider.Value = (int)(Properties.Settings.Default.DialogTransparencyMin * 100);
            interfaceDialogTransparencyMinSlider.Text = interfaceDialogTransparencyMinSlider.Value + "%";

            // The button image, not a checked state, shows whether sound effects are on. The
            // animated-icons button below works the same way.
            if (Properties.Settings.Default.SoundEffects)
            {
                interfaceSoundButton.Image = global::BrameRo.Properties.Resources.Sound_On;
            }
            else
            {
                interfaceSoundButton.Image = global::BrameRo.Properties.Resources.Sound_Mute;
            }

            //Toggle Animated Icons
            if (Properties.Settings.Default.ShowAnimatedIcons)
            {
                interfaceEffectsAnimatedIconsButton.Image = global::BrameRo.Properties.Resources.Video_Frames;
            }
            else
            {
                interfaceEffectsAnimatedIconsButton.Image = global::BrameRo.Properties.Resources.Video_Frames_Blocked;
            }


            //Help
            if (ActiveMap != null)
            {
                // Reload stays enabled whether or not a map is open. Reset needs an active map.
                helpRestoreReloadMapButton.Enabled = true;
                helpRestoreResetMapButton.Enabled = true;
            }
            else
            {
                helpRestoreReloadMapButton.Enabled = true;
                helpRestoreResetMapButton.Enabled = false;
            }
        }


        /// <summary>
        /// Rebuilds the perimeter settings submenu from the active map's "_AlertPerimeters" layer.
        /// It is called from SetMenus and whenever the map raises PerimetersChanged. ActiveMap must
        /// not be null when this runs.
        /// </summary>
        public void SetPerimeterSettingsMenu()
        {
            // Clearing first means each call rebuilds the submenu from scratch and never appends
            // duplicates.
            mapToolsPerimeterSettingsButton.SubItems.Clear();

            // If the layer is missing or is not a GML layer, the cast gives null and the menu
            // shows only a disabled-looking italic placeholder.
            IXGIS_LayerGML perimetersLayer = ActiveMap.GISEngine.Get("_AlertPerimeters") as IXGIS_LayerGML;
            if (perimetersLayer == null)
            {
                DevComponents.DotNetBar.ButtonItem bi = new DevComponents.DotNetBar.ButtonItem("perimeterSettings", "No Perimeters Created");
                bi.FontItalic = true;
                mapToolsPerimeterSettingsButton.SubItems.Add(bi);
                return;
            }

            // One button is added per shape item. Items that are not shapes are skipped, so the
            // "_" + i suffixes can have gaps. An existing but empty layer leaves the submenu with
            // no items.
            for (int i = 0; i < perimetersLayer.Items.Count; i++)
            {
                IXGIS_Shape shape = perimetersLayer.Items[i] as IXGIS_Shape;
                if (shape != null)
                {
                    BrameRo.Utilities.Classes.Perimeter p = new BrameRo.Utilities.Classes.Perimeter(shape);
                    DevComponents.DotNetBar.ButtonItem bi = new DevComponents.DotNetBar.ButtonItem("perimeterSettings_" + i.ToString(), p.Name);
                    // The Tag holds the shape's Uid, which PerimeterSettings_OnClick parses back
                    // to an int to find the perimeter.
                    bi.Tag = shape.Uid;
                    bi.Click += new EventHandler(PerimeterSettings_OnClick);
                    mapToolsPerimeterSettingsButton.SubItems.Add(bi);
                }
            }
        }

        /// <summary>
        /// Opens the settings for the clicked perimeter, identified by the Uid stored in the
        /// button's Tag. It then makes sure the perimeter layer is shown again.
        /// </summary>
        private void PerimeterSettings_OnClick(object sender, EventArgs e)
        {
            if (ActiveMap != null)
            {
                int id = int.Parse( ( sender as DevComponents.DotNetBar.ButtonItem ).Tag.ToString() );

                // This hands the layer name and the shape Uid to the map, which handles the
                // perimeter settings for that shape.
                ActiveMap.transparentControl1_PerimeterSettings("_AlertPerimeters", id );

                //see if the perimeter group has been deactivated
                IXGIS_LayerGML perimetersLayer = ActiveMap.GISEngine.Get("_AlertPerimeters") as IXGIS_LayerGML;
                // The layer is fetched again after the settings call, because that call may have
                // changed the layer's state.
                if (perimetersLayer != null)
                {
                    if (perimetersLayer.Active == false)
                    {
                        try
                        {
                            //activate the perimeters group
                            perimetersLayer.Active = true;
                            // After the layer is switched back on, its extent is invalidated so
                            // the perimeters are redrawn. The layer dialog is told so that its
                            // state matches. Any failure is logged and not rethrown, so the click
                            // handler returns normally.
                            ActiveMap.GISEngine.InvalidateExtent(perimetersLayer.Extent);
                            layerDialogForm.Map_ActivateLayer(perimetersLayer.Name);
                        }
                        catch (Exception exc)
                        {
                            Utilities.ErrorUtility.LogError(exc);
                        }
                    }
                }
            }
        }


        #endregion

        #region private void RefreshMRUList()

        /// <summary>
        /// Rebuilds the recent-maps buttons from _mruList in list order, numbering them from 1.
        /// Every rebuild also writes the list to disk.
        /// </summary>
        private void RefreshMRUList()
        {
            startMRUButtonsContainer.SubItems.Clear();
            int itemInX = 1;
            foreach (string mruFile in _mruList)
            {
                DevComponents.DotNetBar.ButtonItem bi = new DevComponents.DotNetBar.ButtonItem();
                // The button text shows only the file name, for example "1. Harbour.map". The full
                // path is kept in Tag for MRUButton_Click.
                bi.Text = String.Format("{0}. {1}", itemInX, System.IO.Path.GetFileName(mruFile));
                bi.Tag = mruFile;

                bi.Click += new EventHandler(MRUButton_Click);
                startMRUButtonsContainer.SubItems.Add(bi);
                itemInX++;
            }
            SaveMRUList();
        }

        /// <summary>
        /// Writes _mruList to the file named by IOUtility.GetMRUFile, one path per line in list
        /// order. A StreamWriter opened on a path replaces any existing content, so the file always
        /// matches the current list.
        /// </summary>
        private void SaveMRUList()
        {
            string x = BrameRo.Utilities.IOUtility.GetMRUFile();
            System.IO.StreamWriter sw = new System.IO.StreamWriter(x);
            foreach (string mruFile in _mruList)
            {
                sw.WriteLine(mruFile);
            }
            sw.Close();
        }

        /// <summary>
        /// Opening a recent map replaces the map in the selected tab. The selected tab is closed
        /// before OpenProject runs.
        /// </summary>
        private void MRUButton_Click(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.ButtonItem bi = sender as DevComponents.DotNetBar.ButtonItem;
            string filePath = (bi.Tag).ToString();

            if (ProjectMDI.SelectedDockContainerItem != null)
            {
                ProjectMDI.CloseDockTab(ProjectMDI.SelectedDockContainerItem);
            }

            OpenProject(filePath);
        }


        #endregion
        #region private void startOpenProjectButton_Click(object sender, EventArgs e)

        private void startOpenProjectButton_Click(object sender, EventArgs e)
        {
            OpenProjectFileDialog(true);
        }

        #endregion
        #region private void startOpenPanelButton_Click(object sender, EventArgs e)

        private void startOpenPanelButton_Click(object sender, EventArgs e)
        {
            OpenProjectFileDialog(false);
        }

        #endregion
        #region private void OpenProjectFileDialog(bool closeActiveMapFirst)

        /// <summary>
        /// Shows the open-map dialog and passes every selected file to OpenProject. When
        /// closeActiveMapFirst is true, as from the open-project button, the selected tab is closed
        /// first. When it is false, as from the open-panel button, the chosen maps are added beside
        /// the open ones.
        /// </summary>
        private void OpenProjectFileDialog(bool closeActiveMapFirst)
        {
            openFileDialog.Title = "Open Map";
            openFileDialog.InitialDirectory = BrameRo.Utilities.IOUtility.GetProjectFolderRoot();
            openFileDialog.FileName = "";
            openFileDialog.Filter = "BrameRo Maps (*.map)|*.map|All files (*.*)|*.*";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The tab is closed only after the dialog returns OK, so cancelling leaves the
                // current map open.
                if ((closeActiveMapFirst) && (ProjectMDI.SelectedDockContainerItem != null))
                {
                    ProjectMDI.CloseDockTab(ProjectMDI.SelectedDockContainerItem);
                }
                // FileNames holds every file chosen in the dialog, and each one goes through
                // OpenProject and gets its own tab. A path that is already open just selects its
                // tab.
                for (int i = 0; i < openFileDialog.FileNames.Length; i++)
                {
                    OpenProject(openFileDialog.FileNames[i]);
                }
                // Brings the main form back to the front after the modal dialog.
                this.Activate();
            }
        }

        #endregion
        #region private void startNewProjectButton_Click(object sender, EventArgs e)

        /// <summary>
        /// Trial users are stopped before anything changes. Otherwise the selected tab is closed
        /// and the blank map template is opened through the normal OpenProject path. OpenProject
        /// clears LastOpenedMap when the path is the template.
        /// </summary>
        private void startNewProjectButton_Click(object sender, EventArgs e)
        {
            if (UserProfile.IsTrialUser)
            {
                MessageBox.Show("Sorry, this function is not available in the trial version.", "New Map");
                return;
            }

            if (ProjectMDI.SelectedDockContainerItem != null)
            {
                ProjectMDI.CloseDockTab(ProjectMDI.SelectedDockContainerItem);
            }
            OpenProject(BrameRo.Utilities.IOUtility.GetBlankMapFileName());
        }

        /// <summary>
        /// Looks for an open tab whose map has exactly this FilePath, using a case-sensitive
        /// comparison. If one is found, that tab is selected and true is returned. It relies on
        /// every ProjectMDI item having the layout OpenProject builds: a DockContainerItem whose
        /// control is a PanelDockContainer, with the Map as its first child control.
        /// </summary>
        private bool ProjectAlreadyOpen(string path)
        {
            foreach (object obj in ProjectMDI.Items)
            {
                DevComponents.DotNetBar.DockContainerItem dc = obj as DevComponents.DotNetBar.DockContainerItem;
                DevComponents.DotNetBar.PanelDockContainer pdc = dc.Control as DevComponents.DotNetBar.PanelDockContainer;
                Map m = pdc.Controls[0] as Map;
                if (m.FilePath == path)
                {
                    // Selecting the matching tab is a side effect of this check, so callers that
                    // get true do not need to switch tabs themselves.
                    ProjectMDI.SelectedDockContainerItem = dc;
                    return true;
                }
            }
            return false;
        }


        #endregion

        #region private void OpenProject(string path)

        /// <summary>
        /// Opens a map project file in a new tab and makes it the active map. The steps run in this
        /// order: update and save the recent-maps list, stop here if the path is already open,
        /// build and wire a new Map, add its tab, load the project, then apply any startup layer
        /// and the home position.
        /// </summary>
        private void OpenProject(string path)
        {
            Utilities.ErrorUtility.LogMessage("Opening map '" + path + "'...", false);

            // Opening any map hides the blank start panel. The layer and legend dialogs are shown
            // or hidden according to the user's show-on-open choices.
            BlankStartGroupPanel.Visible = false;
            layerDialogForm.Visible = _showLayerDialogOnOpen;
            legendDialogForm.Visible = _showLegendDialogOnOpen;

            //update MRUlist
            if (_mruList.Contains(path))
            {
                // Removing the path before inserting it moves an existing entry to the front
                // instead of listing it twice.
                _mruList.Remove(path);
            }
            // When the list already has entries, the path goes to the front. When the list is
            // empty, the path is added only if it is not the blank map template; this comparison
            // ignores case.
            if (_mruList.Count > 0)
            {
                _mruList.Insert(0, path);
            }
            else
            {
                if (path.ToLower() != Utilities.IOUtility.GetBlankMapFileName().ToLower())
                {
                    _mruList.Add(path);
                }
            }

            if (_mruList.Count > 7)
            {
                // Entries from index 8 on are removed. For example, with 9 entries, the entry at
                // index 8 is dropped and 8 remain.
                for (int z = 8; z < _mruList.Count; z++)
                {
                    _mruList.RemoveAt(z);
                }
            }
            // The recent-maps list is refreshed and saved before the duplicate check, so
            // re-opening a map that is already open still moves it to the top.
            RefreshMRUList();

            //check we don't already have this open
            if (ProjectAlreadyOpen(path))
            {
                // The already-open tab has been selected by ProjectAlreadyOpen, so no second Map
                // is created.
                return;
            }


            // Every map event is wired to this form before LoadProject runs, so events the map
            // raises while loading reach these handlers.
            Map map = new Map();
            map.MainForm = this;
            map.ProjectOpened += new BrameRo.Utilities.Classes.Layers.ProjectEventHandler(Map_ProjectUpdated);
            map.LayerStateChanged += new BrameRo.Utilities.Classes.Layers.LayerEventHandler(Map_LayerStateChanged);
            map.LayerDeleted += new BrameRo.Utilities.Classes.Layers.LayerEventHandler(Map_LayerDeleted);
            map.MapViewChanged += new Utilities.ToolBarEventHandler(Map_MapViewChanged);
            map.HomePositionSet += new Utilities.PositionEventHandler(Map_HomePositionSet);
            map.MarkerAdded += new Utilities.MarkerEventHandler(Map_MarkerAdded);
            map.DisplayCoordinates += new BrameRo.Utilities.GISPointEventHandler(Map_DisplayCoordinates);
            map.LayerAddedToMap += new Utilities.LayerDefinitionEventHandler(Map_LayerAddedToMap);
            map.ZoomLevelChanged += new Utilities.doubleEventHandler(Map_ZoomLevelChanged);
            map.MapTitleChanged += new Utilities.StringEventHandler(Map_MapTitleChanged);
            map.GisModeChanged += new BrameRo.Utilities.GISEventHandler(Map_GisModeChanged);
            map.MapDragging += new Utilities.EmptyEventHandler(m_MapDragging);
            map.PerimetersChanged += new Utilities.EmptyEventHandler(m_PerimetersChanged);

            // ActiveMap is set before the tab is built and the project is loaded. Handlers that
            // run during loading therefore see the new map as the active one.
            ActiveMap = map;

            // The blank template is never remembered as the last opened map. Opening it clears
            // LastOpenedMap instead.
            if (path.ToLower() != Utilities.IOUtility.GetBlankMapFileName().ToLower())
            {
                Properties.Settings.Default.LastOpenedMap = path;
            }
            else
            {
                Properties.Settings.Default.LastOpenedMap = "";
            }
            layerDialogForm.Map = map;
            legendDialogForm.Map = map;

            // This builds the nesting that ProjectAlreadyOpen expects to find: the Map is the
            // first control of a PanelDockContainer, which is the Control of a DockContainerItem.
            DevComponents.DotNetBar.PanelDockContainer pdc = new DevComponents.DotNetBar.PanelDockContainer();
            pdc.Controls.Add( map );
            pdc.GotFocus += new EventHandler( ProjectMDI_DockPanel_GotFocus );

            DevComponents.DotNetBar.DockContainerItem dc = new DevComponents.DotNetBar.DockContainerItem();
            dc.Control = pdc;
            // The tab shows "loading..." until LoadProject returns, and is then renamed to the
            // map's title.
            dc.Text = "loading...";

            // The new tab is the last item, so selecting Count - 1 shows it. From the second map
            // on, the tab strip is always displayed and the client area moves down 25 pixels for
            // it; ClientAreaSizeChanged subscribers then redo the layout.
            ProjectMDI.Items.Add( dc );
            ProjectMDI.RecalcLayout();
            ProjectMDI.SelectedDockTab = ProjectMDI.Items.Count - 1;

            if ( ProjectMDI.Items.Count > 1 )
            {
                ProjectMDI.AlwaysDisplayDockTab = true;
                _clientTopMargin = 25;
                if ( ClientAreaSizeChanged != null )
                {
                    ClientAreaSizeChanged();
                }
            }

            map.Dock = DockStyle.Fill;
            // The project is loaded only after the map is docked and its tab is selected. DLM is
            // passed in with the path.
            map.LoadProject( path, DLM );

            // A layer definition file given as a startup parameter is applied to the first map
            // opened. The field is then cleared so that later maps do not get the layer again.
            if ( loadLayerAtStartup != "" )
            {
                //apply the layer defenition from a startup parameter
                Utilities.Classes.Layers.LayerDefinition ld = new Utilities.Classes.Layers.LayerDefinition();
                ld.LoadDefinitionFromFile( loadLayerAtStartup );
                map.AddLayerFromLayerDefinition( ld );
                loadLayerAtStartup = "";
            }


            //set the map background to the opened

            mapLayersColorPicker.SelectedColor = map.GISEngine.Color;

            // For maps after the first run, HomePositionChanged is raised with the stored home
            // coordinates, so subscribers can update their home markers.
            if ( _firstRunMap == false )
            {
                HomePositionChanged( new BrameRo.Utilities.Classes.Position( Properties.Settings.Default.HomeLatitude,
                    Properties.Settings.Default.HomeLongitude ) );
            }
            
            dc.Text = map.MapTitle;

            // DLM is started only once. Later map opens find it running and leave it alone.
            if (!DLM.IsRunning)
            {
                DLM.Start();
            }
        }


        /// <summary>
        /// The map's perimeter set changed, so the perimeter submenu is rebuilt to match.
        /// </summary>
        private void m_PerimetersChanged()
        {
            SetPerimeterSettingsMenu();
        }

        private void m_MapDragging()
        {
            // Dragging the map starts the DLM reposition timer.
            StartRepositionDLMTimer();
        }

        /// <summary>
        /// Saves a map in place, unless it is the blank template. In that case the user is asked
        /// whether to keep changes and where to save them. A null map, or a map whose engine has no
        /// project name, is ignored.
        /// </summary>
        private void SaveProject(Map map)
        {
            if ((map == null) || (map.GISEngine.ProjectName == null))
            {
                return;
            }

            string projectName = map.GISEngine.ProjectName;
            // The engine's project name is upper-cased, with ".TTKGP" swapped for ".MAP", and
            // compared with the upper-cased template name. For example, "...\BLANK.TTKGP" and
            // "...\Blank.map" both become "...\BLANK.MAP" and match. This sends saves of the
            // template through a Save As dialog instead of writing to the template's path.
            if (projectName.ToUpper().Replace(".TTKGP", ".MAP") == Utilities.IOUtility.GetBlankMapFileName().ToUpper())
            {
                if (MessageBox.Show("Save changes to this map?", "Please Confirm...", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    saveSaveMapProjectsDialog.InitialDirectory = BrameRo.Utilities.IOUtility.GetProjectFolderRoot();
                    saveSaveMapProjectsDialog.Filter = "Map Project (*.map)|*.map|Other type (*.*)|*.*";
                    if (saveSaveMapProjectsDialog.ShowDialog() == DialogResult.OK)
                    {
                        // After saving to a new file, the map title, the selected tab's text and
                        // LastOpenedMap all take the new file's name. This is the same sequence as
                        // Save As. It assumes the selected tab holds this map.
                        map.SaveProject(saveSaveMapProjectsDialog.FileName);
                        map.MapTitle = System.IO.Path.GetFileNameWithoutExtension(saveSaveMapProjectsDialog.FileName);
                        ProjectMDI.SelectedDockContainerItem.Text = map.MapTitle;
                        BrameRo.Properties.Settings.Default.LastOpenedMap = saveSaveMapProjectsDialog.FileName;
                    }
                }
            }
            else
            {
                // A map that is not the template is saved to its existing project file.
                map.SaveProject();
            }
        }

        #endregion
        #region private void startSaveProjectButton_Click(object sender, EventArgs e)

        private void startSaveProjectButton_Click(object sender, EventArgs e)
        {
            SaveProject(ActiveMap);
        }

        #endregion
        #region private void startCloseProjectButton_Click(object sender, EventArgs e)

        /// <summary>
        /// Closes only the selected tab. It does nothing when no tab is selected.
        /// </summary>
        private void startCloseProjectButton_Click(object sender, EventArgs e)
        {
            if (ProjectMDI.SelectedDockContainerItem != null)
            {
                ProjectMDI.CloseDockTab(ProjectMDI.SelectedDockContainerItem);
            }
        }

        #endregion
        #region private void startSaveAsButton_Click(object sender, EventArgs e)

        /// <summary>
        /// Save As always asks for a file, offering the map's title as the default name. On OK, the
        /// map takes the new file's name without its extension as its title, and the tab and
        /// LastOpenedMap follow.
        /// </summary>
        private void startSaveAsButton_Click(object sender, EventArgs e)
        {
            if (ActiveMap == null)
            {
                return;
            }
            saveSaveMapProjectsDialog.InitialDirectory = BrameRo.Utilities.IOUtility.GetProjectFolderRoot();
            saveSaveMapProjectsDialog.Filter = "Map Project (*.map)|*.map|Other type (*.*)|*.*";
            saveSaveMapProjectsDialog.FileName = ActiveMap.MapTitle;
            if (saveSaveMapProjectsDialog.ShowDialog() == DialogResult.OK)
            {
                ActiveMap.SaveProject(saveSaveMapProjectsDialog.FileName);

                ActiveMap.MapTitle = System.IO.Path.GetFileNameWithoutExtension(saveSaveMapProjectsDialog.FileName);
                ProjectMDI.SelectedDockContainerItem.Text = ActiveMap.MapTitle;
                BrameRo.Properties.Settings.Default.LastOpenedMap = saveSaveMapProjectsDialog.FileName;
            }
        }

        #endregion
        #region private void startExitButton_Click(object sender, EventArgs e)

        private void startExitButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region private void mapNavigateHomeButton_Click(object sender, EventArgs e)

        /// <summary>
        /// Zooms the active map to a square around the stored home position. It is also called with
        /// a null sender by SetNewHomePosition. It runs only when there is a map and the user
        /// profile has a position, although the coordinates used come from the settings.
        /// </summary>
        private void mapNavigateHomeButton_Click(object sender, EventArgs e)
        {
            if ((ActiveMap != null) && (UserProfile != null) && (UserProfile.Position != null))
            {
                XGIS_Point fpos = new XGIS_PointClass();
                fpos.X = Properties.Settings.Default.HomeLongitude;
                fpos.Y = Properties.Settings.Default.HomeLatitude;

                // The extent reaches 0.8 map units in each direction from home. For example,
                // longitude 26 and latitude 45 give X from 25.2 to 26.8 and Y from 44.2 to 45.8. X
                // carries longitude and Y carries latitude.
                XGIS_Extent newExtent = new XGIS_ExtentClass();
                newExtent.XMin = fpos.X - 0.8;
                newExtent.XMax = fpos.X + 0.8;
                newExtent.YMin = fpos.Y - 0.8;
                newExtent.YMax = fpos.Y + 0.8;

                ActiveMap.GISEngine.VisibleExtent = newExtent;
            }
        }

        #endregion
        #region private void mapToolsNavigateButton_Click(object sender, EventArgs e)

        /// <summary>
        /// The navigate tool puts the active map into drag mode. The zoom and interrogate tools
        /// below set zoom and select mode in the same way.
        /// </summary>
        private void mapToolsNavigateButton_Click(object sender, EventArgs e)
        {
            if (ActiveMap != null)
            {
                ActiveMap.SetGisMode(XGIS_ViewerMode.XgisDrag);
            }
        }

        #endregion
        #region private void mapToolsZoomButton_Click(object sender, EventArgs e)

        private void mapToolsZoomButton_Click(object sender, EventArgs e)
        {
            if (ActiveMap != null)
            {
                ActiveMap.SetGisMode(XGIS_ViewerMode.XgisZoom);
            }
        }

        #endregion


        #region private void mapViewsClearButton_Click(object sender, EventArgs e)

        /// <summary>
        /// After the user confirms, all saved preset views are removed, the empty list is saved,
        /// and the views menu is rebuilt.
        /// </summary>
        private void mapViewsClearButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to clear the list of presets?", "Please Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                BrameRo.Utilities.SettingsUtility.MapViews.Clear();
                BrameRo.Utilities.SettingsUtility.SaveViews();
                RefreshViews();
            }
        }

        #endregion
        #region private void mapNavigatePresetsHomeButton_Click(object sender, EventArgs e)

        /// <summary>
        /// Moves the view so that the home position is at its centre, without setting an extent,
        /// unlike the home button.
        /// </summary>
        private void mapNavigatePresetsHomeButton_Click(object sender, EventArgs e)
        {
            if ((ActiveMap != null) && (UserProfile != null) && (UserProfile.Position != null))
            {
                XGIS_Point fpos = new XGIS_PointClass();
                fpos.X = Properties.Settings.Default.HomeLongitude;
                fpos.Y = Properties.Settings.Default.HomeLatitude;
                // CenterViewport is given a point with X as longitude and Y as latitude.
                ActiveMap.GISEngine.CenterViewport(fpos);
            }
        }

        #endregion

        #region private void RefreshViews()

        /// <summary>
        /// Rebuilds the views dropdown in a fixed order: the home preset, then one button per saved
        /// MapView, then the existing add and clear items. The same add and clear items are
        /// re-added on each rebuild, not recreated.
        /// </summary>
        private void RefreshViews()
        {
            this.mapViewsButton.SubItems.Clear();
            mapViewsButton.SubItems.Add(mapNavigatePresetsHomeButton);

            int ii = 0;
            foreach (BrameRo.Utilities.Classes.MapView m in BrameRo.Utilities.SettingsUtility.MapViews)
            {
                DevComponents.DotNetBar.ButtonItem bi = new DevComponents.DotNetBar.ButtonItem("mapViews_" + m.Name, m.Name);
                // Only the first saved view starts a group, so a separator falls between the home
                // preset and the saved views. When there are no saved views, no separator appears.
                if ( ii == 0 )
                {
                    bi.BeginGroup = true;
                }
                bi.Image = global::BrameRo.Properties.Resources.Globe_View_16;
                bi.Tag = m;
                bi.Click += new EventHandler( btn_Click );
                mapViewsButton.SubItems.Add( bi );
                ii++;
            }

            mapViewsButton.SubItems.Add(mapViewsAddButton);
            mapViewsButton.SubItems.Add(mapViewsClearButton);
            // The popup is closed so the rebuilt list is seen the next time the dropdown opens.
            mapViewsButton.ClosePopup();
        }

        /// <summary>
        /// Handles a click on a saved-view button. The button's Tag holds the MapView, and its
        /// Extent becomes the active map's visible extent.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            if ( ActiveMap != null )
            {
                DevComponents.DotNetBar.ButtonItem b = sender as DevComponents.DotNetBar.ButtonItem;
                BrameRo.Utilities.Classes.MapView m = (BrameRo.Utilities.Classes.MapView)b.Tag;
                ActiveMap.GISEngine.VisibleExtent = m.Extent;
            }
        }

        #endregion
        #region private void MapViewsTextBoxAdd_KeyDown(object sender, KeyEventArgs e)

        /// <summary>
        /// Pressing Return in the views text box saves a preset. Its name is the typed text and its
        /// extent is the active map's current visible extent. The preset is saved, the box is
        /// cleared and the menu is rebuilt. Other keys are ignored.
        /// </summary>
        private void MapViewsTextBoxAdd_KeyDown( object sender, KeyEventArgs e )
        {
            if ( e.KeyCode == Keys.Return )
            {
                BrameRo.Utilities.Classes.MapView m = new Utilities.Classes.MapView( ( sender as DevComponents.DotNetBar.TextBoxItem ).ControlText, ActiveMap.GISEngine.VisibleExtent );
                BrameRo.Utilities.SettingsUtility.MapViews.Add(m);
                BrameRo.Utilities.SettingsUtility.SaveViews();
                ( sender as DevComponents.DotNetBar.TextBoxItem ).ControlText = "";
                RefreshViews();
            }
        }

        #endregion
        #region private void mapViewsLastButton_Click(object sender, EventArgs e)


        /// <summary>
        /// The previous-view and next-view buttons only raise MapViewLast and MapViewNext.
        /// Subscribers keep any view history. With no subscribers, nothing happens.
        /// </summary>
        private void mapViewsLastButton_Click(object sender, EventArgs e)
        {
            if (MapViewLast != null)
            {
                MapViewLast();
            }
        }

        #endregion
        #region private void mapViewsNextButton_Click(object sender, EventArgs e)

        private void mapViewsNextButton_Click(object sender, EventArgs e)
        {
            if (MapViewNext != null)
            {
                MapViewNext();
            }
        }

        #endregion


        #region private void mapToolsPerimeterAtAddressButton_Click(object sender, EventArgs e)

        /// <summary>
        /// The user enters an address in AddressForm, and the latitude and longitude it returns
        /// become the position of a new perimeter. The coordinate variant below works the same way.
        /// </summary>
        private void mapToolsPerimeterAtAddressButton_Click(object sender, EventArgs e)
        {
            BrameRo.Forms.AddressForm a = new Forms.AddressForm();
            if (a.ShowDialog() == DialogResult.OK)
            {
                SetNewPerimeterPosition(a.Latitude, a.Longitude);
            }
        }

        #endregion
        #region private void mapToolsPerimeterAtCoordinateButton_Click(object sender, EventArgs e)

        private void mapToolsPerimeterAtCoordinateButton_Click(object sender, EventArgs e)
        {
            BrameRo.Forms.CoordinateForm c = new Forms.CoordinateForm();
            if (c.ShowDialog() == DialogResult.OK)
            {
                // NumericUpDown values are decimals, so they are cast to Double before being
                // passed on.
                SetNewPerimeterPosition((Double)c.LatitudeNumericUpDown.Value, (Double)c.LongitudeNumericUpDown.Value);
            }
        }

        /// <summary>
        /// Builds a GIS point, with X as longitude and Y as latitude, and raises
        /// AddPerimeterByCoordinate with it. With no subscribers, the point is discarded.
        /// </summary>
        private void SetNewPerimeterPosition(Double latitude, Double longitude)
        {
            //create our perimeter position
            XGIS_Point nPos = new XGIS_PointClass();
            nPos.Y = latitude;
            nPos.X = longitude;
            if (AddPerimeterByCoordinate != null)
            {
                AddPerimeterByCoordinate(nPos);
            }
        }

        #endregion


        #region private void mapToolsForecastButton_Click(object sender, EventArgs e)

        /// <summary>
        /// These tool buttons each raise one of the form's mode events, such as forecast, alert
        /// perimeter, measure, add point, draw line and erase. The mode is switched by subscribers.
        /// An event with no subscribers leaves the map unchanged.
        /// </summary>
        private void mapToolsForecastButton_Click(object sender, EventArgs e)
        {
            if (ForecastMode != null)
            {
                ForecastMode();
            }
        }

        #endregion
        #region private void mapToolsAlertButton_Click(object sender, EventArgs e)

        private void mapToolsAlertButton_Click(object sender, EventArgs e)
        {
            if (AlertPerimeterMode != null)
            {
                AlertPerimeterMode();
            }
        }

        #endregion


        #region private void mapToolsInterrogateButton_Click_1(object sender, EventArgs e)

        private void mapToolsInterrogateButton_Click_1(object sender, EventArgs e)
        {
            if (ActiveMap != null)
            {
                ActiveMap.SetGisMode(XGIS_ViewerMode.XgisSelect);
            }
        }

        #endregion
        #region private void mapToolsMeasureButton_Click(object sender, EventArgs e)

        private void mapToolsMeasureButton_Click(object sender, EventArgs e)
        {
            if (MeasureMode != null)
            {
                MeasureMode();
            }
        }

        #endregion


        #region private void mapToolsAddPointButton_Click(object sender, EventArgs e)

        private void mapToolsAddPointButton_Click(object sender, EventArgs e)
        {
            if (AddPointMode != null)
            {
                AddPointMode();
            }
        }

        #endregion
        #region private void mapToolsDrawLine_Click(object sender, EventArgs e)

        private void mapToolsDrawLine_Click(object sender, EventArgs e)
        {
            if (DrawLineMode != null)
            {
                DrawLineMode();
            }
        }

        #endregion
        #region private void mapDrawingEraseButton_Click(object sender, EventArgs e)

        private void mapDrawingEraseButton_Click(object sender, EventArgs e)
        {
            if (EraseDrawingMode != null)
            {
                EraseDrawingMode();
            }
        }

        #endregion
        #region private void mapToolsDrawClearButton_Click(object sender, EventArgs e)


        private void mapToolsDrawClearButton_Click(object sender, EventArgs e)
        {
            if (ClearDrawings != null)
            {
                ClearDrawings();
            }
        }

        #endregion


        #region private void mapToolsDrawExportButton_Click(object sender, EventArgs e)

        /// <summary>
        /// Exports the "_Drawings" layer through the ExportLayer event. Nothing happens if there is
        /// no subscriber, no active map, or no such layer.
        /// </summary>
        private void mapToolsDrawExportButton_Click(object sender, EventArgs e)
        {
            if ((ExportLayer != null) && (ActiveMap != null))
            {
                BrameRo.Utilities.Classes.Layers.LayerBase layer = ActiveMap.Layers.GetLayer("_Drawings");
                if (layer != null)
                {
                    ExportLayer(layer);
                }
            }
        }

        #endregion


        #region private void mapToolsSetHomeFromCoordinate_Click(object sender, EventArgs e)

        /// <summary>
        /// The home position can come from typed coordinates or, below, from an address lookup.
        /// Both feed SetNewHomePosition.
        /// </summary>
        private void mapToolsSetHomeFromCoordinate_Click(object sender, EventArgs e)
        {
            BrameRo.Forms.CoordinateForm c = new Forms.CoordinateForm();
            if (c.ShowDialog() == DialogResult.OK)
            {
                SetNewHomePosition((Double)c.LatitudeNumericUpDown.Value, (Double)c.LongitudeNumericUpDown.Value);
            }
        }

        #endregion
        #region private void mapToolsSetHomeFromAddress_Click(object sender, EventArgs e)

        private void mapToolsSetHomeFromAddress_Click(object sender, EventArgs e)
        {
            BrameRo.Forms.AddressForm a = new Forms.AddressForm();
            if (a.ShowDialog() == DialogResult.OK)
            {
                SetNewHomePosition(a.Latitude, a.Longitude);
            }
        }

        /// <summary>
        /// Saves a new home position to the settings at once and tells subscribers about it. It
        /// then zooms the active map to the new home.
        /// </summary>
        private void SetNewHomePosition(Double latitude, Double longitude)
        {
            //create our new position
            BrameRo.Utilities.Classes.Position p = new BrameRo.Utilities.Classes.Position(latitude, longitude);
            // The settings are written from the Position object's values, not the raw arguments,
            // so they hold whatever Position stores.
            BrameRo.Properties.Settings.Default.HomeLatitude = p.Latitude;
            BrameRo.Properties.Settings.Default.HomeLongitude = p.Longitude;
            // Settings.Save is called so the new home position persists to the next start.
            BrameRo.Properties.Settings.Default.Save();

            if (HomePositionChanged != null)
            {
                HomePositionChanged(p);
            }
            // Reuses the home button's handler, so the map is zoomed only when that handler's
            // conditions hold.
            mapNavigateHomeButton_Click(null, EventArgs.Empty);
        }

        #endregion


        #region private void mapDrawingAddPointFromCoordinateButton_Click(object sender, EventArgs e)

        /// <summary>
        /// Drawing points can come from typed coordinates or, below, from an address lookup. Both
        /// feed SetNewPoint.
        /// </summary>
        private void mapDrawingAddPointFromCoordinateButton_Click(object sender, EventArgs e)
        {
            BrameRo.Forms.CoordinateForm c = new Forms.CoordinateForm();
            if (c.ShowDialog() == DialogResult.OK)
            {
                SetNewPoint((Double)c.LatitudeNumericUpDown.Value, (Double)c.LongitudeNumericUpDown.Value);
            }
        }

        #endregion


        #region private void mapDrawingAddPointFromAddressButton_Click(object sender, EventArgs e)

        private void mapDrawingAddPointFromAddressButton_Click(object sender, EventArgs e)
        {
            BrameRo.Forms.AddressForm a = new Forms.AddressForm();
            if (a.ShowDialog() == DialogResult.OK)
            {
                SetNewPoint(a.Latitude, a.Longitude);
            }
        }

        /// <summary>
        /// Builds a GIS point, with X as longitude and Y as latitude, and raises
        /// AddPointByCoordinate with it. This mirrors SetNewPerimeterPosition, but for drawing
        /// points.
        /// </summary>
        private void SetNewPoint(Double latitude, Double longitude)
        {
            //create our point position
            XGIS_Point nPos = new XGIS_PointClass();
            nPos.Y = latitude;
            nPos.X = longitude;
            if (AddPointByCoordinate != null)
            {
                AddPointByCoordinate(nPos);
            }
        }

        #endregion
    }
}
