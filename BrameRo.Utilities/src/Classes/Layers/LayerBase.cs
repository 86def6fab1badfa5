namespace BrameRo.Utilities.Classes.Layers {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// A layer is a collection of data that is grouped together. This base class provides the
    /// basic features. Because a .NET class cannot inherit from enums, we need to make a little
    /// enum 'helper' which allows us to poll the derived classes for what type they are and make
    /// decisions based on that. Thus the purpose of the LayerType property. Try to stay out
    /// of habbit of inferring different behavior based on inheritance type.
    /// </summary>
    public class LayerBase {
        /// <summary>
        /// Path to a palette to use. Useful for VECTOR and RADAR layers
        /// that use various colors. Radar uses it to set the color mappings
        /// for radar levels. Vector to set email alert mappings.
        /// </summary>
        private string _palettePath = "";

        /// <summary>
        /// Backing field for the ProcessProgress event.
        /// </summary>
        private LayerProgressEventHandler _processProgress;

        /// <summary>
        /// Backing field the the LoadError property.
        /// </summary>
        private bool _loadError = false;

        /// <summary>
        /// Backing field for the ErrorMessage property.
        /// </summary>
        private string _errorMessage = null;
        
        /// <summary>
        /// Backing field for Name.
        /// </summary>
        private string _name = null;
        
        /// <summary>
        /// Backing field for FilePath.
        /// </summary>
        private string _filepath = null;

        /// <summary>
        /// Backing field for Caption.
        /// </summary>
        private string _caption = null;
        
        /// <summary>
        /// Backing field for Comments.
        /// </summary>
        private string _comments = null;

        /// <summary>
        /// Backing Field for Active property.
        /// </summary>
        private bool _active = false;

        /// <summary>
        /// Backing field for the Icon property.
        /// </summary>
        private Image _icon = null;

        /// <summary>
        /// Backing field for the IsDirty property.
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// Backing field for the SourceDownloadRequested property.
        /// </summary>
        private bool _sourceDownloadRequested;

        /// <summary>
        /// Backing field for the ZOrder property.
        /// </summary>
        private int _zOrder;

        /// <summary>
        /// Backing field for the EffectsSettings property.
        /// </summary>
        private EffectsSettings _effectsSettings;

        /// <summary>
        /// Backing field for the SourceUrls property.
        /// </summary>
        private List<DownloadUrl> _sourceUrls = new List<DownloadUrl>();

        /// <summary>
        /// Backing field for UseProjectParams.
        /// </summary>
        private bool _useProjectParams = false;

        /// <summary>
        /// Backing field for the IconPath property.
        /// </summary>
        private string _iconPath;

        /// <summary>
        /// Backing field for the CanAnimate property.
        /// </summary>
        private bool _canAnimate = true;

        /// <summary>
        /// Backing field for the CanAlert property.
        /// </summary>
        private bool _canAlert = true;

        /// <summary>
        /// Backing field for the OriginalFile property.
        /// </summary>
        private string _originalFile = "";

        /// <summary>
        /// Backing field for the RenameTo property.
        /// </summary>
        private string _renameTo;

        /// <summary>
        /// Backing field for the ShowInLegend property.
        /// </summary>
        private bool _showInLegend = false;

        /// <summary>
        /// Backing field for the LegendImage property.
        /// </summary>
        private Image _legendImage = null;

        /// <summary>
        /// Backing field for the LegendImagePath property.
        /// </summary>
        private string _legendImagePath = null;

        /// <summary>
        /// Indicated what kind of restrictions are placed on this layer.
        /// </summary>
        private string _encryptedRestrictions = "";

        /// <summary>
        /// Backing field for the Restrictions property.
        /// </summary>
        private List<string> _restrictions = new List<string>();

        /// <summary>
        /// Backing field for the Palette property.
        /// </summary>
        private ContourPalette _palette = null;

        /// <summary>
        /// While not often used, some requests for the bramero
        /// layers came in. This allows for a shadow effect to be rendered behind
        /// the layer.
        /// </summary>
        private bool _shadow = false;

        /// <summary>
        /// Allows for users to specify if the layer is for the perimiter option.
        /// Perimeter layers are checked in the layer manager and again in the "show
        /// radar etc" user control. Allows for more than one perimeter layer in a project
        /// by setting the "Perimetermode=ONEOF" in the project. It then assumes you will
        /// handle the logic of choosing which perimeter to display via code.
        /// </summary>
        private bool _isPerimeter = false;

        /// <summary>
        /// A notification mechanism for process and network
        /// events that took place on the layer. Such as "Getting
        /// layer X" or "Downloading", "Processing Contours", etc.
        /// </summary>
        public event LayerProgressEventHandler ProcessProgress {
            add { _processProgress += value; }
            remove { _processProgress -= value; }
        }
        #region Properties
        /// <summary>
        /// Sets or gets a flag that indicates if the layer is used for the perimeter option.
        /// </summary>
        public bool IsPerimeter {
            get { return _isPerimeter; }
            set { _isPerimeter = value; }
        }

        /// <summary>
        /// While not often used, some requests for the bramero
        /// layers came in. This allows for a shadow effect to be rendered behind
        /// the layer.
        /// </summary>
        public bool Shadow {
            get { return _shadow; }
            set { _shadow = value; }
        }

        /// <summary>
        /// Indicated what kind of restrictions are placed on this layer.
        /// </summary>
        public string EncryptedRestrictions {
            get { return _encryptedRestrictions; }
            set { _encryptedRestrictions = value; }
        }

        /// <summary>
        /// Determines if the layer can alert - provides a way to
        /// for vendors to sell "expectant parent" or "storm tracking"
        /// only versions of the application and prevent alerts from
        /// occurring for those special cases.
        /// </summary>
        public bool CanAlert {
            get { return _canAlert; }
            set { _canAlert = value; }
        }

        /// <summary>
        /// Sets or gets the path to the image used in the LegendImage property.
        /// </summary>
        public string LegendImagePath {
            get { return _legendImagePath; }
            set { _legendImagePath = value; }
        }

        /// <summary>
        /// A ref to this layers 'legend image'. The image that may be shown
        /// in legends, key, or help files. Used in conjunction with the 
        /// ShowInLegend property.
        /// </summary>
        public Image LegendImage {
            get {
                if (_legendImage != null) {
                    return _legendImage;
                } else {
                    string path = _legendImagePath;
                    if (path == null) {
                        return null;
                    }

                    // A relative legend path is retried next to the layer file. On success the
                    // resolved path replaces the stored one and the image is cached, so later
                    // reads skip the disk.
                    if (!File.Exists(path) && _filepath != "") {
                        path = Path.Combine(Path.GetDirectoryName(_filepath), _legendImagePath);
                    }

                    if (File.Exists(path)) {
                        try {
                            _legendImage = IOUtility.SafeLoadImage(path);
                            _legendImagePath = path;
                            return _legendImage;
                        } catch (Exception ex) {
                            ErrorUtility.LogError(ex);
                            return null;
                        }
                    } else {
                        return null;
                    }
                }
            }
            set { _legendImage = value;  }
        }

        /// <summary>
        /// Meant as a way of shielding against undesired animation behavior.
        /// Not often used.
        /// </summary>
        public bool CanAnimate {
            get { return _canAnimate; }
            set { _canAnimate = value; }
        }

        /// <summary>
        /// Sets or gets a flag that indicates if the user would like to see the
        /// LegendImage in the Legend when using the show legend option, or if the exported
        /// images should include a bitmap of the layers imagery.
        /// </summary>
        public bool ShowInLegend {
            get { return _showInLegend; }
            set { _showInLegend = value; }
        }

        /// <summary>
        /// Sets or gets the path of the original data file the layer was processed from.
        /// </summary>
        public string OriginalFile {
            get { return _originalFile; }
            set {
                _originalFile = value;
            }
        }

        /// <summary>
        /// Sets or gets a path to a Fusion style palette associated with a layer.
        /// </summary>
        public virtual string PalettePath {
            get { return _palettePath; }
            set {
                _palettePath = value;
            }
        }

        /// <summary>
        /// Sets or gets a ContourPalette associated with a layer.
        /// </summary>
        public ContourPalette Palette {
            get { return _palette;}
            set { _palette = value;}
        }

        /// <summary>
        /// The new file name to move the source url file
        /// to after downloading it. This will be renamed
        /// in the transit process. The parameter markup is
        /// also available here. So you could RenameTo=%Y%M%D-%H%m.gif
        /// to make a relative copy of the source every 1x intervals.
        /// </summary>
        public string RenameTo {
            get { return _renameTo;}
            set { _renameTo = value;}
        }


        /// <summary>
        /// Gets or sets a flag that specifies if the INI time settings are preceeded
        /// by an underscore or not. AKA: "_" = preproject, "" = project.
        /// </summary>
        public bool UseProjectParams {
            get { return _useProjectParams;}
            set { _useProjectParams = value;}
        }

        /// <summary>
        /// Sets or gets a reference to a icon for this layer. This 
        /// icon is used in the layer manager.
        /// </summary>
        public string IconPath {
            get { return _iconPath; }
            set { _iconPath = value; }
        }

        /// <summary>
        /// Sets or gets a ref to the EffectsSettings object
        /// that will manage the 'eye-candy' / style / effects
        /// modifications to be performed on this layer.
        /// </summary>
        public EffectsSettings EffectSettings {
            get { return _effectsSettings;}
            set { _effectsSettings = value;}
        }

        /// <summary>
        /// Sets or gets the collection of url strings that should be checked
        /// for changes every X minutes. When a new version is available this object
        /// will download the file and process it according to the type of layer
        /// that it is.
        /// </summary>
        public List<DownloadUrl> SourceUrls {
            get { return _sourceUrls;}
            set { _sourceUrls = value;}
        }

        /// <summary>
        /// Sets or gets a flag that indicated if a source download was requested, this
        /// plays a role in the dataprocessor and providing additional functionality to
        /// some of the editors and UI constructs where it is useful for such information
        /// to be available. Static layers and dynamic layers have different behaviors
        /// but you need to make some effort do use this information.
        /// </summary>
        public virtual bool SourceDownloadRequested {
            get { return _sourceDownloadRequested;}
            set { _sourceDownloadRequested = value;}
        }

        /// <summary>
        /// Sets or gets the Z-Order, or drawing order the layer should be processed
        /// at.
        /// </summary>
        public virtual int ZOrder {
            get { return _zOrder;}
            set { _zOrder = value;}
        }

        /// <summary>
        /// If an error occurred while attempting to load this layer, this will be
        /// true. This is a safety mechansim, so that one bum layer doesn't cause the whole
        /// project to no function. The ErrorMessage property will have some information about
        /// the exact load error that occured.
        /// </summary>
        public virtual bool LoadError {
            get { return _loadError; }
            set { _loadError = value; }
        }

        /// <summary>
        /// If a load error has occured, this property may provide what the 'message' is
        /// pertaining to what the error was.
        /// </summary>
        public virtual string ErrorMessage {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        /// <summary>
        /// Sets or gets the short name / display title / friendly name of a layer.
        /// </summary>
        public virtual string Caption {
            get { return _caption;}
            set { _caption = value;}
        }

        /// <summary>
        /// Sets or gets any comments associated with a Layer. Often this is a descirption
        /// to explain why the layer is there or what it is. User notes which are in the project INI
        /// under the [Layer Name].Comments key must be seperated by a \n not a carridge return.
        /// </summary>
        public virtual string Comments {
            get { return _comments;}
            set { _comments = value;}
        }

        /// <summary>
        /// Sets or gets an image that may be used for display when used in a 
        /// Layer manager window or other utility.
        /// </summary>
        public virtual Image Icon {
            get { return _icon; }
            set { _icon = value; }
        }

        /// <summary>
        /// Retrives a LayerType enum value which identifies the type of layer
        /// this object is.
        /// </summary>
        public virtual LayerType Type { 
            get { return LayerType.Base; }
        }
        #endregion
        
        #region LayerBase Construction
        /// <summary>
        /// Constructor - creates a default empty object. The user
        /// may call back to the Initialize() method with
        /// specific settings.
        /// </summary>
        public LayerBase() {}

        /// <summary>
        /// Constructor - creates a default object, pre-set with the name
        /// path provided. The Initialize(name, path) method is called inside.
        /// </summary>
        /// <param name="name">Name of the Layer</param>
        /// <param name="path">File path of the Layer</param>
        public LayerBase(string name, string path) {
            Initialize(name, path);
        }

        /// <summary>
        /// Constructor - creates a layer based on the INIReader parameters
        /// specified, which should have the project object open already.
        /// By calling Initialize, this method will run inside.
        /// </summary>
        /// <param name="project">An InitReader, that has the project opened for reading already.</param>
        public LayerBase(IniReader project) {
            Initialize(project);
        }

        /// <summary>
        /// Sets up the object to use the parameters specified.
        /// </summary>
        /// <param name="name">Name of the layer.</param>
        /// <param name="path">File path of the layer.</param>
        protected void Initialize(string name, string path) {
            _name = name;
            _caption = name;
            _filepath = path;
            _comments = "";
            _active = true;
            _effectsSettings = null;
            _iconPath = "";
            _useProjectParams = false;
            _renameTo = "";
            // Same default as INI loading: only dynamic layers start out in the legend.
            _showInLegend = (this is LayerDynamic);
            LoadIconFromFilePath();
            // LoadIconFromFilePath marks the layer dirty; a freshly initialised layer is reset to
            // clean here.
            _isDirty = false;
        }
        #endregion

        #region Restrictions Helpers

        /// <summary>
        /// Allows access to the list of values in the restrictions collection.
        /// </summary>
        public List<string> Restrictions {
            get { return _restrictions; }
            set { _restrictions = value; }
        }

        /// <summary>
        /// Extracts restriction information from the encrypted string.
        /// </summary>
        public void LoadRestrictions() {
            // The decrypted text is split on commas and each entry upper-cased, so "animate" and
            // "ANIMATE" match alike. Only the ANIMATE and ALERT entries change behaviour here;
            // other entries are kept in Restrictions for callers to inspect.
            string[] items = EncryptionUtility.Decrypt(_encryptedRestrictions,"RESTRICTIONS_KEY_PLACEHOLDER").Split(',');
            // The list is cleared before refilling, so calling this twice never duplicates
            // entries.
            _restrictions.Clear();

            for (int i = 0; i < items.Length; i++) {
                _restrictions.Add(items[i].ToUpper());
            }

            // A restriction only ever turns CanAnimate off; a later call without ANIMATE does not
            // turn it back on.
            if (_restrictions.Contains("ANIMATE")) {
                _canAnimate = false;
            } 

            if (_restrictions.Contains("ALERT")) {
                _canAlert = false;
            }
        }
        #endregion
        
        #region INI Integration
        /// <summary>
        /// Configures the object to use the INI reader specified.
        /// </summary>
        /// <param name="project">An IniReader, with the project opened up for reading already.</param>
        protected void Initialize(IniReader project) {
            // Name is the only required key; an empty or missing Name aborts the whole layer load
            // with an exception that includes the project file path.
            _name = project.ReadString("Name", "");
            if (_name == "") {
                throw new Exception("Error while loading project: no internal name specified for layer.\n\rProject at:\n\r" + project.Filename);
            }

            _filepath = project.ReadString("Path", "");
            // A relative Path is resolved against the folder holding the project INI, so
            // "data\\radar.shp" in "C:\\proj\\a.ini" becomes "C:\\proj\\data\\radar.shp".
            if (!Path.IsPathRooted(_filepath)) {
                _filepath = Path.Combine(Path.GetDirectoryName(project.Filename), _filepath);
            }

            _caption = project.ReadString("Caption", _name);
            // The INI keeps comments on one line, so a literal backslash-n in the value is turned
            // into a real CRLF line break.
            _comments = project.ReadString("Comments", "").Replace("\\n", "\r\n");
            _active = project.ReadBoolean("Active", true);
            _useProjectParams = project.ReadBoolean("_UseProjectParams", false);
            // Dynamic layers default to being shown in the legend; the INI key below can still
            // override that default either way.
            _showInLegend = (this is LayerDynamic);
            _showInLegend = project.ReadBoolean("_ShowInLegend", _showInLegend);
            _legendImagePath = project.ReadString("_LegendImage", "");
            _encryptedRestrictions = project.ReadString("_BinaryData","");
            _shadow = project.ReadBoolean("_Shadow", false);
            _isPerimeter = project.ReadBoolean("_IsPerimeter", false);
            // Restrictions are decoded only when the key holds text, so layers without _BinaryData
            // keep CanAnimate and CanAlert at their true defaults.
            if (_encryptedRestrictions.Length > 0) {
                LoadRestrictions();
            }
            
            // Source entries are numbered keys: the first uses no suffix (_SourceUrl), later ones
            // use 2, 3, ... (_SourceUrl2). Reading stops at the first empty URL, so a gap in
            // numbering hides every entry after it.
            string url, username, password, renameto;
            int count = 1;
            do {
                if (count <= 1) {
                    url = project.ReadString("_SourceUrl", "");
                    // The username key is spelled "_SourceUsename" in project files; renaming it
                    // here would stop existing projects from loading their credentials.
                    username = project.ReadString("_SourceUsename", "");
                    password = project.ReadString("_SourcePassword", "");
                    renameto = project.ReadString("_SourceRename", "");
                } else {
                    url = project.ReadString("_SourceUrl" + count, "");
                    username = project.ReadString("_SourceUsename" + count, "");
                    password = project.ReadString("_SourcePassword" + count, "");
                    renameto = project.ReadString("_SourceRename" + count, "");
                }

                if (url != "") {
                    _sourceUrls.Add(new DownloadUrl(url, username, password, renameto));
                }
                count++;
            } while (url != "");

            // The _Effects value doubles as the shapefile type name (Polygon, Point, ...), parsed
            // case-insensitively; an unknown name makes Enum.Parse throw and stops the load.
            if (project.ReadString("_Effects", "") != "") {
                string mode = project.ReadString("_Effects.Mode", "None");
                _effectsSettings = new EffectsSettings(mode);

                _effectsSettings.Field = project.ReadString("_Effects.Field", "");
                _effectsSettings.ShapefileType = (ShapefileType)Enum.Parse(typeof(ShapefileType), project.ReadString("_Effects", "Polygon"), true);

                // Grid size is read only for Custom mode or Point data, and only assigned when it
                // differs from the EffectsSettings default.
                if (_effectsSettings.Mode == ContourMode.Custom || _effectsSettings.ShapefileType == ShapefileType.Point) {
                    int columns = project.ReadInteger("_Effects.Columns", _effectsSettings.GridDimensions.Width);
                    int rows = project.ReadInteger("_Effects.Rows", _effectsSettings.GridDimensions.Height);
                    if (columns != _effectsSettings.GridDimensions.Width || rows != _effectsSettings.GridDimensions.Height) {
                        Size gridDimensions = new Size(columns, rows);
                        _effectsSettings.GridDimensions = gridDimensions;
                    }
                }

                // With no min or max key the range stays open at double.MinValue..double.MaxValue.
                // If a key is present but unparseable, TryParse sets the value to 0, not to the
                // open bound.
                double min = double.MinValue;
                double max = double.MaxValue;
                if (project.ReadString("_Effects.MinimumValue", "") != "") {
                    double.TryParse(project.ReadString("_Effects.MinimumValue", "0"),out min);
                }
                if (project.ReadString("_Effects.MaximumValue", "") != "") {
                    double.TryParse(project.ReadString("_Effects.MaximumValue", "0"),out max);
                }

                if (min != _effectsSettings.MinimumValue) {
                    _effectsSettings.MinimumValue = min;
                }

                if (max != _effectsSettings.MaximumValue) {
                    _effectsSettings.MaximumValue = max;
                }
                if (_effectsSettings.ShapefileType == ShapefileType.Point) {
                    SymbolMarker s = new SymbolMarker();
                    try {
                        // An unknown symbol type name is ignored and the marker keeps its default
                        // type.
                        s.Type = (SymbolType)Enum.Parse(typeof(SymbolType), project.ReadString("_Effects.Symbol.Type", "Box"));
                    } catch { }

                    // A CGM symbol whose file is missing falls back to Box, so a bad path never
                    // reaches rendering. Font symbols keep the path unchecked.
                    if (s.Type == SymbolType.CGM) {
                        string path = project.ReadString("_Effects.Symbol.Path", "");
                        if (File.Exists(path)) {
                            s.Path = path;
                        } else {
                            s.Type = SymbolType.Box;
                        }
                    } else if (s.Type == SymbolType.Font) {
                        s.Path = project.ReadString("_Effects.Symbol.Path", "");
                    }
                    s.Rotate = project.ReadInteger("_Effects.Symbol.Rotate", 0);
                    s.RotateField = project.ReadString("_Effects.Symbol.RotateField", "");
                    s.Size = project.ReadInteger("_Effects.Symbol.Size", 5);
                    s.Color = ColorTranslator.FromHtml(project.ReadString("_Effects.Symbol.Color", "White"));
                    s.RenderSize = project.ReadBoolean("_Effects.Symbol.RenderSize", false);
                    s.RenderColor = project.ReadBoolean("_Effects.Symbol.RenderColor", false);
                    s.RenderField = project.ReadString("_Effects.Symbol.Render.Field", "");
                    // Size or colour ramps apply only when at least one is enabled and a field
                    // name is given; otherwise RenderSettings is left as the marker created it.
                    bool rendering = (s.RenderSize || s.RenderColor) && s.RenderField.Length > 0;

                    if (rendering) {
                        s.RenderSettings.Clear();

                        RenderSettings rs = new RenderSettings();
                        // Exactly two value bands are built. The defaults are 0-10 (green to
                        // yellow, sizes 1-15) and 11-20 (red to white, sizes 16-30). double.Parse
                        // throws on a malformed value and aborts the load.
                        rs.MinValue = double.Parse(project.ReadString("_Effects.Symbol.Render.MinValue1", "0"));
                        rs.MaxValue = double.Parse(project.ReadString("_Effects.Symbol.Render.MaxValue1", "10"));
                        rs.DefaultColor = ColorTranslator.FromHtml(project.ReadString("_Effects.Symbol.Render.DefaultColor1", "Blue"));
                        rs.StartColor = ColorTranslator.FromHtml(project.ReadString("_Effects.Symbol.Render.StartColor1", "Green"));
                        rs.EndColor = ColorTranslator.FromHtml(project.ReadString("_Effects.Symbol.Render.EndColor1", "Yellow"));
                        rs.DefaultSize = project.ReadInteger("_Effects.Symbol.Render.DefaultSize1", 5);
                        rs.StartSize = project.ReadInteger("_Effects.Symbol.Render.StartSize1", 1);
                        rs.EndSize = project.ReadInteger("_Effects.Symbol.Render.EndSize1", 15);
                        s.RenderSettings.Add(rs);

                        rs = new RenderSettings();
                        rs.MinValue = double.Parse(project.ReadString("_Effects.Symbol.Render.MinValue2", "11"));
                        rs.MaxValue = double.Parse(project.ReadString("_Effects.Symbol.Render.MaxValue2", "20"));
                        rs.DefaultColor = ColorTranslator.FromHtml(project.ReadString("_Effects.Symbol.Render.DefaultColor2", "Blue"));
                        rs.StartColor = ColorTranslator.FromHtml(project.ReadString("_Effects.Symbol.Render.StartColor2", "Red"));
                        rs.EndColor = ColorTranslator.FromHtml(project.ReadString("_Effects.Symbol.Render.EndColor2", "White"));
                        rs.DefaultSize = project.ReadInteger("_Effects.Symbol.Render.DefaultSize2", 20);
                        rs.StartSize = project.ReadInteger("_Effects.Symbol.Render.StartSize2", 16);
                        rs.EndSize = project.ReadInteger("_Effects.Symbol.Render.EndSize2", 30);
                        s.RenderSettings.Add(rs);
                    }
                    s.OutlineWidth = project.ReadInteger("_Effects.Symbol.OutlineWidth", 1);
                    s.OutlineColor = ColorTranslator.FromHtml(project.ReadString("_Effects.Symbol.OutlineColor", "Black"));
                    _effectsSettings.SymbolSettings = s;

                    // Labels are enabled only by a non-empty font name; shadow defaults to on once
                    // labels are on.
                    string font = project.ReadString("_Effects.Label.Font", "");
                    if (font.Length > 0) {
                        _effectsSettings.ShowLabels = true;
                        _effectsSettings.LabelShadow = project.ReadBoolean("_Effects.Label.Shadow", true);
                        _effectsSettings.LabelColor = ColorTranslator.FromHtml(project.ReadString("_Effects.Label.Color", "White"));
                        _effectsSettings.LabelFont = new Font(font, project.ReadInteger("_Effects.Label.Size", 8));
                        bool bold = project.ReadBoolean("_Effects.Label.Bold", false);
                        bool italic = project.ReadBoolean("_Effects.Label.Italic", false);

                        FontStyle fontStyle = FontStyle.Regular;
                        if (bold && italic) {
                            fontStyle = FontStyle.Bold | FontStyle.Italic;
                        } else if (bold) {
                            fontStyle = FontStyle.Bold;
                        } else if (italic) {
                            fontStyle = FontStyle.Italic;
                        }

                        // The style is applied by building a second Font from the first, which is
                        // only done when bold or italic was requested.
                        if (fontStyle != FontStyle.Regular) {
                            _effectsSettings.LabelFont = new Font(_effectsSettings.LabelFont, fontStyle);
                        }
                    }
                }else if (_effectsSettings.Mode == ContourMode.Custom) {
                    int contourCount = project.ReadInteger("_Effects.ContourCount", _effectsSettings.ContourCount);
                    int splines = project.ReadInteger("_Effects.Splines", _effectsSettings.Splines);
                    // The default is formatted with the current culture, and double.Parse reads it
                    // back in that same culture.
                    double minLineDistance = double.Parse(project.ReadString("_Effects.MinimumDistanceFilter", _effectsSettings.MinimumDistanceFilter.ToString()));
                    int minLineCount = project.ReadInteger("_Effects.MinimumLineLengthFilter", _effectsSettings.MinimumLineLengthFilter);

                    if (contourCount != _effectsSettings.ContourCount) {
                        _effectsSettings.ContourCount = contourCount;
                    }

                    if (splines != _effectsSettings.Splines) {
                        _effectsSettings.Splines = splines;
                    }

                    if (minLineDistance != _effectsSettings.MinimumDistanceFilter) {
                        _effectsSettings.MinimumDistanceFilter = minLineDistance;
                    }

                    if (minLineCount != _effectsSettings.MinimumLineLengthFilter) {
                        _effectsSettings.MinimumLineLengthFilter = minLineCount;
                    }
                }

                // The palette path is loaded here only if it exists as given. Relative palette
                // names are resolved later, when contours are generated.
                _palettePath = project.ReadString("_Effects.Palette", "");
                if (File.Exists(_palettePath)) {
                    _palette = new ContourPalette(_palettePath);
                }
            } else if (this is LayerRadar) {
                _palettePath = project.ReadString("_Effects.Palette", "");
                if (File.Exists(_palettePath)) {
                    _palette = new ContourPalette(_palettePath);
                }
            }

            _originalFile = project.ReadString("_OriginalFile", "");

            LoadIcon(project);
            // Loading from the INI is not an edit, so the dirty flag set by LoadIcon is cleared
            // last.
            _isDirty = false;
        }
        #endregion
        
        #region Icon Helpers
        /// <summary>
        /// Searches the layer filepath for an icon that matches, if one is found, 
        /// this method will load it as the layers icon.
        /// </summary>
        public void LoadIconFromFilePath() {
            // The first sibling image found wins, checked in the order .gif, .png, .bmp, .jpg;
            // e.g. "radar.shp.gif" beats "radar.shp.png".
            string temp = _filepath;
            if (File.Exists(temp + ".gif")) {
                temp = temp + ".gif";
            } else if (File.Exists(temp + ".png")) {
                temp = temp + ".png";
            } else if (File.Exists(temp + ".bmp")) {
                temp = temp + ".bmp";
            } else if (File.Exists(temp + ".jpg")) {
                temp = temp + ".jpg";
            } else {
                temp = "";
            }

            if (File.Exists(temp)) {
                _icon = IOUtility.SafeLoadImage(temp);
            } else {
                _icon = BrameRo.Utilities.Properties.Resources.LayerButton_Default;
            }

            _isDirty = true;
        }

        /// <summary>
        /// Loads an image from the IconPath property, if possible to find one.
        /// </summary>
        public void LoadIcon() {
            if (File.Exists(_iconPath)) {
                _icon = IOUtility.SafeLoadImage(_iconPath);
            } else {
                LoadIconFromFilePath();
            }
        }

        /// <summary>
        /// Loads an icon from the path specified in the INI file via
        /// the _Icon=myicon.PNG or _Icon=C:/Path/To/myicon.PNG or whatever,
        /// the standard technique it to look for the filename and validate it
        /// for existance. If no icon-file is found, it will look next to the layer path
        /// and use the FilePath + the value of the _Icon key as the path to the icon, and
        /// also validate it's existance. If again no icon is found, it will look in the
        /// icons folder and use that path + value of the _Icon key to find the image. If it's still
        /// not found, then we'll default to the built-in default layer icon.
        /// </summary>
        public void LoadIcon(IniReader project) {
            string temp = project.ReadString("_Icon", "");

            // With no _Icon key the same sibling-image search as LoadIconFromFilePath is used.
            if ( temp == "" || temp == null ) { 
                temp = _filepath;
                if (File.Exists(temp + ".gif")) {
                    temp = temp + ".gif";
                } else if (File.Exists(temp + ".png")) {
                    temp = temp + ".png";
                } else if (File.Exists(temp + ".bmp")) {
                    temp = temp + ".bmp";
                } else if (File.Exists(temp + ".jpg")) {
                    temp = temp + ".jpg";
                } else {
                    temp = "";
                }
            }
            
            if (File.Exists(temp)) {
                _iconPath = temp;
                _icon = IOUtility.SafeLoadImage(_iconPath);
            } else if (temp != "" && File.Exists(Path.Combine(Path.GetDirectoryName(_filepath),temp))) {
                _iconPath = Path.Combine(Path.GetDirectoryName(_filepath), temp);
                _icon = IOUtility.SafeLoadImage(_iconPath);
            } else if (temp != "" && File.Exists(Path.Combine(IOUtility.GetIconsFolderRoot(), temp))) {
                _iconPath = Path.Combine(Path.GetDirectoryName(IOUtility.GetIconsFolderRoot()), temp);
                _icon = IOUtility.SafeLoadImage(_iconPath);
            } else {
                _icon = BrameRo.Utilities.Properties.Resources.LayerButton_Default;
            }

            _isDirty = true;
        }
        #endregion

        #region Active/Dirty Property and props
        /// <summary>
        /// Sets or gets the internal name of a layer.
        /// </summary>
        public string Name {
            get { return _name;}
            set {
                _name = value;
                _isDirty = true;
            }
        }

        /// <summary>
        /// Sets or gets the file-path to a layer.
        /// </summary>
        public string FilePath {
            get { return _filepath; }
            set {
                _filepath = value;
                _isDirty = true;
            }
        }

        /// <summary>
        /// Sets or gets a flag which indicates if the layer is present and active
        /// in the current project. This flag is not a reference to weather or not
        /// the layer is displayed on the screen, but if its a part of the project.
        /// Helpful to preserve 'layer sources' that you may not want to show until
        /// later, or are important to have around for projects that leverage this.
        /// </summary>
        public bool Active {
            get { return _active; }
            set {
                _active = value;
                _isDirty = true;
            }
        }

        /// <summary>
        /// Sets the IsDirty flag, which lets the processor know that user settings changed
        /// for this layer and that it should be reloaded on next data processing cycle. Not
        /// all edits set this flag, as we are aware that some of the edits do not cause a condition
        /// where the layer should be re-processed.
        /// </summary>
        public bool IsDirty {
            get { return _isDirty; }
            set { _isDirty = value; }
        }
        #endregion

        #region Processing Engine Integration

        /// <summary>
        /// Gets the full path of the file that contour processing writes for this layer.
        /// </summary>
        public string ProcessContourOutputFile { 
            get {
                // Point layers are gridded to CSV, other layers contoured to a shapefile. The
                // suffix is stripped first so it is never doubled: "a_contoured.shp" and "a" both
                // give "a_contoured.shp".
                if (EffectSettings.ShapefileType == ShapefileType.Point) {
                    return Path.GetFullPath(FilePath.Replace("_gridded.csv", "") + "_gridded.csv");
                } else {
                    return Path.GetFullPath(FilePath.Replace("_contoured.shp", "") + "_contoured.shp");
                }
            } 
        }

        /// <summary>
        /// Give it a full local file path to the data to run the
        /// process generation against.
        /// </summary>
        /// <param name="contourDataFile">Path to the file-source the generator should use to make the contour of the layer.</param>
        public virtual void ProcessContourEffectWithDataFile(string contourDataFile) {
            OriginalFile = contourDataFile;
            ContourData(contourDataFile);
        }


        /// <summary>
        /// Process the data generating a contoured shapefile, and then copies
        /// it next to the FilePath of the layer.
        /// </summary>
        /// <param name="contourDataFile"></param>
        private void ContourData(string contourDataFile) {
            ContourUtility project = new ContourUtility(_effectsSettings);
            project.ReportProgress += new ContourProgressEventHandler(contour_ReportProgress);

            // The layer name becomes a temp folder name, so characters not allowed in file names
            // are removed first.
            string folderName = _name;
            foreach(char c in Path.GetInvalidFileNameChars() ){
                folderName = folderName.Replace(c.ToString(),"");
            }

            string path = IOUtility.GetContourTempFolder(folderName);
            string outputFile = Path.Combine(path, Path.GetFileName(ProcessContourOutputFile));
            project.GenerateContouredShapefile(contourDataFile, outputFile);
            GenerateContouredPolygonIni(project, outputFile + ".ini");

            // Copying into the layer folder waits while a screen or animation capture is running,
            // so the capture is not given half-replaced files. It polls once a second with no time
            // limit.
            while (IOUtility.AnimationFrameCaptureInProgress || IOUtility.ScreenCaptureInProgress) {
                ErrorUtility.LogMessage("LayerBase.ContourData(): Waiting for capture to complete...");
                System.Threading.Thread.Sleep(1000);
            }

            string[] files = Directory.GetFiles(path, "*.*");

            // Every file in the temp folder, including the generated .ini, overwrites its copy
            // beside the layer output and is then removed from the temp folder.
            for (int i = 0; i < files.Length; i++) {
                string tempfile = Path.Combine(Path.GetDirectoryName(ProcessContourOutputFile), Path.GetFileName(files[i]));

                File.Copy(files[i], tempfile, true);
                File.Delete(files[i]);
            }
        }

        private void GenerateContouredPolygonIni(ContourUtility contour, string path) {
            string palettePath = PalettePath;

            // The palette is looked up as given, then beside the layer file, then in the palettes
            // folder.
            if (!File.Exists(palettePath)) {
                palettePath =  Path.Combine(Path.GetDirectoryName(FilePath), PalettePath);
                if (!File.Exists(palettePath)) { 
                    palettePath = Path.Combine(IOUtility.GetPalettesFolderRoot(), PalettePath);
                }
            }

            if (EffectSettings.ShapefileType == ShapefileType.Point) {
                GisUtility.GenerateGriddedSymbolsIni(EffectSettings, path);
            } else {
                if (File.Exists(palettePath)) {
                    PalettePath = palettePath;
                    ContourPalette cp = new ContourPalette(palettePath);
                    _palette = cp;
                    BrameRo.Utilities.GisUtility.GenerateContouredIni(cp, EffectSettings.ShapefileType, contour.ContourValues, path);
                } else {
                    // Without a palette, any stale .ini left at the output path is deleted so an
                    // old colour mapping is not shipped with new contours.
                    if (File.Exists(path)) {
                        File.Delete(path);
                    }
                }
            }
        }

        private void contour_ReportProgress(ContourUtility contour, float percentComplete) {
            RaiseProgressEvent(percentComplete);
        }

        /// <summary>
        /// Raises a ProcessProgress event, to notify any listeners for
        /// this particular layer of a status update.
        /// </summary>
        /// <param name="percentComplete"></param>
        public void RaiseProgressEvent(float percentComplete) {
            // The handler is invoked synchronously on the thread doing the contouring, so UI
            // listeners must marshal to their own thread.
            if (_processProgress != null) {
                _processProgress(this, percentComplete);
            }
        }
        #endregion
    }
}
