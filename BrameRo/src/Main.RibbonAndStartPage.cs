using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Xml.Serialization;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using DevComponents.Editors;
using DevComponents.AdvTree;
using BrameRo.Controls;
using BrameRo.Utilities;
using BrameRo.Net;
using BrameRo.Utilities.Classes.Layers;
using System.Web;
using System.ComponentModel;

namespace BrameRo
{
    public partial class Main : DevComponents.DotNetBar.Office2007RibbonForm
    {
        #region ribbon drag-drop control local events to main properties

        /// <summary>
        /// Toggles the setting and shows the new state on the button. The map is redrawn only when
        /// a RefreshMap handler is attached.
        /// </summary>
        private void interfaceEffectsAnimatedIconsButton_Click(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.ShowAnimatedIcons)
            {
                Properties.Settings.Default.ShowAnimatedIcons = false;
                interfaceEffectsAnimatedIconsButton.Image = Properties.Resources.Video_Frames_Blocked;
            }
            else
            {
                Properties.Settings.Default.ShowAnimatedIcons = true;
                interfaceEffectsAnimatedIconsButton.Image = Properties.Resources.Video_Frames;
            }

            if (RefreshMap != null)
            {
                RefreshMap();
            }
        }

        private void interfaceThemesColorPicker_Click(object sender, EventArgs e)
        {
            interfaceThemesCustomButton.Checked = true;
            galleryContainer2.EnsureVisible(interfaceThemesCustomButton);
        }

        private void interfaceThemesColorPicker_ColorPreview(object sender, ColorPreviewEventArgs e)
        {
            RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(this, m_BaseColorScheme, e.Color);
        }

        /// <summary>
        /// On opening, the current scheme is kept as the base that previews tint. Closing without a
        /// pick restores it, undoing the last preview.
        /// </summary>
        private void interfaceThemesColorPicker_ExpandChange(object sender, EventArgs e)
        {
            if (interfaceThemesColorPicker.Expanded)
            {
                galleryContainer2.EnsureVisible(interfaceThemesCustomButton);
                m_ColorSelected = false;
                m_BaseColorScheme = ((Office2007Renderer)DevComponents.DotNetBar.Rendering.GlobalManager.Renderer).ColorTable.InitialColorScheme;
            }
            else
            {
                if (!m_ColorSelected)
                    ribbonControl.Office2007ColorTable = m_BaseColorScheme;
            }
        }

        /// <summary>
        /// m_ColorSelected stops the close handler from reverting the pick. ThemeCustom holds
        /// A,R,G,B in decimal; opaque red, for example, is "255,255,0,0".
        /// </summary>
        private void interfaceThemesColorPicker_SelectedColorChanged(object sender, EventArgs e)
        {
            m_ColorSelected = true;
            interfaceThemesCustomButton.CommandParameter = interfaceThemesColorPicker.SelectedColor;
            RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(this, m_BaseColorScheme, interfaceThemesColorPicker.SelectedColor);
            Properties.Settings.Default.ThemeCustom = string.Format("{0},{1},{2},{3}",
                    new object[] 
                    {
                        interfaceThemesColorPicker.SelectedColor.A,
                        interfaceThemesColorPicker.SelectedColor.R, 
                        interfaceThemesColorPicker.SelectedColor.G, 
                        interfaceThemesColorPicker.SelectedColor.B
                    });
        }

        private void AppCommandTheme_Executed(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.SoundEffects)
            {
                SoundUtility.ButtonClicked();
            }

            ICommandSource commandSource = (ICommandSource)sender;
            // A string parameter names a predefined scheme and clears any custom colour.
            // Enum.Parse throws on a name that is not an eOffice2007ColorScheme member.
            if (commandSource.CommandParameter is string)
            {
                Properties.Settings.Default.Theme = commandSource.CommandParameter.ToString();
                Properties.Settings.Default.ThemeCustom = "";

                eOffice2007ColorScheme colorScheme = (eOffice2007ColorScheme)Enum.Parse(typeof(eOffice2007ColorScheme), commandSource.CommandParameter.ToString());
                ribbonControl.Office2007ColorTable = colorScheme;
            }
            else if (commandSource.CommandParameter is Color)
            {

                Properties.Settings.Default.ThemeCustom = string.Format("{0},{1},{2},{3}",
                    new object[] 
                    {
                        interfaceThemesColorPicker.SelectedColor.A,
                        interfaceThemesColorPicker.SelectedColor.R, 
                        interfaceThemesColorPicker.SelectedColor.G, 
                        interfaceThemesColorPicker.SelectedColor.B
                    });
                RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(this, m_BaseColorScheme, (Color)commandSource.CommandParameter);
            }

            this.Invalidate();
        }

        private void helpGuidanceFAQButton_Click(object sender, EventArgs e)
        {
            Forms.GenericBrowserForm f = new Forms.GenericBrowserForm(Properties.Settings.Default.FaqUrl, "Frequently Asked Questions");
            f.Show(this);
        }

        private void helpSupportForumsButton_Click(object sender, EventArgs e)
        {
            Forms.GenericBrowserForm f = new Forms.GenericBrowserForm(Properties.Settings.Default.ForumsUrl, "User Forums");
            f.Show(this);
        }

        private void helpGuidanceDocumentationButton_Click(object sender, EventArgs e)
        {
            Forms.GenericBrowserForm f = new Forms.GenericBrowserForm(Properties.Settings.Default.DocumentationUrl, "Documentation");
            f.Show(this);
        }

        private void helpGuidanceVideosButton_Click(object sender, EventArgs e)
        {
            Forms.GenericBrowserForm f = new Forms.GenericBrowserForm(Properties.Settings.Default.VideosUrl, "Video Tutorials");
            f.Show(this);
        }

        private void helpSupportAskQuestionButton_Click(object sender, EventArgs e)
        {
            Forms.AskQuestionForm f = new Forms.AskQuestionForm();
            f.Show(this);
        }

        private void helpRestoreMapButton_Click(object sender, EventArgs e)
        {
            // With no map open there is no last map to open again.
            if (!File.Exists(Properties.Settings.Default.LastOpenedMap))
                return;
            // Set before the tab closes so the closing handler keeps LastOpenedMap and does not
            // show the start page; cleared once the map is open again.
            resettingGisEngine = true;
            ProjectMDI.CloseDockTab(ProjectMDI.SelectedDockContainerItem, eEventSource.Code);
            OpenProject(Properties.Settings.Default.LastOpenedMap);
            resettingGisEngine = false;
        }

        private void helpAccountProfileButton_Click(object sender, EventArgs e)
        {
            Forms.GenericBrowserForm f = new Forms.GenericBrowserForm(
                string.Format(Properties.Settings.Default.CommunityEditProfileUrl,
                    HttpUtility.UrlEncode(Properties.Settings.Default.Username),
                    HttpUtility.UrlEncode(Properties.Settings.Default.Password))
                , "Account Settings");
            // MembershipBrowser_Closed runs when this page is closed.
            f.FormClosed += new FormClosedEventHandler(MembershipBrowser_Closed);
            f.Show(this);
        }

        private void helpAccountBillingButton_Click(object sender, EventArgs e)
        {
            Forms.GenericBrowserForm f = new Forms.GenericBrowserForm(
                   string.Format(Properties.Settings.Default.ProfileBillingUrl,
                    HttpUtility.UrlEncode(Properties.Settings.Default.Username),
                    HttpUtility.UrlEncode(Properties.Settings.Default.Password))
                , "Billing & Upgrades");
            f.FormClosed += new FormClosedEventHandler(MembershipBrowser_Closed);
            f.Show(this);
        }

        private void helpSupportWebsiteButton_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.bramero.example");
        }

        private void BlankMapTutorialButton_Click(object sender, EventArgs e)
        {
            Forms.GenericBrowserForm f = new Forms.GenericBrowserForm(Properties.Settings.Default.VideosUrl, "Tutorial Videos");
            f.Show(this);
        }

        private void AppCommandButtonClick_Executed(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.SoundEffects)
            {
                SoundUtility.ButtonClicked();
            }
        }

        private void AppCommandButtonDropDown_Executed(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.SoundEffects)
            {
                SoundUtility.ButtonDropDown();
            }
        }

        private void ribbonTab_MouseEnter(object sender, EventArgs e)
        {
            // play sound on rollover of ribbon tab
            if (Properties.Settings.Default.SoundEffects)
            {
                SoundUtility.ButtonRollover();
            }
        }
        

        private void ribbonTab_Click(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.SoundEffects)
            {
                SoundUtility.Button2Clicked();
            }
        }
        #endregion

        /// <summary>
        /// Runs when a map's tab panel gets focus; a panel with no controls is ignored.
        /// </summary>
        private void ProjectMDI_DockPanel_GotFocus(object sender, EventArgs e)
        {
            if ((sender as PanelDockContainer).Controls.Count > 0)
            {
                Map focusedMap = (Map)(sender as PanelDockContainer).Controls[0];

                // Maps are compared by title, so focusing a map with the active map's title only
                // restarts the DLM timer.
                if (_activeMap.MapTitle != focusedMap.MapTitle)
                {
                    _activeMap = focusedMap;
                    layerDialogForm.Map = focusedMap;
                    legendDialogForm.Map = focusedMap;
                    _activeMap.RaiseRefreshLayers();
                    SetMenus();
                }
                StartRepositionDLMTimer();
            }
        }

        /// <summary>
        /// Closes a map tab: saves the map, drops live resources no other open map uses, and picks
        /// the next active map. When the last map closes outside a reset, the start page returns
        /// and the dialogs' visibility is remembered for the next open.
        /// </summary>
        private void ProjectMDI_DockTabClosing(object sender, DockTabClosingEventArgs e)
        {
            e.RemoveDockTab = true;

            Map closeMap =(Map)((e.DockContainerItem.Control as PanelDockContainer).Controls[0]);
            // Saving and unsubscribing both need the map, so they come before its container is
            // disposed.
            SaveProject(closeMap);
            UnsubscribeLayers(closeMap);
            e.DockContainerItem.Control.Dispose();

            // The closing tab is still counted here, so a count of 1 means the last map is
            // closing.
            if (ProjectMDI.Items.Count == 1)
            {
                ActiveMap = null;
                // A reset reopens a map at once, so it keeps LastOpenedMap and leaves the start
                // page hidden.
                if (!resettingGisEngine)
                {
                    Properties.Settings.Default.LastOpenedMap = "";
                    _showLayerDialogOnOpen = layerDialogForm.Visible;
                    _showLegendDialogOnOpen = legendDialogForm.Visible;
                    layerDialogForm.Hide();
                    legendDialogForm.Hide();
                    BlankStartGroupPanel.Visible = true;
                }
            }
            else
            {
                // Searches from the last tab backward. Only containers still holding a map are
                // taken, which passes over the one just disposed.
                for (int i = ProjectMDI.Items.Count - 1; i >= 0; i--)
                {
                    if (((PanelDockContainer)(ProjectMDI.Items[i] as DockContainerItem).Control).Controls.Count > 0)
                    {
                        _activeMap = (Map)(((PanelDockContainer)(ProjectMDI.Items[i] as DockContainerItem).Control).Controls[0]);
                        break;
                    }
                }

                layerDialogForm.Map = _activeMap;
                legendDialogForm.Map = _activeMap;
                _activeMap.RaiseRefreshLayers();
                SetMenus();
            }
            StartRepositionDLMTimer();
        }

        /// <summary>
        /// A live layer's DLM resource is removed only when no other open map, told apart by
        /// FilePath, has a layer with the same name. Inactive and non-dynamic layers are left
        /// alone.
        /// </summary>
        private void UnsubscribeLayers(Map closeMap)
        {
            foreach (LayerGroup layerGroup in closeMap.Layers)
            {
                foreach (LayerBase layer in layerGroup)
                {
                    if (layer is LayerDynamic && layer.Active)
                    {
                        bool remove = true;

                        for (int i = 0; i < ProjectMDI.Items.Count; i++)
                        {
                            Map map = (Map)((PanelDockContainer)(ProjectMDI.Items[i] as DockContainerItem).Control).Controls[0];
                            if (map.FilePath != closeMap.FilePath && map.Layers.GetLayer(layer.Name) != null)
                            {
                                remove = false;
                            }
                        }

                        if (remove)
                        {
                            DLM.RemoveResource(layer.Name);
                        }
                    }
                }
            }
        }

        private void ribbonPinButton_Click(object sender, EventArgs e)
        {
            this.ribbonControl.Expanded = !this.ribbonControl.Expanded;

            Properties.Settings.Default.ToolbarExpanded = this.RibbonControl.Expanded;
            Properties.Settings.Default.Save();
        }

        private void ribbonControl_BeforeRibbonPanelPopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While a ribbon panel is popped up, the client area starts 95 pixels lower.
            _clientTopMargin = 95;
            if (ClientAreaSizeChanged != null)
            {
                ClientAreaSizeChanged();
            }
        }

        private void ribbonControl_AfterRibbonPanelPopupClose(object sender, EventArgs e)
        {
            // The margin is reset only when the timer ticks, so a panel that pops up again first
            // keeps it, since that stops the timer.
            timerHidePopup.Start();
        }

        private void timerHidePopup_Tick(object sender, EventArgs e)
        {
            timerHidePopup.Stop();

            // The margin is 0, or 25 when the tab strip is always shown.
            _clientTopMargin = 0;
            if (ProjectMDI.AlwaysDisplayDockTab)
            {
                _clientTopMargin += 25;
            }
            if (ClientAreaSizeChanged != null)
            {
                ClientAreaSizeChanged();
            }

            // Selectables are filled again once the client area is back to its normal size.
            if (ActiveMap != null)
            {
                ActiveMap.PopulateSelectables();
            }
        }

        private void ribbonControl_AfterRibbonPanelPopup(object sender, EventArgs e)
        {
            timerHidePopup.Stop();
        }

        private void ProjectMDI_Closing(object sender, BarClosingEventArgs e)
        {
            // prevent tabstrip from closing
            e.Cancel = true;
        }

        private void helpRestoreResetMapButton_Click(object sender, EventArgs e)
        {
            if (ActiveMap == null)
                return;

            // Only Yes replaces the map; No and Cancel both leave it as it is.
            if (MessageBox.Show("Are you sure you want to restore this map to its original version?\n\nNOTE: You will lose any customizations you have made"
                , "Confirm Reset", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                string mapFileName = Path.GetFileName(ActiveMap.FilePath);
                string openFile = ActiveMap.FilePath;
                // The archived copy is looked up by the map's file name in the application data
                // root folder.
                string copyFromFile = Path.Combine(IOUtility.GetApplicationDataFolderRoot(), mapFileName);

                // archived file exists
                if (File.Exists(copyFromFile))
                {
                    if (ProjectMDI.SelectedDockContainerItem != null)
                    {
                        // close along with its open files
                        ProjectMDI.CloseDockTab(ProjectMDI.SelectedDockContainerItem);
                    }

                    // replace local file with archived file
                    File.Copy(copyFromFile, openFile, true);

                    // reopen the project
                    OpenProject(openFile);
                }
                else
                {
                    MessageBox.Show("Sorry, a backup of this map does not exist.", "Map Reset");
                }
            }
        }

        private void ribbonTrialUpgradeButton_Click(object sender, EventArgs e)
        {
            Forms.GenericBrowserForm f = new Forms.GenericBrowserForm(
                   string.Format(Properties.Settings.Default.SubscriptionExpiredUrl,
                    HttpUtility.UrlEncode(Properties.Settings.Default.Username),
                    HttpUtility.UrlEncode(Properties.Settings.Default.Password)), 
                    
                    "Upgrade Account");
            f.FormClosed +=new FormClosedEventHandler(MembershipBrowser_Closed);
            f.StartPosition = FormStartPosition.CenterParent;
            f.Show(this);
        }

        #region start page control events

        private void startSwitchUserButton_Click(object sender, EventArgs e)
        {
            // AutoLogin is saved as false before the form closes, and _SwitchUser is set before
            // Close so it already holds while closing runs.
            Properties.Settings.Default.AutoLogin = false;
            Properties.Settings.Default.Save();
            _SwitchUser = true;
            this.Close();
        }

        #endregion
    }
}
