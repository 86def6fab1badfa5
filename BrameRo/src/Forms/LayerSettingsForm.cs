/*
 * Edits one map layer's settings in a dialog: caption, icon, file path, comments, legend and
 * perimeter flags, update and source download URLs, and an optional contour or gridding effect
 * with a colour palette. The constructor picks the GIS-engine layer used for shape scans, either
 * the one passed in or the first item of the form's own engine after opening the layer's
 * OriginalFile, and then LoadFields copies the layer's values into the controls. SaveFields, run
 * by OK and Apply, writes the controls back to the layer and swaps the layer between dynamic and
 * static objects through LayerConverted. It rebuilds or clears the effect only when ProcessEffect
 * was set by interaction with the effect controls, then raises ApplyChanges. _newEffectsSettings
 * is the working effect configuration: preset handlers replace it, the panels read from it, and
 * SaveFields assigns it to the layer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using TatukGIS_DK;

namespace BrameRo.Forms
{
    public partial class LayerSettingsForm : Form
    {
        /// <summary>
        /// Raised at the end of SaveFields with this form as sender. By then the Layer property may
        /// return a different object than the one passed to the constructor.
        /// </summary>
        public event EventHandler ApplyChanges;
        /// <summary>
        /// Raised by the export-display-settings button with the current layer, which may already
        /// be a converted replacement.
        /// </summary>
        public event LayerEventHandler ExportIni;
        public event LayerEventHandler LoadGISProperties;
        /// <summary>
        /// Raised with the old and new layer objects when saving changes the layer's kind.
        /// SaveFields invokes it without a null check, so a handler must be attached before OK or
        /// Apply whenever the updates checkbox no longer matches the layer's kind.
        /// </summary>
        public event LayerConversionEventHandler LayerConverted;

        /// <summary>
        /// Set to true by the mouse, focus and change handlers on effect controls. SaveFields
        /// regenerates or removes the effect only while it is true and resets it to false
        /// afterwards, so an Apply with no effect interaction leaves the effect untouched.
        /// </summary>
        public bool ProcessEffect = false;
        public bool ProcessPalette = false;

        /// <summary>
        /// Set to true by the Reset button after the controls are reloaded. This form only ever
        /// sets it to true.
        /// </summary>
        bool _reset = false;

        public bool Reset
        {
            get { return _reset; }
            set { _reset = value; }
        }

        /// <summary>
        /// Stays true until the constructor's LoadFields call finishes. While it is true,
        /// GeneralPerimeterCheckBox_CheckedChanged ignores the checkbox being set from the layer,
        /// so loading never alters the layer's data file.
        /// </summary>
        private bool _loadingFields = true;

        /// <summary>
        /// The application layer being edited. SaveFields can replace it with a new LayerDynamic or
        /// LayerStatic, and from then on every member here, including the Layer property, works
        /// with the replacement.
        /// </summary>
        private LayerBase _layer;
        public LayerBase Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        /// <summary>
        /// The GIS-engine layer behind the settings. It is scanned for point and polygon shapes,
        /// supplies the attribute field names, and provides the point values for the contour data
        /// file.
        /// </summary>
        private IXGIS_LayerAbstract _ll;
        public IXGIS_LayerAbstract LayerGIS
        {
            get { return _ll; }
            set { _ll = value; }
        }
        /// <summary>
        /// The chosen icon file. It is copied to the layer only on save, or at once by the
        /// reset-icon link. It becomes "" when the chosen file can't be loaded as an image.
        /// </summary>
        string _iconPath = "";
        /// <summary>
        /// The working effect settings that the contour and gridding panels read and that
        /// SaveFields fills from the controls. After LoadFields it may be the layer's own
        /// EffectSettings object rather than a copy.
        /// </summary>
        private EffectsSettings _newEffectsSettings;
        /// <summary>
        /// Set by LoadFields when the scan finds at least one point or multipoint shape. Together
        /// with an existing OriginalFile, it decides whether the effect options are built at all.
        /// </summary>
        private bool isPointsLayer = false;
        private XGIS_Utils GisUtils;
        /// <summary>
        /// Set by the grid edit and row-removal handlers. While a flag stays false, SaveFields
        /// keeps the layer's existing URL list instead of rebuilding it from the grid.
        /// </summary>
        private bool UpdateUrlsDataChanged;
        private bool SourceUrlsDataChanged;

        /// <summary>
        /// The ll argument is used only when the layer's OriginalFile does not exist on disk.
        /// Otherwise the file is opened in this form's gisEngine and that layer is used instead.
        /// </summary>
        public LayerSettingsForm(LayerBase layer, IXGIS_LayerAbstract ll)
        {
            InitializeComponent();
            GisUtils = new XGIS_UtilsClass();

            _layer = layer;

            if (!File.Exists(_layer.OriginalFile))
            {
                _ll = ll;
            }
            else
            {
                // The engine's first item after opening is taken as the layer, so the file must
                // produce at least one item or the indexer fails.
                gisEngine.Open(_layer.OriginalFile);
                _ll = (IXGIS_LayerAbstract)gisEngine.Items[0];
            }
            // Must run after _ll is assigned, because LoadFields scans _ll's shapes and reads its
            // fields.
            LoadFields();
            // Watching the palettes folder makes fileSystemWatcher1_Changed rebuild the palette
            // list when .pal files change there.
            fileSystemWatcher1.Path = IOUtility.GetPalettesFolderRoot();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            SaveFields();
            Close();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Saves without closing. Later edits then apply to whatever object _layer refers to after
        /// this save, possibly a converted layer.
        /// </summary>
        private void ApplyButton_Click(object sender, EventArgs e)
        {
            SaveFields();
        }

        private void LoadFields()
        {
            // Layout is suspended while many controls change and resumed, with a layout pass, at
            // the end of the method.
            SuspendLayout();

            this.Text = "Settings: " + _layer.Caption;
            CaptionTextBox.Text = _layer.Caption;
            _iconPath = _layer.IconPath;
            // The icon is copied into a new bitmap. If either side exceeds 32 pixels it is
            // stretched to exactly 32x32, so a 48x24 icon becomes 32x32 and loses its aspect
            // ratio, while a 16x16 icon is used as is.
            Bitmap btemp = new Bitmap(_layer.Icon);
            if (btemp.Height > 32 || btemp.Width > 32)
            {
                IconButton.Image = ResizeBitmap(btemp, 32, 32);
            }
            else
            {
                IconButton.Image = btemp;
            }

            FilePathTextBox.Text = _layer.FilePath;
            CommentsTextBox.Text = _layer.Comments;
            GeneralLegendCheckBox.Checked = _layer.ShowInLegend;
            GeneralPerimeterCheckBox.Checked = _layer.IsPerimeter;
            UpdatesCheckBox.Text = "Enable updates for '" + _layer.Caption + "'";
            // Only a LayerDynamic carries update settings. For other layers the checkbox and grids
            // keep their designer state.
            if (_layer is LayerDynamic)
            {
                LayerDynamic ld = _layer as LayerDynamic;
                UpdatesCheckBox.Checked = true;
                UpdatesPanel.Enabled = true;
                // An interval of 0 or less leaves the numeric control at its existing value.
                // Setting NumericUpDown.Value outside its Minimum..Maximum range throws.
                if (ld.UpdateInterval > 0)
                {
                    UpdatesIntervalNumericUpDown.Value = ld.UpdateInterval;
                }
                UpdatesRefreshOnRepositionCheckBox.Checked = ld.RefreshOnReposition;
                // One value per column (URL, user name, password): Mono's grid refuses extra ones.
                foreach (DownloadUrl du in ld.UpdateUrls)
                {
                    string[] rowvals = { du.Uri.ToString(), du.UserName, du.Password };
                    UpdateUrlsDataGridView.Rows.Add(rowvals);
                }
                foreach (DownloadUrl du in ld.SourceUrls)
                {
                    string[] rowvals = { du.Uri.ToString(), du.UserName, du.Password };
                    SourceUrlsDataGridView.Rows.Add(rowvals);
                }
            }

            // Selects "None" first. If the items are rebuilt below, Items.Clear drops the
            // selection and the index is set again.
            EffectsComboBox.SelectedIndex = 0;
            // Walks the shapes until it finds the first point or multipoint shape or reaches the
            // end of the layer. Line and polygon layers are scanned to the end.
            if (_ll is TatukGIS_DK.IXGIS_LayerVector)
            {
                TatukGIS_DK.IXGIS_LayerVector ll = _ll as TatukGIS_DK.IXGIS_LayerVector;
                TatukGIS_DK.IXGIS_Shape shp = ll.FindFirst(ll.Extent, "", null, "", true);
                while (!isPointsLayer && !ll.Eof())
                {
                    if (shp.ShapeType == TatukGIS_DK.XGIS_ShapeType.gisShapeTypePoint || shp.ShapeType == TatukGIS_DK.XGIS_ShapeType.gisShapeTypeMultiPoint)
                    {
                        isPointsLayer = true;
                    }
                    shp = ll.FindNext();
                }
            }
            // The four effect choices and the palette list are built only for point layers or
            // layers with an existing original file. Otherwise the combo keeps only the index set
            // above.
            if (isPointsLayer || File.Exists(_layer.OriginalFile))
            {
                _newEffectsSettings = _layer.EffectSettings;
                // The item order fixes the indices used everywhere else: 0 none, 1 contour lines,
                // 2 filled contours, 3 gridding. SaveFields and
                // EffectsComboBox_SelectedIndexChanged both depend on it.
                EffectsComboBox.Items.Clear();
                EffectsComboBox.Items.Add("None");
                EffectsComboBox.Items.Add("Contoured Lines (Polyline)");
                EffectsComboBox.Items.Add("Color-Filled Contours (Polygon)");
                EffectsComboBox.Items.Add("Equal Distribution of Points (Gridding)");
                if (_newEffectsSettings != null)
                {
                    // Must follow the assignment above, because PopulateFieldComboBoxes matches
                    // field names against _newEffectsSettings.Field.
                    PopulateFieldComboBoxes();
                    // Maps the saved shapefile type back to its combo index. Any other type leaves
                    // the index at 0. Changing the index fires
                    // EffectsComboBox_SelectedIndexChanged, which loads the matching panel.
                    if (_newEffectsSettings.ShapefileType == ShapefileType.PolyLine)
                    {
                        EffectsComboBox.SelectedIndex = 1;
                    }
                    else if (_newEffectsSettings.ShapefileType == ShapefileType.Polygon)
                    {
                        EffectsComboBox.SelectedIndex = 2;
                    }
                    else if (_newEffectsSettings.ShapefileType == ShapefileType.MultiPoint)
                    {
                        EffectsComboBox.SelectedIndex = 3;
                    }
                }
                else
                {
                    // With no saved effect, the working settings start from the Low preset.
                    _newEffectsSettings = new EffectsSettings(ContourMode.Low);
                    if (_layer.EffectSettings != null)
                    {
                        _newEffectsSettings.MinimumValue = _layer.EffectSettings.MinimumValue;
                        _newEffectsSettings.MaximumValue = _layer.EffectSettings.MaximumValue;
                    }
                    PopulateFieldComboBoxes();
                    EffectsComboBox.SelectedIndex = 0;
                }
                PopulatePalettesComboBox();
            }
            // From this point, toggling the perimeter checkbox acts on the layer's data.
            _loadingFields = false;
            ResumeLayout(true);
        }

        private void SaveFields()
        {
            // The general fields are written first. They go to the object _layer refers to before
            // any conversion below.
            _layer.Caption = CaptionTextBox.Text;
            _layer.IconPath = _iconPath;
            _layer.FilePath = FilePathTextBox.Text;
            _layer.Comments = CommentsTextBox.Text;
            _layer.ShowInLegend = GeneralLegendCheckBox.Checked;
            _layer.IsPerimeter = GeneralPerimeterCheckBox.Checked;
            _layer.LoadIcon();
            if (UpdatesCheckBox.Checked)
            {
                if (!(_layer is BrameRo.Utilities.Classes.Layers.LayerDynamic))
                {
                    // The replacement is built only from the layer's Name and the FilePath just
                    // saved. The LayerConverted handler receives both objects.
                    LayerDynamic _ld = new LayerDynamic(_layer.Name, _layer.FilePath);
                    LayerConverted(_layer, _ld);

                    // From here on, _layer is the new object, so the URL, interval and effect
                    // settings below are written to it.
                    _layer = _ld;
                }
                LayerDynamic ld = _layer as LayerDynamic;
                ld.RefreshOnReposition = UpdatesRefreshOnRepositionCheckBox.Checked;
                // The list is cleared and rebuilt only after an edit or row removal in the grid.
                // Untouched lists keep their existing DownloadUrl objects.
                if (UpdateUrlsDataChanged)
                {
                    ld.UpdateUrls.Clear();
                    foreach (DataGridViewRow dgvr in UpdateUrlsDataGridView.Rows)
                    {
                        // Skips the grid's empty placeholder row for new entries.
                        if (!dgvr.IsNewRow)
                        {
                            // Cells 0, 1 and 2 are URL, user name and password, in the same order
                            // LoadFields adds them.
                            ld.UpdateUrls.Add(new DownloadUrl(dgvr.Cells[0].FormattedValue.ToString(), dgvr.Cells[1].FormattedValue.ToString(), dgvr.Cells[2].FormattedValue.ToString()));
                        }
                    }
                }
                if (SourceUrlsDataChanged)
                {
                    ld.SourceUrls.Clear();
                    foreach (DataGridViewRow dgvr in SourceUrlsDataGridView.Rows)
                    {
                        if (!dgvr.IsNewRow)
                        {
                            ld.SourceUrls.Add(new DownloadUrl(dgvr.Cells[0].FormattedValue.ToString(), dgvr.Cells[1].FormattedValue.ToString(), dgvr.Cells[2].FormattedValue.ToString()));
                        }
                    }
                }
                // 30 is the fallback if the cast throws. The decimal-to-int cast truncates, so
                // 45.7 becomes 45, and it throws OverflowException outside the int range.
                int interval = 30;
                try { interval = (int)UpdatesIntervalNumericUpDown.Value; }
                catch { }
                ld.UpdateInterval = interval;
            }
            else
            {
                // Unchecking updates turns a dynamic layer into a new LayerStatic built from the
                // same Name and FilePath.
                if (_layer is BrameRo.Utilities.Classes.Layers.LayerDynamic)
                {
                    BrameRo.Utilities.Classes.Layers.LayerStatic _ls = new LayerStatic(_layer.Name, _layer.FilePath);
                    LayerConverted(_layer, _ls);
                    _layer = _ls;
                }
            }

            if (ProcessEffect)
            {
                // Refresh paints the label right away, before the processing below occupies the
                // click handler.
                ProgressLabel.Visible = true;
                ProgressLabel.Refresh();
                if (EffectsComboBox.SelectedIndex > 0)
                {
                    if (EffectsComboBox.SelectedIndex == 1)
                    {
                        _newEffectsSettings.ShapefileType = ShapefileType.PolyLine;
                    }
                    else if (EffectsComboBox.SelectedIndex == 2)
                    {
                        _newEffectsSettings.ShapefileType = ShapefileType.Polygon;
                    }
                    else if (EffectsComboBox.SelectedIndex == 3)
                    {
                        _newEffectsSettings.ShapefileType = ShapefileType.MultiPoint;
                    }

                    // Text containing a comma is stored exactly as typed, even though it matches
                    // no single list item. PopulateFieldComboBoxes puts such text back into the
                    // combo on the next load.
                    if (EffectsFieldComboBox.Text.Contains(","))
                    {
                        _newEffectsSettings.Field = EffectsFieldComboBox.Text;
                    }
                    else
                    {
                        // With no field selected, the error icon is set and the method returns.
                        // The general and update settings above stay written, but ApplyChanges is
                        // not raised and ProcessEffect stays true.
                        if (EffectsFieldComboBox.SelectedIndex == -1)
                        {
                            errorProvider1.SetError(EffectsFieldComboBox, "Please select the data field to contour.");
                            return;
                        }
                        _newEffectsSettings.Field = EffectsFieldComboBox.SelectedItem.ToString();
                    }
                    if (EffectsComboBox.SelectedIndex == 1 || EffectsComboBox.SelectedIndex == 2)
                    {
                        // With the Custom preset, the numeric controls are copied into the
                        // settings. Other presets keep the values their EffectsSettings
                        // constructor produced. The min and max values are first widened to the
                        // full double range and then narrowed by the text boxes below.
                        if (ContourPresetsCustomButton.Checked)
                        {
                            _newEffectsSettings.GridDimensions = new Size((int)ContourColumnsNumericUpDown.Value, (int)ContourRowsNumericUpDown.Value);
                            _newEffectsSettings.ContourCount = (int)ContourContoursNumericUpDown.Value;
                            _newEffectsSettings.Splines = (int)ContourSplinesNumericUpDown.Value;
                            _newEffectsSettings.MinimumDistanceFilter = (double)ContourMinDistNumericUpDown.Value;
                            _newEffectsSettings.MinimumLineLengthFilter = (int)ContourMinLineNumericUpDown.Value;
                            _newEffectsSettings.MinimumValue = double.MinValue;
                            _newEffectsSettings.MaximumValue = double.MaxValue;
                        }
                        // double.MinValue and double.MaxValue mean "no bound". An empty box stores
                        // that bound, "12.5" stores 12.5 (parsed with the current culture), and
                        // unparseable text such as "abc" leaves the stored value unchanged because
                        // TryParse returns false.
                        double minVal = double.MinValue;
                        double maxVal = double.MaxValue;
                        if (ContourMinValTextBox.Text == "")
                        {
                            _newEffectsSettings.MinimumValue = minVal;
                        }
                        else
                            if (double.TryParse(ContourMinValTextBox.Text, out minVal))
                            {
                                _newEffectsSettings.MinimumValue = minVal;
                            }
                        if (ContourMaxValTextBox.Text == "")
                        {
                            _newEffectsSettings.MaximumValue = maxVal;
                        }
                        else if (double.TryParse(ContourMaxValTextBox.Text, out maxVal))
                        {
                            _newEffectsSettings.MaximumValue = maxVal;
                        }
                    }
                    else if (EffectsComboBox.SelectedIndex == 3)
                    {
                        // Gridding uses its own column, row and min/max controls, with the same
                        // empty-means-unbounded rule as the contour boxes.
                        _newEffectsSettings.GridDimensions = new Size((int)GriddingColumnsNumericUpDown.Value, (int)GriddingRowsNumericUpDown.Value);
                        double minVal = double.MinValue;
                        double maxVal = double.MaxValue;
                        if (GriddingMinValueTextBox.Text == "")
                        {
                            _newEffectsSettings.MinimumValue = minVal;
                        }
                        else
                            if (double.TryParse(GriddingMinValueTextBox.Text, out minVal))
                            {
                                _newEffectsSettings.MinimumValue = minVal;
                            }
                        if (GriddingMaxValueTextBox.Text == "")
                        {
                            _newEffectsSettings.MaximumValue = maxVal;
                        }
                        if (double.TryParse(GriddingMaxValueTextBox.Text, out maxVal))
                        {
                            _newEffectsSettings.MaximumValue = maxVal;
                        }
                        // The last two symbol entries are special: the last is stored as font and
                        // the second-to-last as cgm, both with the path shown in the label. Any
                        // other item is converted by Enum.Parse, so its text must exactly match a
                        // SymbolType member name or the parse throws ArgumentException.
                        if (SymbolTypeComboBox.SelectedIndex == SymbolTypeComboBox.Items.Count - 1)
                        {
                            _newEffectsSettings.SymbolSettings.Type = SymbolType.font;
                            _newEffectsSettings.SymbolSettings.Path = SymbolCustomPathLabel.Text;
                        }
                        else if (SymbolTypeComboBox.SelectedIndex == SymbolTypeComboBox.Items.Count - 2)
                        {
                            _newEffectsSettings.SymbolSettings.Type = SymbolType.cgm;
                            _newEffectsSettings.SymbolSettings.Path = SymbolCustomPathLabel.Text;
                        }
                        else
                        {
                            _newEffectsSettings.SymbolSettings.Type = (SymbolType)Enum.Parse(typeof(SymbolType), SymbolTypeComboBox.SelectedItem.ToString());
                        }
                        _newEffectsSettings.SymbolSettings.Rotate = (int)SymbolRotateNumericUpDown.Value;
                        // Index 0 of the rotate-field combo is the blank entry, so choosing it
                        // stores "" rather than null. With no selection, the previous RotateField
                        // is kept.
                        if (SymbolRotateFieldComboBox.SelectedIndex > -1)
                        {
                            _newEffectsSettings.SymbolSettings.RotateField = SymbolRotateFieldComboBox.SelectedItem.ToString();
                        }
                        _newEffectsSettings.SymbolSettings.Size = (int)SymbolSizeNumericUpDown.Value;
                        _newEffectsSettings.SymbolSettings.RenderSize = SymbolSizeUseRendererCheckBox.Checked;
                        _newEffectsSettings.SymbolSettings.Color = SymbolColorPickerButton.SelectedColor;
                        _newEffectsSettings.SymbolSettings.RenderColor = SymbolColorUseRendererCheckBox.Checked;
                        _newEffectsSettings.SymbolSettings.OutlineWidth = (int)SymbolOutlineNumericUpDown.Value;
                        _newEffectsSettings.SymbolSettings.OutlineColor = SymbolOutlineColorPickerButton.SelectedColor;
                        _newEffectsSettings.ShowLabels = GriddingShowLabelsCheckBox.Checked;
                        _newEffectsSettings.LabelShadow = GriddingLabelShadowCheckBox.Checked;
                    }
                    // The settings are committed before processing, because ProcessContourEffect
                    // reads the field name from _layer.EffectSettings.
                    _layer.EffectSettings = _newEffectsSettings;
                    // An item is either a full path, added when the layer's palette lies outside
                    // the palettes folder, or a base name resolved as palettes folder + name +
                    // ".pal". For example, "Terrain" resolves to Terrain.pal in that folder. The
                    // "No Palette" entry matches no file, so PalettePath is cleared.
                    if (ContourPaletteComboBox.SelectedItem != null)
                    {
                        if (File.Exists(ContourPaletteComboBox.SelectedItem.ToString()))
                        {
                            _layer.PalettePath = ContourPaletteComboBox.SelectedItem.ToString();
                        }
                        else
                        {
                            string path = Path.Combine(IOUtility.GetPalettesFolderRoot(), ContourPaletteComboBox.SelectedItem.ToString() + ".pal");
                            if (File.Exists(path))
                            {
                                _layer.PalettePath = path;
                            }
                            else
                            {
                                _layer.PalettePath = "";
                            }
                        }
                    }
                    
                    // The data source is chosen in order: the original file if it exists and is
                    // Lsi format, then FilePath if it is Lsi, and otherwise a data file built from
                    // the layer's point shapes.
                    if (File.Exists(_layer.OriginalFile) && FormatUtility.IsContourDataFile(_layer.OriginalFile) == FormatUtility.ContourFileFormat.Lsi)
                    {
                        _layer.ProcessContourEffectWithDataFile(_layer.OriginalFile);
                    }
                    else if (FormatUtility.IsContourDataFile(_layer.FilePath) == FormatUtility.ContourFileFormat.Lsi)
                    {
                        _layer.ProcessContourEffectWithDataFile(_layer.FilePath);
                    }
                    else
                    {
                        ProcessContourEffect();
                    }
                    ProgressLabel.Visible = false;
                }
                else
                {
                    // Choosing "None" removes the effect from the layer.
                    _layer.EffectSettings = null;
                }
                ProgressLabel.Visible = false;
                ProgressLabel.Refresh();
            }

            if (ApplyChanges != null)
            {
                ApplyChanges(this, EventArgs.Empty);
            }
            // Both flags are cleared so that the next Apply reruns processing only after new
            // interaction with the effect controls.
            ProcessEffect = false;
            ProcessPalette = false;
        }

        private void ResetButton_Click(object sender, EventArgs e)
        {
            // Reloads the controls from the current _layer, so values written by an earlier Apply
            // are what the form returns to.
            LoadFields();
            _reset = true;
        }

        private void IconButton_Click(object sender, EventArgs e)
        {
            openFileDialog1.Title = "Select Icon";
            openFileDialog1.Filter = "Image Files (*.png; *.jpg; *.gif; *.bmp)|*.gif;*.png;*.bmp;*.jpg|All Files (*.*)|*.*";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The path is set before loading. If the file cannot be read as an image, the
                // catch clears both the path and the button image.
                _iconPath = openFileDialog1.FileName;
                try
                {
                    Image img = Image.FromFile(_iconPath);
                    Bitmap b = new Bitmap(img);
                    if (b.Height > 32 || b.Width > 32)
                    {
                        IconButton.Image = ResizeBitmap(b, 32, 32);
                    }
                    else
                    {
                        IconButton.Image = b;
                    }
                }
                catch
                {
                    _iconPath = "";
                    IconButton.Image = null;
                }
            }
        }

        public Bitmap ResizeBitmap(Bitmap bmp, int nWidth, int nHeight)
        {
            // Draws the whole source stretched into a new bitmap of exactly nWidth by nHeight,
            // without keeping the aspect ratio. For example, 64x48 becomes 32x32, scaled by 0.5
            // horizontally and about 0.67 vertically. The caller owns both bitmaps.
            Bitmap Result = new Bitmap(nWidth, nHeight);

            using (Graphics g = Graphics.FromImage((Image)Result))
            {
                g.DrawImage(bmp, 0, 0, nWidth, nHeight);
            }

            return Result;
        }

        private void LayerSettingsForm_Load(object sender, EventArgs e)
        {
        }

        private void ExportDisplaySettingsButton_Click(object sender, EventArgs e)
        {
            // Does nothing when no handler is attached.
            if (ExportIni != null)
            {
                ExportIni(_layer);
            }
        }

        private void GeneralCustomizeDisplayButton_Click(object sender, EventArgs e)
        {
            // The form hides, raises the event with the current layer, and then closes. Edits not
            // yet saved through OK or Apply are not written to the layer.
            if (LoadGISProperties != null)
            {
                this.Hide();
                LoadGISProperties(_layer);
                Close();
            }
        }

        private void ExportLayerDefButton_Click(object sender, EventArgs e)
        {
            this.saveFileDialog1.Filter = "BrameRo Layer (*.layer)|*.layer|Any file (*.*)|*.*";
            // The suggested name is the caption plus ".layer", for example "Roads.layer".
            this.saveFileDialog1.FileName = _layer.Caption + ".layer";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The definition string is parsed with LoadXml before saving. A malformed
                // definition therefore fails there, is logged and shown to the user, and no file
                // is written.
                LayerDefinition _def = new LayerDefinition(_layer, "");
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(_def.Definition);
                    xmlDoc.Save(saveFileDialog1.FileName);
                }
                catch (Exception x)
                {
                    ErrorUtility.LogError(x);
                    MessageBox.Show("There was an error exporting the layer definition:\n" + x.Message);
                }
            }
        }

        /// <summary>
        /// Clears the icon path on both the form and the layer immediately rather than on save,
        /// then shows whatever icon LoadIcon produces for an empty path.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _iconPath = "";
            _layer.IconPath = "";
            _layer.LoadIcon();
            IconButton.Image = _layer.Icon;
        }

        /// <summary>
        /// Only shows or hides the panel. Converting between dynamic and static layers happens in
        /// SaveFields.
        /// </summary>
        private void UpdatesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdatesCheckBox.Checked)
            {
                UpdatesPanel.Visible = true;
            }
            else
            {
                UpdatesPanel.Visible = false;
            }
        }

        /// <summary>
        /// Marks the source URL list for rebuilding from SourceUrlsDataGridView on the next save.
        /// </summary>
        private void dataGridView2_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            SourceUrlsDataChanged = true;
        }

        /// <summary>
        /// Marks the update URL list for rebuilding from UpdateUrlsDataGridView on the next save.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            UpdateUrlsDataChanged = true;
        }

        private void dataGridView1_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            UpdateUrlsDataChanged = true;
        }

        private void dataGridView2_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            SourceUrlsDataChanged = true;
        }

        private void EffectsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each non-empty panel is filled from _newEffectsSettings before it is shown. For
            // contours, the palette panel is brought to the front after the contour panel, so it
            // sits on top where the two overlap. Gridding hides the palette panel.
            switch (EffectsComboBox.SelectedIndex)
            {
                case 0: //none
                    EffectsContourPanel.Visible = false;
                    EffectsGriddingPanel.Visible = false;
                    EffectPalettePanel.Visible = true;
                    EffectPalettePanel.BringToFront();
                    break;
                case 1: //polyline
                case 2: //polygon
                    LoadContourPanelValues();
                    EffectsContourPanel.Visible = true;
                    EffectsContourPanel.BringToFront();
                    EffectPalettePanel.Visible = true;
                    EffectPalettePanel.BringToFront();
                    break;
                case 3://gridding
                    LoadGriddingPanelValues();
                    EffectsGriddingPanel.Visible = true;
                    EffectsGriddingPanel.BringToFront();
                    EffectPalettePanel.Visible = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opening the effect list marks the effect for reprocessing on the next save.
        /// </summary>
        private void EffectsComboBox_MouseDown(object sender, MouseEventArgs e)
        {
            ProcessEffect = true;
        }

        private void EffectsFieldComboBox_MouseDown(object sender, MouseEventArgs e)
        {
            ProcessEffect = true;
        }

        private void LoadGriddingPanelValues()
        {
            // Grid sizes are written straight into the numeric controls. Values outside a
            // control's Minimum..Maximum range make the setter throw.
            GriddingColumnsNumericUpDown.Value = _newEffectsSettings.GridDimensions.Width;
            GriddingRowsNumericUpDown.Value = _newEffectsSettings.GridDimensions.Height;
            // The sentinel values mean "no bound". In that case the text box is left as it is
            // rather than cleared.
            if (_newEffectsSettings.MinimumValue > double.MinValue)
            {
                GriddingMinValueTextBox.Text = _newEffectsSettings.MinimumValue.ToString();
            }
            if (_newEffectsSettings.MaximumValue < double.MaxValue)
            {
                GriddingMaxValueTextBox.Text = _newEffectsSettings.MaximumValue.ToString();
            }
            // The reverse of the mapping in SaveFields: font selects the last item, cgm the
            // second-to-last, and other types are matched by name.
            if (_newEffectsSettings.SymbolSettings.Type == SymbolType.font)
            {
                SymbolTypeComboBox.SelectedIndex = SymbolTypeComboBox.Items.Count - 1;
                SymbolCustomPathLabel.Text = _newEffectsSettings.SymbolSettings.Path;
            }
            else if (_newEffectsSettings.SymbolSettings.Type == SymbolType.cgm)
            {
                SymbolTypeComboBox.SelectedIndex = SymbolTypeComboBox.Items.Count - 2;
                SymbolCustomPathLabel.Text = _newEffectsSettings.SymbolSettings.Path;
            }
            else
            {
                for (int i = 0; i < SymbolTypeComboBox.Items.Count; i++)
                {
                    if (SymbolTypeComboBox.Items[i].ToString() == _newEffectsSettings.SymbolSettings.Type.ToString())
                    {
                        SymbolTypeComboBox.SelectedIndex = i;
                        break;
                    }
                }
                // An unmatched type falls back to item 0, which
                // SymbolTypeComboBox_SelectedIndexChanged treats as the entry that disables every
                // symbol option.
                if (SymbolTypeComboBox.SelectedIndex == -1)
                {
                    SymbolTypeComboBox.SelectedIndex = 0;
                }
            }
            SymbolRotateNumericUpDown.Value = _newEffectsSettings.SymbolSettings.Rotate;
            // A stored rotate field that is not in the list is cleared to null in the working
            // settings, which may be the layer's own object. When the field is found, the fixed
            // rotation control is disabled because rotation comes from that field.
            if (_newEffectsSettings.SymbolSettings.RotateField != null)
            {
                for (int i = 0; i < SymbolRotateFieldComboBox.Items.Count; i++)
                {
                    if (SymbolRotateFieldComboBox.Items[i].ToString() == _newEffectsSettings.SymbolSettings.RotateField)
                    {
                        SymbolRotateFieldComboBox.SelectedIndex = i;
                        break;
                    }
                }
                if (SymbolRotateFieldComboBox.SelectedIndex == -1)
                {
                    _newEffectsSettings.SymbolSettings.RotateField = null;
                }
                else
                {
                    SymbolRotateNumericUpDown.Enabled = false;
                }
            }
            else
            {
                SymbolRotateNumericUpDown.Enabled = true;
            }
            SymbolSizeNumericUpDown.Value = _newEffectsSettings.SymbolSettings.Size;
            SymbolSizeUseRendererCheckBox.Checked = _newEffectsSettings.SymbolSettings.RenderSize;
            SymbolColorPickerButton.SelectedColor = _newEffectsSettings.SymbolSettings.Color;
            SymbolColorUseRendererCheckBox.Checked = _newEffectsSettings.SymbolSettings.RenderColor;
            SymbolOutlineNumericUpDown.Value = _newEffectsSettings.SymbolSettings.OutlineWidth;
            SymbolOutlineColorPickerButton.SelectedColor = _newEffectsSettings.SymbolSettings.OutlineColor;
            GriddingShowLabelsCheckBox.Checked = _newEffectsSettings.ShowLabels;
            GriddingLabelShadowCheckBox.Checked = _newEffectsSettings.LabelShadow;
        }

        private void LoadContourPanelValues()
        {
            // Medium, High and Custom check their own preset buttons. Every other mode, including
            // MediumLow and MediumHigh, checks the Low button.
            switch (_newEffectsSettings.Mode)
            {
                case ContourMode.Medium:
                    ContourPresetsMediumButton.Checked = true;
                    break;
                case ContourMode.High:
                    ContourPresetsHighButton.Checked = true;
                    break;
                case ContourMode.Custom:
                    ContourPresetsCustomButton.Checked = true;
                    break;
                default:
                    ContourPresetsLowButton.Checked = true;
                    break;
            }
            if (_newEffectsSettings.MinimumValue > double.MinValue)
            {
                ContourMinValTextBox.Text = _newEffectsSettings.MinimumValue.ToString();
            }
            if (_newEffectsSettings.MaximumValue < double.MaxValue)
            {
                ContourMaxValTextBox.Text = _newEffectsSettings.MaximumValue.ToString();
            }
            // Finally copies the grid, contour, spline and filter numbers into the custom fields.
            SetContourCustomFields();
        }

        private void PopulateFieldComboBoxes()
        {
            // Assumes _ll is a vector layer. A non-vector layer makes ll null, and reading
            // ll.Fields throws. LoadFields reaches this only for point layers or layers with an
            // existing original file.
            TatukGIS_DK.IXGIS_LayerVector ll = _ll as TatukGIS_DK.IXGIS_LayerVector;
            EffectsFieldComboBox.Items.Clear();
            SymbolRotateFieldComboBox.Items.Clear();
            // The blank first entry shifts the rotate-field indices by one relative to
            // EffectsFieldComboBox, and it lets a user choose no rotate field.
            SymbolRotateFieldComboBox.Items.Add("");
            for (int i = 0; i < ll.Fields.Count; i++)
            {
                TatukGIS_DK.IXGIS_FieldInfo GISField = (TatukGIS_DK.IXGIS_FieldInfo)ll.Fields[i];
                EffectsFieldComboBox.Items.Add(GISField.Name);
                SymbolRotateFieldComboBox.Items.Add(GISField.Name);
                // Field names match case-insensitively, so a stored "temp" selects "TEMP". If
                // several names match, the last one is selected. Field must not be null here.
                if (GISField.Name.ToUpper() == _newEffectsSettings.Field.ToUpper())
                {
                    EffectsFieldComboBox.SelectedIndex = EffectsFieldComboBox.Items.Count - 1;
                }
            }
            // Restores a comma-containing field string as free text, matching how SaveFields
            // stores it.
            if (_newEffectsSettings.Field.Contains(","))
            {
                EffectsFieldComboBox.Text = _newEffectsSettings.Field;
            }
        }

        private void ContourHighButton_CheckedChanged(object sender, EventArgs e)
        {
            ProcessEffect = true;
            // CheckedChanged fires for both the button being unchecked and the one being checked,
            // so only the newly checked button rebuilds the settings. The fresh preset takes its
            // min and max from the layer's saved settings, not from the working copy.
            if ((sender as RadioButton).Checked)
            {
                _newEffectsSettings = new EffectsSettings(ContourMode.High);
                if (_layer.EffectSettings != null)
                {
                    _newEffectsSettings.MinimumValue = _layer.EffectSettings.MinimumValue;
                    _newEffectsSettings.MaximumValue = _layer.EffectSettings.MaximumValue;
                }
                SetContourCustomFields();
            }
        }

        private void EffectsContourLowButton_CheckedChanged(object sender, EventArgs e)
        {
            ProcessEffect = true;
            // Same pattern for the Low preset: fresh settings, the saved min and max carried over,
            // then the custom fields refreshed to show the preset's numbers.
            if ((sender as RadioButton).Checked)
            {
                _newEffectsSettings = new EffectsSettings(ContourMode.Low);
                if (_layer.EffectSettings != null)
                {
                    _newEffectsSettings.MinimumValue = _layer.EffectSettings.MinimumValue;
                    _newEffectsSettings.MaximumValue = _layer.EffectSettings.MaximumValue;
                }
                SetContourCustomFields();
            }
        }

        private void EffectsContourMediumLowButton_CheckedChanged(object sender, EventArgs e)
        {
            ProcessEffect = true;
            // Same pattern for the MediumLow preset.
            if ((sender as RadioButton).Checked)
            {
                _newEffectsSettings = new EffectsSettings(ContourMode.MediumLow);
                if (_layer.EffectSettings != null)
                {
                    _newEffectsSettings.MinimumValue = _layer.EffectSettings.MinimumValue;
                    _newEffectsSettings.MaximumValue = _layer.EffectSettings.MaximumValue;
                }
                SetContourCustomFields();
            }
        }

        private void EffectsContourMediumButton_CheckedChanged(object sender, EventArgs e)
        {
            ProcessEffect = true;
            // Same pattern for the Medium preset.
            if ((sender as RadioButton).Checked)
            {
                _newEffectsSettings = new EffectsSettings(ContourMode.Medium);
                if (_layer.EffectSettings != null)
                {
                    _newEffectsSettings.MinimumValue = _layer.EffectSettings.MinimumValue;
                    _newEffectsSettings.MaximumValue = _layer.EffectSettings.MaximumValue;
                }
                SetContourCustomFields();
            }
        }

        private void EffectsContourMediumHighButton_CheckedChanged(object sender, EventArgs e)
        {
            ProcessEffect = true;
            // Same pattern for the MediumHigh preset.
            if ((sender as RadioButton).Checked)
            {
                _newEffectsSettings = new EffectsSettings(ContourMode.MediumHigh);
                if (_layer.EffectSettings != null)
                {
                    _newEffectsSettings.MinimumValue = _layer.EffectSettings.MinimumValue;
                    _newEffectsSettings.MaximumValue = _layer.EffectSettings.MaximumValue;
                }
                SetContourCustomFields();
            }
        }

        private void EffectsContourCustomButton_CheckedChanged(object sender, EventArgs e)
        {
            // The Custom preset keeps the current working settings. SaveFields overwrites them
            // from the custom numeric fields.
            ProcessEffect = true;
        }

        /// <summary>
        /// Editing any custom contour field switches the preset to Custom, so SaveFields copies the
        /// edited numbers.
        /// </summary>
        private void SetCustomButtonChecked(object sender, EventArgs e)
        {
            ProcessEffect = true;
            ContourPresetsCustomButton.Checked = true;
        }

        private void SetContourCustomFields()
        {
            ContourColumnsNumericUpDown.Value = _newEffectsSettings.GridDimensions.Width;
            ContourRowsNumericUpDown.Value = _newEffectsSettings.GridDimensions.Height;
            ContourContoursNumericUpDown.Value = _newEffectsSettings.ContourCount;
            ContourSplinesNumericUpDown.Value = _newEffectsSettings.Splines;
            // A negative filter value is shown as 0. The stored value is not changed here, but
            // saving with the Custom preset writes the displayed 0 back.
            if (_newEffectsSettings.MinimumLineLengthFilter < 0)
            {
                ContourMinLineNumericUpDown.Value = 0;
            }
            else
            {
                ContourMinLineNumericUpDown.Value = _newEffectsSettings.MinimumLineLengthFilter;
            }
            if (_newEffectsSettings.MinimumDistanceFilter < 0)
            {
                ContourMinDistNumericUpDown.Value = 0;
            }
            else
            {
                ContourMinDistNumericUpDown.Value = (decimal)_newEffectsSettings.MinimumDistanceFilter;
            }
        }

        private void EffectsMaxOrMinValTextBox_Enter(object sender, EventArgs e)
        {
            ProcessEffect = true;
        }

        private void fileSystemWatcher1_Changed(object sender, FileSystemEventArgs e)
        {
            // The rebuild recomputes the selection from _layer.PalettePath, so a palette chosen
            // but not yet saved is replaced by the layer's saved one.
            PopulatePalettesComboBox();
        }

        // Populate Palettes comboBox with .pal files in the Palettes directory.
        private void PopulatePalettesComboBox()
        {
            // The items are the base names of the folder's palettes, then the layer's palette as a
            // full path if it exists and no folder file matched, and finally the "No Palette"
            // entry. A match requires Path.GetFullPath of the layer's path to equal the listed
            // file string exactly.
            string[] palFiles = IOUtility.GetPalettesFiles();
            ContourPaletteComboBox.Items.Clear();
            int currentIndex = 0;
            foreach (string file in palFiles)
            {
                ContourPaletteComboBox.Items.Add(Path.GetFileNameWithoutExtension(file));
                if (File.Exists(_layer.PalettePath) && Path.GetFullPath(_layer.PalettePath) == file)
                {
                    currentIndex = ContourPaletteComboBox.Items.Count - 1;
                }
            }
            // An index of 0 means no folder file matched, unless the match was the first file.
            if (File.Exists(_layer.PalettePath) && currentIndex == 0)
            {
                ContourPaletteComboBox.Items.Add(_layer.PalettePath);
                currentIndex = ContourPaletteComboBox.Items.Count - 1;
            }
            ContourPaletteComboBox.Items.Add("No Palette (Use Display Editor)");
            // With no palette on the layer, index 0 stays selected. That is the first folder
            // palette, or "No Palette" when the folder has none.
            ContourPaletteComboBox.SelectedIndex = currentIndex;
        }

        public void ProcessContourEffect()
        {
            // Only vector layers produce data. For any other layer the method does nothing and no
            // effect is processed.
            TatukGIS_DK.IXGIS_LayerVector ll = _ll as TatukGIS_DK.IXGIS_LayerVector;
            if (ll != null)
            {
                string temp = IOUtility.GetTempFileName();
                // The temporary file receives one "x,y,value" line per point, with longitude
                // first.
                StreamWriter sw = new StreamWriter(temp, false);
                TatukGIS_DK.IXGIS_Shape shp = ll.FindFirst(ll.Extent, "", null, "", true);
                double latitude = 0;
                double longitude = 0;
                double value = 0;
                while (!ll.Eof())
                {
                    if (shp.ShapeType == TatukGIS_DK.XGIS_ShapeType.gisShapeTypePoint || shp.ShapeType == TatukGIS_DK.XGIS_ShapeType.gisShapeTypeMultiPoint)
                    {
                        // double.MinValue marks a missing or unparseable value. A shape with that
                        // value is skipped, and so is a real value equal to double.MinValue.
                        value = double.MinValue;
                        // Reads the field chosen in SaveFields, which assigns
                        // _layer.EffectSettings before calling this method.
                        object valobj = shp.GetField(_layer.EffectSettings.Field);
                        if (valobj != null)
                        {
                            try
                            {
                                // Non-numeric characters are stripped before parsing, and
                                // double.Parse then uses the current culture. If the parse fails,
                                // the shape is skipped.
                                value = double.Parse(FormatUtility.RemoveNonNumericElements(valobj.ToString()));
                            }
                            catch { value = double.MinValue; }
                        }
                        if (value != double.MinValue)
                        {
                            // Every vertex of the shape gets a line with the same value. A
                            // multipoint with three points writes three lines.
                            for (int i = 0; i < shp.GetNumParts(); i++)
                            {
                                for (int j = 0; j < shp.GetPartSize(i); j++)
                                {
                                    TatukGIS_DK.XGIS_Point pt = (TatukGIS_DK.XGIS_Point)shp.GetPoint(i, j);
                                    latitude = pt.Y;
                                    longitude = pt.X;
                                    // The invariant culture writes "." as the decimal separator,
                                    // so the comma delimiter stays unambiguous. A point at (12.5,
                                    // 45.25) with value 7 becomes "12.5,45.25,7".
                                    sw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", longitude, latitude, value));
                                }
                            }
                        }

                    }
                    shp = ll.FindNext();
                }
                // The writer is closed so the file is complete before the layer reads it.
                sw.Close();
                _layer.ProcessContourEffectWithDataFile(temp);
                // Records the source layer's path as the original file. LoadFields and SaveFields
                // test this path with File.Exists on later runs.
                _layer.OriginalFile = ll.Path;
                if (File.Exists(temp))
                {
                    File.Delete(temp);
                }
            }
        }

        private void Layer_ProcessProgress(LayerBase layer, float percentComplete)
        {
            // The update is posted through ThreadUtility.SyncBeginInvoke because progress may be
            // reported from another thread. percentComplete is a fraction: 0.5 shows 50, and 1.0
            // gives 100, which hides the bar again.
            ThreadUtility.SyncBeginInvoke(this,
                 new MethodInvoker(
                     delegate()
                     {
                         this.progressBar1.Visible = true;
                         this.progressBar1.Value = (int)(percentComplete * 100);
                         if (progressBar1.Value == 100)
                         {
                             this.progressBar1.Visible = false;
                         }
                     }
               )
            );
        }

        /// <summary>
        /// KeyPress overload of the handler above: typing in a custom contour field also switches
        /// to the Custom preset.
        /// </summary>
        private void SetCustomButtonChecked(object sender, KeyPressEventArgs e)
        {
            ProcessEffect = true;
            ContourPresetsCustomButton.Checked = true;
        }

        private void ContourProcessNumericUpDown_MouseDown(object sender, MouseEventArgs e)
        {
            SetCustomButtonChecked(this, EventArgs.Empty);
        }

        private void LaunchPaletteEditorButton_Click(object sender, EventArgs e)
        {
            // The palette is resolved the same way as in SaveFields. With no match, the editor
            // receives a quoted empty argument.
            string path = "";
            if (ContourPaletteComboBox.SelectedItem != null)
            {
                if (File.Exists(ContourPaletteComboBox.SelectedItem.ToString()))
                {
                    path = ContourPaletteComboBox.SelectedItem.ToString();

                }
                else
                {
                    string newPath = Path.Combine(IOUtility.GetPalettesFolderRoot(), ContourPaletteComboBox.SelectedItem.ToString() + ".pal");
                    if (File.Exists(newPath))
                    {
                        path = newPath;
                    }
                }
            }
            // The editor is expected next to the application's executable. Process.Start throws if
            // the file is missing.
            string editorPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "PaletteEditor.exe");
            Process.Start(editorPath, "\"" + path + "\"");

        }

        private void SymbolTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 disables every symbol option, and any other index enables them all,
            // including size and colour controls that a renderer checkbox had disabled.
            if (SymbolTypeComboBox.SelectedIndex == 0)
            {
                SymbolRotateNumericUpDown.Enabled = false;
                SymbolRotateFieldComboBox.Enabled = false;
                SymbolSizeNumericUpDown.Enabled = false;
                SymbolSizeUseRendererCheckBox.Enabled = false;
                RendererSettings1Link.Enabled = false;
                SymbolColorPickerButton.Enabled = false;
                SymbolColorUseRendererCheckBox.Enabled = false;
                RendererSettings2Link.Enabled = false;
                SymbolOutlineNumericUpDown.Enabled = false;
                SymbolOutlineColorPickerButton.Enabled = false;
            }
            else
            {
                SymbolRotateNumericUpDown.Enabled = true;
                SymbolRotateFieldComboBox.Enabled = true;
                SymbolSizeNumericUpDown.Enabled = true;
                SymbolSizeUseRendererCheckBox.Enabled = true;
                RendererSettings1Link.Enabled = true;
                SymbolColorPickerButton.Enabled = true;
                SymbolColorUseRendererCheckBox.Enabled = true;
                RendererSettings2Link.Enabled = true;
                SymbolOutlineNumericUpDown.Enabled = true;
                SymbolOutlineColorPickerButton.Enabled = true;
            }
            // The dialogs open only after ProcessEffect is set, so selecting an index from code
            // during loading never pops up a dialog. The last entry opens a file picker and the
            // second-to-last opens SymbolDialogForm.
            if (ProcessEffect && SymbolTypeComboBox.SelectedIndex == SymbolTypeComboBox.Items.Count - 1)
            {
                openFileDialog1.Filter = "Supported Symbol Types|*.cgm|All File Types (*.*)|*.*";
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    SymbolCustomPathLabel.Text = openFileDialog1.FileName;
                }
            }
            else if (ProcessEffect && SymbolTypeComboBox.SelectedIndex == SymbolTypeComboBox.Items.Count - 2)
            {
                SymbolDialogForm sdf;
                // A label containing ":" is passed to the dialog as the starting symbol. Any other
                // label opens the dialog empty.
                if (SymbolCustomPathLabel.Text.Contains(":"))
                {
                    sdf = new SymbolDialogForm(SymbolCustomPathLabel.Text);
                }
                else
                {
                    sdf = new SymbolDialogForm();
                }
                if (sdf.ShowDialog() == DialogResult.OK)
                {
                    SymbolCustomPathLabel.Text = sdf.GetSymbolDescription();
                }
            }
        }

        private void RendererSettings2Link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Ticks the use-renderer colour box, which disables the fixed colour picker, then
            // opens the renderer dialog.
            ProcessEffect = true;
            SymbolColorUseRendererCheckBox.Checked = true;
            RendererSettingsDialog();
        }

        private void RendererSettings1Link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Ticks the use-renderer size box, which disables the fixed size control, then opens
            // the renderer dialog.
            ProcessEffect = true;
            SymbolSizeUseRendererCheckBox.Checked = true;
            RendererSettingsDialog();
        }

        private void RendererSettingsDialog()
        {
            // The dialog receives the current render settings, the render field and the effect
            // field combo's item collection. Its results are copied back only on OK.
            RendererSettingsForm w = new RendererSettingsForm(_newEffectsSettings.SymbolSettings.RenderSettings, _newEffectsSettings.SymbolSettings.RenderField, EffectsFieldComboBox.Items);
            if (w.ShowDialog() == DialogResult.OK)
            {
                _newEffectsSettings.SymbolSettings.RenderSettings = w.RenderSettings;
                _newEffectsSettings.SymbolSettings.RenderField = w.RenderField;
            }
        }

        private void GriddingLabelSettingsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ProcessEffect = true;
            // Ticks the label shadow box, then seeds the font dialog from the working settings.
            // Font and colour change only on OK.
            GriddingLabelShadowCheckBox.Checked = true;
            fontDialog1.Font = _newEffectsSettings.LabelFont;
            fontDialog1.Color = _newEffectsSettings.LabelColor;
            if (fontDialog1.ShowDialog() == DialogResult.OK)
            {
                ProcessEffect = true;
                _newEffectsSettings.LabelFont = fontDialog1.Font;
                _newEffectsSettings.LabelColor = fontDialog1.Color;
            }
        }

        private void GriddingProcessNumericUpDown_Enter(object sender, EventArgs e)
        {
            ProcessEffect = true;
        }

        private void GriddingProcessControl_MouseDown(object sender, MouseEventArgs e)
        {
            ProcessEffect = true;
        }

        private void SymbolRotateFieldComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the blank entry, so the fixed rotation is editable only while no rotate
            // field is chosen.
            if (SymbolRotateFieldComboBox.SelectedIndex > 0)
            {
                SymbolRotateNumericUpDown.Enabled = false;
            }
            else
            {
                SymbolRotateNumericUpDown.Enabled = true;
            }
        }

        private void SymbolOutlineColorPickerButton_PopupOpen(object sender, EventArgs e)
        {
            // Opening the outline colour picker raises a width below 1 to 1, so 0 becomes 1.
            if (SymbolOutlineNumericUpDown.Value < 1)
            {
                SymbolOutlineNumericUpDown.Value = 1;
            }
        }

        private void SymbolSizeUseRendererCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // While the renderer supplies the size, the fixed size control is disabled.
            if (SymbolSizeUseRendererCheckBox.Checked)
            {
                SymbolSizeNumericUpDown.Enabled = false;
            }
            else
            {
                SymbolSizeNumericUpDown.Enabled = true;
            }
        }

        private void SymbolColorUseRendererCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // While the renderer supplies the colour, the fixed colour picker is disabled.
            if (SymbolColorUseRendererCheckBox.Checked)
            {
                SymbolColorPickerButton.Enabled = false;
            }
            else
            {
                SymbolColorPickerButton.Enabled = true;
            }
        }

        private void ContourPaletteComboBox_Enter(object sender, EventArgs e)
        {
            ProcessEffect = true;
        }

        private void GeneralPerimeterCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores the checkbox being set by the initial LoadFields.
            if (_loadingFields)
            {
                return;
            }
            // Checking the box changes the layer's data file at once, not on save. Unchecking it
            // changes nothing.
            if (GeneralPerimeterCheckBox.Checked)
            {
                bool isPolygon = false;
                ErrorUtility.LogMessage("Designating '" + _layer.Name + "' as Perimeter Layer...");
                if (_ll is IXGIS_LayerVector)
                {
                    IXGIS_LayerVector ll = _ll as IXGIS_LayerVector;
                    IXGIS_Shape shp = ll.FindFirst(ll.Extent, "", null, "", true);
                    // Scans until the first polygon shape. Layers without one, and non-vector
                    // layers, fall through to the message below.
                    while (!isPolygon && !ll.Eof())
                    {
                        if (shp.ShapeType == XGIS_ShapeType.gisShapeTypePolygon)
                        {
                            isPolygon = true;
                        }
                        shp = ll.FindNext();
                    }
                    if (isPolygon)
                    {
                        try
                        {
                            // Field presence is tested on the first shape found. The eight string
                            // fields are added with fixed widths, such as 30 characters for Name
                            // and 500 for Conditions, and only when missing.
                            shp = ll.FindFirst(ll.Extent, "", null, "", true);
                            try
                            {
                                if (GisUtility.GetField(shp, "Name") == null)
                                {
                                    ll.AddField("Name", XGIS_FieldType.gisFieldTypeString, 30, 0);
                                }
                                if (GisUtility.GetField(shp, "Conditions") == null)
                                {
                                    ll.AddField("Conditions", XGIS_FieldType.gisFieldTypeString, 500, 0);
                                }
                                if (GisUtility.GetField(shp, "RecordID") == null)
                                {
                                    ll.AddField("RecordID", XGIS_FieldType.gisFieldTypeString, 50, 0);
                                }
                                if (GisUtility.GetField(shp, "Action") == null)
                                {
                                    ll.AddField("Action", XGIS_FieldType.gisFieldTypeString, 255, 0);
                                }
                                if (GisUtility.GetField(shp, "Range") == null)
                                {
                                    ll.AddField("Range", XGIS_FieldType.gisFieldTypeString, 8, 0);
                                }
                                if (GisUtility.GetField(shp, "MinDelay") == null)
                                {
                                    ll.AddField("MinDelay", XGIS_FieldType.gisFieldTypeString, 3, 0);
                                }
                                if (GisUtility.GetField(shp, "Highlight") == null)
                                {
                                    ll.AddField("Highlight", XGIS_FieldType.gisFieldTypeString, 5, 0);
                                }
                                if (GisUtility.GetField(shp, "LastAlert") == null)
                                {
                                    ll.AddField("LastAlert", XGIS_FieldType.gisFieldTypeString, 30, 0);
                                }
                            }
                            catch (Exception ex)
                            {
                                // One failing AddField skips the remaining ones. SaveAll below
                                // still runs.
                                ErrorUtility.LogError(new Exception("Error adding perimeter columns to designated layer (may already exist!).", ex));
                            }
                            // Writes the added fields to the layer's file. When OriginalFile
                            // existed, that layer is the one opened by this form's engine.
                            ll.SaveAll();
                        }
                        catch (Exception ex)
                        {
                            ErrorUtility.LogError(new Exception("Error designating perimeter layer: SaveAll() ", ex));
                            MessageBox.Show("An error was encountered while preparing designated layer for use as Alert Perimeters. If you encounter problems, please re-add the layer or contact support.", "Error Designating Layer");
                        }
                    }

                }
                if (!isPolygon)
                {
                    MessageBox.Show("Layer type must be vector with polygonal shapes.", "Unable to Desginate Layer");
                    // Unchecking raises this handler again, which takes the unchecked path and
                    // does nothing.
                    GeneralPerimeterCheckBox.Checked = false;
                }
            }

        }
    }
}
