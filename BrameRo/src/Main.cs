/*
 * Defines the fields and the disposal logic of the main ribbon form, a DotNetBar Office 2007
 * ribbon form, along with the LicenseType enum. The fields hold the designer-created ribbon,
 * dock-site, dialog and timer components, the dock dialog forms, the active map, the Jabber
 * client, room and conference manager, the user profile and layer collections, and flags for map
 * startup, reset and user switching. On disposal the form first releases its component container
 * and the base form. It then detaches its handlers from the status-message source, each dialog
 * form, the download manager, the profile, the common layers, the active map, the layer browser
 * and the Jabber objects. Each of those detaches is skipped when its field is null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Mail;
using System.Media;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using System.Media;
using BrameRo.Utilities;
using GeoFramework.Gps;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using BrameRo.Controls;
using BrameRo.Forms;
using BrameRo.Net;
using jabber;
using Office2007RibbonForm = DevComponents.DotNetBar.Office2007RibbonForm;
using Application = System.Windows.Forms.Application;


using GeoFramework.Gps.Nmea;

namespace BrameRo
{
    /// <summary>
    /// The Main form of the MDI application.
    /// </summary>
    public partial class Main : Office2007RibbonForm
    {
        #region Designer Controls

        /// <summary>
        /// Container that the designer adds non-visual components to, such as the timers and
        /// dialogs. Dispose releases it only when disposing is true and it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Root ribbon control. The RibbonPanel and RibbonTabItem fields below hold its tabs and
        /// the panels they show, and RibbonBar fields group buttons inside a panel.
        /// </summary>
        private DevComponents.DotNetBar.RibbonControl ribbonControl;
        private DevComponents.DotNetBar.RibbonPanel ribbonPanelMap;
        private DevComponents.DotNetBar.RibbonBar ribbonCustomize;
        private DevComponents.DotNetBar.RibbonPanel ribbonPanelInteract;
        private DevComponents.DotNetBar.RibbonTabItem ribbonTabMap;
        private DevComponents.DotNetBar.RibbonTabItem ribbonTabGroup;
        /// <summary>
        /// Office 2007 start button. The ItemContainer fields after it arrange its menu into
        /// command, recent-file and option areas.
        /// </summary>
        private DevComponents.DotNetBar.Office2007StartButton startButton;
        private DevComponents.DotNetBar.ItemContainer startContainer;
        private DevComponents.DotNetBar.ItemContainer startContainer2;
        private DevComponents.DotNetBar.ItemContainer startContainerCommands;
        private DevComponents.DotNetBar.ButtonItem startNewProjectButton;
        private DevComponents.DotNetBar.ButtonItem startOpenProjectButton;
        private DevComponents.DotNetBar.ButtonItem startSaveProjectButton;
        private DevComponents.DotNetBar.ButtonItem startPrintButton;
        private DevComponents.DotNetBar.ButtonItem startCloseProjectButton;
        /// <summary>
        /// Holds the recent-file area of the start menu. Its label is startMRULabel, and
        /// startMRUButtonsContainer further down holds the buttons for that area.
        /// </summary>
        private DevComponents.DotNetBar.ItemContainer startContainerMRU;
        private DevComponents.DotNetBar.LabelItem startMRULabel;
        private DevComponents.DotNetBar.ItemContainer startContainerOptions;
        private DevComponents.DotNetBar.ButtonItem startExitButton;
        /// <summary>
        /// Despite its name, this is a DotNetBarManager, the DotNetBar component that coordinates
        /// dockable bars and the DockSite controls declared after it.
        /// </summary>
        private DevComponents.DotNetBar.DotNetBarManager LayerManager;
        /// <summary>
        /// There are two DockSite fields for each edge: dockSiteLeft, Right, Top and Bottom, and
        /// the same names with a 2 suffix. DotNetBar uses separate sites for docked bars and for
        /// toolbars.
        /// </summary>
        private DevComponents.DotNetBar.DockSite dockSiteBottom;
        private DevComponents.DotNetBar.DockContainerItem dockContainerItem1;
        private DevComponents.DotNetBar.DockSite dockSiteLeft;
        private DevComponents.DotNetBar.DockSite dockSiteRight;
        private DevComponents.DotNetBar.DockSite dockSiteTop;
        private DevComponents.DotNetBar.DockSite dockSiteLeft2;
        private DevComponents.DotNetBar.DockSite dockSiteRight2;
        private DevComponents.DotNetBar.DockSite dockSiteTop2;
        private DevComponents.DotNetBar.DockSite dockSiteBottom2;
        /// <summary>
        /// Modal file picker. Together with saveSaveMapProjectsDialog and folderBrowserDialog1
        /// further down, it is one of three standard Windows Forms dialogs the form keeps as fields
        /// so it can show them again.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        /// <summary>
        /// Dock site for the documents area, which hosts the ProjectMDI bar declared next.
        /// </summary>
        private DevComponents.DotNetBar.DockSite dockSiteDocuments;
        private DevComponents.DotNetBar.Bar ProjectMDI;
        /// <summary>
        /// Bottom status bar. Its label items show status text, longitude, latitude and zoom level,
        /// and each is a separate field so it can be updated on its own.
        /// </summary>
        private DevComponents.DotNetBar.Bar statusBar;
        private DevComponents.DotNetBar.LabelItem statusbarStatusLabel;
        private DevComponents.DotNetBar.DockContainerItem dockContainerItem2;
        private DevComponents.DotNetBar.ButtonItem mapLayersAddLayerButton;
        private DevComponents.DotNetBar.LabelItem statusBarLongitudeLabel;
        private DevComponents.DotNetBar.LabelItem statusBarLatitudeLabel;
        private DevComponents.DotNetBar.RibbonPanel ribbonPanelInterface;
        private DevComponents.DotNetBar.RibbonTabItem ribbonTabInterface;
        private DevComponents.DotNetBar.LabelItem ribbonClockLocalLabel;
        private DevComponents.DotNetBar.LabelItem ribbonClockUTCLabel;
        /// <summary>
        /// A System.Windows.Forms.Timer raises Tick on the UI thread, so its handlers can update
        /// ribbon labels such as the local and UTC clock labels above without marshalling. The same
        /// applies to every other Windows Forms timer field in this class.
        /// </summary>
        private System.Windows.Forms.Timer timerClock;
        private DevComponents.DotNetBar.RibbonBar ribbonInterfaceWindows;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogsLayersButton;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogsGPSButton;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogsChatButton;
        private DevComponents.DotNetBar.RibbonBar ribbonInterfaceThemes;
        /// <summary>
        /// Combo items kept as fields. comboItem9 and comboItem10 follow the same pattern further
        /// down.
        /// </summary>
        private DevComponents.Editors.ComboItem comboItem1;
        private DevComponents.Editors.ComboItem comboItem2;
        private DevComponents.Editors.ComboItem comboItem3;
        private DevComponents.DotNetBar.RibbonBar ribbonCommunityProfile;
        private DevComponents.DotNetBar.ButtonItem ribbonPinButton;
        private DevComponents.DotNetBar.RibbonBar ribbonMapNavigation;
        private DevComponents.DotNetBar.ButtonItem mapToolsNavigateButton;
        private DevComponents.DotNetBar.ItemContainer groupProfileContainer;
        private DevComponents.DotNetBar.LabelItem teamProfileUserNameLabel;
        private DevComponents.Editors.ComboItem comboItem9;
        private DevComponents.Editors.ComboItem comboItem10;
        /// <summary>
        /// Second UI-thread timer, declared alongside the collaboration and position-sharing
        /// buttons.
        /// </summary>
        private System.Windows.Forms.Timer timerSharePosition;
        private DevComponents.DotNetBar.RibbonPanel ribbonPanel1;
        private DevComponents.DotNetBar.RibbonBar ribbonHelpSupport;
        private DevComponents.DotNetBar.RibbonBar ribbonHelpGuidance;
        private DevComponents.DotNetBar.RibbonTabItem ribbonTabItem1;
        private DevComponents.DotNetBar.ButtonItem helpGuidanceDocumentationButton;
        private DevComponents.DotNetBar.ButtonItem helpGuidanceVideosButton;
        private DevComponents.DotNetBar.ButtonItem helpGuidanceFAQButton;
        private DevComponents.DotNetBar.RibbonBar ribbonInterfaceEffects;
        private DevComponents.DotNetBar.ButtonItem interfaceSoundButton;
        private DevComponents.DotNetBar.ItemContainer itemContainer12;
        private DevComponents.DotNetBar.ButtonItem helpSupportAskQuestionButton;
        private DevComponents.DotNetBar.GalleryContainer galleryContainer2;
        private DevComponents.DotNetBar.ButtonItem interfaceThemesBlackButton;
        private DevComponents.DotNetBar.ButtonItem interfaceThemesBlueButton;
        private DevComponents.DotNetBar.ButtonItem interfaceThemesSilverButton;
        /// <summary>
        /// Drop-down button. The four interfaceDialogsQuality buttons that follow are separate
        /// fields so each level can be checked or unchecked on its own.
        /// </summary>
        private DevComponents.DotNetBar.ButtonItem graphicsquality;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogsQualityLowButton;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogsQualityMediumButton;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogsQualityMedHighButton;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogsQualityHighButton;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogTransparencyButton;
        private DevComponents.DotNetBar.LabelItem labelItem9;
        /// <summary>
        /// Slider paired with labelItem9. interfaceDialogTransparencyMaxSlider, paired with
        /// labelItem10, gives the other bound. The defaults button after them sits in the same
        /// group.
        /// </summary>
        private DevComponents.DotNetBar.SliderItem interfaceDialogTransparencyMinSlider;
        private DevComponents.DotNetBar.LabelItem labelItem10;
        private DevComponents.DotNetBar.SliderItem interfaceDialogTransparencyMaxSlider;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogTransparencyDefaultsButton;
        private DevComponents.DotNetBar.RibbonBar ribbonBar5;
        private DevComponents.DotNetBar.ButtonItem teamCollaborateShareViewButton;
        private DevComponents.DotNetBar.ButtonItem teamCollaborateShareMarkerButton;
        private DevComponents.DotNetBar.ButtonItem teamCollaborateChatButton;
        private DevComponents.DotNetBar.ButtonItem interfaceThemesCustomButton;
        /// <summary>
        /// DotNetBar colour picker for a custom theme colour. The m_ColorSelected and
        /// m_BaseColorScheme fields further down keep track of the chosen colour and the base
        /// Office 2007 scheme.
        /// </summary>
        private DevComponents.DotNetBar.ColorPickerDropDown interfaceThemesColorPicker;
        /// <summary>
        /// DotNetBar Command objects let several items share one execute handler. AppCommandTheme,
        /// AppCommandQuality, AppCommandButtonClick and AppCommandButtonDropDown are the shared
        /// commands declared here.
        /// </summary>
        private DevComponents.DotNetBar.Command AppCommandTheme;
        private DevComponents.DotNetBar.ButtonItem teamCollaborateLogoutButton;
        private DevComponents.DotNetBar.ButtonItem teamCollaborateReconnectButton;
        /// <summary>
        /// GeoFramework NmeaInterpreter, which parses NMEA sentences from a GPS receiver. timerGPS
        /// is declared right after it in the same GPS group.
        /// </summary>
        private GeoFramework.Gps.Nmea.NmeaInterpreter gpsDevice;
        private System.Windows.Forms.Timer timerGPS;
        private DevComponents.DotNetBar.Command AppCommandQuality;
        private DevComponents.DotNetBar.ItemContainer itemContainer2;
        private DevComponents.DotNetBar.ButtonItem startSaveAsButton;
        /// <summary>
        /// Save dialog for map projects, used alongside startSaveAsButton.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveSaveMapProjectsDialog;
        /// <summary>
        /// UI-thread timer kept with the screen-capture buttons. _lastCapture further down is a
        /// related DateTime field.
        /// </summary>
        private System.Windows.Forms.Timer timerScreenCapture;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogSettingsButton;
        private DevComponents.DotNetBar.ColorPickerDropDown mapLayersColorPicker;
        private DevComponents.DotNetBar.ButtonItem communityProfilePictureButton;
        private DevComponents.DotNetBar.TextBoxItem communityProfileStatusTextBox;
        /// <summary>
        /// Group panel with three buttons and their LabelX captions for a new map, an opened map
        /// and a tutorial.
        /// </summary>
        private DevComponents.DotNetBar.Controls.GroupPanel BlankStartGroupPanel;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.ButtonX BlankStartNewMapButton;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.ButtonX BlankStartOpenMapButton;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.ButtonX BlankMapTutorialButton;
        private DevComponents.DotNetBar.RibbonBar ribbonBar1;
        private DevComponents.DotNetBar.ButtonItem mapViewsScreenCaptureButton;
        private DevComponents.DotNetBar.ButtonItem mapViewsTimedCaptureButton;
        private DevComponents.DotNetBar.ButtonItem mapViewsCaptureSettings;
        private DevComponents.DotNetBar.ButtonItem mapCaptureAnimationButton;
        private DevComponents.DotNetBar.ButtonItem mapCaptureAnimationSettingsButton;
        private DevComponents.DotNetBar.ButtonItem mapCaptureAnimationResetButton;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogSettingsResetButton;
        private DevComponents.DotNetBar.RibbonBar ribbonGroupsPosition;
        private DevComponents.DotNetBar.ButtonItem teamPositionGPSButton;
        private DevComponents.DotNetBar.ButtonItem groupsPositionGPSSettingsButton;
        private DevComponents.DotNetBar.ButtonItem mapLayersBrowseAllButton;
        private DevComponents.DotNetBar.ButtonItem mapLayersAddFromDiskButton;
        private DevComponents.DotNetBar.ButtonItem mapLayersAddRecentButton;
        private DevComponents.DotNetBar.ButtonItem buttonItem2;
        private DevComponents.DotNetBar.LabelItem labelItem3;
        private DevComponents.DotNetBar.LabelItem statusBarZoomLevel;
        private DevComponents.DotNetBar.Command AppCommandButtonClick;
        private DevComponents.DotNetBar.Command AppCommandButtonDropDown;
        /// <summary>
        /// UI-thread timer. Like the other timers, its Tick can only run while the message loop is
        /// pumping.
        /// </summary>
        private System.Windows.Forms.Timer timerHidePopup;
        private DevComponents.DotNetBar.ButtonItem teamCollaborateChatRoomsButton;
        private DevComponents.DotNetBar.ItemContainer itemContainer8;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogLegendButton;
        private DevComponents.DotNetBar.ItemContainer startMRUButtonsContainer;
        private DevComponents.DotNetBar.ButtonItem interfaceEffectsAnimatedIconsButton;
        private DevComponents.DotNetBar.LabelItem teamProfileRankLabel;
        private DevComponents.DotNetBar.ItemContainer itemContainer4;
        private DevComponents.DotNetBar.LabelItem teamProfileRankLevelLabel;
        private DevComponents.DotNetBar.RibbonBar ribbonMapTools;
        private DevComponents.DotNetBar.ButtonItem mapToolsPerimeterButton;
        private DevComponents.DotNetBar.ItemContainer itemContainer3;
        private DevComponents.DotNetBar.ButtonItem mapToolsForecastButton;
        private DevComponents.DotNetBar.ButtonItem mapToolsHomeButton;
        private DevComponents.DotNetBar.ButtonItem mapToolsMeasureButton;
        private DevComponents.DotNetBar.ButtonItem mapViewsButton;
        private DevComponents.DotNetBar.ButtonItem mapViewsAddButton;
        private DevComponents.DotNetBar.TextBoxItem mapViewsTextBoxAdd;
        private DevComponents.DotNetBar.ButtonItem mapViewsClearButton;
        private DevComponents.DotNetBar.ButtonItem mapViewsLastButton;
        private DevComponents.DotNetBar.ButtonItem mapViewsNextButton;
        private DevComponents.DotNetBar.ItemContainer itemContainer10;
        private DevComponents.DotNetBar.ButtonItem mapToolsZoomButton;
        private DevComponents.DotNetBar.ItemContainer itemContainer5;
        private DevComponents.DotNetBar.ItemContainer itemContainer13;
        private DevComponents.DotNetBar.ButtonItem mapLayersAddGroupButton;
        private DevComponents.DotNetBar.ItemContainer itemContainer11;
        private DevComponents.DotNetBar.ButtonItem mapNavigatePresetsHomeButton;
        private DevComponents.DotNetBar.ButtonItem mapLayersPaletteEditorButton;
        private DevComponents.DotNetBar.RibbonBar ribbonHelpRestore;
        private DevComponents.DotNetBar.ButtonItem helpRestoreReloadMapButton;
        private DevComponents.DotNetBar.ItemContainer itemContainer16;
        private DevComponents.DotNetBar.ButtonItem helpRestoreDialogsButton;
        private DevComponents.DotNetBar.ItemContainer itemContainer17;
        private DevComponents.DotNetBar.ButtonItem teamPositionShareButton;
        /// <summary>
        /// Single SuperTooltip component. DotNetBar lets one instance supply rich tooltips for many
        /// items.
        /// </summary>
        private DevComponents.DotNetBar.SuperTooltip superTooltip1;
        private DevComponents.DotNetBar.ItemContainer itemContainer15;
        /// <summary>
        /// UI-thread timer whose name refers to the download manager field DLM declared below.
        /// </summary>
        private System.Windows.Forms.Timer timerRepositionDLM;
        private DevComponents.DotNetBar.ButtonItem interfaceDialogSettingsRedrawButton;
        private DevComponents.DotNetBar.ButtonItem mapLayersAddFromUrlButton;
        private DevComponents.DotNetBar.TextBoxItem mapLayersAddFromUrlTextBox;
        private DevComponents.DotNetBar.ButtonItem customizeLockButton;
        private DevComponents.DotNetBar.ButtonItem startOpenPanelButton;
        private DevComponents.DotNetBar.ButtonItem mapCaptureAnimationDisableButton;
        private DevComponents.DotNetBar.RibbonBar ribbonDrawing;
        private DevComponents.DotNetBar.ButtonItem mapToolsAddPointButton;
        private DevComponents.DotNetBar.ItemContainer itemContainer9;
        private DevComponents.DotNetBar.ButtonItem mapToolsDrawLineButton;
        private DevComponents.DotNetBar.ItemContainer itemContainer21;
        private DevComponents.DotNetBar.ButtonItem mapToolsDrawClearButton;
        private DevComponents.DotNetBar.ButtonItem mapToolsDrawExportButton;
        private DevComponents.DotNetBar.ButtonItem mapDrawingEraseButton;
        private DevComponents.DotNetBar.ButtonItem mapDrawingAddPointFromAddressButton;
        private DevComponents.DotNetBar.ButtonItem mapDrawingAddPointFromCoordinateButton;
        private DevComponents.DotNetBar.ButtonItem mapNavigateHomeButton;
        private DevComponents.DotNetBar.ButtonItem mapToolsSetHomeFromAddress;
        private DevComponents.DotNetBar.ButtonItem mapToolsSetHomeFromCoordinate;
        private DevComponents.DotNetBar.ButtonItem mapToolsPerimeterAtAddressButton;
        private DevComponents.DotNetBar.ButtonItem mapToolsPerimeterAtCoordinateButton;
        private DevComponents.DotNetBar.ButtonItem mapToolsPerimeterSettingsButton;
        private DevComponents.DotNetBar.RibbonBar ribbonHelpAccount;
        private DevComponents.DotNetBar.ButtonItem helpAccountProfileButton;
        private DevComponents.DotNetBar.ButtonItem helpAccountBillingButton;
        private DevComponents.DotNetBar.ButtonItem helpSupportWebsiteButton;
        private DevComponents.DotNetBar.ButtonItem helpRestoreResetMapButton;
        /// <summary>
        /// Trial-period label and upgrade button on the ribbon, related to the USER_LICENSE field.
        /// </summary>
        private DevComponents.DotNetBar.LabelItem ribbonTrialPeriodLabel;
        private DevComponents.DotNetBar.ButtonItem ribbonTrialUpgradeButton;
        private DevComponents.DotNetBar.LabelItem teamProfileEditProfileLink;
        private DevComponents.DotNetBar.ButtonItem startSwitchUserButton;

        #endregion

        //THE USER'S LICENSE
        public LicenseType USER_LICENSE;

        /// <summary>
        /// Declared as an ordinary instance field, not const or readonly, so code can reassign the
        /// title text at run time.
        /// </summary>
        private string BRAMERO_TITLE = "BrameRo 2012";

        #region Handler References

        /// <summary>
        /// Event delegate fields, each null until assigned. Dispose does not read these fields; it
        /// builds a fresh delegate for each event it detaches.
        /// </summary>
        private EmptyEventHandler _emptyHandler1;
        private EmptyEventHandler _emptyHandler2;
        private PositionEventHandler _positionHandler1;
        private BrameRo.Classes.ChatEventHandler _chatHandler;
        private EventHandler _eventHandler;
        private PositionEventHandler _positionHandler2;
        private StringEventHandler _stringHandler;
        private EmptyEventHandler _emptyHandler3;
        private EmptyEventHandler _emptyHandler4;
        private EmptyEventHandler _emptyHandler5;
        private EmptyEventHandler _emptyHandler6;
        private EmptyEventHandler _emptyHandler7;
        private EmptyEventHandler _emptyHandler8;
        private EmptyEventHandler _emptyHandler9;
        private GISPointEventHandler _gisPointHandler1;
        private GISPointEventHandler _gisPointHandler2;
        private EmptyEventHandler _emptyHandler10;
        private EmptyEventHandler _emptyHandler11;
        private LayerEventHandler _layerHandler;
        private PositionEventHandler _positionHandler3;
        private intEventHandler _intHandler;
        private EmptyEventHandler _emptyHandler12;
        private MarkerEventHandler _markerHandler;
        private EmptyEventHandler _emptyHandler13;
        private EmptyEventHandler _emptyHandler14;
        private EmptyEventHandler _emptyHandler15;

        #endregion

        #region Initialization

            #region Resource Management

                /// <summary>
                /// Default cleanup method.
                /// </summary>
                /// <param name="disposing"></param>
                protected override void Dispose(bool disposing)
                {
                    //dispose of the container that keeps the forms
                    if(disposing && components != null)
                    {
                        // Only runs on an explicit Dispose call, when disposing is true. A
                        // finalizer call passes false, and then the managed components are left
                        // alone.
                        components.Dispose();
                    }
                    // The base form is torn down before the event detaches below. Those detaches
                    // still work afterwards because the fields still reference their objects, and
                    // they run whether disposing is true or false.
                    base.Dispose(disposing);

                    //unsubscribe from all events
                    ErrorUtility.StatusMessage -= new StringEventHandler(ErrorUtility_StatusMessage);

                    //LAYER DIALOG FORM
                    if (layerDialogForm != null)
                    {
                        // The null check skips forms that were never created. Removing with a
                        // newly constructed delegate works because C# delegate equality compares
                        // target and method, so it matches the handler added for this instance.
                        // Removing a handler that was never attached has no effect.
                        layerDialogForm.VisibleChanged -= new EventHandler(layerDialogForm_VisibleChanged);
                        layerDialogForm.AddGroupClicked -= new EmptyEventHandler(layerDialogForm_AddGroupClicked);
                        layerDialogForm.AddLayerClicked -= new EmptyEventHandler(layerDialogForm_AddLayerClicked);

                    }

                    //CHAT FORM
                    if (chatDialogForm != null)
                    {
                        // Eight chat-form events are detached here. These cover visibility, moving
                        // to an extent, position or user, the rooms menu, sharing a view, placing
                        // a marker and reconnecting.
                        chatDialogForm.VisibleChanged -=new EventHandler(chatDialogForm_VisibleChanged);
                        chatDialogForm.MoveToExtent -= new EventHandler(chatDialogForm_MoveExtent);
                        chatDialogForm.CenterOnUser -= new StringEventHandler(chatDialogForm_MoveUser);
                        chatDialogForm.LoadRoomsMenu -= new EmptyEventHandler(chatDialogForm_LoadRoomsMenu);
                        chatDialogForm.ShareView -= new EmptyEventHandler(chatDialogForm_ShareView);
                        chatDialogForm.PlaceMarker -= new EmptyEventHandler(chatDialogForm_PlaceMarker);
                        chatDialogForm.Reconnect -= new EmptyEventHandler(chatDialogForm_Reconnect);
                        chatDialogForm.MoveToPosition -= new PositionEventHandler(chatDialogForm_MoveToPosition);
                    }

                    //GPS FORM
                    if (gpsDialogForm != null)
                    {
                        // Only VisibleChanged is detached from the GPS form, and the same holds
                        // for the legend form below.
                        gpsDialogForm.VisibleChanged -= new EventHandler(gpsDialogForm_VisibleChanged);
                    }

                    //LEGEND FORM
                    if (legendDialogForm != null)
                    {
                        legendDialogForm.VisibleChanged -= new EventHandler(legendDialogForm_VisibleChanged);
                    }

                    //DOWNLOAD MANAGER
                    if (DLM != null)
                    {
                        // Detaches the download manager's UpdateComplete handler. It uses the
                        // nested ResourceEventHandler delegate type declared inside
                        // DownloadManager.
                        DLM.UpdateComplete -= new BrameRo.Net.DownloadManager.ResourceEventHandler(DLM_UpdateComplete);
                    }

                    //USER PROFILE
                    if (UserProfile != null)
                    {
                        // Detaches the ProfileUpdated handler from the shared user profile, so a
                        // profile object that outlives this form no longer calls back into it.
                        UserProfile.ProfileUpdated -= new EventHandler(UserProfile_ProfileUpdated);
                    }

                    //THE COMMON LAYERS COLLECTION
                    if (_commonLayers != null)
                    {
                        // Detaches LayersUpdated from the common layer collection only. The recent
                        // layers collection has no handler removed here.
                        _commonLayers.LayersUpdated -= new EventHandler(CommonLayers_LayersUpdated);
                    }

                    //THE ACTIVE MAP
                    if (_activeMap != null)
                    {
                        // Only handlers on the map currently held in _activeMap are removed.
                        // ProjectOpened is detached using the Map_ProjectUpdated method, so
                        // removal matches only if that same method was the one attached.
                        _activeMap.ProjectOpened -= new ProjectEventHandler(Map_ProjectUpdated);
                        _activeMap.LayerStateChanged -= new LayerEventHandler(Map_LayerStateChanged);
                        _activeMap.LayerDeleted -= new LayerEventHandler(Map_LayerDeleted);
                        _activeMap.MapViewChanged -= new ToolBarEventHandler(Map_MapViewChanged);
                        _activeMap.HomePositionSet -= new PositionEventHandler(Map_HomePositionSet);
                        _activeMap.MarkerAdded -= new MarkerEventHandler(Map_MarkerAdded);
                        _activeMap.DisplayCoordinates -= new GISPointEventHandler(Map_DisplayCoordinates);
                        _activeMap.LayerAddedToMap -= new LayerDefinitionEventHandler(Map_LayerAddedToMap);
                        // ZoomLevelChanged uses the doubleEventHandler delegate type. The zoom
                        // value it carries is shown by the statusBarZoomLevel label.
                        _activeMap.ZoomLevelChanged -= new doubleEventHandler(Map_ZoomLevelChanged);
                    }

                    //LAYER BROWSER
                    if(layerBrowserForm != null)
                    {
                        // Three add-layer events are detached from the layer browser: from disk by
                        // file, from a URL string, and from a layer definition.
                        layerBrowserForm.AddLayerFromDisk -= new FileEventHandler(layerBrowserForm_AddLayerFromDisk);
                        layerBrowserForm.AddLayerFromUrl -= new StringEventHandler(layerBrowserForm_AddLayerFromUrl);
                        layerBrowserForm.AddLayerFromDefinition -= new LayerDefinitionEventHandler(layerBrowserForm_AddLayerFromDefinition);
                    }

                    //JABBER
                    if(_jabberClient != null)
                    {
                        // Eight Jabber client events are detached here. The delegate types come
                        // from the jabber-net library's bedrock, jabber.protocol,
                        // jabber.connection and jabber.client namespaces.
                        _jabberClient.OnAuthenticate -= new bedrock.ObjectHandler(_jabberClient_OnAuthenticate);
                        _jabberClient.OnAuthError -= new jabber.protocol.ProtocolHandler(_jabberClient_OnAuthError);
                        _jabberClient.OnConnect -= new jabber.connection.StanzaStreamHandler(_jabberClient_OnConnect);
                        _jabberClient.OnDisconnect -= new bedrock.ObjectHandler(_jabberClient_OnDisconnect);
                        _jabberClient.OnError -= new bedrock.ExceptionHandler(_jabberClient_OnError);
                        _jabberClient.OnMessage -= new jabber.client.MessageHandler(_jabberClient_OnMessage);
                        _jabberClient.OnPresence -= new jabber.client.PresenceHandler(_jabberClient_OnPresence);
                        _jabberClient.OnRegistered -= new jabber.client.IQHandler(_jabberClient_OnRegistered);
                    }

                    //JABBER ROOM
                    if(_jabberRoom != null)
                    {
                        // Only OnJoin is detached from the chat room. _jabberConference has no
                        // handler removed in Dispose.
                        _jabberRoom.OnJoin -= new jabber.connection.RoomEvent(_jabberRoom_OnJoin);
                    }
                }

            #endregion

            #region Form/Control Initialization

                /// <summary>
                /// Private JabberClient member
                /// </summary>
                private jabber.client.JabberClient _jabberClient;

                /// <summary>
                /// Private ConferenceManager member
                /// </summary>
                private jabber.connection.ConferenceManager _jabberConference;

            #endregion

            #region Forms/Controls/Members

                #region Color Selection

                    //keeps track of the color selected
                    private bool m_ColorSelected;

                    //keeps track of the base color
                    private DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme m_BaseColorScheme;

                #endregion
                
                #region Forms

                    //our internal download manager for any download needs
                    private BrameRo.Net.DownloadManager DLM;

                    //the various dialog/dock forms
                    private BrameRo.Forms.LayerDialogForm layerDialogForm;
                    /// <summary>
                    /// The only public dialog-form field, so code outside this class can reach the
                    /// chat form directly. The layer, GPS and legend forms stay private.
                    /// </summary>
                    public BrameRo.Forms.ChatDialogForm chatDialogForm;
                    private BrameRo.Forms.GpsDialogForm gpsDialogForm;
                    private BrameRo.Forms.LegendDialogForm legendDialogForm;

                #endregion

                #region Controls

                    /// <summary>
                    /// A reference to the current map being displayed
                    /// to allow for communication via the ActiveMap
                    /// property
                    /// </summary>
                    private BrameRo.Controls.Map _activeMap;

                    /// <summary>
                    /// Private Jabber Room controller member
                    /// </summary>
                    private jabber.connection.Room _jabberRoom;

                    #region Ribbon Size Configuration

                        /// <summary>
                        /// Original width of the ribbon form
                        /// </summary>
                        private int origWidth;

                        /// <summary>
                        /// Original height of the ribbon form
                        /// </summary>
                        private int origHeight;

                    #endregion

                #endregion

                #region Members

                    /// <summary>
                    /// Private _reconnect member tracking the
                    /// reconnection state when switching user names.
                    /// IE if the user logged in under a temporary name, but then
                    /// logged off the system to log back in under their
                    /// registered name
                    /// </summary>
                    private bool _reconnect;

                    /// <summary>
                    /// PUBLIC member referring to the current user's login
                    /// profile within the program
                    /// </summary>
                    public Utilities.Classes.Profile UserProfile;

                    /// <summary>
                    /// Private collection of default layers
                    /// </summary>
                    private LayerDefinitionCollection _commonLayers;

                    /// <summary>
                    /// Private collection of recently used layers
                    /// </summary>
                    private LayerDefinitionCollection _recentLayers;
    
                #endregion

            #endregion

        #endregion

        /// <summary>
        /// Instance int that reads as 0 until code assigns it.
        /// </summary>
        int _clientTopMargin;

        //onstart
        bool _firstRunMap;

        //reset
        bool resettingGisEngine;
        /// <summary>
        /// This flag and the one after it default to false, so neither dialog is marked to show on
        /// open until code sets it.
        /// </summary>
        bool _showLayerDialogOnOpen;
        bool _showLegendDialogOnOpen;

        //SWITCH USER
        public bool _SwitchUser;

        /// <summary>
        /// DateTime.MinValue until the first assignment, so it is earlier than any real capture
        /// time.
        /// </summary>
        private DateTime _lastCapture;

        /// <summary>
        /// Layer browser form. Dispose detaches its three add-layer events when it is not null.
        /// </summary>
        private BrameRo.Forms.LayerBrowserForm layerBrowserForm;
    }

    /// <summary>
    /// The licence level of USER_LICENSE.
    /// </summary>
    public enum LicenseType
    {
        /// <summary>
        /// Zero-valued member, so a LicenseType field that is never assigned, such as USER_LICENSE
        /// before any assignment, reads as Personal.
        /// </summary>
        Personal,
        /// <summary>
        /// Value 1 in declaration order.
        /// </summary>
        Commercial,
        /// <summary>
        /// Value 2 in declaration order. Casting any other integer to LicenseType gives a value
        /// that matches none of the three names.
        /// </summary>
        ClientLimited
    }
}
