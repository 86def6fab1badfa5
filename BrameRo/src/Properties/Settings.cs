using System.Configuration;
using System.Drawing;

namespace BrameRo.Properties
{
    /// <summary>
    /// The program's settings, saved per user. Addresses point at the web-service stand-in and the
    /// XMPP server on this machine.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads, writes and Save from different threads go
        /// through one lock. The static initializer runs once, so every caller shares this one
        /// wrapped object.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// This always returns the same instance. A change made through it is seen by every other
        /// reader, but it reaches disk only when Save is called.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono's settings provider writes a value that was never set as empty; setting each one
        /// first keeps the defaults in the saved file.
        /// </summary>
        public override void Save()
        {
            // Properties lists every member of this class that carries a settings attribute, so a
            // new property added below is covered by this loop with no further change.
            foreach (SettingsProperty p in Properties)
                this[p.Name] = this[p.Name];
            // This must run after the loop. Saving first would write the file while the defaults
            // were still unset.
            base.Save();
        }

        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/alertpresets.xml")]
        public string AlertPresetsUrl
        {
            // The indexer key must match the property name exactly, since settings are looked up
            // by that name. A mismatch throws on access. Renaming a property also renames its key
            // in the saved file, so a value stored under the old name is not loaded.
            get { return (string)this["AlertPresetsUrl"]; }
            set { this["AlertPresetsUrl"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool AnimationsEnabled
        {
            get { return (bool)this["AnimationsEnabled"]; }
            set { this["AnimationsEnabled"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool AutoLogin
        {
            get { return (bool)this["AutoLogin"]; }
            set { this["AutoLogin"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool CaptureAffixTimestamp
        {
            get { return (bool)this["CaptureAffixTimestamp"]; }
            set { this["CaptureAffixTimestamp"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("60")]
        public int CaptureAnimInterval
        {
            get { return (int)this["CaptureAnimInterval"]; }
            set { this["CaptureAnimInterval"] = value; }
        }

        /// <summary>
        /// This default is the same string as DefaultExtent's, so both start equal. Changing one
        /// default does not change the other.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-125,24,-66,50")]
        public string CaptureCustomExtent
        {
            get { return (string)this["CaptureCustomExtent"]; }
            set { this["CaptureCustomExtent"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string CaptureFTPDirectory
        {
            get { return (string)this["CaptureFTPDirectory"]; }
            set { this["CaptureFTPDirectory"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool CaptureFTPEnabled
        {
            get { return (bool)this["CaptureFTPEnabled"]; }
            set { this["CaptureFTPEnabled"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool CaptureFTPPassive
        {
            get { return (bool)this["CaptureFTPPassive"]; }
            set { this["CaptureFTPPassive"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string CaptureFTPPassword
        {
            get { return (string)this["CaptureFTPPassword"]; }
            set { this["CaptureFTPPassword"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string CaptureFTPRenameTo
        {
            get { return (string)this["CaptureFTPRenameTo"]; }
            set { this["CaptureFTPRenameTo"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("127.0.0.1")]
        public string CaptureFTPServer
        {
            get { return (string)this["CaptureFTPServer"]; }
            set { this["CaptureFTPServer"] = value; }
        }

        /// <summary>
        /// This is stored as an int. Nothing here limits it to the valid port range.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("21")]
        public int CaptureFTPServerPort
        {
            get { return (int)this["CaptureFTPServerPort"]; }
            set { this["CaptureFTPServerPort"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string CaptureFTPUsername
        {
            get { return (string)this["CaptureFTPUsername"]; }
            set { this["CaptureFTPUsername"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("capture.png")]
        public string CaptureFilename
        {
            get { return (string)this["CaptureFilename"]; }
            set { this["CaptureFilename"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string CaptureFolder
        {
            get { return (string)this["CaptureFolder"]; }
            set { this["CaptureFolder"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("PNG")]
        public string CaptureFormat
        {
            get { return (string)this["CaptureFormat"]; }
            set { this["CaptureFormat"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("95")]
        public int CaptureFormatSubType
        {
            get { return (int)this["CaptureFormatSubType"]; }
            set { this["CaptureFormatSubType"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool CaptureGenerateWorldFile
        {
            get { return (bool)this["CaptureGenerateWorldFile"]; }
            set { this["CaptureGenerateWorldFile"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("600")]
        public int CaptureHeight
        {
            get { return (int)this["CaptureHeight"]; }
            set { this["CaptureHeight"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("300")]
        public int CaptureInterval
        {
            get { return (int)this["CaptureInterval"]; }
            set { this["CaptureInterval"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string CaptureOverlayImagePath
        {
            get { return (string)this["CaptureOverlayImagePath"]; }
            set { this["CaptureOverlayImagePath"] = value; }
        }

        /// <summary>
        /// PointConverter reads this as "x, y". The default places the image 10 units in from the
        /// left and from the top.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10, 10")]
        public Point CaptureOverlayImagePosition
        {
            get { return (Point)this["CaptureOverlayImagePosition"]; }
            set { this["CaptureOverlayImagePosition"] = value; }
        }

        /// <summary>
        /// SizeConverter reads this as "width, height", giving 100 by 100 here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("100, 100")]
        public Size CaptureOverlayImageSize
        {
            get { return (Size)this["CaptureOverlayImageSize"]; }
            set { this["CaptureOverlayImageSize"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string CaptureOverlayText
        {
            get { return (string)this["CaptureOverlayText"]; }
            set { this["CaptureOverlayText"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("White")]
        public Color CaptureOverlayTextColor
        {
            get { return (Color)this["CaptureOverlayTextColor"]; }
            set { this["CaptureOverlayTextColor"] = value; }
        }

        /// <summary>
        /// FontConverter parses the family and size from this text, and an optional "style=" part
        /// as well. If the family is missing on a machine, a substitute font is used.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Tahoma, 12pt")]
        public Font CaptureOverlayTextFont
        {
            get { return (Font)this["CaptureOverlayTextFont"]; }
            set { this["CaptureOverlayTextFont"] = value; }
        }

        /// <summary>
        /// RectangleConverter reads the parts as x, y, width and height. With these values the box
        /// spans x 10 to 610 and y 10 to 40.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10, 10, 600, 30")]
        public Rectangle CaptureOverlayTextPosition
        {
            get { return (Rectangle)this["CaptureOverlayTextPosition"]; }
            set { this["CaptureOverlayTextPosition"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool CaptureOverlayTextShadow
        {
            get { return (bool)this["CaptureOverlayTextShadow"]; }
            set { this["CaptureOverlayTextShadow"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool CaptureTimedAutoStart
        {
            get { return (bool)this["CaptureTimedAutoStart"]; }
            set { this["CaptureTimedAutoStart"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool CaptureVisibleExtent
        {
            get { return (bool)this["CaptureVisibleExtent"]; }
            set { this["CaptureVisibleExtent"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("800")]
        public int CaptureWidth
        {
            get { return (int)this["CaptureWidth"]; }
            set { this["CaptureWidth"] = value; }
        }

        /// <summary>
        /// The default is the ChatServer host with a prefix. It is a separate value, so changing
        /// ChatServer leaves it unchanged.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("conference.127.0.0.1")]
        public string ChatConferenceServer
        {
            get { return (string)this["ChatConferenceServer"]; }
            set { this["ChatConferenceServer"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Tahoma, 8.25pt")]
        public Font ChatDialogFont
        {
            get { return (Font)this["ChatDialogFont"]; }
            set { this["ChatDialogFont"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("White")]
        public Color ChatDialogForeColor
        {
            get { return (Color)this["ChatDialogForeColor"]; }
            set { this["ChatDialogForeColor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("127.0.0.1")]
        public string ChatServer
        {
            get { return (string)this["ChatServer"]; }
            set { this["ChatServer"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/commonlayers.xml")]
        public string CommonLayersUrl
        {
            get { return (string)this["CommonLayersUrl"]; }
            set { this["CommonLayersUrl"] = value; }
        }

        /// <summary>
        /// The {0} and {1} placeholders are composite-format slots filled by position, here user
        /// then password. A saved value with a slot past the supplied arguments makes string.Format
        /// throw FormatException, and extra arguments are silently ignored.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/account/edit?user={0}&password={1}")]
        public string CommunityEditProfileUrl
        {
            get { return (string)this["CommunityEditProfileUrl"]; }
            set { this["CommunityEditProfileUrl"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/profile?user={0}")]
        public string CommunityGetProfileUrl
        {
            get { return (string)this["CommunityGetProfileUrl"]; }
            set { this["CommunityGetProfileUrl"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/account/view?user={0}")]
        public string CommunityViewProfileUrl
        {
            get { return (string)this["CommunityViewProfileUrl"]; }
            set { this["CommunityViewProfileUrl"] = value; }
        }

        /// <summary>
        /// This defaults to true, so a new user profile starts with it set until some other code
        /// clears it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool CreateFirstRunMap
        {
            get { return (bool)this["CreateFirstRunMap"]; }
            set { this["CreateFirstRunMap"] = value; }
        }

        /// <summary>
        /// This is kept as a plain string and not as a structured type, so its four comma-separated
        /// parts are read by whatever code consumes it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-125,24,-66,50")]
        public string DefaultExtent
        {
            get { return (string)this["DefaultExtent"]; }
            set { this["DefaultExtent"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool DeleteAnimationsOnExit
        {
            get { return (bool)this["DeleteAnimationsOnExit"]; }
            set { this["DeleteAnimationsOnExit"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Silver")]
        public Color DialogBorderColor
        {
            get { return (Color)this["DialogBorderColor"]; }
            set { this["DialogBorderColor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("SteelBlue")]
        public Color DialogButtonAccentColor
        {
            get { return (Color)this["DialogButtonAccentColor"]; }
            set { this["DialogButtonAccentColor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Gray")]
        public Color DialogButtonBorderColor
        {
            get { return (Color)this["DialogButtonBorderColor"]; }
            set { this["DialogButtonBorderColor"] = value; }
        }

        /// <summary>
        /// Three numbers are read by ColorConverter as red, green and blue, with alpha left at 255.
        /// Named values such as "White" are looked up as known colors instead.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("64, 64, 64")]
        public Color DialogButtonFillColor
        {
            get { return (Color)this["DialogButtonFillColor"]; }
            set { this["DialogButtonFillColor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("LightSkyBlue")]
        public Color DialogClickColor
        {
            get { return (Color)this["DialogClickColor"]; }
            set { this["DialogClickColor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Fuchsia")]
        public Color DialogContainerColor
        {
            get { return (Color)this["DialogContainerColor"]; }
            set { this["DialogContainerColor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("SteelBlue")]
        public Color DialogDropColor
        {
            get { return (Color)this["DialogDropColor"]; }
            set { this["DialogDropColor"] = value; }
        }

        /// <summary>
        /// The fill is darker than the 64, 64, 64 used for buttons and the gradient.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("32, 32, 32")]
        public Color DialogFillColor
        {
            get { return (Color)this["DialogFillColor"]; }
            set { this["DialogFillColor"] = value; }
        }

        /// <summary>
        /// The "style=Bold" part sets the style. Without it the font is regular.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Tahoma, 8.25pt, style=Bold")]
        public Font DialogFont
        {
            get { return (Font)this["DialogFont"]; }
            set { this["DialogFont"] = value; }
        }

        /// <summary>
        /// The text is converted to a float. A value that does not parse fails when the setting is
        /// first read, not when the file is saved.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("90")]
        public float DialogGradientAngle
        {
            get { return (float)this["DialogGradientAngle"]; }
            set { this["DialogGradientAngle"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("64, 64, 64")]
        public Color DialogGradientColor
        {
            get { return (Color)this["DialogGradientColor"]; }
            set { this["DialogGradientColor"] = value; }
        }

        /// <summary>
        /// With the defaults, Min at 0.4 stays below Max at 0.9. Nothing in this class enforces
        /// that order, so a saved pair can be reversed.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.9")]
        public float DialogTransparencyMax
        {
            get { return (float)this["DialogTransparencyMax"]; }
            set { this["DialogTransparencyMax"] = value; }
        }

        /// <summary>
        /// This is paired with DialogTransparencyMax above. Nothing in this class checks its range.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.4")]
        public float DialogTransparencyMin
        {
            get { return (float)this["DialogTransparencyMin"]; }
            set { this["DialogTransparencyMin"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/help/documentation")]
        public string DocumentationUrl
        {
            get { return (string)this["DocumentationUrl"]; }
            set { this["DocumentationUrl"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/help/faq")]
        public string FaqUrl
        {
            get { return (string)this["FaqUrl"]; }
            set { this["FaqUrl"] = value; }
        }

        /// <summary>
        /// The order here is {0} latitude, then {1} longitude. Callers must pass the arguments in
        /// that order.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/forecast?lat={0}&lon={1}")]
        public string ForecastUrl
        {
            get { return (string)this["ForecastUrl"]; }
            set { this["ForecastUrl"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/help/forums")]
        public string ForumsUrl
        {
            get { return (string)this["ForumsUrl"]; }
            set { this["ForumsUrl"] = value; }
        }

        /// <summary>
        /// There is one slot only. The address goes in as given, so any escaping it needs is the
        /// caller's job.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/geocode?address={0}")]
        public string GeocodeUrl
        {
            get { return (string)this["GeocodeUrl"]; }
            set { this["GeocodeUrl"] = value; }
        }

        /// <summary>
        /// The text must match a member name of GraphicsQuality. Renaming that member makes this
        /// default, and any saved value using the old name, fail to convert.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("High")]
        public BrameRo.Utilities.GraphicsQuality GraphicsQuality
        {
            get { return (BrameRo.Utilities.GraphicsQuality)this["GraphicsQuality"]; }
            set { this["GraphicsQuality"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public double HomeLatitude
        {
            get { return (double)this["HomeLatitude"]; }
            set { this["HomeLatitude"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public double HomeLongitude
        {
            get { return (double)this["HomeLongitude"]; }
            set { this["HomeLongitude"] = value; }
        }

        /// <summary>
        /// The default ends in a slash, so a file name appended directly forms a path under it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/icons/")]
        public string IconsUrl
        {
            get { return (string)this["IconsUrl"]; }
            set { this["IconsUrl"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string LastChatRoom
        {
            get { return (string)this["LastChatRoom"]; }
            set { this["LastChatRoom"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string LastOpenedMap
        {
            get { return (string)this["LastOpenedMap"]; }
            set { this["LastOpenedMap"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Tahoma, 8.25pt, style=Bold")]
        public Font LayerButtonFont
        {
            get { return (Font)this["LayerButtonFont"]; }
            set { this["LayerButtonFont"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("White")]
        public Color LayerButtonFontColor
        {
            get { return (Color)this["LayerButtonFontColor"]; }
            set { this["LayerButtonFontColor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Tahoma, 6.75pt")]
        public Font LayerButtonStatusFont
        {
            get { return (Font)this["LayerButtonStatusFont"]; }
            set { this["LayerButtonStatusFont"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Silver")]
        public Color LayerButtonStatusFontColor
        {
            get { return (Color)this["LayerButtonStatusFontColor"]; }
            set { this["LayerButtonStatusFontColor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/layers.xml")]
        public string LayerCatalogUrl
        {
            get { return (string)this["LayerCatalogUrl"]; }
            set { this["LayerCatalogUrl"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string Password
        {
            get { return (string)this["Password"]; }
            set { this["Password"] = value; }
        }

        /// <summary>
        /// The placeholders are filled by position, user first and password second, as in the other
        /// account templates.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/account/billing?user={0}&password={1}")]
        public string ProfileBillingUrl
        {
            get { return (string)this["ProfileBillingUrl"]; }
            set { this["ProfileBillingUrl"] = value; }
        }

        /// <summary>
        /// This defaults to empty, which readers of the layout must accept as having nothing saved
        /// yet.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string QATLayout
        {
            get { return (string)this["QATLayout"]; }
            set { this["QATLayout"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowAnimatedIcons
        {
            get { return (bool)this["ShowAnimatedIcons"]; }
            set { this["ShowAnimatedIcons"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SoundEffects
        {
            get { return (bool)this["SoundEffects"]; }
            set { this["SoundEffects"] = value; }
        }

        /// <summary>
        /// The placeholders are filled by position, user first and password second.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/account/expired?user={0}&password={1}")]
        public string SubscriptionExpiredUrl
        {
            get { return (string)this["SubscriptionExpiredUrl"]; }
            set { this["SubscriptionExpiredUrl"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("support@localhost")]
        public string SupportEmailAddress
        {
            get { return (string)this["SupportEmailAddress"]; }
            set { this["SupportEmailAddress"] = value; }
        }

        /// <summary>
        /// This is stored as an int, as with CaptureFTPServerPort, and has no range check in this
        /// class.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("25")]
        public int SupportSmtpPort
        {
            get { return (int)this["SupportSmtpPort"]; }
            set { this["SupportSmtpPort"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("127.0.0.1")]
        public string SupportSmtpServer
        {
            get { return (string)this["SupportSmtpServer"]; }
            set { this["SupportSmtpServer"] = value; }
        }

        /// <summary>
        /// This is a free string and not an enum, so an unknown name is stored as is and is not
        /// rejected here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Black")]
        public string Theme
        {
            get { return (string)this["Theme"]; }
            set { this["Theme"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ThemeCustom
        {
            get { return (string)this["ThemeCustom"]; }
            set { this["ThemeCustom"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Tahoma, 8.25pt")]
        public Font ToolTipTextFont
        {
            get { return (Font)this["ToolTipTextFont"]; }
            set { this["ToolTipTextFont"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Tahoma, 8.25pt, style=Bold")]
        public Font ToolTipTitleFont
        {
            get { return (Font)this["ToolTipTitleFont"]; }
            set { this["ToolTipTitleFont"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ToolbarExpanded
        {
            get { return (bool)this["ToolbarExpanded"]; }
            set { this["ToolbarExpanded"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string UserStatus
        {
            get { return (string)this["UserStatus"]; }
            set { this["UserStatus"] = value; }
        }

        /// <summary>
        /// This defaults to a non-empty name, unlike Password, which defaults to empty.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("guest")]
        public string Username
        {
            get { return (string)this["Username"]; }
            set { this["Username"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/help/videos")]
        public string VideosUrl
        {
            get { return (string)this["VideosUrl"]; }
            set { this["VideosUrl"] = value; }
        }
    }
}
