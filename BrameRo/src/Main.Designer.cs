using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace BrameRo
{
    public partial class Main : Office2007RibbonForm
    {
        private const eTooltipColor TooltipColor = (eTooltipColor)17;

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Main));
            ribbonControl = new RibbonControl();
            ribbonPanelMap = new RibbonPanel();
            ribbonBar1 = new RibbonBar();
            mapViewsScreenCaptureButton = new ButtonItem();
            AppCommandButtonDropDown = new Command(components);
            mapViewsTimedCaptureButton = new ButtonItem();
            AppCommandButtonClick = new Command(components);
            mapViewsCaptureSettings = new ButtonItem();
            mapCaptureAnimationButton = new ButtonItem();
            mapCaptureAnimationResetButton = new ButtonItem();
            mapCaptureAnimationDisableButton = new ButtonItem();
            mapCaptureAnimationSettingsButton = new ButtonItem();
            ribbonCustomize = new RibbonBar();
            mapLayersAddLayerButton = new ButtonItem();
            mapLayersBrowseAllButton = new ButtonItem();
            mapLayersAddRecentButton = new ButtonItem();
            buttonItem2 = new ButtonItem();
            mapLayersAddFromDiskButton = new ButtonItem();
            mapLayersAddFromUrlButton = new ButtonItem();
            mapLayersAddFromUrlTextBox = new TextBoxItem();
            itemContainer5 = new ItemContainer();
            mapLayersAddGroupButton = new ButtonItem();
            mapLayersColorPicker = new ColorPickerDropDown();
            mapLayersPaletteEditorButton = new ButtonItem();
            customizeLockButton = new ButtonItem();
            ribbonDrawing = new RibbonBar();
            itemContainer9 = new ItemContainer();
            mapToolsAddPointButton = new ButtonItem();
            mapDrawingAddPointFromAddressButton = new ButtonItem();
            mapDrawingAddPointFromCoordinateButton = new ButtonItem();
            mapToolsDrawLineButton = new ButtonItem();
            itemContainer21 = new ItemContainer();
            mapDrawingEraseButton = new ButtonItem();
            mapToolsDrawClearButton = new ButtonItem();
            mapToolsDrawExportButton = new ButtonItem();
            ribbonMapTools = new RibbonBar();
            mapToolsPerimeterButton = new ButtonItem();
            mapToolsPerimeterAtAddressButton = new ButtonItem();
            mapToolsPerimeterAtCoordinateButton = new ButtonItem();
            mapToolsPerimeterSettingsButton = new ButtonItem();
            itemContainer3 = new ItemContainer();
            mapToolsMeasureButton = new ButtonItem();
            mapToolsForecastButton = new ButtonItem();
            mapToolsHomeButton = new ButtonItem();
            mapToolsSetHomeFromAddress = new ButtonItem();
            mapToolsSetHomeFromCoordinate = new ButtonItem();
            ribbonMapNavigation = new RibbonBar();
            mapNavigateHomeButton = new ButtonItem();
            mapToolsNavigateButton = new ButtonItem();
            itemContainer10 = new ItemContainer();
            itemContainer13 = new ItemContainer();
            mapToolsZoomButton = new ButtonItem();
            itemContainer17 = new ItemContainer();
            mapViewsLastButton = new ButtonItem();
            mapViewsNextButton = new ButtonItem();
            mapViewsButton = new ButtonItem();
            mapNavigatePresetsHomeButton = new ButtonItem();
            mapViewsAddButton = new ButtonItem();
            mapViewsTextBoxAdd = new TextBoxItem();
            mapViewsClearButton = new ButtonItem();
            ribbonPanel1 = new RibbonPanel();
            ribbonHelpRestore = new RibbonBar();
            itemContainer16 = new ItemContainer();
            helpRestoreReloadMapButton = new ButtonItem();
            helpRestoreResetMapButton = new ButtonItem();
            helpRestoreDialogsButton = new ButtonItem();
            ribbonHelpGuidance = new RibbonBar();
            helpGuidanceDocumentationButton = new ButtonItem();
            itemContainer12 = new ItemContainer();
            helpGuidanceVideosButton = new ButtonItem();
            helpGuidanceFAQButton = new ButtonItem();
            ribbonHelpSupport = new RibbonBar();
            helpSupportAskQuestionButton = new ButtonItem();
            helpSupportWebsiteButton = new ButtonItem();
            ribbonHelpAccount = new RibbonBar();
            helpAccountProfileButton = new ButtonItem();
            helpAccountBillingButton = new ButtonItem();
            ribbonPanelInteract = new RibbonPanel();
            ribbonGroupsPosition = new RibbonBar();
            teamPositionGPSButton = new ButtonItem();
            teamPositionShareButton = new ButtonItem();
            groupsPositionGPSSettingsButton = new ButtonItem();
            ribbonCommunityProfile = new RibbonBar();
            communityProfilePictureButton = new ButtonItem();
            groupProfileContainer = new ItemContainer();
            teamProfileUserNameLabel = new LabelItem();
            itemContainer4 = new ItemContainer();
            teamProfileRankLevelLabel = new LabelItem();
            teamProfileRankLabel = new LabelItem();
            communityProfileStatusTextBox = new TextBoxItem();
            teamProfileEditProfileLink = new LabelItem();
            ribbonBar5 = new RibbonBar();
            teamCollaborateChatButton = new ButtonItem();
            itemContainer8 = new ItemContainer();
            teamCollaborateLogoutButton = new ButtonItem();
            teamCollaborateReconnectButton = new ButtonItem();
            teamCollaborateChatRoomsButton = new ButtonItem();
            teamCollaborateShareViewButton = new ButtonItem();
            teamCollaborateShareMarkerButton = new ButtonItem();
            ribbonPanelInterface = new RibbonPanel();
            ribbonInterfaceEffects = new RibbonBar();
            interfaceSoundButton = new ButtonItem();
            interfaceEffectsAnimatedIconsButton = new ButtonItem();
            ribbonInterfaceThemes = new RibbonBar();
            galleryContainer2 = new GalleryContainer();
            interfaceThemesBlackButton = new ButtonItem();
            AppCommandTheme = new Command(components);
            interfaceThemesBlueButton = new ButtonItem();
            interfaceThemesSilverButton = new ButtonItem();
            interfaceThemesCustomButton = new ButtonItem();
            itemContainer15 = new ItemContainer();
            interfaceThemesColorPicker = new ColorPickerDropDown();
            ribbonInterfaceWindows = new RibbonBar();
            interfaceDialogsLayersButton = new ButtonItem();
            itemContainer11 = new ItemContainer();
            interfaceDialogLegendButton = new ButtonItem();
            interfaceDialogsChatButton = new ButtonItem();
            interfaceDialogsGPSButton = new ButtonItem();
            itemContainer2 = new ItemContainer();
            interfaceDialogSettingsButton = new ButtonItem();
            graphicsquality = new ButtonItem();
            interfaceDialogsQualityLowButton = new ButtonItem();
            AppCommandQuality = new Command(components);
            interfaceDialogsQualityMediumButton = new ButtonItem();
            interfaceDialogsQualityMedHighButton = new ButtonItem();
            interfaceDialogsQualityHighButton = new ButtonItem();
            interfaceDialogTransparencyButton = new ButtonItem();
            labelItem9 = new LabelItem();
            interfaceDialogTransparencyMinSlider = new SliderItem();
            labelItem10 = new LabelItem();
            interfaceDialogTransparencyMaxSlider = new SliderItem();
            interfaceDialogTransparencyDefaultsButton = new ButtonItem();
            interfaceDialogSettingsRedrawButton = new ButtonItem();
            interfaceDialogSettingsResetButton = new ButtonItem();
            ribbonTabMap = new RibbonTabItem();
            ribbonTabGroup = new RibbonTabItem();
            ribbonTabInterface = new RibbonTabItem();
            ribbonTabItem1 = new RibbonTabItem();
            ribbonTrialPeriodLabel = new LabelItem();
            ribbonTrialUpgradeButton = new ButtonItem();
            ribbonClockLocalLabel = new LabelItem();
            ribbonClockUTCLabel = new LabelItem();
            ribbonPinButton = new ButtonItem();
            startButton = new Office2007StartButton();
            startContainer = new ItemContainer();
            startContainer2 = new ItemContainer();
            startContainerCommands = new ItemContainer();
            startNewProjectButton = new ButtonItem();
            startOpenProjectButton = new ButtonItem();
            startOpenPanelButton = new ButtonItem();
            startSaveProjectButton = new ButtonItem();
            startSaveAsButton = new ButtonItem();
            startPrintButton = new ButtonItem();
            startCloseProjectButton = new ButtonItem();
            startContainerMRU = new ItemContainer();
            startMRULabel = new LabelItem();
            startMRUButtonsContainer = new ItemContainer();
            startContainerOptions = new ItemContainer();
            startExitButton = new ButtonItem();
            _jabberClient = new jabber.client.JabberClient(components);
            LayerManager = new DotNetBarManager(components);
            dockSiteBottom = new DockSite();
            dockSiteDocuments = new DockSite();
            ProjectMDI = new Bar();
            BlankStartGroupPanel = new GroupPanel();
            labelX3 = new LabelX();
            labelX4 = new LabelX();
            labelX2 = new LabelX();
            BlankStartOpenMapButton = new ButtonX();
            BlankMapTutorialButton = new ButtonX();
            BlankStartNewMapButton = new ButtonX();
            labelX1 = new LabelX();
            dockSiteLeft = new DockSite();
            dockSiteRight = new DockSite();
            dockSiteBottom2 = new DockSite();
            dockSiteLeft2 = new DockSite();
            dockSiteRight2 = new DockSite();
            dockSiteTop2 = new DockSite();
            dockSiteTop = new DockSite();
            dockContainerItem1 = new DockContainerItem();
            openFileDialog = new OpenFileDialog();
            statusBar = new Bar();
            statusbarStatusLabel = new LabelItem();
            statusBarLongitudeLabel = new LabelItem();
            statusBarLatitudeLabel = new LabelItem();
            labelItem3 = new LabelItem();
            statusBarZoomLevel = new LabelItem();
            dockContainerItem2 = new DockContainerItem();
            timerClock = new System.Windows.Forms.Timer(components);
            comboItem1 = new DevComponents.Editors.ComboItem();
            comboItem2 = new DevComponents.Editors.ComboItem();
            comboItem3 = new DevComponents.Editors.ComboItem();
            comboItem9 = new DevComponents.Editors.ComboItem();
            comboItem10 = new DevComponents.Editors.ComboItem();
            timerSharePosition = new System.Windows.Forms.Timer(components);
            gpsDevice = new GeoFramework.Gps.Nmea.NmeaInterpreter();
            timerGPS = new System.Windows.Forms.Timer(components);
            saveSaveMapProjectsDialog = new SaveFileDialog();
            timerScreenCapture = new System.Windows.Forms.Timer(components);
            folderBrowserDialog1 = new FolderBrowserDialog();
            timerHidePopup = new System.Windows.Forms.Timer(components);
            superTooltip1 = new SuperTooltip();
            timerRepositionDLM = new System.Windows.Forms.Timer(components);
            startSwitchUserButton = new ButtonItem();
            ribbonControl.SuspendLayout();
            ribbonPanelMap.SuspendLayout();
            ribbonPanel1.SuspendLayout();
            ribbonPanelInteract.SuspendLayout();
            ribbonPanelInterface.SuspendLayout();
            dockSiteDocuments.SuspendLayout();
            ((ISupportInitialize)ProjectMDI).BeginInit();
            ProjectMDI.SuspendLayout();
            BlankStartGroupPanel.SuspendLayout();
            ((ISupportInitialize)statusBar).BeginInit();
            SuspendLayout();
            // 
            // ribbonControl
            // 
            ribbonControl.BackgroundStyle.Class = "";
            ribbonControl.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonControl.CaptionHeight = 17;
            ribbonControl.CaptionVisible = true;
            ribbonControl.Controls.Add(ribbonPanelMap);
            ribbonControl.Controls.Add(ribbonPanel1);
            ribbonControl.Controls.Add(ribbonPanelInteract);
            ribbonControl.Controls.Add(ribbonPanelInterface);
            ribbonControl.Dock = DockStyle.Top;
            ribbonControl.EnableQatPlacement = false;
            ribbonControl.Expanded = false;
            ribbonControl.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            ribbonControl.Items.AddRange(new BaseItem[] { ribbonTabMap, ribbonTabGroup, ribbonTabInterface, ribbonTabItem1, ribbonTrialPeriodLabel, ribbonTrialUpgradeButton, ribbonClockLocalLabel, ribbonClockUTCLabel, ribbonPinButton });
            ribbonControl.KeyTipsFont = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            ribbonControl.Location = new Point(5, 1);
            ribbonControl.Margin = new System.Windows.Forms.Padding(0);
            ribbonControl.Name = "ribbonControl";
            ribbonControl.Office2007ColorTable = DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black;
            ribbonControl.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            ribbonControl.QuickToolbarItems.AddRange(new BaseItem[] { startButton });
            ribbonControl.Size = new Size(928, 153);
            ribbonControl.Style = eDotNetBarStyle.Office2007;
            ribbonControl.TabGroupHeight = 14;
            ribbonControl.TabIndex = 0;
            ribbonControl.TitleText = "<font face=\"Gill Sans MT\" size=\"10\">WEATHER <b>DEFENDER</b></font>";
            ribbonControl.BeforeRibbonPanelPopup += new CancelEventHandler(ribbonControl_BeforeRibbonPanelPopup);
            ribbonControl.AfterRibbonPanelPopupClose += new EventHandler(ribbonControl_AfterRibbonPanelPopupClose);
            ribbonControl.AfterRibbonPanelPopup += new EventHandler(ribbonControl_AfterRibbonPanelPopup);
            // 
            // ribbonPanelMap
            // 
            ribbonPanelMap.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            ribbonPanelMap.Controls.Add(ribbonBar1);
            ribbonPanelMap.Controls.Add(ribbonCustomize);
            ribbonPanelMap.Controls.Add(ribbonDrawing);
            ribbonPanelMap.Controls.Add(ribbonMapTools);
            ribbonPanelMap.Controls.Add(ribbonMapNavigation);
            ribbonPanelMap.Dock = DockStyle.Fill;
            ribbonPanelMap.Location = new Point(0, 57);
            ribbonPanelMap.Name = "ribbonPanelMap";
            ribbonPanelMap.Padding = new System.Windows.Forms.Padding(3, 0, 3, 2);
            ribbonPanelMap.Size = new Size(928, 94);
            ribbonPanelMap.Style.Class = "";
            ribbonPanelMap.Style.CornerType = eCornerType.Square;
            ribbonPanelMap.StyleMouseDown.Class = "";
            ribbonPanelMap.StyleMouseDown.CornerType = eCornerType.Square;
            ribbonPanelMap.StyleMouseOver.Class = "";
            ribbonPanelMap.StyleMouseOver.CornerType = eCornerType.Square;
            ribbonPanelMap.TabIndex = 1;
            // 
            // ribbonBar1
            // 
            ribbonBar1.AutoOverflowEnabled = true;
            ribbonBar1.BackgroundMouseOverStyle.Class = "";
            ribbonBar1.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonBar1.BackgroundStyle.Class = "";
            ribbonBar1.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonBar1.ContainerControlProcessDialogKey = true;
            ribbonBar1.Dock = DockStyle.Left;
            ribbonBar1.Items.AddRange(new BaseItem[] { mapViewsScreenCaptureButton, mapCaptureAnimationButton });
            ribbonBar1.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonBar1.Location = new Point(646, 0);
            ribbonBar1.Name = "ribbonBar1";
            ribbonBar1.Size = new Size(119, 92);
            ribbonBar1.Style = eDotNetBarStyle.Office2007;
            ribbonBar1.TabIndex = 9;
            ribbonBar1.Text = "Capture";
            ribbonBar1.TitleStyle.Class = "";
            ribbonBar1.TitleStyle.CornerType = eCornerType.Square;
            ribbonBar1.TitleStyleMouseOver.Class = "";
            ribbonBar1.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // mapViewsScreenCaptureButton
            // 
            mapViewsScreenCaptureButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapViewsScreenCaptureButton.Command = AppCommandButtonDropDown;
            mapViewsScreenCaptureButton.Image = Properties.Resources.ScreenCapture;
            mapViewsScreenCaptureButton.ImageFixedSize = new Size(35, 35);
            mapViewsScreenCaptureButton.ImagePosition = eImagePosition.Top;
            mapViewsScreenCaptureButton.Name = "mapViewsScreenCaptureButton";
            mapViewsScreenCaptureButton.Shortcuts.Add(eShortcut.F10);
            mapViewsScreenCaptureButton.SubItems.AddRange(new BaseItem[] { mapViewsTimedCaptureButton, mapViewsCaptureSettings });
            superTooltip1.SetSuperTooltip(mapViewsScreenCaptureButton, new SuperTooltipInfo("Capture Screenshot (F10)", "", "Captures the current Map as an image file (JPG, GIF, PNG).\r\n\r\nAdditional settings available to customize the output of the screenshot.", null, null, TooltipColor));
            mapViewsScreenCaptureButton.Text = "Screenshot";
            mapViewsScreenCaptureButton.Click += new EventHandler(mapViewsCaptureNowButton_Click);
            // 
            // AppCommandButtonDropDown
            // 
            AppCommandButtonDropDown.Name = "AppCommandButtonDropDown";
            AppCommandButtonDropDown.Executed += new EventHandler(AppCommandButtonDropDown_Executed);
            // 
            // mapViewsTimedCaptureButton
            // 
            mapViewsTimedCaptureButton.AutoCheckOnClick = true;
            mapViewsTimedCaptureButton.Command = AppCommandButtonClick;
            mapViewsTimedCaptureButton.Name = "mapViewsTimedCaptureButton";
            mapViewsTimedCaptureButton.Text = "Start Timed Captures";
            mapViewsTimedCaptureButton.CheckedChanged += new EventHandler(mapViewsTimedCaptureButton_CheckedChanged);
            // 
            // AppCommandButtonClick
            // 
            AppCommandButtonClick.Name = "AppCommandButtonClick";
            AppCommandButtonClick.Executed += new EventHandler(AppCommandButtonClick_Executed);
            // 
            // mapViewsCaptureSettings
            // 
            mapViewsCaptureSettings.BeginGroup = true;
            mapViewsCaptureSettings.Command = AppCommandButtonClick;
            mapViewsCaptureSettings.Image = Properties.Resources.Configuration_Tools;
            mapViewsCaptureSettings.Name = "mapViewsCaptureSettings";
            mapViewsCaptureSettings.Text = "Capture Settings...";
            mapViewsCaptureSettings.Click += new EventHandler(mapViewsCaptureSettings_Click);
            // 
            // mapCaptureAnimationButton
            // 
            mapCaptureAnimationButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapCaptureAnimationButton.Command = AppCommandButtonDropDown;
            mapCaptureAnimationButton.Image = (Image)resources.GetObject("mapCaptureAnimationButton.Image");
            mapCaptureAnimationButton.ImagePosition = eImagePosition.Top;
            mapCaptureAnimationButton.Name = "mapCaptureAnimationButton";
            mapCaptureAnimationButton.Shortcuts.Add(eShortcut.F9);
            mapCaptureAnimationButton.SubItems.AddRange(new BaseItem[] { mapCaptureAnimationResetButton, mapCaptureAnimationDisableButton, mapCaptureAnimationSettingsButton });
            superTooltip1.SetSuperTooltip(mapCaptureAnimationButton, new SuperTooltipInfo("Launch Animation Viewer (F9)", "", "Launches the Animation Viewer to animate the history of your Map. \r\n\r\nAnimation frames are captured every 5 minutes by default.", null, null, TooltipColor));
            mapCaptureAnimationButton.Text = "Animate";
            mapCaptureAnimationButton.Click += new EventHandler(mapCaptureAnimationButton_Click);
            // 
            // mapCaptureAnimationResetButton
            // 
            mapCaptureAnimationResetButton.Command = AppCommandButtonClick;
            mapCaptureAnimationResetButton.Name = "mapCaptureAnimationResetButton";
            mapCaptureAnimationResetButton.Text = "Reset Animation";
            mapCaptureAnimationResetButton.Click += new EventHandler(mapCaptureAnimationResetButton_Click);
            // 
            // mapCaptureAnimationDisableButton
            // 
            mapCaptureAnimationDisableButton.AutoCheckOnClick = true;
            mapCaptureAnimationDisableButton.Name = "mapCaptureAnimationDisableButton";
            mapCaptureAnimationDisableButton.Text = "Disable Animation";
            mapCaptureAnimationDisableButton.CheckedChanged += new EventHandler(mapCaptureAnimationDisableButton_CheckedChanged);
            // 
            // mapCaptureAnimationSettingsButton
            // 
            mapCaptureAnimationSettingsButton.BeginGroup = true;
            mapCaptureAnimationSettingsButton.Command = AppCommandButtonClick;
            mapCaptureAnimationSettingsButton.Image = Properties.Resources.Configuration_Tools;
            mapCaptureAnimationSettingsButton.Name = "mapCaptureAnimationSettingsButton";
            mapCaptureAnimationSettingsButton.Text = "Animation Settings...";
            mapCaptureAnimationSettingsButton.Click += new EventHandler(mapCaptureAnimationSettingsButton_Click);
            // 
            // ribbonCustomize
            // 
            ribbonCustomize.AutoOverflowEnabled = true;
            ribbonCustomize.BackgroundMouseOverStyle.Class = "";
            ribbonCustomize.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonCustomize.BackgroundStyle.Class = "";
            ribbonCustomize.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonCustomize.ContainerControlProcessDialogKey = true;
            ribbonCustomize.Dock = DockStyle.Left;
            ribbonCustomize.Items.AddRange(new BaseItem[] { mapLayersAddLayerButton, itemContainer5, customizeLockButton });
            ribbonCustomize.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonCustomize.Location = new Point(444, 0);
            ribbonCustomize.Name = "ribbonCustomize";
            ribbonCustomize.Size = new Size(202, 92);
            ribbonCustomize.Style = eDotNetBarStyle.Office2007;
            ribbonCustomize.TabIndex = 0;
            ribbonCustomize.Text = "Customize";
            ribbonCustomize.TitleStyle.Class = "";
            ribbonCustomize.TitleStyle.CornerType = eCornerType.Square;
            ribbonCustomize.TitleStyleMouseOver.Class = "";
            ribbonCustomize.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // mapLayersAddLayerButton
            // 
            mapLayersAddLayerButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapLayersAddLayerButton.Command = AppCommandButtonDropDown;
            mapLayersAddLayerButton.Image = Properties.Resources.Layer_Default;
            mapLayersAddLayerButton.ImageFixedSize = new Size(35, 35);
            mapLayersAddLayerButton.ImagePosition = eImagePosition.Top;
            mapLayersAddLayerButton.Name = "mapLayersAddLayerButton";
            mapLayersAddLayerButton.RibbonWordWrap = false;
            mapLayersAddLayerButton.SubItems.AddRange(new BaseItem[] { mapLayersBrowseAllButton, mapLayersAddRecentButton, mapLayersAddFromDiskButton, mapLayersAddFromUrlButton });
            superTooltip1.SetSuperTooltip(mapLayersAddLayerButton, new SuperTooltipInfo("Add Layer Menu", "", "Access the list of Weather and Geography Layers that can be added to your Map.", null, null, TooltipColor));
            mapLayersAddLayerButton.Text = "Add Layer";
            mapLayersAddLayerButton.Click += new EventHandler(mapLayersAddLayerButton_Click);
            // 
            // mapLayersBrowseAllButton
            // 
            mapLayersBrowseAllButton.BeginGroup = true;
            mapLayersBrowseAllButton.Command = AppCommandButtonClick;
            mapLayersBrowseAllButton.Image = Properties.Resources.MapLayer_16_Find;
            mapLayersBrowseAllButton.Name = "mapLayersBrowseAllButton";
            mapLayersBrowseAllButton.Text = "Browse All Layers...";
            mapLayersBrowseAllButton.Tooltip = "Browse our full directory of weather and geography layers.";
            mapLayersBrowseAllButton.Click += new EventHandler(mapLayersAddLayerButton_Click);
            // 
            // mapLayersAddRecentButton
            // 
            mapLayersAddRecentButton.Command = AppCommandButtonDropDown;
            mapLayersAddRecentButton.Image = Properties.Resources.History;
            mapLayersAddRecentButton.Name = "mapLayersAddRecentButton";
            mapLayersAddRecentButton.SubItems.AddRange(new BaseItem[] { buttonItem2 });
            mapLayersAddRecentButton.Text = "Recently Added";
            mapLayersAddRecentButton.ExpandChange += new EventHandler(mapLayersAddRecentButton_ExpandChange);
            // 
            // buttonItem2
            // 
            buttonItem2.Enabled = false;
            buttonItem2.Name = "buttonItem2";
            buttonItem2.Text = "(none)";
            // 
            // mapLayersAddFromDiskButton
            // 
            mapLayersAddFromDiskButton.Command = AppCommandButtonClick;
            mapLayersAddFromDiskButton.Image = Properties.Resources.Save_16;
            mapLayersAddFromDiskButton.Name = "mapLayersAddFromDiskButton";
            mapLayersAddFromDiskButton.Text = "Import GIS from Disk...";
            mapLayersAddFromDiskButton.Tooltip = "Add a layer from your hard drive or external disk";
            mapLayersAddFromDiskButton.Click += new EventHandler(mapLayersAddFromDiskButton_Click);
            // 
            // mapLayersAddFromUrlButton
            // 
            mapLayersAddFromUrlButton.Command = AppCommandButtonDropDown;
            mapLayersAddFromUrlButton.Image = Properties.Resources.Internet1;
            mapLayersAddFromUrlButton.Name = "mapLayersAddFromUrlButton";
            mapLayersAddFromUrlButton.SubItems.AddRange(new BaseItem[] { mapLayersAddFromUrlTextBox });
            mapLayersAddFromUrlButton.Text = "Import GIS from URL";
            mapLayersAddFromUrlButton.Tooltip = "Add a layer from the Internet";
            // 
            // mapLayersAddFromUrlTextBox
            // 
            mapLayersAddFromUrlTextBox.Name = "mapLayersAddFromUrlTextBox";
            mapLayersAddFromUrlTextBox.TextBoxWidth = 200;
            mapLayersAddFromUrlTextBox.WatermarkColor = SystemColors.GrayText;
            mapLayersAddFromUrlTextBox.KeyDown += new KeyEventHandler(mapLayersAddFromUrlTextBox_KeyDown);
            // 
            // itemContainer5
            // 
            itemContainer5.BackgroundStyle.Class = "";
            itemContainer5.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer5.LayoutOrientation = eOrientation.Vertical;
            itemContainer5.Name = "itemContainer5";
            itemContainer5.SubItems.AddRange(new BaseItem[] { mapLayersAddGroupButton, mapLayersColorPicker, mapLayersPaletteEditorButton });
            // 
            // mapLayersAddGroupButton
            // 
            mapLayersAddGroupButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapLayersAddGroupButton.Command = AppCommandButtonClick;
            mapLayersAddGroupButton.Image = Properties.Resources.Group_MapLayers_16;
            mapLayersAddGroupButton.Name = "mapLayersAddGroupButton";
            superTooltip1.SetSuperTooltip(mapLayersAddGroupButton, new SuperTooltipInfo("Add Layer Group", "", "Adds a new Layer Grouping in the Map Layers Dialog Window.\r\n\r\nUse this feature to better organize your Layers.", null, null, TooltipColor));
            mapLayersAddGroupButton.Text = "Add Group";
            mapLayersAddGroupButton.Click += new EventHandler(mapLayersAddGroupButton_Click);
            // 
            // mapLayersColorPicker
            // 
            mapLayersColorPicker.AutoExpandOnClick = true;
            mapLayersColorPicker.ButtonStyle = eButtonStyle.ImageAndText;
            mapLayersColorPicker.Command = AppCommandButtonDropDown;
            mapLayersColorPicker.Image = Properties.Resources.LayerOcean;
            mapLayersColorPicker.Name = "mapLayersColorPicker";
            superTooltip1.SetSuperTooltip(mapLayersColorPicker, new SuperTooltipInfo("Background Color", "", "Change the base (background) color of the Map.", null, null, TooltipColor));
            mapLayersColorPicker.Text = "Back Color";
            mapLayersColorPicker.SelectedColorChanged += new EventHandler(mapLayersColorPicker_SelectedColorChanged);
            // 
            // mapLayersPaletteEditorButton
            // 
            mapLayersPaletteEditorButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapLayersPaletteEditorButton.Command = AppCommandButtonClick;
            mapLayersPaletteEditorButton.Image = Properties.Resources.Art_16;
            mapLayersPaletteEditorButton.Name = "mapLayersPaletteEditorButton";
            mapLayersPaletteEditorButton.Shortcuts.Add(eShortcut.F4);
            superTooltip1.SetSuperTooltip(mapLayersPaletteEditorButton, new SuperTooltipInfo("Launch Palette Editor (F4)", "", "Launches the Palette Editor which allows you to modify the color palettes used to generate certain types of Layers, such as Radar.", null, null, TooltipColor));
            mapLayersPaletteEditorButton.Text = "Palette Editor";
            mapLayersPaletteEditorButton.Click += new EventHandler(mapLayersPaletteEditorButton_Click);
            // 
            // customizeLockButton
            // 
            customizeLockButton.ButtonStyle = eButtonStyle.ImageAndText;
            customizeLockButton.Image = Properties.Resources.Symbol_Security2;
            customizeLockButton.ImagePosition = eImagePosition.Top;
            customizeLockButton.Name = "customizeLockButton";
            customizeLockButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(customizeLockButton, new SuperTooltipInfo("Lock/Unlock Map", "", "When locked, your map cannot be customized.\r\n\r\nUse this feature to prevent accidental changes to your map layout.", null, null, TooltipColor));
            customizeLockButton.Text = "Locked";
            customizeLockButton.Click += new EventHandler(customizeLockButton_Click);
            // 
            // ribbonDrawing
            // 
            ribbonDrawing.AutoOverflowEnabled = true;
            ribbonDrawing.BackgroundMouseOverStyle.Class = "";
            ribbonDrawing.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonDrawing.BackgroundStyle.Class = "";
            ribbonDrawing.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonDrawing.ContainerControlProcessDialogKey = true;
            ribbonDrawing.Dock = DockStyle.Left;
            ribbonDrawing.Items.AddRange(new BaseItem[] { itemContainer9 });
            ribbonDrawing.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonDrawing.Location = new Point(353, 0);
            ribbonDrawing.Name = "ribbonDrawing";
            ribbonDrawing.Size = new Size(91, 92);
            ribbonDrawing.Style = eDotNetBarStyle.Office2007;
            ribbonDrawing.TabIndex = 12;
            ribbonDrawing.Text = "Drawing";
            ribbonDrawing.TitleStyle.Class = "";
            ribbonDrawing.TitleStyle.CornerType = eCornerType.Square;
            ribbonDrawing.TitleStyleMouseOver.Class = "";
            ribbonDrawing.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // itemContainer9
            // 
            itemContainer9.BackgroundStyle.Class = "";
            itemContainer9.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer9.LayoutOrientation = eOrientation.Vertical;
            itemContainer9.Name = "itemContainer9";
            itemContainer9.SubItems.AddRange(new BaseItem[] { mapToolsAddPointButton, mapToolsDrawLineButton, itemContainer21 });
            // 
            // mapToolsAddPointButton
            // 
            mapToolsAddPointButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapToolsAddPointButton.Command = AppCommandButtonClick;
            mapToolsAddPointButton.Image = Properties.Resources.Push_Pin;
            mapToolsAddPointButton.Name = "mapToolsAddPointButton";
            mapToolsAddPointButton.SubItems.AddRange(new BaseItem[] { mapDrawingAddPointFromAddressButton, mapDrawingAddPointFromCoordinateButton });
            superTooltip1.SetSuperTooltip(mapToolsAddPointButton, new SuperTooltipInfo("Add Point", "", "Adds a custom point to the Map.\r\n\r\nUse this tool to add custom points, icons, and labels to your Map.", null, null, TooltipColor));
            mapToolsAddPointButton.Text = "Add Point";
            mapToolsAddPointButton.Click += new EventHandler(mapToolsAddPointButton_Click);
            // 
            // mapDrawingAddPointFromAddressButton
            // 
            mapDrawingAddPointFromAddressButton.Image = Properties.Resources.Push_Pin;
            mapDrawingAddPointFromAddressButton.Name = "mapDrawingAddPointFromAddressButton";
            mapDrawingAddPointFromAddressButton.Text = "Add Point at Address";
            mapDrawingAddPointFromAddressButton.Click += new EventHandler(mapDrawingAddPointFromAddressButton_Click);
            // 
            // mapDrawingAddPointFromCoordinateButton
            // 
            mapDrawingAddPointFromCoordinateButton.Image = Properties.Resources.Push_Pin;
            mapDrawingAddPointFromCoordinateButton.Name = "mapDrawingAddPointFromCoordinateButton";
            mapDrawingAddPointFromCoordinateButton.Text = "Add Point at Coordinate";
            mapDrawingAddPointFromCoordinateButton.Click += new EventHandler(mapDrawingAddPointFromCoordinateButton_Click);
            // 
            // mapToolsDrawLineButton
            // 
            mapToolsDrawLineButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapToolsDrawLineButton.Image = Properties.Resources.Edit_2;
            mapToolsDrawLineButton.Name = "mapToolsDrawLineButton";
            superTooltip1.SetSuperTooltip(mapToolsDrawLineButton, new SuperTooltipInfo("Draw Line Tool", "", "Draws a straight line on the Map.\r\n\r\nUse this tool to draw and label lines on your Map.", null, null, TooltipColor));
            mapToolsDrawLineButton.Text = "Draw Line";
            mapToolsDrawLineButton.Click += new EventHandler(mapToolsDrawLine_Click);
            // 
            // itemContainer21
            // 
            itemContainer21.BackgroundStyle.Class = "";
            itemContainer21.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer21.ItemSpacing = 2;
            itemContainer21.Name = "itemContainer21";
            itemContainer21.SubItems.AddRange(new BaseItem[] { mapDrawingEraseButton, mapToolsDrawClearButton, mapToolsDrawExportButton });
            // 
            // mapDrawingEraseButton
            // 
            mapDrawingEraseButton.Image = Properties.Resources.Eraser_16;
            mapDrawingEraseButton.Name = "mapDrawingEraseButton";
            superTooltip1.SetSuperTooltip(mapDrawingEraseButton, new SuperTooltipInfo("Erase Tool", "", "Erase individual points or lines", null, null, TooltipColor));
            mapDrawingEraseButton.Click += new EventHandler(mapDrawingEraseButton_Click);
            // 
            // mapToolsDrawClearButton
            // 
            mapToolsDrawClearButton.BeginGroup = true;
            mapToolsDrawClearButton.Image = Properties.Resources.Clean_Up;
            mapToolsDrawClearButton.Name = "mapToolsDrawClearButton";
            superTooltip1.SetSuperTooltip(mapToolsDrawClearButton, new SuperTooltipInfo("Clear Drawings", "", "Clears all drawings from the Map.", null, null, TooltipColor));
            mapToolsDrawClearButton.Click += new EventHandler(mapToolsDrawClearButton_Click);
            // 
            // mapToolsDrawExportButton
            // 
            mapToolsDrawExportButton.BeginGroup = true;
            mapToolsDrawExportButton.Image = Properties.Resources.Save_As;
            mapToolsDrawExportButton.Name = "mapToolsDrawExportButton";
            superTooltip1.SetSuperTooltip(mapToolsDrawExportButton, new SuperTooltipInfo("Export Drawings", "", "Export Drawings to a saved layer.\r\n\r\nUse this feature to store drawings you have made to a separate layer you can import into other Maps or GIS applications.", null, null, TooltipColor));
            mapToolsDrawExportButton.Click += new EventHandler(mapToolsDrawExportButton_Click);
            // 
            // ribbonMapTools
            // 
            ribbonMapTools.AutoOverflowEnabled = true;
            ribbonMapTools.BackgroundMouseOverStyle.Class = "";
            ribbonMapTools.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonMapTools.BackgroundStyle.Class = "";
            ribbonMapTools.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonMapTools.ContainerControlProcessDialogKey = true;
            ribbonMapTools.Dock = DockStyle.Left;
            ribbonMapTools.Items.AddRange(new BaseItem[] { mapToolsPerimeterButton, itemContainer3 });
            ribbonMapTools.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonMapTools.Location = new Point(204, 0);
            ribbonMapTools.Name = "ribbonMapTools";
            ribbonMapTools.Size = new Size(149, 92);
            ribbonMapTools.Style = eDotNetBarStyle.Office2007;
            ribbonMapTools.TabIndex = 11;
            ribbonMapTools.Text = "Tools";
            ribbonMapTools.TitleStyle.Class = "";
            ribbonMapTools.TitleStyle.CornerType = eCornerType.Square;
            ribbonMapTools.TitleStyleMouseOver.Class = "";
            ribbonMapTools.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // mapToolsPerimeterButton
            // 
            mapToolsPerimeterButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapToolsPerimeterButton.Command = AppCommandButtonClick;
            mapToolsPerimeterButton.Image = Properties.Resources.Radar;
            mapToolsPerimeterButton.ImageFixedSize = new Size(35, 35);
            mapToolsPerimeterButton.ImagePosition = eImagePosition.Top;
            mapToolsPerimeterButton.Name = "mapToolsPerimeterButton";
            mapToolsPerimeterButton.Shortcuts.Add(eShortcut.CtrlShiftP);
            mapToolsPerimeterButton.SubItems.AddRange(new BaseItem[] { mapToolsPerimeterAtAddressButton, mapToolsPerimeterAtCoordinateButton, mapToolsPerimeterSettingsButton });
            mapToolsPerimeterButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(mapToolsPerimeterButton, new SuperTooltipInfo("Create Alert Perimeter (Ctrl+Shift+P)", "", resources.GetString("mapToolsPerimeterButton.SuperTooltip"), null, null, TooltipColor));
            mapToolsPerimeterButton.Text = "Perimeter";
            mapToolsPerimeterButton.Click += new EventHandler(mapToolsAlertButton_Click);
            // 
            // mapToolsPerimeterAtAddressButton
            // 
            mapToolsPerimeterAtAddressButton.Image = Properties.Resources.Perimeter;
            mapToolsPerimeterAtAddressButton.Name = "mapToolsPerimeterAtAddressButton";
            mapToolsPerimeterAtAddressButton.Text = "Create Perimeter at Address";
            mapToolsPerimeterAtAddressButton.Click += new EventHandler(mapToolsPerimeterAtAddressButton_Click);
            // 
            // mapToolsPerimeterAtCoordinateButton
            // 
            mapToolsPerimeterAtCoordinateButton.Image = Properties.Resources.Perimeter;
            mapToolsPerimeterAtCoordinateButton.Name = "mapToolsPerimeterAtCoordinateButton";
            mapToolsPerimeterAtCoordinateButton.Text = "Create Perimeter at Coordinate";
            mapToolsPerimeterAtCoordinateButton.Click += new EventHandler(mapToolsPerimeterAtCoordinateButton_Click);
            // 
            // mapToolsPerimeterSettingsButton
            // 
            mapToolsPerimeterSettingsButton.BeginGroup = true;
            mapToolsPerimeterSettingsButton.Image = Properties.Resources.Configuration_Tools;
            mapToolsPerimeterSettingsButton.Name = "mapToolsPerimeterSettingsButton";
            mapToolsPerimeterSettingsButton.Text = "Perimeter Settings";
            // 
            // itemContainer3
            // 
            itemContainer3.BackgroundStyle.Class = "";
            itemContainer3.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer3.LayoutOrientation = eOrientation.Vertical;
            itemContainer3.Name = "itemContainer3";
            itemContainer3.SubItems.AddRange(new BaseItem[] { mapToolsMeasureButton, mapToolsForecastButton, mapToolsHomeButton });
            // 
            // mapToolsMeasureButton
            // 
            mapToolsMeasureButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapToolsMeasureButton.Command = AppCommandButtonClick;
            mapToolsMeasureButton.Image = Properties.Resources.Ruler_Wood;
            mapToolsMeasureButton.Name = "mapToolsMeasureButton";
            mapToolsMeasureButton.Shortcuts.Add(eShortcut.CtrlShiftM);
            superTooltip1.SetSuperTooltip(mapToolsMeasureButton, new SuperTooltipInfo("Measure Tool (Ctrl+Shift+M)", "", "Measures a distance between two points.\r\n\r\nUse this tool to measure a distance (in miles) between two points on your map.", null, null, TooltipColor));
            mapToolsMeasureButton.Text = "Measure";
            mapToolsMeasureButton.Click += new EventHandler(mapToolsMeasureButton_Click);
            // 
            // mapToolsForecastButton
            // 
            mapToolsForecastButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapToolsForecastButton.Command = AppCommandButtonClick;
            mapToolsForecastButton.Image = Properties.Resources.Weather_Partially_Cloudy;
            mapToolsForecastButton.Name = "mapToolsForecastButton";
            mapToolsForecastButton.Shortcuts.Add(eShortcut.CtrlShiftF);
            superTooltip1.SetSuperTooltip(mapToolsForecastButton, new SuperTooltipInfo("Forecast Tool (Ctrl+Shift+F)", "", "Gets a 7-day forecast for any location on the Map.", null, null, TooltipColor));
            mapToolsForecastButton.Text = "Forecast";
            mapToolsForecastButton.Click += new EventHandler(mapToolsForecastButton_Click);
            // 
            // mapToolsHomeButton
            // 
            mapToolsHomeButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapToolsHomeButton.Command = AppCommandButtonClick;
            mapToolsHomeButton.Image = Properties.Resources.Home_16;
            mapToolsHomeButton.Name = "mapToolsHomeButton";
            mapToolsHomeButton.Shortcuts.Add(eShortcut.CtrlShiftH);
            mapToolsHomeButton.SubItems.AddRange(new BaseItem[] { mapToolsSetHomeFromAddress, mapToolsSetHomeFromCoordinate });
            superTooltip1.SetSuperTooltip(mapToolsHomeButton, new SuperTooltipInfo("Set Home Location (Ctrl+Shift+H)", "", resources.GetString("mapToolsHomeButton.SuperTooltip"), null, null, TooltipColor));
            mapToolsHomeButton.Text = "Set Home";
            mapToolsHomeButton.Click += new EventHandler(mapToolsHomeButton_Click);
            // 
            // mapToolsSetHomeFromAddress
            // 
            mapToolsSetHomeFromAddress.Image = Properties.Resources.Home_16;
            mapToolsSetHomeFromAddress.Name = "mapToolsSetHomeFromAddress";
            mapToolsSetHomeFromAddress.Text = "Set Home from Address";
            mapToolsSetHomeFromAddress.Click += new EventHandler(mapToolsSetHomeFromAddress_Click);
            // 
            // mapToolsSetHomeFromCoordinate
            // 
            mapToolsSetHomeFromCoordinate.Image = Properties.Resources.Home_16;
            mapToolsSetHomeFromCoordinate.Name = "mapToolsSetHomeFromCoordinate";
            mapToolsSetHomeFromCoordinate.Text = "Set Home from Coordinate";
            mapToolsSetHomeFromCoordinate.Click += new EventHandler(mapToolsSetHomeFromCoordinate_Click);
            // 
            // ribbonMapNavigation
            // 
            ribbonMapNavigation.AutoOverflowEnabled = true;
            ribbonMapNavigation.BackgroundMouseOverStyle.Class = "";
            ribbonMapNavigation.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonMapNavigation.BackgroundStyle.Class = "";
            ribbonMapNavigation.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonMapNavigation.ContainerControlProcessDialogKey = true;
            ribbonMapNavigation.Dock = DockStyle.Left;
            ribbonMapNavigation.Items.AddRange(new BaseItem[] { mapNavigateHomeButton, mapToolsNavigateButton, itemContainer10 });
            ribbonMapNavigation.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonMapNavigation.Location = new Point(3, 0);
            ribbonMapNavigation.Name = "ribbonMapNavigation";
            ribbonMapNavigation.Size = new Size(201, 92);
            ribbonMapNavigation.Style = eDotNetBarStyle.Office2007;
            ribbonMapNavigation.TabIndex = 1;
            ribbonMapNavigation.Text = "Navigate";
            ribbonMapNavigation.TitleStyle.Class = "";
            ribbonMapNavigation.TitleStyle.CornerType = eCornerType.Square;
            ribbonMapNavigation.TitleStyleMouseOver.Class = "";
            ribbonMapNavigation.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // mapNavigateHomeButton
            // 
            mapNavigateHomeButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapNavigateHomeButton.Image = Properties.Resources.Home;
            mapNavigateHomeButton.ImagePosition = eImagePosition.Top;
            mapNavigateHomeButton.Name = "mapNavigateHomeButton";
            mapNavigateHomeButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(mapNavigateHomeButton, new SuperTooltipInfo("Go to Home", "", "Immediately moves the map to your Home location.\r\n\r\nUse this button if you have repositioned the map away from your home location and want to jump back.", null, null, TooltipColor));
            mapNavigateHomeButton.Text = "Home";
            mapNavigateHomeButton.Click += new EventHandler(mapNavigateHomeButton_Click);
            // 
            // mapToolsNavigateButton
            // 
            mapToolsNavigateButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapToolsNavigateButton.Command = AppCommandButtonClick;
            mapToolsNavigateButton.Image = Properties.Resources.Select_Globe_48;
            mapToolsNavigateButton.ImagePosition = eImagePosition.Top;
            mapToolsNavigateButton.Name = "mapToolsNavigateButton";
            mapToolsNavigateButton.RibbonWordWrap = false;
            mapToolsNavigateButton.Shortcuts.Add(eShortcut.CtrlShiftN);
            mapToolsNavigateButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(mapToolsNavigateButton, new SuperTooltipInfo("Navigate Tool (Ctrl+Shift+N)", "", "Primary tool for Navigation (panning and zooming) the Map view.\r\n\r\nUse left-click and drag to pan, mousewheel to zoom. You may also right-click and drag to zoom.\r\n\r\n", null, null, TooltipColor));
            mapToolsNavigateButton.Text = "Pan/Zoom";
            mapToolsNavigateButton.Click += new EventHandler(mapToolsNavigateButton_Click);
            // 
            // itemContainer10
            // 
            itemContainer10.BackgroundStyle.Class = "";
            itemContainer10.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer10.LayoutOrientation = eOrientation.Vertical;
            itemContainer10.MinimumSize = new Size(28, 0);
            itemContainer10.Name = "itemContainer10";
            itemContainer10.SubItems.AddRange(new BaseItem[] { itemContainer13, itemContainer17, mapViewsButton });
            itemContainer10.Click += new EventHandler(mapToolsZoomButton_Click);
            // 
            // itemContainer13
            // 
            itemContainer13.BackgroundStyle.Class = "";
            itemContainer13.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer13.Name = "itemContainer13";
            itemContainer13.SubItems.AddRange(new BaseItem[] { mapToolsZoomButton });
            // 
            // mapToolsZoomButton
            // 
            mapToolsZoomButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapToolsZoomButton.Command = AppCommandButtonClick;
            mapToolsZoomButton.Image = Properties.Resources.ZoomBox;
            mapToolsZoomButton.Name = "mapToolsZoomButton";
            mapToolsZoomButton.Shortcuts.Add(eShortcut.CtrlShiftZ);
            mapToolsZoomButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(mapToolsZoomButton, new SuperTooltipInfo("Zoom Box Tool (Ctrl+Shift+Z)", "", "Zooms the Map to a box you draw.", null, null, TooltipColor));
            mapToolsZoomButton.Text = "Zoom Box";
            mapToolsZoomButton.Click += new EventHandler(mapToolsZoomButton_Click);
            // 
            // itemContainer17
            // 
            itemContainer17.BackgroundStyle.Class = "";
            itemContainer17.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer17.ItemSpacing = 4;
            itemContainer17.Name = "itemContainer17";
            itemContainer17.SubItems.AddRange(new BaseItem[] { mapViewsLastButton, mapViewsNextButton });
            // 
            // mapViewsLastButton
            // 
            mapViewsLastButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapViewsLastButton.Command = AppCommandButtonClick;
            mapViewsLastButton.Enabled = false;
            mapViewsLastButton.Image = Properties.Resources.Undo2;
            mapViewsLastButton.ImageFixedSize = new Size(16, 16);
            mapViewsLastButton.Name = "mapViewsLastButton";
            mapViewsLastButton.Shortcuts.Add(eShortcut.CtrlZ);
            mapViewsLastButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(mapViewsLastButton, new SuperTooltipInfo("Back to Previous View (Ctrl+Z)", "", "Returns to the last position on the Map.", null, null, TooltipColor));
            mapViewsLastButton.Text = "Back";
            mapViewsLastButton.Click += new EventHandler(mapViewsLastButton_Click);
            // 
            // mapViewsNextButton
            // 
            mapViewsNextButton.Command = AppCommandButtonClick;
            mapViewsNextButton.Enabled = false;
            mapViewsNextButton.Image = Properties.Resources.Redo2;
            mapViewsNextButton.ImageFixedSize = new Size(16, 16);
            mapViewsNextButton.Name = "mapViewsNextButton";
            mapViewsNextButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(mapViewsNextButton, new SuperTooltipInfo("Forward to Next View", "", "Advances to the more recent Map position, if the Back button was clicked.", null, null, TooltipColor));
            mapViewsNextButton.Click += new EventHandler(mapViewsNextButton_Click);
            // 
            // mapViewsButton
            // 
            mapViewsButton.AutoExpandOnClick = true;
            mapViewsButton.ButtonStyle = eButtonStyle.ImageAndText;
            mapViewsButton.Command = AppCommandButtonDropDown;
            mapViewsButton.Image = Properties.Resources.Globe_View_16;
            mapViewsButton.Name = "mapViewsButton";
            mapViewsButton.PopupAnimation = (ePopupAnimation)4;
            mapViewsButton.PopupWidth = 300;
            mapViewsButton.SubItems.AddRange(new BaseItem[] { mapNavigatePresetsHomeButton, mapViewsAddButton, mapViewsClearButton });
            superTooltip1.SetSuperTooltip(mapViewsButton, new SuperTooltipInfo("Preset Views", "", resources.GetString("mapViewsButton.SuperTooltip"), null, null, TooltipColor));
            mapViewsButton.Text = " Presets";
            // 
            // mapNavigatePresetsHomeButton
            // 
            mapNavigatePresetsHomeButton.Command = AppCommandButtonClick;
            mapNavigatePresetsHomeButton.Image = Properties.Resources.Home_16;
            mapNavigatePresetsHomeButton.Name = "mapNavigatePresetsHomeButton";
            mapNavigatePresetsHomeButton.Text = "Center Home";
            mapNavigatePresetsHomeButton.Click += new EventHandler(mapNavigatePresetsHomeButton_Click);
            // 
            // mapViewsAddButton
            // 
            mapViewsAddButton.BeginGroup = true;
            mapViewsAddButton.Command = AppCommandButtonDropDown;
            mapViewsAddButton.Name = "mapViewsAddButton";
            mapViewsAddButton.SubItems.AddRange(new BaseItem[] { mapViewsTextBoxAdd });
            mapViewsAddButton.Text = "Save Current";
            // 
            // mapViewsTextBoxAdd
            // 
            mapViewsTextBoxAdd.Name = "mapViewsTextBoxAdd";
            mapViewsTextBoxAdd.TextBoxWidth = 125;
            mapViewsTextBoxAdd.WatermarkColor = SystemColors.GrayText;
            mapViewsTextBoxAdd.KeyDown += new KeyEventHandler(MapViewsTextBoxAdd_KeyDown);
            // 
            // mapViewsClearButton
            // 
            mapViewsClearButton.Command = AppCommandButtonClick;
            mapViewsClearButton.Image = Properties.Resources.Delete;
            mapViewsClearButton.Name = "mapViewsClearButton";
            mapViewsClearButton.Text = "Clear List";
            mapViewsClearButton.Click += new EventHandler(mapViewsClearButton_Click);
            // 
            // ribbonPanel1
            // 
            ribbonPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            ribbonPanel1.Controls.Add(ribbonHelpRestore);
            ribbonPanel1.Controls.Add(ribbonHelpGuidance);
            ribbonPanel1.Controls.Add(ribbonHelpSupport);
            ribbonPanel1.Controls.Add(ribbonHelpAccount);
            ribbonPanel1.Dock = DockStyle.Fill;
            ribbonPanel1.Location = new Point(0, 57);
            ribbonPanel1.Name = "ribbonPanel1";
            ribbonPanel1.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            ribbonPanel1.Size = new Size(928, 94);
            ribbonPanel1.Style.Class = "";
            ribbonPanel1.Style.CornerType = eCornerType.Square;
            ribbonPanel1.StyleMouseDown.Class = "";
            ribbonPanel1.StyleMouseDown.CornerType = eCornerType.Square;
            ribbonPanel1.StyleMouseOver.Class = "";
            ribbonPanel1.StyleMouseOver.CornerType = eCornerType.Square;
            ribbonPanel1.TabIndex = 6;
            ribbonPanel1.Visible = false;
            // 
            // ribbonHelpRestore
            // 
            ribbonHelpRestore.AutoOverflowEnabled = true;
            ribbonHelpRestore.BackgroundMouseOverStyle.Class = "";
            ribbonHelpRestore.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonHelpRestore.BackgroundStyle.Class = "";
            ribbonHelpRestore.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonHelpRestore.ContainerControlProcessDialogKey = true;
            ribbonHelpRestore.Dock = DockStyle.Left;
            ribbonHelpRestore.Items.AddRange(new BaseItem[] { itemContainer16 });
            ribbonHelpRestore.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonHelpRestore.Location = new Point(357, 0);
            ribbonHelpRestore.Name = "ribbonHelpRestore";
            ribbonHelpRestore.Size = new Size(142, 91);
            ribbonHelpRestore.Style = eDotNetBarStyle.Office2007;
            ribbonHelpRestore.TabIndex = 2;
            ribbonHelpRestore.Text = "Restore";
            ribbonHelpRestore.TitleStyle.Class = "";
            ribbonHelpRestore.TitleStyle.CornerType = eCornerType.Square;
            ribbonHelpRestore.TitleStyleMouseOver.Class = "";
            ribbonHelpRestore.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // itemContainer16
            // 
            itemContainer16.BackgroundStyle.Class = "";
            itemContainer16.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer16.LayoutOrientation = eOrientation.Vertical;
            itemContainer16.Name = "itemContainer16";
            itemContainer16.SubItems.AddRange(new BaseItem[] { helpRestoreReloadMapButton, helpRestoreResetMapButton, helpRestoreDialogsButton });
            // 
            // helpRestoreReloadMapButton
            // 
            helpRestoreReloadMapButton.ButtonStyle = eButtonStyle.ImageAndText;
            helpRestoreReloadMapButton.Command = AppCommandButtonClick;
            helpRestoreReloadMapButton.Image = Properties.Resources.Refresh;
            helpRestoreReloadMapButton.ImagePaddingHorizontal = 12;
            helpRestoreReloadMapButton.Name = "helpRestoreReloadMapButton";
            helpRestoreReloadMapButton.Shortcuts.Add(eShortcut.F5);
            helpRestoreReloadMapButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(helpRestoreReloadMapButton, new SuperTooltipInfo("Reload Map (F5)", "", "Forces a reload of the currently open Map.\r\n\r\nUse this function if your Map appears to be stuck and is no longer responding.", null, null, TooltipColor));
            helpRestoreReloadMapButton.Text = "Reload Map";
            helpRestoreReloadMapButton.Click += new EventHandler(helpRestoreMapButton_Click);
            // 
            // helpRestoreResetMapButton
            // 
            helpRestoreResetMapButton.ButtonStyle = eButtonStyle.ImageAndText;
            helpRestoreResetMapButton.Image = Properties.Resources.OrganizeLayers;
            helpRestoreResetMapButton.ImagePaddingHorizontal = 12;
            helpRestoreResetMapButton.Name = "helpRestoreResetMapButton";
            superTooltip1.SetSuperTooltip(helpRestoreResetMapButton, new SuperTooltipInfo("Reset Map To Default", "", "Restores currently open map to original version.", null, null, TooltipColor));
            helpRestoreResetMapButton.Text = "Reset Map to Default";
            helpRestoreResetMapButton.Click += new EventHandler(helpRestoreResetMapButton_Click);
            // 
            // helpRestoreDialogsButton
            // 
            helpRestoreDialogsButton.ButtonStyle = eButtonStyle.ImageAndText;
            helpRestoreDialogsButton.Command = AppCommandButtonClick;
            helpRestoreDialogsButton.Image = Properties.Resources.DialogWindowIcon_16;
            helpRestoreDialogsButton.ImagePaddingHorizontal = 12;
            helpRestoreDialogsButton.Name = "helpRestoreDialogsButton";
            superTooltip1.SetSuperTooltip(helpRestoreDialogsButton, new SuperTooltipInfo("Reset Dialog Windows", "", "Returns all Dialog Windows to their original on-screen positions.", null, null, TooltipColor));
            helpRestoreDialogsButton.Text = "Reset Dialogs";
            helpRestoreDialogsButton.Click += new EventHandler(interfaceDialogSettingsResetButton_Click);
            // 
            // ribbonHelpGuidance
            // 
            ribbonHelpGuidance.AutoOverflowEnabled = true;
            ribbonHelpGuidance.BackgroundMouseOverStyle.Class = "";
            ribbonHelpGuidance.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonHelpGuidance.BackgroundStyle.Class = "";
            ribbonHelpGuidance.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonHelpGuidance.ContainerControlProcessDialogKey = true;
            ribbonHelpGuidance.Dock = DockStyle.Left;
            ribbonHelpGuidance.Items.AddRange(new BaseItem[] { helpGuidanceDocumentationButton, itemContainer12 });
            ribbonHelpGuidance.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonHelpGuidance.Location = new Point(221, 0);
            ribbonHelpGuidance.Name = "ribbonHelpGuidance";
            ribbonHelpGuidance.Size = new Size(136, 91);
            ribbonHelpGuidance.Style = eDotNetBarStyle.Office2007;
            ribbonHelpGuidance.TabIndex = 0;
            ribbonHelpGuidance.Text = "Guidance";
            ribbonHelpGuidance.TitleStyle.Class = "";
            ribbonHelpGuidance.TitleStyle.CornerType = eCornerType.Square;
            ribbonHelpGuidance.TitleStyleMouseOver.Class = "";
            ribbonHelpGuidance.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // helpGuidanceDocumentationButton
            // 
            helpGuidanceDocumentationButton.ButtonStyle = eButtonStyle.ImageAndText;
            helpGuidanceDocumentationButton.Command = AppCommandButtonClick;
            helpGuidanceDocumentationButton.Image = Properties.Resources.Categories;
            helpGuidanceDocumentationButton.ImageFixedSize = new Size(48, 48);
            helpGuidanceDocumentationButton.ImagePosition = eImagePosition.Top;
            helpGuidanceDocumentationButton.Name = "helpGuidanceDocumentationButton";
            helpGuidanceDocumentationButton.RibbonWordWrap = false;
            helpGuidanceDocumentationButton.Shortcuts.Add(eShortcut.F1);
            helpGuidanceDocumentationButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(helpGuidanceDocumentationButton, new SuperTooltipInfo("Documentation (F1)", "", "Launches main Documentation and User Manual.", null, null, TooltipColor));
            helpGuidanceDocumentationButton.Text = "Manual";
            helpGuidanceDocumentationButton.Click += new EventHandler(helpGuidanceDocumentationButton_Click);
            // 
            // itemContainer12
            // 
            itemContainer12.BackgroundStyle.Class = "";
            itemContainer12.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer12.LayoutOrientation = eOrientation.Vertical;
            itemContainer12.MinimumSize = new Size(70, 0);
            itemContainer12.Name = "itemContainer12";
            itemContainer12.SubItems.AddRange(new BaseItem[] { helpGuidanceVideosButton, helpGuidanceFAQButton });
            // 
            // helpGuidanceVideosButton
            // 
            helpGuidanceVideosButton.ButtonStyle = eButtonStyle.ImageAndText;
            helpGuidanceVideosButton.Command = AppCommandButtonClick;
            helpGuidanceVideosButton.Image = Properties.Resources.Video;
            helpGuidanceVideosButton.ImagePaddingHorizontal = 4;
            helpGuidanceVideosButton.Name = "helpGuidanceVideosButton";
            helpGuidanceVideosButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(helpGuidanceVideosButton, new SuperTooltipInfo("Tutorials", "", "Loads tutorials section of Documentation.", null, null, TooltipColor));
            helpGuidanceVideosButton.Text = " Tutorials";
            helpGuidanceVideosButton.Click += new EventHandler(helpGuidanceVideosButton_Click);
            // 
            // helpGuidanceFAQButton
            // 
            helpGuidanceFAQButton.ButtonStyle = eButtonStyle.ImageAndText;
            helpGuidanceFAQButton.Command = AppCommandButtonClick;
            helpGuidanceFAQButton.Image = Properties.Resources.Help_2;
            helpGuidanceFAQButton.ImagePaddingHorizontal = 4;
            helpGuidanceFAQButton.Name = "helpGuidanceFAQButton";
            helpGuidanceFAQButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(helpGuidanceFAQButton, new SuperTooltipInfo("Frequently Asked Questions", "", "Loads Frequently Asked Questions section of the Documentation.", null, null, TooltipColor));
            helpGuidanceFAQButton.Text = " FAQs";
            helpGuidanceFAQButton.Click += new EventHandler(helpGuidanceFAQButton_Click);
            // 
            // ribbonHelpSupport
            // 
            ribbonHelpSupport.AutoOverflowEnabled = true;
            ribbonHelpSupport.BackgroundMouseOverStyle.Class = "";
            ribbonHelpSupport.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonHelpSupport.BackgroundStyle.Class = "";
            ribbonHelpSupport.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonHelpSupport.ContainerControlProcessDialogKey = true;
            ribbonHelpSupport.Dock = DockStyle.Left;
            ribbonHelpSupport.Items.AddRange(new BaseItem[] { helpSupportAskQuestionButton, helpSupportWebsiteButton });
            ribbonHelpSupport.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonHelpSupport.Location = new Point(112, 0);
            ribbonHelpSupport.Name = "ribbonHelpSupport";
            ribbonHelpSupport.Size = new Size(109, 91);
            ribbonHelpSupport.Style = eDotNetBarStyle.Office2007;
            ribbonHelpSupport.TabIndex = 1;
            ribbonHelpSupport.Text = "Support";
            ribbonHelpSupport.TitleStyle.Class = "";
            ribbonHelpSupport.TitleStyle.CornerType = eCornerType.Square;
            ribbonHelpSupport.TitleStyleMouseOver.Class = "";
            ribbonHelpSupport.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // helpSupportAskQuestionButton
            // 
            helpSupportAskQuestionButton.ButtonStyle = eButtonStyle.ImageAndText;
            helpSupportAskQuestionButton.Command = AppCommandButtonClick;
            helpSupportAskQuestionButton.Image = Properties.Resources.Email_Closed_All;
            helpSupportAskQuestionButton.ImageFixedSize = new Size(35, 35);
            helpSupportAskQuestionButton.ImagePaddingHorizontal = 12;
            helpSupportAskQuestionButton.ImagePosition = eImagePosition.Top;
            helpSupportAskQuestionButton.Name = "helpSupportAskQuestionButton";
            superTooltip1.SetSuperTooltip(helpSupportAskQuestionButton, new SuperTooltipInfo("Submit a Question", "", "Sends a support request directly to the support staff.", null, null, TooltipColor));
            helpSupportAskQuestionButton.Text = "E-mail Support";
            helpSupportAskQuestionButton.Click += new EventHandler(helpSupportAskQuestionButton_Click);
            // 
            // helpSupportWebsiteButton
            // 
            helpSupportWebsiteButton.Image = Properties.Resources.Internet2;
            helpSupportWebsiteButton.ImageFixedSize = new Size(35, 35);
            helpSupportWebsiteButton.ImagePosition = eImagePosition.Top;
            helpSupportWebsiteButton.Name = "helpSupportWebsiteButton";
            helpSupportWebsiteButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(helpSupportWebsiteButton, new SuperTooltipInfo("Visit Website", "", "Open the BrameRo website in a separate window.", null, null, TooltipColor));
            helpSupportWebsiteButton.Text = "Visit Website";
            helpSupportWebsiteButton.Click += new EventHandler(helpSupportWebsiteButton_Click);
            // 
            // ribbonHelpAccount
            // 
            ribbonHelpAccount.AutoOverflowEnabled = true;
            ribbonHelpAccount.BackgroundMouseOverStyle.Class = "";
            ribbonHelpAccount.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonHelpAccount.BackgroundStyle.Class = "";
            ribbonHelpAccount.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonHelpAccount.ContainerControlProcessDialogKey = true;
            ribbonHelpAccount.Dock = DockStyle.Left;
            ribbonHelpAccount.Items.AddRange(new BaseItem[] { helpAccountProfileButton, helpAccountBillingButton });
            ribbonHelpAccount.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonHelpAccount.Location = new Point(3, 0);
            ribbonHelpAccount.Name = "ribbonHelpAccount";
            ribbonHelpAccount.Size = new Size(109, 91);
            ribbonHelpAccount.Style = eDotNetBarStyle.Office2007;
            ribbonHelpAccount.TabIndex = 3;
            ribbonHelpAccount.Text = "Account";
            ribbonHelpAccount.TitleStyle.Class = "";
            ribbonHelpAccount.TitleStyle.CornerType = eCornerType.Square;
            ribbonHelpAccount.TitleStyleMouseOver.Class = "";
            ribbonHelpAccount.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // helpAccountProfileButton
            // 
            helpAccountProfileButton.Image = Properties.Resources.Armor_Helmet;
            helpAccountProfileButton.ImageFixedSize = new Size(35, 35);
            helpAccountProfileButton.ImagePosition = eImagePosition.Top;
            helpAccountProfileButton.Name = "helpAccountProfileButton";
            helpAccountProfileButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(helpAccountProfileButton, new SuperTooltipInfo("Edit Account Profile", "", "Modify your profile information including icon, bio, password, and other account details.", null, null, TooltipColor));
            helpAccountProfileButton.Text = "Edit Profile";
            helpAccountProfileButton.Click += new EventHandler(helpAccountProfileButton_Click);
            // 
            // helpAccountBillingButton
            // 
            helpAccountBillingButton.Image = (Image)resources.GetObject("helpAccountBillingButton.Image");
            helpAccountBillingButton.ImageFixedSize = new Size(35, 35);
            helpAccountBillingButton.ImagePosition = eImagePosition.Top;
            helpAccountBillingButton.Name = "helpAccountBillingButton";
            helpAccountBillingButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(helpAccountBillingButton, new SuperTooltipInfo("Billing & Upgrade Options", "", "Upgrade your account or review your billing history.", null, null, TooltipColor));
            helpAccountBillingButton.Text = "Billing && Upgrades";
            helpAccountBillingButton.Click += new EventHandler(helpAccountBillingButton_Click);
            // 
            // ribbonPanelInteract
            // 
            ribbonPanelInteract.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            ribbonPanelInteract.Controls.Add(ribbonGroupsPosition);
            ribbonPanelInteract.Controls.Add(ribbonCommunityProfile);
            ribbonPanelInteract.Controls.Add(ribbonBar5);
            ribbonPanelInteract.Dock = DockStyle.Fill;
            ribbonPanelInteract.Location = new Point(0, 56);
            ribbonPanelInteract.Name = "ribbonPanelInteract";
            ribbonPanelInteract.Padding = new System.Windows.Forms.Padding(3, 0, 3, 2);
            ribbonPanelInteract.Size = new Size(930, 95);
            ribbonPanelInteract.Style.Class = "";
            ribbonPanelInteract.Style.CornerType = eCornerType.Square;
            ribbonPanelInteract.StyleMouseDown.Class = "";
            ribbonPanelInteract.StyleMouseDown.CornerType = eCornerType.Square;
            ribbonPanelInteract.StyleMouseOver.Class = "";
            ribbonPanelInteract.StyleMouseOver.CornerType = eCornerType.Square;
            ribbonPanelInteract.TabIndex = 2;
            ribbonPanelInteract.Visible = false;
            // 
            // ribbonGroupsPosition
            // 
            ribbonGroupsPosition.AutoOverflowEnabled = true;
            ribbonGroupsPosition.BackgroundMouseOverStyle.Class = "";
            ribbonGroupsPosition.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonGroupsPosition.BackgroundStyle.Class = "";
            ribbonGroupsPosition.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonGroupsPosition.ContainerControlProcessDialogKey = true;
            ribbonGroupsPosition.Dock = DockStyle.Left;
            ribbonGroupsPosition.Items.AddRange(new BaseItem[] { teamPositionGPSButton });
            ribbonGroupsPosition.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonGroupsPosition.Location = new Point(449, 0);
            ribbonGroupsPosition.Name = "ribbonGroupsPosition";
            ribbonGroupsPosition.Size = new Size(63, 93);
            ribbonGroupsPosition.Style = eDotNetBarStyle.Office2007;
            ribbonGroupsPosition.TabIndex = 8;
            ribbonGroupsPosition.Text = "Position";
            ribbonGroupsPosition.TitleStyle.Class = "";
            ribbonGroupsPosition.TitleStyle.CornerType = eCornerType.Square;
            ribbonGroupsPosition.TitleStyleMouseOver.Class = "";
            ribbonGroupsPosition.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // teamPositionGPSButton
            // 
            teamPositionGPSButton.AutoCheckOnClick = true;
            teamPositionGPSButton.ButtonStyle = eButtonStyle.ImageAndText;
            teamPositionGPSButton.Command = AppCommandButtonDropDown;
            teamPositionGPSButton.Image = Properties.Resources.Compass;
            teamPositionGPSButton.ImageFixedSize = new Size(35, 35);
            teamPositionGPSButton.ImagePosition = eImagePosition.Top;
            teamPositionGPSButton.Name = "teamPositionGPSButton";
            teamPositionGPSButton.RibbonWordWrap = false;
            teamPositionGPSButton.SubItems.AddRange(new BaseItem[] { teamPositionShareButton, groupsPositionGPSSettingsButton });
            superTooltip1.SetSuperTooltip(teamPositionGPSButton, new SuperTooltipInfo("Start/Stop GPS (Ctrl+Shift+G)", "", resources.GetString("teamPositionGPSButton.SuperTooltip"), null, null, TooltipColor));
            teamPositionGPSButton.Text = "Start GPS";
            teamPositionGPSButton.Click += new EventHandler(teamPositionGPSButton_Click);
            // 
            // teamPositionShareButton
            // 
            teamPositionShareButton.AutoCheckOnClick = true;
            teamPositionShareButton.Checked = true;
            teamPositionShareButton.Command = AppCommandButtonClick;
            teamPositionShareButton.Name = "teamPositionShareButton";
            superTooltip1.SetSuperTooltip(teamPositionShareButton, new SuperTooltipInfo("Share Position", "", "If enabled, other users will be able to see your position on the map.", null, null, TooltipColor));
            teamPositionShareButton.Text = "Share Position";
            // 
            // groupsPositionGPSSettingsButton
            // 
            groupsPositionGPSSettingsButton.Image = Properties.Resources.Configuration_Tools;
            groupsPositionGPSSettingsButton.Name = "groupsPositionGPSSettingsButton";
            groupsPositionGPSSettingsButton.Text = "Settings...";
            groupsPositionGPSSettingsButton.Visible = false;
            // 
            // ribbonCommunityProfile
            // 
            ribbonCommunityProfile.AutoOverflowEnabled = true;
            ribbonCommunityProfile.BackgroundMouseOverStyle.Class = "";
            ribbonCommunityProfile.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonCommunityProfile.BackgroundStyle.Class = "";
            ribbonCommunityProfile.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonCommunityProfile.ContainerControlProcessDialogKey = true;
            ribbonCommunityProfile.Dock = DockStyle.Left;
            ribbonCommunityProfile.Items.AddRange(new BaseItem[] { communityProfilePictureButton, groupProfileContainer });
            ribbonCommunityProfile.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonCommunityProfile.Location = new Point(225, 0);
            ribbonCommunityProfile.MinimumSize = new Size(200, 0);
            ribbonCommunityProfile.Name = "ribbonCommunityProfile";
            ribbonCommunityProfile.Size = new Size(224, 93);
            ribbonCommunityProfile.Style = eDotNetBarStyle.Office2007;
            ribbonCommunityProfile.TabIndex = 2;
            ribbonCommunityProfile.Text = "Profile";
            ribbonCommunityProfile.TitleStyle.Class = "";
            ribbonCommunityProfile.TitleStyle.CornerType = eCornerType.Square;
            ribbonCommunityProfile.TitleStyleMouseOver.Class = "";
            ribbonCommunityProfile.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // communityProfilePictureButton
            // 
            communityProfilePictureButton.HotTrackingStyle = eHotTrackingStyle.Color;
            communityProfilePictureButton.Image = (Image)resources.GetObject("communityProfilePictureButton.Image");
            communityProfilePictureButton.ImageFixedSize = new Size(65, 65);
            communityProfilePictureButton.Name = "communityProfilePictureButton";
            communityProfilePictureButton.SubItemsExpandWidth = 14;
            // 
            // groupProfileContainer
            // 
            groupProfileContainer.BackgroundStyle.Class = "";
            groupProfileContainer.BackgroundStyle.CornerType = eCornerType.Square;
            groupProfileContainer.LayoutOrientation = eOrientation.Vertical;
            groupProfileContainer.Name = "groupProfileContainer";
            groupProfileContainer.SubItems.AddRange(new BaseItem[] { teamProfileUserNameLabel, itemContainer4, communityProfileStatusTextBox, teamProfileEditProfileLink });
            // 
            // teamProfileUserNameLabel
            // 
            teamProfileUserNameLabel.Font = new Font("Gill Sans MT", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            teamProfileUserNameLabel.Name = "teamProfileUserNameLabel";
            teamProfileUserNameLabel.Text = "Loading...";
            // 
            // itemContainer4
            // 
            itemContainer4.BackgroundStyle.Class = "";
            itemContainer4.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer4.ItemSpacing = 0;
            itemContainer4.Name = "itemContainer4";
            itemContainer4.SubItems.AddRange(new BaseItem[] { teamProfileRankLevelLabel, teamProfileRankLabel });
            // 
            // teamProfileRankLevelLabel
            // 
            teamProfileRankLevelLabel.ImagePosition = eImagePosition.Right;
            teamProfileRankLevelLabel.Name = "teamProfileRankLevelLabel";
            // 
            // teamProfileRankLabel
            // 
            teamProfileRankLabel.Name = "teamProfileRankLabel";
            // 
            // communityProfileStatusTextBox
            // 
            communityProfileStatusTextBox.AlwaysShowCaption = true;
            communityProfileStatusTextBox.Caption = "is";
            communityProfileStatusTextBox.FocusHighlightEnabled = true;
            communityProfileStatusTextBox.MaxLength = 50;
            communityProfileStatusTextBox.Name = "communityProfileStatusTextBox";
            superTooltip1.SetSuperTooltip(communityProfileStatusTextBox, new SuperTooltipInfo("Status", "", "What are you doing right now?\r\n\r\nThis will be displayed to other users when logged into Chat.", null, null, TooltipColor));
            communityProfileStatusTextBox.TextBoxWidth = 125;
            communityProfileStatusTextBox.WatermarkColor = SystemColors.GrayText;
            communityProfileStatusTextBox.KeyDown += new KeyEventHandler(communityProfileStatusTextBox_KeyDown);
            communityProfileStatusTextBox.LostFocus += new EventHandler(communityProfileStatusTextBox_LostFocus);
            // 
            // teamProfileEditProfileLink
            // 
            teamProfileEditProfileLink.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0);
            teamProfileEditProfileLink.ForeColor = Color.SteelBlue;
            teamProfileEditProfileLink.Name = "teamProfileEditProfileLink";
            teamProfileEditProfileLink.PaddingRight = 5;
            teamProfileEditProfileLink.Text = "Edit Profile";
            teamProfileEditProfileLink.TextAlignment = StringAlignment.Far;
            teamProfileEditProfileLink.Click += new EventHandler(helpAccountProfileButton_Click);
            // 
            // ribbonBar5
            // 
            ribbonBar5.AutoOverflowEnabled = true;
            ribbonBar5.BackgroundMouseOverStyle.Class = "";
            ribbonBar5.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonBar5.BackgroundStyle.Class = "";
            ribbonBar5.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonBar5.ContainerControlProcessDialogKey = true;
            ribbonBar5.Dock = DockStyle.Left;
            ribbonBar5.Items.AddRange(new BaseItem[] { teamCollaborateChatButton, itemContainer8, teamCollaborateChatRoomsButton, teamCollaborateShareViewButton, teamCollaborateShareMarkerButton });
            ribbonBar5.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonBar5.Location = new Point(3, 0);
            ribbonBar5.Name = "ribbonBar5";
            ribbonBar5.Size = new Size(222, 93);
            ribbonBar5.Style = eDotNetBarStyle.Office2007;
            ribbonBar5.TabIndex = 5;
            ribbonBar5.Text = "Collaborate";
            ribbonBar5.TitleStyle.Class = "";
            ribbonBar5.TitleStyle.CornerType = eCornerType.Square;
            ribbonBar5.TitleStyleMouseOver.Class = "";
            ribbonBar5.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // teamCollaborateChatButton
            // 
            teamCollaborateChatButton.AutoCheckOnClick = true;
            teamCollaborateChatButton.Command = AppCommandButtonDropDown;
            teamCollaborateChatButton.Image = Properties.Resources.User_Group_Chat_48;
            teamCollaborateChatButton.ImagePaddingHorizontal = 12;
            teamCollaborateChatButton.ImagePosition = eImagePosition.Top;
            teamCollaborateChatButton.Name = "teamCollaborateChatButton";
            teamCollaborateChatButton.RibbonWordWrap = false;
            teamCollaborateChatButton.Shortcuts.Add(eShortcut.CtrlShiftC);
            superTooltip1.SetSuperTooltip(teamCollaborateChatButton, new SuperTooltipInfo("Join Chat (Ctrl+Shift+C)", "", "Opens the Chat Dialog Window and enters the group Chatrooms.\r\n\r\nChatrooms allow you to interact in real-time with other Weather Defenders.", null, null, TooltipColor));
            teamCollaborateChatButton.Text = "Chat";
            teamCollaborateChatButton.Click += new EventHandler(teamCollaborateChatButton_Click);
            // 
            // itemContainer8
            // 
            itemContainer8.BackgroundStyle.Class = "";
            itemContainer8.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer8.LayoutOrientation = eOrientation.Vertical;
            itemContainer8.Name = "itemContainer8";
            itemContainer8.ResizeItemsToFit = false;
            itemContainer8.SubItems.AddRange(new BaseItem[] { teamCollaborateLogoutButton, teamCollaborateReconnectButton });
            // 
            // teamCollaborateLogoutButton
            // 
            teamCollaborateLogoutButton.Command = AppCommandButtonClick;
            teamCollaborateLogoutButton.Image = Properties.Resources.Stop_Chat_16;
            teamCollaborateLogoutButton.Name = "teamCollaborateLogoutButton";
            superTooltip1.SetSuperTooltip(teamCollaborateLogoutButton, new SuperTooltipInfo("Logout of Chat", "", "Logs out of the group Chatrooms.", null, null, TooltipColor));
            teamCollaborateLogoutButton.Text = "Logout";
            teamCollaborateLogoutButton.Click += new EventHandler(teamCollaborateLogoutButton_Click);
            // 
            // teamCollaborateReconnectButton
            // 
            teamCollaborateReconnectButton.Command = AppCommandButtonClick;
            teamCollaborateReconnectButton.Image = Properties.Resources.Connections;
            teamCollaborateReconnectButton.Name = "teamCollaborateReconnectButton";
            superTooltip1.SetSuperTooltip(teamCollaborateReconnectButton, new SuperTooltipInfo("Reconnect", "", "Reconnects to the Chatrooms in case a connection is lost.", null, null, TooltipColor));
            teamCollaborateReconnectButton.Text = "Reconnect";
            teamCollaborateReconnectButton.Click += new EventHandler(teamCollaborateReconnectButton_Click);
            // 
            // teamCollaborateChatRoomsButton
            // 
            teamCollaborateChatRoomsButton.ButtonStyle = eButtonStyle.ImageAndText;
            teamCollaborateChatRoomsButton.Command = AppCommandButtonClick;
            teamCollaborateChatRoomsButton.Image = Properties.Resources.Logout;
            teamCollaborateChatRoomsButton.ImageFixedSize = new Size(35, 35);
            teamCollaborateChatRoomsButton.ImagePosition = eImagePosition.Top;
            teamCollaborateChatRoomsButton.Name = "teamCollaborateChatRoomsButton";
            teamCollaborateChatRoomsButton.Shortcuts.Add(eShortcut.CtrlShiftR);
            teamCollaborateChatRoomsButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(teamCollaborateChatRoomsButton, new SuperTooltipInfo("Switch Chat Rooms (Ctrl+Shift+R)", "", "Opens a menu of available Chatrooms to join, or the option to create your own room.\r\n\r\nUse this feature to hold a more private conference with other Weather Defenders.", null, null, TooltipColor));
            teamCollaborateChatRoomsButton.Text = "Chat\r\nRooms";
            teamCollaborateChatRoomsButton.Click += new EventHandler(teamCollaborateChatRoomsButton_Click);
            // 
            // teamCollaborateShareViewButton
            // 
            teamCollaborateShareViewButton.ButtonStyle = eButtonStyle.ImageAndText;
            teamCollaborateShareViewButton.Command = AppCommandButtonClick;
            teamCollaborateShareViewButton.Image = Properties.Resources.Globe_View_Share_48;
            teamCollaborateShareViewButton.ImageFixedSize = new Size(35, 35);
            teamCollaborateShareViewButton.ImagePosition = eImagePosition.Top;
            teamCollaborateShareViewButton.Name = "teamCollaborateShareViewButton";
            superTooltip1.SetSuperTooltip(teamCollaborateShareViewButton, new SuperTooltipInfo("Share Map View", "", resources.GetString("teamCollaborateShareViewButton.SuperTooltip"), null, null, TooltipColor));
            teamCollaborateShareViewButton.Text = "Share View";
            teamCollaborateShareViewButton.Click += new EventHandler(teamCollaborateShareViewButton_Click);
            // 
            // teamCollaborateShareMarkerButton
            // 
            teamCollaborateShareMarkerButton.AutoCheckOnClick = true;
            teamCollaborateShareMarkerButton.ButtonStyle = eButtonStyle.ImageAndText;
            teamCollaborateShareMarkerButton.Command = AppCommandButtonClick;
            teamCollaborateShareMarkerButton.Image = Properties.Resources.FlagRed;
            teamCollaborateShareMarkerButton.ImageFixedSize = new Size(35, 35);
            teamCollaborateShareMarkerButton.ImagePosition = eImagePosition.Top;
            teamCollaborateShareMarkerButton.Name = "teamCollaborateShareMarkerButton";
            superTooltip1.SetSuperTooltip(teamCollaborateShareMarkerButton, new SuperTooltipInfo("Place Marker", "", "Allows you to places a marker and description on members' Maps.\r\n\r\n(Not to be confused with 'Add Point ', which only places a marker on your own Map.)", null, null, TooltipColor));
            teamCollaborateShareMarkerButton.Text = "Place Marker";
            teamCollaborateShareMarkerButton.Click += new EventHandler(teamCollaborateShareMarkerButton_Click);
            // 
            // ribbonPanelInterface
            // 
            ribbonPanelInterface.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            ribbonPanelInterface.Controls.Add(ribbonInterfaceEffects);
            ribbonPanelInterface.Controls.Add(ribbonInterfaceThemes);
            ribbonPanelInterface.Controls.Add(ribbonInterfaceWindows);
            ribbonPanelInterface.Dock = DockStyle.Fill;
            ribbonPanelInterface.Location = new Point(0, 56);
            ribbonPanelInterface.Name = "ribbonPanelInterface";
            ribbonPanelInterface.Padding = new System.Windows.Forms.Padding(3, 0, 3, 2);
            ribbonPanelInterface.Size = new Size(930, 95);
            ribbonPanelInterface.Style.Class = "";
            ribbonPanelInterface.Style.CornerType = eCornerType.Square;
            ribbonPanelInterface.StyleMouseDown.Class = "";
            ribbonPanelInterface.StyleMouseDown.CornerType = eCornerType.Square;
            ribbonPanelInterface.StyleMouseOver.Class = "";
            ribbonPanelInterface.StyleMouseOver.CornerType = eCornerType.Square;
            ribbonPanelInterface.TabIndex = 5;
            ribbonPanelInterface.Visible = false;
            // 
            // ribbonInterfaceEffects
            // 
            ribbonInterfaceEffects.AutoOverflowEnabled = true;
            ribbonInterfaceEffects.BackgroundMouseOverStyle.Class = "";
            ribbonInterfaceEffects.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonInterfaceEffects.BackgroundStyle.Class = "";
            ribbonInterfaceEffects.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonInterfaceEffects.ContainerControlProcessDialogKey = true;
            ribbonInterfaceEffects.Dock = DockStyle.Left;
            ribbonInterfaceEffects.Items.AddRange(new BaseItem[] { interfaceSoundButton, interfaceEffectsAnimatedIconsButton });
            ribbonInterfaceEffects.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonInterfaceEffects.Location = new Point(402, 0);
            ribbonInterfaceEffects.Name = "ribbonInterfaceEffects";
            ribbonInterfaceEffects.Size = new Size(115, 93);
            ribbonInterfaceEffects.Style = eDotNetBarStyle.Office2007;
            ribbonInterfaceEffects.TabIndex = 3;
            ribbonInterfaceEffects.Text = "Effects";
            ribbonInterfaceEffects.TitleStyle.Class = "";
            ribbonInterfaceEffects.TitleStyle.CornerType = eCornerType.Square;
            ribbonInterfaceEffects.TitleStyleMouseOver.Class = "";
            ribbonInterfaceEffects.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // interfaceSoundButton
            // 
            interfaceSoundButton.ButtonStyle = eButtonStyle.ImageAndText;
            interfaceSoundButton.Command = AppCommandButtonClick;
            interfaceSoundButton.Image = Properties.Resources.Sound_On;
            interfaceSoundButton.ImagePosition = eImagePosition.Top;
            interfaceSoundButton.Name = "interfaceSoundButton";
            interfaceSoundButton.RibbonWordWrap = false;
            interfaceSoundButton.Shortcuts.Add(eShortcut.CtrlShiftS);
            superTooltip1.SetSuperTooltip(interfaceSoundButton, new SuperTooltipInfo("Enable/Disable Sound Effects (Ctrl+Shift+S)", "", "Enables or disables Sound Effects used throughout the program.", null, null, TooltipColor));
            interfaceSoundButton.Text = "Sound";
            interfaceSoundButton.Click += new EventHandler(interfaceSoundButton_Click);
            // 
            // interfaceEffectsAnimatedIconsButton
            // 
            interfaceEffectsAnimatedIconsButton.ButtonStyle = eButtonStyle.ImageAndText;
            interfaceEffectsAnimatedIconsButton.Command = AppCommandButtonClick;
            interfaceEffectsAnimatedIconsButton.Image = Properties.Resources.Video_Frames;
            interfaceEffectsAnimatedIconsButton.ImageFixedSize = new Size(40, 40);
            interfaceEffectsAnimatedIconsButton.ImagePaddingHorizontal = 12;
            interfaceEffectsAnimatedIconsButton.ImagePosition = eImagePosition.Top;
            interfaceEffectsAnimatedIconsButton.Name = "interfaceEffectsAnimatedIconsButton";
            interfaceEffectsAnimatedIconsButton.Shortcuts.Add(eShortcut.CtrlShiftA);
            interfaceEffectsAnimatedIconsButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(interfaceEffectsAnimatedIconsButton, new SuperTooltipInfo("Enable/Disable Animated Icons (Ctrl+Shift+A)", "", "Enables or Disables Animated Icons that are displayed on certain types of Layers.", null, null, TooltipColor));
            interfaceEffectsAnimatedIconsButton.Text = "Animated Icons";
            interfaceEffectsAnimatedIconsButton.Click += new EventHandler(interfaceEffectsAnimatedIconsButton_Click);
            // 
            // ribbonInterfaceThemes
            // 
            ribbonInterfaceThemes.AutoOverflowEnabled = true;
            ribbonInterfaceThemes.BackgroundMouseOverStyle.Class = "";
            ribbonInterfaceThemes.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonInterfaceThemes.BackgroundStyle.Class = "";
            ribbonInterfaceThemes.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonInterfaceThemes.ContainerControlProcessDialogKey = true;
            ribbonInterfaceThemes.Dock = DockStyle.Left;
            ribbonInterfaceThemes.Items.AddRange(new BaseItem[] { galleryContainer2, itemContainer15 });
            ribbonInterfaceThemes.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonInterfaceThemes.Location = new Point(182, 0);
            ribbonInterfaceThemes.Name = "ribbonInterfaceThemes";
            ribbonInterfaceThemes.Size = new Size(220, 93);
            ribbonInterfaceThemes.Style = eDotNetBarStyle.Office2007;
            ribbonInterfaceThemes.TabIndex = 2;
            ribbonInterfaceThemes.Text = "Themes";
            ribbonInterfaceThemes.TitleStyle.Class = "";
            ribbonInterfaceThemes.TitleStyle.CornerType = eCornerType.Square;
            ribbonInterfaceThemes.TitleStyleMouseOver.Class = "";
            ribbonInterfaceThemes.TitleStyleMouseOver.CornerType = eCornerType.Square;
            ribbonInterfaceThemes.VerticalItemAlignment = eVerticalItemsAlignment.Bottom;
            // 
            // galleryContainer2
            // 
            galleryContainer2.BackgroundStyle.Class = "";
            galleryContainer2.BackgroundStyle.CornerType = eCornerType.Square;
            galleryContainer2.DefaultSize = new Size(200, 0);
            galleryContainer2.EnableGalleryPopup = false;
            galleryContainer2.MinimumSize = new Size(150, 0);
            galleryContainer2.Name = "galleryContainer2";
            galleryContainer2.SubItems.AddRange(new BaseItem[] { interfaceThemesBlackButton, interfaceThemesBlueButton, interfaceThemesSilverButton, interfaceThemesCustomButton });
            // 
            // interfaceThemesBlackButton
            // 
            interfaceThemesBlackButton.AutoCheckOnClick = true;
            interfaceThemesBlackButton.Command = AppCommandTheme;
            interfaceThemesBlackButton.CommandParameter = "Black";
            interfaceThemesBlackButton.Image = (Image)resources.GetObject("interfaceThemesBlackButton.Image");
            interfaceThemesBlackButton.ImagePosition = eImagePosition.Top;
            interfaceThemesBlackButton.Name = "interfaceThemesBlackButton";
            interfaceThemesBlackButton.OptionGroup = "Theme";
            // 
            // AppCommandTheme
            // 
            AppCommandTheme.Name = "AppCommandTheme";
            AppCommandTheme.Executed += new EventHandler(AppCommandTheme_Executed);
            // 
            // interfaceThemesBlueButton
            // 
            interfaceThemesBlueButton.AutoCheckOnClick = true;
            interfaceThemesBlueButton.Command = AppCommandTheme;
            interfaceThemesBlueButton.CommandParameter = "Blue";
            interfaceThemesBlueButton.Image = (Image)resources.GetObject("interfaceThemesBlueButton.Image");
            interfaceThemesBlueButton.ImagePosition = eImagePosition.Top;
            interfaceThemesBlueButton.Name = "interfaceThemesBlueButton";
            interfaceThemesBlueButton.OptionGroup = "Theme";
            // 
            // interfaceThemesSilverButton
            // 
            interfaceThemesSilverButton.AutoCheckOnClick = true;
            interfaceThemesSilverButton.Command = AppCommandTheme;
            interfaceThemesSilverButton.CommandParameter = "Silver";
            interfaceThemesSilverButton.Image = (Image)resources.GetObject("interfaceThemesSilverButton.Image");
            interfaceThemesSilverButton.ImagePosition = eImagePosition.Top;
            interfaceThemesSilverButton.Name = "interfaceThemesSilverButton";
            interfaceThemesSilverButton.OptionGroup = "Theme";
            // 
            // interfaceThemesCustomButton
            // 
            interfaceThemesCustomButton.AutoCheckOnClick = true;
            interfaceThemesCustomButton.ButtonStyle = eButtonStyle.ImageAndText;
            interfaceThemesCustomButton.Command = AppCommandButtonClick;
            interfaceThemesCustomButton.CommandParameter = "";
            interfaceThemesCustomButton.Image = (Image)resources.GetObject("interfaceThemesCustomButton.Image");
            interfaceThemesCustomButton.ImagePosition = eImagePosition.Top;
            interfaceThemesCustomButton.Name = "interfaceThemesCustomButton";
            interfaceThemesCustomButton.OptionGroup = "Theme";
            interfaceThemesCustomButton.Text = "Custom";
            interfaceThemesCustomButton.Click += new EventHandler(interfaceThemesCustomButton_Click);
            // 
            // itemContainer15
            // 
            itemContainer15.BackgroundStyle.Class = "";
            itemContainer15.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer15.BeginGroup = true;
            itemContainer15.LayoutOrientation = eOrientation.Vertical;
            itemContainer15.Name = "itemContainer15";
            itemContainer15.SubItems.AddRange(new BaseItem[] { interfaceThemesColorPicker });
            // 
            // interfaceThemesColorPicker
            // 
            interfaceThemesColorPicker.AutoExpandOnClick = true;
            interfaceThemesColorPicker.Command = AppCommandButtonDropDown;
            interfaceThemesColorPicker.Image = Properties.Resources.ThemeAccentColor;
            interfaceThemesColorPicker.ImagePaddingHorizontal = 14;
            interfaceThemesColorPicker.ImagePosition = eImagePosition.Top;
            interfaceThemesColorPicker.Name = "interfaceThemesColorPicker";
            interfaceThemesColorPicker.SubItemsExpandWidth = 8;
            superTooltip1.SetSuperTooltip(interfaceThemesColorPicker, new SuperTooltipInfo("Accent Color", "", "Modifies the accent color of the theme.\r\n\r\nUse this feature to personalize the interface to use your own favorite color theme.", null, null, TooltipColor));
            interfaceThemesColorPicker.Text = "Accent\r\nColor";
            interfaceThemesColorPicker.ColorPreview += new ColorPreviewEventHandler(interfaceThemesColorPicker_ColorPreview);
            interfaceThemesColorPicker.SelectedColorChanged += new EventHandler(interfaceThemesColorPicker_SelectedColorChanged);
            interfaceThemesColorPicker.Click += new EventHandler(interfaceThemesColorPicker_Click);
            interfaceThemesColorPicker.ExpandChange += new EventHandler(interfaceThemesColorPicker_ExpandChange);
            // 
            // ribbonInterfaceWindows
            // 
            ribbonInterfaceWindows.AutoOverflowEnabled = true;
            ribbonInterfaceWindows.BackgroundMouseOverStyle.Class = "";
            ribbonInterfaceWindows.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonInterfaceWindows.BackgroundStyle.Class = "";
            ribbonInterfaceWindows.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonInterfaceWindows.ContainerControlProcessDialogKey = true;
            ribbonInterfaceWindows.Dock = DockStyle.Left;
            ribbonInterfaceWindows.Items.AddRange(new BaseItem[] { interfaceDialogsLayersButton, itemContainer11, itemContainer2 });
            ribbonInterfaceWindows.ItemSpacing = 4;
            ribbonInterfaceWindows.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            ribbonInterfaceWindows.Location = new Point(3, 0);
            ribbonInterfaceWindows.Name = "ribbonInterfaceWindows";
            ribbonInterfaceWindows.Size = new Size(179, 93);
            ribbonInterfaceWindows.Style = eDotNetBarStyle.Office2007;
            ribbonInterfaceWindows.TabIndex = 0;
            ribbonInterfaceWindows.Text = "Dialog Windows";
            ribbonInterfaceWindows.TitleStyle.Class = "";
            ribbonInterfaceWindows.TitleStyle.CornerType = eCornerType.Square;
            ribbonInterfaceWindows.TitleStyleMouseOver.Class = "";
            ribbonInterfaceWindows.TitleStyleMouseOver.CornerType = eCornerType.Square;
            ribbonInterfaceWindows.VerticalItemAlignment = eVerticalItemsAlignment.Middle;
            // 
            // interfaceDialogsLayersButton
            // 
            interfaceDialogsLayersButton.AutoCheckOnClick = true;
            interfaceDialogsLayersButton.ButtonStyle = eButtonStyle.ImageAndText;
            interfaceDialogsLayersButton.Command = AppCommandButtonClick;
            interfaceDialogsLayersButton.Image = (Image)resources.GetObject("interfaceDialogsLayersButton.Image");
            interfaceDialogsLayersButton.ImagePosition = eImagePosition.Top;
            interfaceDialogsLayersButton.Name = "interfaceDialogsLayersButton";
            interfaceDialogsLayersButton.Shortcuts.Add((eShortcut)(Keys.Shift | Keys.Alt | Keys.L));
            interfaceDialogsLayersButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(interfaceDialogsLayersButton, new SuperTooltipInfo("Map Layers Window (Shift+Alt+L)", "", "Show or hide the Map Layers Dialog Window.\r\n\r\nUse this Window to modify the appearance of your Map by activating/deactivating Weather and Geography Layers.", null, null, TooltipColor));
            interfaceDialogsLayersButton.Text = "Layers";
            interfaceDialogsLayersButton.Click += new EventHandler(interfaceLayersButton_Click);
            // 
            // itemContainer11
            // 
            itemContainer11.BackgroundStyle.Class = "";
            itemContainer11.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer11.LayoutOrientation = eOrientation.Vertical;
            itemContainer11.Name = "itemContainer11";
            itemContainer11.SubItems.AddRange(new BaseItem[] { interfaceDialogLegendButton, interfaceDialogsChatButton, interfaceDialogsGPSButton });
            // 
            // interfaceDialogLegendButton
            // 
            interfaceDialogLegendButton.AutoCheckOnClick = true;
            interfaceDialogLegendButton.ButtonStyle = eButtonStyle.ImageAndText;
            interfaceDialogLegendButton.Command = AppCommandButtonClick;
            interfaceDialogLegendButton.Image = Properties.Resources.DialogWindowIcon_16;
            interfaceDialogLegendButton.Name = "interfaceDialogLegendButton";
            interfaceDialogLegendButton.Shortcuts.Add((eShortcut)(Keys.Shift | Keys.Alt | Keys.E));
            interfaceDialogLegendButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(interfaceDialogLegendButton, new SuperTooltipInfo("Map Legend Window (Shift+Alt+E)", "", "Show or hide the Map Legend Dialog Window.\r\n\r\nUse this Window to view the color and symbol definitions for active Layers.", null, null, TooltipColor));
            interfaceDialogLegendButton.Text = "Legend";
            interfaceDialogLegendButton.Click += new EventHandler(interfaceDialogLegendButton_Click);
            // 
            // interfaceDialogsChatButton
            // 
            interfaceDialogsChatButton.AutoCheckOnClick = true;
            interfaceDialogsChatButton.ButtonStyle = eButtonStyle.ImageAndText;
            interfaceDialogsChatButton.Command = AppCommandButtonClick;
            interfaceDialogsChatButton.Image = Properties.Resources.DialogWindowIcon_16;
            interfaceDialogsChatButton.Name = "interfaceDialogsChatButton";
            interfaceDialogsChatButton.Shortcuts.Add((eShortcut)(Keys.Shift | Keys.Alt | Keys.C));
            interfaceDialogsChatButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(interfaceDialogsChatButton, new SuperTooltipInfo("Chat Window (Shift+Alt+C)", "", "Show or hide the Chat Dialog Window.\r\n\r\nUse Team Tab > Join Chat to begin a chat session.", null, null, TooltipColor));
            interfaceDialogsChatButton.Text = "Chat";
            interfaceDialogsChatButton.Click += new EventHandler(interfaceDialogsChatButton_Click);
            // 
            // interfaceDialogsGPSButton
            // 
            interfaceDialogsGPSButton.AutoCheckOnClick = true;
            interfaceDialogsGPSButton.ButtonStyle = eButtonStyle.ImageAndText;
            interfaceDialogsGPSButton.Command = AppCommandButtonClick;
            interfaceDialogsGPSButton.Image = Properties.Resources.DialogWindowIcon_16;
            interfaceDialogsGPSButton.Name = "interfaceDialogsGPSButton";
            interfaceDialogsGPSButton.Shortcuts.Add((eShortcut)(Keys.Shift | Keys.Alt | Keys.G));
            interfaceDialogsGPSButton.SubItemsExpandWidth = 14;
            superTooltip1.SetSuperTooltip(interfaceDialogsGPSButton, new SuperTooltipInfo("GPS Window (Shift+Alt+G)", "", "Show or hide the GPS Dialog Window.\r\n\r\nUse Team Tab > Start GPS to being GPS tracking.", null, null, TooltipColor));
            interfaceDialogsGPSButton.Text = "GPS";
            interfaceDialogsGPSButton.Click += new EventHandler(interfaceDialogsGPSButton_Click);
            // 
            // itemContainer2
            // 
            itemContainer2.BackgroundStyle.Class = "";
            itemContainer2.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer2.BeginGroup = true;
            itemContainer2.LayoutOrientation = eOrientation.Vertical;
            itemContainer2.Name = "itemContainer2";
            itemContainer2.SubItems.AddRange(new BaseItem[] { interfaceDialogSettingsButton });
            // 
            // interfaceDialogSettingsButton
            // 
            interfaceDialogSettingsButton.AutoExpandOnClick = true;
            interfaceDialogSettingsButton.ButtonStyle = eButtonStyle.ImageAndText;
            interfaceDialogSettingsButton.Command = AppCommandButtonDropDown;
            interfaceDialogSettingsButton.Image = Properties.Resources.DialogSettings;
            interfaceDialogSettingsButton.ImagePosition = eImagePosition.Top;
            interfaceDialogSettingsButton.Name = "interfaceDialogSettingsButton";
            interfaceDialogSettingsButton.SubItems.AddRange(new BaseItem[] { graphicsquality, interfaceDialogTransparencyButton, interfaceDialogSettingsRedrawButton, interfaceDialogSettingsResetButton });
            interfaceDialogSettingsButton.SubItemsExpandWidth = 8;
            superTooltip1.SetSuperTooltip(interfaceDialogSettingsButton, new SuperTooltipInfo("Dialog Window Settings", "", "Modify how Dialog Windows are presented on-screen.", null, null, TooltipColor));
            interfaceDialogSettingsButton.Text = "Window Settings";
            // 
            // graphicsquality
            // 
            graphicsquality.AutoExpandOnClick = true;
            graphicsquality.Command = AppCommandButtonDropDown;
            graphicsquality.Name = "graphicsquality";
            graphicsquality.SubItems.AddRange(new BaseItem[] { interfaceDialogsQualityLowButton, interfaceDialogsQualityMediumButton, interfaceDialogsQualityMedHighButton, interfaceDialogsQualityHighButton });
            graphicsquality.SubItemsExpandWidth = 14;
            graphicsquality.Text = "Graphics Quality";
            // 
            // interfaceDialogsQualityLowButton
            // 
            interfaceDialogsQualityLowButton.AutoCheckOnClick = true;
            interfaceDialogsQualityLowButton.Checked = true;
            interfaceDialogsQualityLowButton.Command = AppCommandQuality;
            interfaceDialogsQualityLowButton.CommandParameter = "0";
            interfaceDialogsQualityLowButton.Name = "interfaceDialogsQualityLowButton";
            interfaceDialogsQualityLowButton.OptionGroup = "GraphicsQuality";
            interfaceDialogsQualityLowButton.Text = "Low";
            interfaceDialogsQualityLowButton.Tooltip = "Standard graphics and text";
            // 
            // AppCommandQuality
            // 
            AppCommandQuality.Name = "AppCommandQuality";
            AppCommandQuality.Executed += new EventHandler(AppCommandQuality_Executed);
            // 
            // interfaceDialogsQualityMediumButton
            // 
            interfaceDialogsQualityMediumButton.AutoCheckOnClick = true;
            interfaceDialogsQualityMediumButton.Command = AppCommandQuality;
            interfaceDialogsQualityMediumButton.CommandParameter = "1";
            interfaceDialogsQualityMediumButton.Name = "interfaceDialogsQualityMediumButton";
            interfaceDialogsQualityMediumButton.OptionGroup = "GraphicsQuality";
            interfaceDialogsQualityMediumButton.Text = "Medium";
            interfaceDialogsQualityMediumButton.Tooltip = "Anti-aliased graphics, standard text";
            // 
            // interfaceDialogsQualityMedHighButton
            // 
            interfaceDialogsQualityMedHighButton.AutoCheckOnClick = true;
            interfaceDialogsQualityMedHighButton.Command = AppCommandQuality;
            interfaceDialogsQualityMedHighButton.CommandParameter = "2";
            interfaceDialogsQualityMedHighButton.Name = "interfaceDialogsQualityMedHighButton";
            interfaceDialogsQualityMedHighButton.OptionGroup = "GraphicsQuality";
            interfaceDialogsQualityMedHighButton.Text = "Medium High";
            interfaceDialogsQualityMedHighButton.Tooltip = "Anti-aliased graphics and text";
            // 
            // interfaceDialogsQualityHighButton
            // 
            interfaceDialogsQualityHighButton.AutoCheckOnClick = true;
            interfaceDialogsQualityHighButton.Command = AppCommandQuality;
            interfaceDialogsQualityHighButton.CommandParameter = "3";
            interfaceDialogsQualityHighButton.Name = "interfaceDialogsQualityHighButton";
            interfaceDialogsQualityHighButton.OptionGroup = "GraphicsQuality";
            interfaceDialogsQualityHighButton.Text = "High";
            interfaceDialogsQualityHighButton.Tooltip = "Anti-aliased graphics and text with fading effects";
            // 
            // interfaceDialogTransparencyButton
            // 
            interfaceDialogTransparencyButton.AutoExpandOnClick = true;
            interfaceDialogTransparencyButton.Command = AppCommandButtonDropDown;
            interfaceDialogTransparencyButton.Name = "interfaceDialogTransparencyButton";
            interfaceDialogTransparencyButton.SubItems.AddRange(new BaseItem[] { labelItem9, interfaceDialogTransparencyMinSlider, labelItem10, interfaceDialogTransparencyMaxSlider, interfaceDialogTransparencyDefaultsButton });
            interfaceDialogTransparencyButton.Text = "Transparency";
            // 
            // labelItem9
            // 
            labelItem9.BackColor = Color.FromArgb(221, 231, 238);
            labelItem9.BorderSide = eBorderSide.Bottom;
            labelItem9.BorderType = eBorderType.SingleLine;
            labelItem9.ForeColor = Color.FromArgb(0, 21, 110);
            labelItem9.Name = "labelItem9";
            labelItem9.PaddingBottom = 1;
            labelItem9.PaddingLeft = 10;
            labelItem9.PaddingTop = 1;
            labelItem9.SingleLineColor = Color.FromArgb(197, 197, 197);
            labelItem9.Text = "Minimum Transparency";
            // 
            // interfaceDialogTransparencyMinSlider
            // 
            interfaceDialogTransparencyMinSlider.AutoCollapseOnClick = false;
            interfaceDialogTransparencyMinSlider.LabelWidth = 30;
            interfaceDialogTransparencyMinSlider.Name = "interfaceDialogTransparencyMinSlider";
            interfaceDialogTransparencyMinSlider.Step = 5;
            superTooltip1.SetSuperTooltip(interfaceDialogTransparencyMinSlider, new SuperTooltipInfo("Minimum Dialog Window Transparency", "", "Sets the minimum transparency for Dialog Windows when the mouse cursor is not hovering over the Window.", null, null, TooltipColor));
            interfaceDialogTransparencyMinSlider.Text = "40%";
            interfaceDialogTransparencyMinSlider.TextColor = SystemColors.ControlText;
            interfaceDialogTransparencyMinSlider.Value = 40;
            interfaceDialogTransparencyMinSlider.Width = 125;
            interfaceDialogTransparencyMinSlider.ValueChanged += new EventHandler(interfaceDialogTransparencyMinSlider_ValueChanged);
            // 
            // labelItem10
            // 
            labelItem10.BackColor = Color.FromArgb(221, 231, 238);
            labelItem10.BorderSide = eBorderSide.Bottom;
            labelItem10.BorderType = eBorderType.SingleLine;
            labelItem10.ForeColor = Color.FromArgb(0, 21, 110);
            labelItem10.Name = "labelItem10";
            labelItem10.PaddingBottom = 1;
            labelItem10.PaddingLeft = 10;
            labelItem10.PaddingTop = 1;
            labelItem10.SingleLineColor = Color.FromArgb(197, 197, 197);
            labelItem10.Text = "Maximum Transparency";
            // 
            // interfaceDialogTransparencyMaxSlider
            // 
            interfaceDialogTransparencyMaxSlider.AutoCollapseOnClick = false;
            interfaceDialogTransparencyMaxSlider.LabelWidth = 30;
            interfaceDialogTransparencyMaxSlider.Name = "interfaceDialogTransparencyMaxSlider";
            interfaceDialogTransparencyMaxSlider.Step = 5;
            superTooltip1.SetSuperTooltip(interfaceDialogTransparencyMaxSlider, new SuperTooltipInfo("Maximum Dialog Window Transparency", "", "Sets the maximum transparency for Dialog Windows when the mouse cursor hovering over the Window.", null, null, TooltipColor));
            interfaceDialogTransparencyMaxSlider.Text = "90%";
            interfaceDialogTransparencyMaxSlider.TextColor = SystemColors.ControlText;
            interfaceDialogTransparencyMaxSlider.Value = 90;
            interfaceDialogTransparencyMaxSlider.Width = 125;
            interfaceDialogTransparencyMaxSlider.ValueChanged += new EventHandler(interfaceDialogTransparencyMaxSlider_ValueChanged);
            // 
            // interfaceDialogTransparencyDefaultsButton
            // 
            interfaceDialogTransparencyDefaultsButton.AutoCollapseOnClick = false;
            interfaceDialogTransparencyDefaultsButton.BeginGroup = true;
            interfaceDialogTransparencyDefaultsButton.Command = AppCommandButtonClick;
            interfaceDialogTransparencyDefaultsButton.Name = "interfaceDialogTransparencyDefaultsButton";
            superTooltip1.SetSuperTooltip(interfaceDialogTransparencyDefaultsButton, new SuperTooltipInfo("Restore Transparency Defaults", "", "Restores the default Minimum and Maximum Transparencies for Dialog Windows.", null, null, TooltipColor));
            interfaceDialogTransparencyDefaultsButton.Text = "Restore Defaults";
            interfaceDialogTransparencyDefaultsButton.Click += new EventHandler(interfaceDialogTransparencyDefaultsButton_Click);
            // 
            // interfaceDialogSettingsRedrawButton
            // 
            interfaceDialogSettingsRedrawButton.BeginGroup = true;
            interfaceDialogSettingsRedrawButton.Command = AppCommandButtonClick;
            interfaceDialogSettingsRedrawButton.Name = "interfaceDialogSettingsRedrawButton";
            interfaceDialogSettingsRedrawButton.Shortcuts.Add((eShortcut)(Keys.Shift | Keys.Alt | Keys.R));
            superTooltip1.SetSuperTooltip(interfaceDialogSettingsRedrawButton, new SuperTooltipInfo("Redraw Windows", "", "Redraws the graphics in all dialog windows to correct painting errors, if any.", null, null, TooltipColor));
            interfaceDialogSettingsRedrawButton.Text = "Redraw Windows";
            interfaceDialogSettingsRedrawButton.Click += new EventHandler(interfaceDialogSettingsRedrawButton_Click);
            // 
            // interfaceDialogSettingsResetButton
            // 
            interfaceDialogSettingsResetButton.ButtonStyle = eButtonStyle.ImageAndText;
            interfaceDialogSettingsResetButton.Command = AppCommandButtonClick;
            interfaceDialogSettingsResetButton.Image = Properties.Resources.DialogWindowIcon_16;
            interfaceDialogSettingsResetButton.Name = "interfaceDialogSettingsResetButton";
            superTooltip1.SetSuperTooltip(interfaceDialogSettingsResetButton, new SuperTooltipInfo("Reset Window Positions", "", "Returns all Dialog Windows to their original on-screen positions.", null, null, TooltipColor));
            interfaceDialogSettingsResetButton.Text = "Reset Positions";
            interfaceDialogSettingsResetButton.Click += new EventHandler(interfaceDialogSettingsResetButton_Click);
            // 
            // ribbonTabMap
            // 
            ribbonTabMap.ButtonStyle = eButtonStyle.ImageAndText;
            ribbonTabMap.Checked = true;
            ribbonTabMap.KeyTips = "M";
            ribbonTabMap.Name = "ribbonTabMap";
            ribbonTabMap.PaddingHorizontal = 5;
            ribbonTabMap.Panel = ribbonPanelMap;
            ribbonTabMap.Text = "Map";
            ribbonTabMap.Click += new EventHandler(ribbonTab_Click);
            // 
            // ribbonTabGroup
            // 
            ribbonTabGroup.KeyTips = "T";
            ribbonTabGroup.Name = "ribbonTabGroup";
            ribbonTabGroup.PaddingHorizontal = 5;
            ribbonTabGroup.Panel = ribbonPanelInteract;
            ribbonTabGroup.Text = "Team";
            ribbonTabGroup.Click += new EventHandler(ribbonTab_Click);
            // 
            // ribbonTabInterface
            // 
            ribbonTabInterface.KeyTips = "I";
            ribbonTabInterface.Name = "ribbonTabInterface";
            ribbonTabInterface.PaddingHorizontal = 5;
            ribbonTabInterface.Panel = ribbonPanelInterface;
            ribbonTabInterface.Text = "Interface";
            ribbonTabInterface.Click += new EventHandler(ribbonTab_Click);
            // 
            // ribbonTabItem1
            // 
            ribbonTabItem1.KeyTips = "H";
            ribbonTabItem1.Name = "ribbonTabItem1";
            ribbonTabItem1.Panel = ribbonPanel1;
            ribbonTabItem1.Text = "Help";
            ribbonTabItem1.Click += new EventHandler(ribbonTab_Click);
            // 
            // ribbonTrialPeriodLabel
            // 
            ribbonTrialPeriodLabel.ForeColor = Color.Gold;
            ribbonTrialPeriodLabel.Name = "ribbonTrialPeriodLabel";
            ribbonTrialPeriodLabel.PaddingBottom = 5;
            ribbonTrialPeriodLabel.PaddingLeft = 40;
            ribbonTrialPeriodLabel.PaddingRight = 10;
            ribbonTrialPeriodLabel.PaddingTop = 2;
            ribbonTrialPeriodLabel.Text = "TRIAL VERSION: <b>7 Days Remaining</b>";
            ribbonTrialPeriodLabel.Visible = false;
            // 
            // ribbonTrialUpgradeButton
            // 
            ribbonTrialUpgradeButton.ColorTable = (eButtonColor)7;
            ribbonTrialUpgradeButton.Name = "ribbonTrialUpgradeButton";
            ribbonTrialUpgradeButton.Shape = new RoundRectangleShapeDescriptor(2);
            superTooltip1.SetSuperTooltip(ribbonTrialUpgradeButton, new SuperTooltipInfo("Upgrade Today!", "", resources.GetString("ribbonTrialUpgradeButton.SuperTooltip"), Properties.Resources.Software_CD_Blue, null, TooltipColor, true, true, new Size(350, 120)));
            ribbonTrialUpgradeButton.Text = " Upgrade Now ";
            ribbonTrialUpgradeButton.Visible = false;
            ribbonTrialUpgradeButton.Click += new EventHandler(ribbonTrialUpgradeButton_Click);
            // 
            // ribbonClockLocalLabel
            // 
            ribbonClockLocalLabel.Name = "ribbonClockLocalLabel";
            ribbonClockLocalLabel.PaddingBottom = 5;
            ribbonClockLocalLabel.PaddingRight = 5;
            ribbonClockLocalLabel.PaddingTop = 2;
            ribbonClockLocalLabel.Stretch = true;
            ribbonClockLocalLabel.TextAlignment = StringAlignment.Far;
            // 
            // ribbonClockUTCLabel
            // 
            ribbonClockUTCLabel.BorderSide = eBorderSide.Left;
            ribbonClockUTCLabel.Name = "ribbonClockUTCLabel";
            ribbonClockUTCLabel.PaddingBottom = 5;
            ribbonClockUTCLabel.PaddingLeft = 5;
            ribbonClockUTCLabel.PaddingRight = 5;
            ribbonClockUTCLabel.PaddingTop = 2;
            // 
            // ribbonPinButton
            // 
            ribbonPinButton.AutoCheckOnClick = true;
            ribbonPinButton.ColorTable = (eButtonColor)4;
            ribbonPinButton.Image = Properties.Resources.Pin;
            ribbonPinButton.ImagePaddingHorizontal = 12;
            ribbonPinButton.KeyTips = "P";
            ribbonPinButton.Name = "ribbonPinButton";
            ribbonPinButton.Shape = new RoundRectangleShapeDescriptor(10, 0, 0, 0);
            superTooltip1.SetSuperTooltip(ribbonPinButton, new SuperTooltipInfo("Pin Menu (Alt+P)", "", "Pin or Unpin the menubar to keep it visible or hide it.", null, null, TooltipColor));
            ribbonPinButton.Click += new EventHandler(ribbonPinButton_Click);
            // 
            // startButton
            // 
            startButton.AutoExpandOnClick = true;
            startButton.CanCustomize = false;
            startButton.ColorTable = eButtonColor.Default;
            startButton.HotTrackingStyle = eHotTrackingStyle.Image;
            startButton.Image = (Image)resources.GetObject("startButton.Image");
            startButton.ImagePaddingHorizontal = 2;
            startButton.ImagePaddingVertical = 2;
            startButton.KeyTips = "F";
            startButton.Name = "startButton";
            startButton.PopupAnimation = (ePopupAnimation)4;
            startButton.ShowSubItems = false;
            startButton.SubItems.AddRange(new BaseItem[] { startContainer });
            superTooltip1.SetSuperTooltip(startButton, new SuperTooltipInfo("Shield Menu (Alt+F)", "", "Access common file functions (New, Open, Save) as well as Recently Opened Maps.", null, null, TooltipColor));
            startButton.Text = "&File";
            startButton.Click += new EventHandler(AppCommandButtonClick_Executed);
            // 
            // startContainer
            // 
            startContainer.BackgroundStyle.Class = "RibbonFileMenuContainer";
            startContainer.BackgroundStyle.CornerType = eCornerType.Square;
            startContainer.LayoutOrientation = eOrientation.Vertical;
            startContainer.Name = "startContainer";
            startContainer.SubItems.AddRange(new BaseItem[] { startContainer2, startContainerOptions });
            // 
            // startContainer2
            // 
            startContainer2.BackgroundStyle.Class = "RibbonFileMenuTwoColumnContainer";
            startContainer2.BackgroundStyle.CornerType = eCornerType.Square;
            startContainer2.ItemSpacing = 0;
            startContainer2.Name = "startContainer2";
            startContainer2.SubItems.AddRange(new BaseItem[] { startContainerCommands, startContainerMRU });
            // 
            // startContainerCommands
            // 
            startContainerCommands.BackgroundStyle.Class = "RibbonFileMenuColumnOneContainer";
            startContainerCommands.BackgroundStyle.CornerType = eCornerType.Square;
            startContainerCommands.ItemSpacing = 4;
            startContainerCommands.LayoutOrientation = eOrientation.Vertical;
            startContainerCommands.MinimumSize = new Size(110, 0);
            startContainerCommands.Name = "startContainerCommands";
            startContainerCommands.SubItems.AddRange(new BaseItem[] { startNewProjectButton, startOpenProjectButton, startOpenPanelButton, startSaveProjectButton, startSaveAsButton, startPrintButton, startCloseProjectButton });
            // 
            // startNewProjectButton
            // 
            startNewProjectButton.ButtonStyle = eButtonStyle.ImageAndText;
            startNewProjectButton.Command = AppCommandButtonClick;
            startNewProjectButton.Image = Properties.Resources.Document_32;
            startNewProjectButton.ImagePaddingHorizontal = 12;
            startNewProjectButton.Name = "startNewProjectButton";
            startNewProjectButton.SubItemsExpandWidth = 24;
            startNewProjectButton.Text = "&New Map";
            startNewProjectButton.Click += new EventHandler(startNewProjectButton_Click);
            // 
            // startOpenProjectButton
            // 
            startOpenProjectButton.ButtonStyle = eButtonStyle.ImageAndText;
            startOpenProjectButton.Command = AppCommandButtonClick;
            startOpenProjectButton.Image = Properties.Resources.Folder_32;
            startOpenProjectButton.ImagePaddingHorizontal = 12;
            startOpenProjectButton.Name = "startOpenProjectButton";
            startOpenProjectButton.SubItemsExpandWidth = 24;
            startOpenProjectButton.Text = "&Open Map...";
            startOpenProjectButton.Click += new EventHandler(startOpenProjectButton_Click);
            // 
            // startOpenPanelButton
            // 
            startOpenPanelButton.ButtonStyle = eButtonStyle.ImageAndText;
            startOpenPanelButton.Image = Properties.Resources.Window_Split_Vertical;
            startOpenPanelButton.ImagePaddingHorizontal = 12;
            startOpenPanelButton.Name = "startOpenPanelButton";
            startOpenPanelButton.Text = "Open into &Panel...";
            startOpenPanelButton.Click += new EventHandler(startOpenPanelButton_Click);
            // 
            // startSaveProjectButton
            // 
            startSaveProjectButton.ButtonStyle = eButtonStyle.ImageAndText;
            startSaveProjectButton.Command = AppCommandButtonClick;
            startSaveProjectButton.Image = Properties.Resources.Save_32;
            startSaveProjectButton.ImagePaddingHorizontal = 12;
            startSaveProjectButton.Name = "startSaveProjectButton";
            startSaveProjectButton.SubItemsExpandWidth = 24;
            startSaveProjectButton.Text = "&Save Map";
            startSaveProjectButton.Click += new EventHandler(startSaveProjectButton_Click);
            // 
            // startSaveAsButton
            // 
            startSaveAsButton.ButtonStyle = eButtonStyle.ImageAndText;
            startSaveAsButton.Command = AppCommandButtonClick;
            startSaveAsButton.Image = Properties.Resources.Save_Help;
            startSaveAsButton.ImageFixedSize = new Size(32, 32);
            startSaveAsButton.ImagePaddingHorizontal = 12;
            startSaveAsButton.Name = "startSaveAsButton";
            startSaveAsButton.SubItemsExpandWidth = 24;
            startSaveAsButton.Text = "Save Map &As...";
            startSaveAsButton.Click += new EventHandler(startSaveAsButton_Click);
            // 
            // startPrintButton
            // 
            startPrintButton.BeginGroup = true;
            startPrintButton.ButtonStyle = eButtonStyle.ImageAndText;
            startPrintButton.Command = AppCommandButtonClick;
            startPrintButton.Image = Properties.Resources.Printer_32;
            startPrintButton.ImagePaddingHorizontal = 12;
            startPrintButton.Name = "startPrintButton";
            startPrintButton.SubItemsExpandWidth = 24;
            startPrintButton.Text = "&Print Map";
            startPrintButton.Visible = false;
            startPrintButton.Click += new EventHandler(AppCommandButtonClick_Executed);
            // 
            // startCloseProjectButton
            // 
            startCloseProjectButton.BeginGroup = true;
            startCloseProjectButton.ButtonStyle = eButtonStyle.ImageAndText;
            startCloseProjectButton.Command = AppCommandButtonClick;
            startCloseProjectButton.Image = (Image)resources.GetObject("startCloseProjectButton.Image");
            startCloseProjectButton.ImageFixedSize = new Size(32, 32);
            startCloseProjectButton.ImagePaddingHorizontal = 12;
            startCloseProjectButton.Name = "startCloseProjectButton";
            startCloseProjectButton.SubItemsExpandWidth = 24;
            startCloseProjectButton.Text = "&Close Map";
            startCloseProjectButton.Click += new EventHandler(startCloseProjectButton_Click);
            // 
            // startContainerMRU
            // 
            startContainerMRU.BackgroundStyle.Class = "RibbonFileMenuColumnTwoContainer";
            startContainerMRU.BackgroundStyle.CornerType = eCornerType.Square;
            startContainerMRU.ItemSpacing = 2;
            startContainerMRU.LayoutOrientation = eOrientation.Vertical;
            startContainerMRU.MinimumSize = new Size(220, 0);
            startContainerMRU.Name = "startContainerMRU";
            startContainerMRU.SubItems.AddRange(new BaseItem[] { startMRULabel, startMRUButtonsContainer });
            // 
            // startMRULabel
            // 
            startMRULabel.BorderSide = eBorderSide.Bottom;
            startMRULabel.BorderType = eBorderType.Etched;
            startMRULabel.CanCustomize = false;
            startMRULabel.Name = "startMRULabel";
            startMRULabel.PaddingBottom = 5;
            startMRULabel.PaddingLeft = 5;
            startMRULabel.PaddingTop = 2;
            startMRULabel.Stretch = true;
            startMRULabel.Text = "Recent Maps";
            // 
            // startMRUButtonsContainer
            // 
            startMRUButtonsContainer.BackgroundStyle.Class = "";
            startMRUButtonsContainer.BackgroundStyle.CornerType = eCornerType.Square;
            startMRUButtonsContainer.ItemSpacing = 2;
            startMRUButtonsContainer.LayoutOrientation = eOrientation.Vertical;
            startMRUButtonsContainer.Name = "startMRUButtonsContainer";
            // 
            // startContainerOptions
            // 
            startContainerOptions.BackgroundStyle.Class = "RibbonFileMenuBottomContainer";
            startContainerOptions.BackgroundStyle.CornerType = eCornerType.Square;
            startContainerOptions.HorizontalItemAlignment = eHorizontalItemsAlignment.Right;
            startContainerOptions.Name = "startContainerOptions";
            startContainerOptions.SubItems.AddRange(new BaseItem[] { startSwitchUserButton, startExitButton });
            // 
            // startExitButton
            // 
            startExitButton.ButtonStyle = eButtonStyle.ImageAndText;
            startExitButton.ColorTable = eButtonColor.OrangeWithBackground;
            startExitButton.Command = AppCommandButtonClick;
            startExitButton.Image = (Image)resources.GetObject("startExitButton.Image");
            startExitButton.Name = "startExitButton";
            startExitButton.SubItemsExpandWidth = 24;
            startExitButton.Text = "E&xit Application";
            startExitButton.Click += new EventHandler(startExitButton_Click);
            // 
            // _jabberClient
            // 
            _jabberClient.AutoReconnect = -1f;
            _jabberClient.AutoStartCompression = true;
            _jabberClient.AutoStartTLS = true;
            _jabberClient.InvokeControl = this;
            _jabberClient.KeepAlive = 30f;
            _jabberClient.LocalCertificate = null;
            _jabberClient.Password = "CHAT-PASSWORD-PLACEHOLDER";
            _jabberClient.PlaintextAuth = true;
            _jabberClient.Resource = " ";
            _jabberClient.Server = "chat.example";
            _jabberClient.User = null;
            _jabberClient.OnError += new bedrock.ExceptionHandler(_jabberClient_OnError);
            _jabberClient.OnAuthenticate += new bedrock.ObjectHandler(_jabberClient_OnAuthenticate);
            _jabberClient.OnPresence += new jabber.client.PresenceHandler(_jabberClient_OnPresence);
            _jabberClient.OnConnect += new jabber.connection.StanzaStreamHandler(_jabberClient_OnConnect);
            _jabberClient.OnDisconnect += new bedrock.ObjectHandler(_jabberClient_OnDisconnect);
            _jabberClient.OnAuthError += new jabber.protocol.ProtocolHandler(_jabberClient_OnAuthError);
            _jabberClient.OnRegistered += new jabber.client.IQHandler(_jabberClient_OnRegistered);
            _jabberClient.OnMessage += new jabber.client.MessageHandler(_jabberClient_OnMessage);
            // 
            // LayerManager
            // 
            LayerManager.AutoDispatchShortcuts.Add(eShortcut.F1);
            LayerManager.AutoDispatchShortcuts.Add(eShortcut.CtrlC);
            LayerManager.AutoDispatchShortcuts.Add(eShortcut.CtrlA);
            LayerManager.AutoDispatchShortcuts.Add(eShortcut.CtrlV);
            LayerManager.AutoDispatchShortcuts.Add(eShortcut.CtrlX);
            LayerManager.AutoDispatchShortcuts.Add(eShortcut.CtrlZ);
            LayerManager.AutoDispatchShortcuts.Add(eShortcut.CtrlY);
            LayerManager.AutoDispatchShortcuts.Add(eShortcut.Del);
            LayerManager.AutoDispatchShortcuts.Add(eShortcut.Ins);
            LayerManager.BottomDockSite = dockSiteBottom;
            LayerManager.EnableFullSizeDock = false;
            LayerManager.FillDockSite = dockSiteDocuments;
            LayerManager.LeftDockSite = dockSiteLeft;
            LayerManager.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            LayerManager.ParentForm = this;
            LayerManager.RightDockSite = dockSiteRight;
            LayerManager.Style = eDotNetBarStyle.Office2007;
            LayerManager.ToolbarBottomDockSite = dockSiteBottom2;
            LayerManager.ToolbarLeftDockSite = dockSiteLeft2;
            LayerManager.ToolbarRightDockSite = dockSiteRight2;
            LayerManager.ToolbarTopDockSite = dockSiteTop2;
            LayerManager.TopDockSite = dockSiteTop;
            // 
            // dockSiteBottom
            // 
            dockSiteBottom.AccessibleRole = AccessibleRole.Window;
            dockSiteBottom.Dock = DockStyle.Bottom;
            dockSiteBottom.DocumentDockContainer = new DocumentDockContainer();
            dockSiteBottom.Location = new Point(5, 581);
            dockSiteBottom.Name = "dockSiteBottom";
            dockSiteBottom.Size = new Size(928, 0);
            dockSiteBottom.TabIndex = 4;
            dockSiteBottom.TabStop = false;
            // 
            // dockSiteDocuments
            // 
            dockSiteDocuments.AccessibleRole = AccessibleRole.Window;
            dockSiteDocuments.Controls.Add(ProjectMDI);
            dockSiteDocuments.Dock = DockStyle.Fill;
            dockSiteDocuments.DocumentDockContainer = new DocumentDockContainer(new DocumentBaseContainer[] { new DocumentBarContainer(ProjectMDI, 928, 405) }, eOrientation.Horizontal);
            dockSiteDocuments.Location = new Point(5, 154);
            dockSiteDocuments.Name = "dockSiteDocuments";
            dockSiteDocuments.Size = new Size(928, 405);
            dockSiteDocuments.TabIndex = 10;
            dockSiteDocuments.TabStop = false;
            // 
            // ProjectMDI
            // 
            ProjectMDI.AccessibleDescription = "DotNetBar Bar (ProjectMDI)";
            ProjectMDI.AccessibleName = "DotNetBar Bar";
            ProjectMDI.AccessibleRole = AccessibleRole.ToolBar;
            ProjectMDI.AntiAlias = true;
            ProjectMDI.CanCustomize = false;
            ProjectMDI.CanDockBottom = false;
            ProjectMDI.CanDockDocument = true;
            ProjectMDI.CanDockLeft = false;
            ProjectMDI.CanDockRight = false;
            ProjectMDI.CanDockTop = false;
            ProjectMDI.CanHide = true;
            ProjectMDI.CanUndock = false;
            ProjectMDI.CloseSingleTab = true;
            ProjectMDI.Controls.Add(BlankStartGroupPanel);
            ProjectMDI.DockTabAlignment = (eTabStripAlignment)2;
            ProjectMDI.FadeEffect = true;
            ProjectMDI.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            ProjectMDI.LayoutType = eLayoutType.DockContainer;
            ProjectMDI.Location = new Point(0, 0);
            ProjectMDI.Margin = new System.Windows.Forms.Padding(0);
            ProjectMDI.Name = "ProjectMDI";
            ProjectMDI.PaddingBottom = -2;
            ProjectMDI.PaddingLeft = -2;
            ProjectMDI.PaddingRight = -2;
            ProjectMDI.PaddingTop = -2;
            ProjectMDI.Size = new Size(928, 405);
            ProjectMDI.Stretch = true;
            ProjectMDI.Style = eDotNetBarStyle.Office2007;
            ProjectMDI.TabIndex = 0;
            ProjectMDI.TabStop = false;
            ProjectMDI.DockTabClosing += new DockTabClosingEventHandler(ProjectMDI_DockTabClosing);
            ProjectMDI.Closing += new DotNetBarManager.BarClosingEventHandler(ProjectMDI_Closing);
            // 
            // BlankStartGroupPanel
            // 
            BlankStartGroupPanel.BackColor = Color.Transparent;
            BlankStartGroupPanel.CanvasColor = SystemColors.Control;
            BlankStartGroupPanel.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            BlankStartGroupPanel.Controls.Add(labelX3);
            BlankStartGroupPanel.Controls.Add(labelX4);
            BlankStartGroupPanel.Controls.Add(labelX2);
            BlankStartGroupPanel.Controls.Add(BlankStartOpenMapButton);
            BlankStartGroupPanel.Controls.Add(BlankMapTutorialButton);
            BlankStartGroupPanel.Controls.Add(BlankStartNewMapButton);
            BlankStartGroupPanel.Controls.Add(labelX1);
            BlankStartGroupPanel.DrawTitleBox = false;
            BlankStartGroupPanel.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            BlankStartGroupPanel.Location = new Point(44, 42);
            BlankStartGroupPanel.Name = "BlankStartGroupPanel";
            BlankStartGroupPanel.Size = new Size(350, 293);
            BlankStartGroupPanel.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            BlankStartGroupPanel.Style.BackColorGradientAngle = 90;
            BlankStartGroupPanel.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            BlankStartGroupPanel.Style.BorderBottom = eStyleBorderType.Solid;
            BlankStartGroupPanel.Style.BorderBottomWidth = 1;
            BlankStartGroupPanel.Style.BorderColor = Color.SteelBlue;
            BlankStartGroupPanel.Style.BorderLeft = eStyleBorderType.Solid;
            BlankStartGroupPanel.Style.BorderLeftWidth = 1;
            BlankStartGroupPanel.Style.BorderRight = eStyleBorderType.Solid;
            BlankStartGroupPanel.Style.BorderRightWidth = 1;
            BlankStartGroupPanel.Style.BorderTop = eStyleBorderType.Solid;
            BlankStartGroupPanel.Style.BorderTopWidth = 1;
            BlankStartGroupPanel.Style.Class = "";
            BlankStartGroupPanel.Style.CornerDiameter = 4;
            BlankStartGroupPanel.Style.CornerType = eCornerType.Rounded;
            BlankStartGroupPanel.Style.TextAlignment = eStyleTextAlignment.Center;
            BlankStartGroupPanel.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            BlankStartGroupPanel.Style.TextLineAlignment = eStyleTextAlignment.Near;
            BlankStartGroupPanel.StyleMouseDown.Class = "";
            BlankStartGroupPanel.StyleMouseDown.CornerType = eCornerType.Square;
            BlankStartGroupPanel.StyleMouseOver.Class = "";
            BlankStartGroupPanel.StyleMouseOver.CornerType = eCornerType.Square;
            BlankStartGroupPanel.TabIndex = 0;
            BlankStartGroupPanel.Visible = false;
            // 
            // labelX3
            // 
            labelX3.BackgroundStyle.Class = "";
            labelX3.BackgroundStyle.CornerType = eCornerType.Square;
            labelX3.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelX3.Location = new Point(25, 64);
            labelX3.Name = "labelX3";
            labelX3.Size = new Size(283, 18);
            labelX3.TabIndex = 2;
            labelX3.Text = "<b>Open a Map</b> by clicking <b><font color=\"SteelBlue\">Open</font></b> in the Shield menu.\r\n";
            // 
            // labelX4
            // 
            labelX4.BackgroundStyle.Class = "";
            labelX4.BackgroundStyle.CornerType = eCornerType.Square;
            labelX4.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelX4.Location = new Point(25, 197);
            labelX4.Name = "labelX4";
            labelX4.Size = new Size(292, 24);
            labelX4.TabIndex = 2;
            labelX4.Text = "<b>View the Tutorial</b> to learn how to use BrameRo.\r\n";
            // 
            // labelX2
            // 
            labelX2.BackgroundStyle.Class = "";
            labelX2.BackgroundStyle.CornerType = eCornerType.Square;
            labelX2.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelX2.Location = new Point(25, 130);
            labelX2.Name = "labelX2";
            labelX2.Size = new Size(283, 19);
            labelX2.TabIndex = 2;
            labelX2.Text = "<b>Create a New Map</b> by clicking <b><font color=\"SteelBlue\">New</font></b> in the Shield menu.\r\n";
            // 
            // BlankStartOpenMapButton
            // 
            BlankStartOpenMapButton.AccessibleRole = AccessibleRole.PushButton;
            BlankStartOpenMapButton.AntiAlias = true;
            BlankStartOpenMapButton.ColorTable = eButtonColor.OrangeWithBackground;
            BlankStartOpenMapButton.Command = AppCommandButtonClick;
            BlankStartOpenMapButton.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            BlankStartOpenMapButton.Image = (Image)resources.GetObject("BlankStartOpenMapButton.Image");
            BlankStartOpenMapButton.Location = new Point(25, 86);
            BlankStartOpenMapButton.Name = "BlankStartOpenMapButton";
            BlankStartOpenMapButton.Size = new Size(117, 26);
            BlankStartOpenMapButton.TabIndex = 1;
            BlankStartOpenMapButton.TabStop = false;
            BlankStartOpenMapButton.Text = " Open Map";
            BlankStartOpenMapButton.TextAlignment = eButtonTextAlignment.Left;
            BlankStartOpenMapButton.Click += new EventHandler(startOpenProjectButton_Click);
            // 
            // BlankMapTutorialButton
            // 
            BlankMapTutorialButton.AccessibleRole = AccessibleRole.PushButton;
            BlankMapTutorialButton.AntiAlias = true;
            BlankMapTutorialButton.ColorTable = eButtonColor.OrangeWithBackground;
            BlankMapTutorialButton.Command = AppCommandButtonClick;
            BlankMapTutorialButton.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            BlankMapTutorialButton.Image = Properties.Resources.Video;
            BlankMapTutorialButton.Location = new Point(25, 223);
            BlankMapTutorialButton.Name = "BlankMapTutorialButton";
            BlankMapTutorialButton.Size = new Size(117, 26);
            BlankMapTutorialButton.TabIndex = 1;
            BlankMapTutorialButton.TabStop = false;
            BlankMapTutorialButton.Text = " View Tutorial";
            BlankMapTutorialButton.TextAlignment = eButtonTextAlignment.Left;
            BlankMapTutorialButton.Click += new EventHandler(BlankMapTutorialButton_Click);
            // 
            // BlankStartNewMapButton
            // 
            BlankStartNewMapButton.AccessibleRole = AccessibleRole.PushButton;
            BlankStartNewMapButton.AntiAlias = true;
            BlankStartNewMapButton.ColorTable = eButtonColor.OrangeWithBackground;
            BlankStartNewMapButton.Command = AppCommandButtonClick;
            BlankStartNewMapButton.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            BlankStartNewMapButton.Image = (Image)resources.GetObject("BlankStartNewMapButton.Image");
            BlankStartNewMapButton.Location = new Point(25, 152);
            BlankStartNewMapButton.Name = "BlankStartNewMapButton";
            BlankStartNewMapButton.Size = new Size(117, 26);
            BlankStartNewMapButton.TabIndex = 1;
            BlankStartNewMapButton.TabStop = false;
            BlankStartNewMapButton.Text = "Create New Map";
            BlankStartNewMapButton.TextAlignment = eButtonTextAlignment.Left;
            BlankStartNewMapButton.Click += new EventHandler(startNewProjectButton_Click);
            // 
            // labelX1
            // 
            labelX1.AutoSize = true;
            labelX1.BackgroundStyle.Class = "";
            labelX1.BackgroundStyle.CornerType = eCornerType.Square;
            labelX1.Font = new Font("Trebuchet MS", 18f, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelX1.ForeColor = Color.SteelBlue;
            labelX1.Location = new Point(21, 18);
            labelX1.Name = "labelX1";
            labelX1.Size = new Size(98, 32);
            labelX1.TabIndex = 0;
            labelX1.Text = "To Start:";
            // 
            // dockSiteLeft
            // 
            dockSiteLeft.AccessibleRole = AccessibleRole.Window;
            dockSiteLeft.Dock = DockStyle.Left;
            dockSiteLeft.DocumentDockContainer = new DocumentDockContainer();
            dockSiteLeft.Location = new Point(5, 1);
            dockSiteLeft.Name = "dockSiteLeft";
            dockSiteLeft.Size = new Size(0, 580);
            dockSiteLeft.TabIndex = 1;
            dockSiteLeft.TabStop = false;
            // 
            // dockSiteRight
            // 
            dockSiteRight.AccessibleRole = AccessibleRole.Window;
            dockSiteRight.Dock = DockStyle.Right;
            dockSiteRight.DocumentDockContainer = new DocumentDockContainer();
            dockSiteRight.Location = new Point(933, 1);
            dockSiteRight.Name = "dockSiteRight";
            dockSiteRight.Size = new Size(0, 580);
            dockSiteRight.TabIndex = 2;
            dockSiteRight.TabStop = false;
            // 
            // dockSiteBottom2
            // 
            dockSiteBottom2.AccessibleRole = AccessibleRole.Window;
            dockSiteBottom2.Dock = DockStyle.Bottom;
            dockSiteBottom2.Location = new Point(5, 581);
            dockSiteBottom2.Name = "dockSiteBottom2";
            dockSiteBottom2.Size = new Size(928, 0);
            dockSiteBottom2.TabIndex = 8;
            dockSiteBottom2.TabStop = false;
            // 
            // dockSiteLeft2
            // 
            dockSiteLeft2.AccessibleRole = AccessibleRole.Window;
            dockSiteLeft2.Dock = DockStyle.Left;
            dockSiteLeft2.Location = new Point(5, 1);
            dockSiteLeft2.Name = "dockSiteLeft2";
            dockSiteLeft2.Size = new Size(0, 580);
            dockSiteLeft2.TabIndex = 5;
            dockSiteLeft2.TabStop = false;
            // 
            // dockSiteRight2
            // 
            dockSiteRight2.AccessibleRole = AccessibleRole.Window;
            dockSiteRight2.Dock = DockStyle.Right;
            dockSiteRight2.Location = new Point(933, 1);
            dockSiteRight2.Name = "dockSiteRight2";
            dockSiteRight2.Size = new Size(0, 580);
            dockSiteRight2.TabIndex = 6;
            dockSiteRight2.TabStop = false;
            // 
            // dockSiteTop2
            // 
            dockSiteTop2.AccessibleRole = AccessibleRole.Window;
            dockSiteTop2.Dock = DockStyle.Top;
            dockSiteTop2.Location = new Point(5, 1);
            dockSiteTop2.Name = "dockSiteTop2";
            dockSiteTop2.Size = new Size(928, 0);
            dockSiteTop2.TabIndex = 7;
            dockSiteTop2.TabStop = false;
            // 
            // dockSiteTop
            // 
            dockSiteTop.AccessibleRole = AccessibleRole.Window;
            dockSiteTop.Dock = DockStyle.Top;
            dockSiteTop.DocumentDockContainer = new DocumentDockContainer();
            dockSiteTop.Location = new Point(5, 1);
            dockSiteTop.Name = "dockSiteTop";
            dockSiteTop.Size = new Size(928, 0);
            dockSiteTop.TabIndex = 3;
            dockSiteTop.TabStop = false;
            // 
            // dockContainerItem1
            // 
            dockContainerItem1.Name = "dockContainerItem1";
            dockContainerItem1.Text = "dockContainerItem1";
            // 
            // openFileDialog
            // 
            openFileDialog.Multiselect = true;
            openFileDialog.Title = "Open Map Project";
            // 
            // statusBar
            // 
            statusBar.AccessibleDescription = "DotNetBar Bar (statusBar)";
            statusBar.AccessibleName = "DotNetBar Bar";
            statusBar.AccessibleRole = AccessibleRole.StatusBar;
            statusBar.AntiAlias = true;
            statusBar.BarType = eBarType.StatusBar;
            statusBar.Dock = DockStyle.Bottom;
            statusBar.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            statusBar.GrabHandleStyle = eGrabHandleStyle.ResizeHandle;
            statusBar.Items.AddRange(new BaseItem[] { statusbarStatusLabel, statusBarLongitudeLabel, statusBarLatitudeLabel, labelItem3, statusBarZoomLevel });
            statusBar.Location = new Point(5, 559);
            statusBar.Name = "statusBar";
            statusBar.Size = new Size(928, 22);
            statusBar.Stretch = true;
            statusBar.Style = eDotNetBarStyle.Office2007;
            statusBar.TabIndex = 9;
            statusBar.TabStop = false;
            // 
            // statusbarStatusLabel
            // 
            statusbarStatusLabel.Name = "statusbarStatusLabel";
            statusbarStatusLabel.PaddingBottom = 3;
            statusbarStatusLabel.PaddingLeft = 5;
            statusbarStatusLabel.PaddingRight = 5;
            statusbarStatusLabel.PaddingTop = 3;
            statusbarStatusLabel.Stretch = true;
            statusbarStatusLabel.Text = "Ready";
            // 
            // statusBarLongitudeLabel
            // 
            statusBarLongitudeLabel.Name = "statusBarLongitudeLabel";
            statusBarLongitudeLabel.PaddingLeft = 5;
            statusBarLongitudeLabel.PaddingRight = 5;
            // 
            // statusBarLatitudeLabel
            // 
            statusBarLatitudeLabel.Name = "statusBarLatitudeLabel";
            statusBarLatitudeLabel.PaddingLeft = 5;
            statusBarLatitudeLabel.PaddingRight = 10;
            // 
            // labelItem3
            // 
            labelItem3.Image = (Image)resources.GetObject("labelItem3.Image");
            labelItem3.Name = "labelItem3";
            // 
            // statusBarZoomLevel
            // 
            statusBarZoomLevel.Name = "statusBarZoomLevel";
            statusBarZoomLevel.Text = "1:100";
            // 
            // dockContainerItem2
            // 
            dockContainerItem2.Name = "dockContainerItem2";
            dockContainerItem2.Text = "dockContainerItem2";
            // 
            // timerClock
            // 
            timerClock.Enabled = true;
            timerClock.Interval = 1000;
            timerClock.Tick += new EventHandler(timerClock_Tick);
            // 
            // comboItem1 .. comboItem10
            // 
            comboItem1.Text = "Public";
            comboItem2.Text = "HamFest";
            comboItem3.Text = "World_Travelers";
            comboItem9.Text = "Male";
            comboItem10.Text = "Female";
            // 
            // timerSharePosition
            // 
            timerSharePosition.Interval = 90000;
            timerSharePosition.Tick += new EventHandler(timerSharePosition_Tick);
            // 
            // gpsDevice
            // 
            gpsDevice.IsFixRequired = false;
            gpsDevice.MaximumReconnectionAttempts = -1;
            gpsDevice.ReadTimeout = TimeSpan.Parse("00:00:05");
            gpsDevice.WriteTimeout = TimeSpan.Parse("00:00:05");
            gpsDevice.PositionChanged += new GeoFramework.PositionEventHandler(gpsDevice_PositionChanged);
            // 
            // timerGPS
            // 
            timerGPS.Interval = 2500;
            timerGPS.Tick += new EventHandler(timerGPS_Tick);
            // 
            // saveSaveMapProjectsDialog
            // 
            saveSaveMapProjectsDialog.Filter = "BrameRo Map (*.map)|*.map|All files (*.*)|*.*";
            saveSaveMapProjectsDialog.Title = "Save Map";
            // 
            // timerScreenCapture
            // 
            timerScreenCapture.Interval = 1000;
            timerScreenCapture.Tick += new EventHandler(timerScreenCapture_Tick);
            // 
            // timerHidePopup
            // 
            timerHidePopup.Tick += new EventHandler(timerHidePopup_Tick);
            // 
            // superTooltip1
            // 
            superTooltip1.DefaultFont = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            superTooltip1.LicenseKey = "DOTNETBAR-LICENSE-KEY-PLACEHOLDER";
            superTooltip1.MinimumTooltipSize = new Size(200, 50);
            superTooltip1.TooltipDuration = 10;
            // 
            // timerRepositionDLM
            // 
            timerRepositionDLM.Interval = 1500;
            timerRepositionDLM.Tick += new EventHandler(timerRepositionDLM_Tick);
            // 
            // startSwitchUserButton
            // 
            startSwitchUserButton.ButtonStyle = eButtonStyle.ImageAndText;
            startSwitchUserButton.ColorTable = eButtonColor.OrangeWithBackground;
            startSwitchUserButton.Image = Properties.Resources.Shield_Silver_16;
            startSwitchUserButton.Name = "startSwitchUserButton";
            startSwitchUserButton.SubItemsExpandWidth = 24;
            startSwitchUserButton.Text = "Switch &User";
            startSwitchUserButton.Click += new EventHandler(startSwitchUserButton_Click);
            // 
            // Main
            // 
            AutoScaleMode = AutoScaleMode.None;
            AutoValidate = AutoValidate.EnableAllowFocusChange;
            BottomLeftCornerSize = 5;
            BottomRightCornerSize = 5;
            ClientSize = new Size(938, 583);
            Controls.Add(dockSiteDocuments);
            Controls.Add(statusBar);
            Controls.Add(ribbonControl);
            Controls.Add(dockSiteLeft);
            Controls.Add(dockSiteRight);
            Controls.Add(dockSiteTop);
            Controls.Add(dockSiteBottom);
            Controls.Add(dockSiteLeft2);
            Controls.Add(dockSiteRight2);
            Controls.Add(dockSiteTop2);
            Controls.Add(dockSiteBottom2);
            EnableGlass = false;
            Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "Main";
            Text = "BrameRo";
            TopLeftCornerSize = 17;
            TopRightCornerSize = 5;
            Load += new EventHandler(Main_Load);
            FormClosing += new FormClosingEventHandler(Main_FormClosing);
            Resize += new EventHandler(Main_Resize);
            ribbonControl.ResumeLayout(false);
            ribbonControl.PerformLayout();
            ribbonPanelMap.ResumeLayout(false);
            ribbonPanel1.ResumeLayout(false);
            ribbonPanelInteract.ResumeLayout(false);
            ribbonPanelInterface.ResumeLayout(false);
            dockSiteDocuments.ResumeLayout(false);
            ((ISupportInitialize)ProjectMDI).EndInit();
            ProjectMDI.ResumeLayout(false);
            BlankStartGroupPanel.ResumeLayout(false);
            BlankStartGroupPanel.PerformLayout();
            ((ISupportInitialize)statusBar).EndInit();
            ResumeLayout(false);
        }
    }
}
