using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using TatukGIS_DK;
using BrameRo.Properties;

namespace BrameRo.Forms
{
    /// <summary>
    /// Edits the settings of timed screen captures (the Capture* settings): where and how the
    /// images are written, the extent, the overlay text and picture, and the FTP upload. OK
    /// saves them; Capture Now saves them and raises CaptureNow. The current view of the map,
    /// when one is open, can be taken as the custom extent.
    /// </summary>
    public class ScreenCaptureSettingsForm : Form
    {
        /// <summary>
        /// The order matches the combo's items, so SelectedIndex indexes this array. The names have
        /// no dot, so an extension is compared after Substring(1).
        /// </summary>
        private static readonly string[] Formats = { "PNG", "JPG", "GIF", "BMP", "TIF" };

        private XGIS_Extent _extent;
        private Font _overlayFont;

        private TabControl tabControl1;
        private TextBox FolderTextBox;
        private TextBox FilenameTextBox;
        private ComboBox FormatComboBox;
        private NumericUpDown QualityUpDown;
        private NumericUpDown WidthUpDown;
        private NumericUpDown HeightUpDown;
        private NumericUpDown IntervalUpDown;
        private CheckBox TimestampCheckBox;
        private CheckBox WorldFileCheckBox;
        private CheckBox AutoStartCheckBox;
        private RadioButton VisibleExtentRadioButton;
        private RadioButton CustomExtentRadioButton;
        private NumericUpDown[] _extentUpDowns = new NumericUpDown[4];
        private Button CurrentViewButton;

        private TextBox OverlayTextBox;
        private Button OverlayFontButton;
        private Button OverlayColorButton;
        private CheckBox OverlayShadowCheckBox;
        private NumericUpDown[] _textRectUpDowns = new NumericUpDown[4];
        private TextBox OverlayImageTextBox;
        private NumericUpDown[] _imageRectUpDowns = new NumericUpDown[4];

        private CheckBox FtpEnabledCheckBox;
        private TextBox FtpServerTextBox;
        private NumericUpDown FtpPortUpDown;
        private TextBox FtpUsernameTextBox;
        private TextBox FtpPasswordTextBox;
        private CheckBox FtpPassiveCheckBox;
        private TextBox FtpDirectoryTextBox;
        private TextBox FtpRenameTextBox;

        public event EventHandler CaptureNow;

        /// <summary>
        /// extent is the current map view, or null when no map is open; null disables Use Current
        /// View.
        /// </summary>
        public ScreenCaptureSettingsForm(XGIS_Extent extent)
        {
            _extent = extent;
            InitializeComponent();
            LoadSettings();
        }

        #region Layout

        private void InitializeComponent()
        {
            this.tabControl1 = DialogLayout.Add(this, new TabControl { Height = 318 }, null, 8, 8, 444);
            TabPage general = new TabPage("General");
            TabPage overlay = new TabPage("Overlay");
            TabPage ftp = new TabPage("FTP Upload");
            this.tabControl1.TabPages.AddRange(new TabPage[] { general, overlay, ftp });

            // General
            DialogLayout.AddLabel(general, "Folder:", 10, 14);
            this.FolderTextBox = DialogLayout.AddTextBox(general, 110, 11, 280);
            DialogLayout.AddButton(general, "...", 394, 9, 27, new EventHandler(this.FolderButton_Click));
            DialogLayout.AddLabel(general, "File name:", 10, 42);
            this.FilenameTextBox = DialogLayout.AddTextBox(general, 110, 39, 150);
            this.TimestampCheckBox = DialogLayout.AddCheckBox(general, "Add date and time", 270, 40);
            DialogLayout.AddLabel(general, "Format:", 10, 70);
            this.FormatComboBox = DialogLayout.Add(general, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, null, 110, 67, 70);
            this.FormatComboBox.Items.AddRange(Formats);
            DialogLayout.AddLabel(general, "JPEG quality:", 200, 70);
            this.QualityUpDown = DialogLayout.AddNumber(general, 290, 67, 75, 1, 100, 0);
            DialogLayout.AddLabel(general, "Width:", 10, 98);
            this.WidthUpDown = DialogLayout.AddNumber(general, 110, 95, 75, 16, 8000, 0);
            DialogLayout.AddLabel(general, "Height:", 200, 98);
            this.HeightUpDown = DialogLayout.AddNumber(general, 290, 95, 75, 16, 8000, 0);
            DialogLayout.AddLabel(general, "Every (seconds):", 10, 126);
            this.IntervalUpDown = DialogLayout.AddNumber(general, 110, 123, 75, 10, 86400, 0);
            this.AutoStartCheckBox = DialogLayout.AddCheckBox(general, "Start timed capture with the program", 200, 124);
            this.WorldFileCheckBox = DialogLayout.AddCheckBox(general, "Write a world file beside each image", 10, 152);
            this.VisibleExtentRadioButton = DialogLayout.Add(general, new RadioButton { AutoSize = true }, "Capture the visible map", 10, 182, 0);
            this.CustomExtentRadioButton = DialogLayout.Add(general, new RadioButton { AutoSize = true }, "Capture this area (west, south, east, north):", 10, 206, 0);
            this.CustomExtentRadioButton.CheckedChanged += new EventHandler(this.CustomExtentRadioButton_CheckedChanged);
            for (int i = 0; i < 4; i++)
                _extentUpDowns[i] = DialogLayout.AddNumber(general, 28 + i * 95, 232, 88, -180, 180, 4);
            this.CurrentViewButton = DialogLayout.AddButton(general, "Use Current View", 28, 260, 120, new EventHandler(this.CurrentViewButton_Click));
            this.CurrentViewButton.Enabled = _extent != null;

            // Overlay
            DialogLayout.AddLabel(overlay, "Text ({MapTitle}, {Date}, {Time}, {UtcDate} and {UtcTime} are filled in):", 10, 14);
            this.OverlayTextBox = DialogLayout.AddTextBox(overlay, 10, 34, 410);
            this.OverlayFontButton = DialogLayout.AddButton(overlay, "Font...", 10, 62, 170, new EventHandler(this.OverlayFontButton_Click));
            this.OverlayColorButton = DialogLayout.AddButton(overlay, "", 190, 62, 60, new EventHandler(this.OverlayColorButton_Click));
            this.OverlayColorButton.FlatStyle = FlatStyle.Flat;
            this.OverlayShadowCheckBox = DialogLayout.AddCheckBox(overlay, "Shadow", 265, 65);
            AddRectangle(overlay, "Text left, top, width, height:", 96, _textRectUpDowns);
            DialogLayout.AddLabel(overlay, "Picture:", 10, 160);
            this.OverlayImageTextBox = DialogLayout.AddTextBox(overlay, 10, 180, 380);
            DialogLayout.AddButton(overlay, "...", 394, 178, 27, new EventHandler(this.OverlayImageButton_Click));
            AddRectangle(overlay, "Picture left, top, width, height:", 212, _imageRectUpDowns);

            // FTP
            this.FtpEnabledCheckBox = DialogLayout.AddCheckBox(ftp, "Upload each timed capture to an FTP server", 10, 12);
            this.FtpEnabledCheckBox.CheckedChanged += new EventHandler(this.FtpEnabledCheckBox_CheckedChanged);
            DialogLayout.AddLabel(ftp, "Server:", 10, 44);
            this.FtpServerTextBox = DialogLayout.AddTextBox(ftp, 110, 41, 180);
            DialogLayout.AddLabel(ftp, "Port:", 300, 44);
            this.FtpPortUpDown = DialogLayout.AddNumber(ftp, 340, 41, 75, 1, 65535, 0);
            DialogLayout.AddLabel(ftp, "User name:", 10, 72);
            this.FtpUsernameTextBox = DialogLayout.AddTextBox(ftp, 110, 69, 180);
            DialogLayout.AddLabel(ftp, "Password:", 10, 100);
            this.FtpPasswordTextBox = DialogLayout.AddTextBox(ftp, 110, 97, 180);
            this.FtpPasswordTextBox.UseSystemPasswordChar = true;
            this.FtpPassiveCheckBox = DialogLayout.AddCheckBox(ftp, "Passive mode", 110, 125);
            DialogLayout.AddLabel(ftp, "Folder:", 10, 156);
            this.FtpDirectoryTextBox = DialogLayout.AddTextBox(ftp, 110, 153, 180);
            DialogLayout.AddLabel(ftp, "Rename to:", 10, 184);
            this.FtpRenameTextBox = DialogLayout.AddTextBox(ftp, 110, 181, 180);
            DialogLayout.AddLabel(ftp, "(leave empty to keep each file's name)", 110, 206);

            Button captureNowButton = DialogLayout.AddButton(this, "Capture Now", 8, 336, 100, new EventHandler(this.CaptureNowButton_Click));
            Button okButton = DialogLayout.AddButton(this, "OK", 296, 336, 75, new EventHandler(this.OkButton_Click));
            Button cancelButton = DialogLayout.AddButton(this, "Cancel", 377, 336, 75, null);
            DialogLayout.SetUpDialog(this, "Screen Capture Settings", 460, 370, okButton, cancelButton);
        }

        private static void AddRectangle(Control parent, string text, int y, NumericUpDown[] upDowns)
        {
            DialogLayout.AddLabel(parent, text, 10, y);
            for (int i = 0; i < 4; i++)
                upDowns[i] = DialogLayout.AddNumber(parent, 10 + i * 85, y + 20, 75, i < 2 ? -8000 : 1, 8000, 0);
        }

        #endregion

        #region Settings

        private void LoadSettings()
        {
            Settings s = Settings.Default;
            this.FolderTextBox.Text = s.CaptureFolder;
            this.FilenameTextBox.Text = s.CaptureFilename;
            this.TimestampCheckBox.Checked = s.CaptureAffixTimestamp;
            int format = Array.IndexOf(Formats, (s.CaptureFormat ?? "").ToUpperInvariant());
            // A missing or unknown saved format falls back to PNG, the first entry.
            this.FormatComboBox.SelectedIndex = format < 0 ? 0 : format;
            DialogLayout.SetNumber(this.QualityUpDown, s.CaptureFormatSubType);
            DialogLayout.SetNumber(this.WidthUpDown, s.CaptureWidth);
            DialogLayout.SetNumber(this.HeightUpDown, s.CaptureHeight);
            DialogLayout.SetNumber(this.IntervalUpDown, s.CaptureInterval);
            this.AutoStartCheckBox.Checked = s.CaptureTimedAutoStart;
            this.WorldFileCheckBox.Checked = s.CaptureGenerateWorldFile;
            this.VisibleExtentRadioButton.Checked = s.CaptureVisibleExtent;
            this.CustomExtentRadioButton.Checked = !s.CaptureVisibleExtent;
            try
            {
                SetExtent(Utilities.GisUtility.GetExtentFromString(s.CaptureCustomExtent));
            }
            catch (Exception)
            {
                // A custom extent that cannot be read leaves the boxes at zero.
            }
            CustomExtentRadioButton_CheckedChanged(this, EventArgs.Empty);

            this.OverlayTextBox.Text = s.CaptureOverlayText;
            _overlayFont = s.CaptureOverlayTextFont;
            // The button shows the font as, e.g., "Arial, 12pt".
            this.OverlayFontButton.Text = _overlayFont.Name + ", " + _overlayFont.SizeInPoints + "pt";
            this.OverlayColorButton.BackColor = s.CaptureOverlayTextColor;
            this.OverlayShadowCheckBox.Checked = s.CaptureOverlayTextShadow;
            Rectangle textRect = s.CaptureOverlayTextPosition;
            SetRectangle(_textRectUpDowns, textRect.X, textRect.Y, textRect.Width, textRect.Height);
            this.OverlayImageTextBox.Text = s.CaptureOverlayImagePath;
            SetRectangle(_imageRectUpDowns, s.CaptureOverlayImagePosition.X, s.CaptureOverlayImagePosition.Y,
                s.CaptureOverlayImageSize.Width, s.CaptureOverlayImageSize.Height);

            this.FtpEnabledCheckBox.Checked = s.CaptureFTPEnabled;
            this.FtpServerTextBox.Text = s.CaptureFTPServer;
            DialogLayout.SetNumber(this.FtpPortUpDown, s.CaptureFTPServerPort);
            this.FtpUsernameTextBox.Text = s.CaptureFTPUsername;
            this.FtpPasswordTextBox.Text = s.CaptureFTPPassword;
            this.FtpPassiveCheckBox.Checked = s.CaptureFTPPassive;
            this.FtpDirectoryTextBox.Text = s.CaptureFTPDirectory;
            this.FtpRenameTextBox.Text = s.CaptureFTPRenameTo;
            // As with the extent boxes, an unchanged check box raises no event, so the FTP tab's
            // controls are enabled or disabled here.
            FtpEnabledCheckBox_CheckedChanged(this, EventArgs.Empty);
        }

        private void SetExtent(XGIS_Extent extent)
        {
            DialogLayout.SetNumber(_extentUpDowns[0], (decimal)extent.XMin);
            DialogLayout.SetNumber(_extentUpDowns[1], (decimal)extent.YMin);
            DialogLayout.SetNumber(_extentUpDowns[2], (decimal)extent.XMax);
            DialogLayout.SetNumber(_extentUpDowns[3], (decimal)extent.YMax);
        }

        private static void SetRectangle(NumericUpDown[] upDowns, int x, int y, int width, int height)
        {
            DialogLayout.SetNumber(upDowns[0], x);
            DialogLayout.SetNumber(upDowns[1], y);
            DialogLayout.SetNumber(upDowns[2], width);
            DialogLayout.SetNumber(upDowns[3], height);
        }

        /// <summary>
        /// Checks the entries and saves them; false, with a message, when one is refused.
        /// </summary>
        private bool SaveSettings()
        {
            string folder = this.FolderTextBox.Text.Trim();
            string filename = this.FilenameTextBox.Text.Trim();
            // An empty folder is accepted here; Capture Now refuses it separately.
            if (folder.Length > 0 && !Directory.Exists(folder))
                return Refuse(this.FolderTextBox, "The folder \"" + folder + "\" does not exist.");
            if (filename.Length == 0 || filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return Refuse(this.FilenameTextBox, "Please enter a file name for the images.");
            // Each edge must be strictly less than its opposite, so an area of zero width or
            // height is refused.
            if (this.CustomExtentRadioButton.Checked
                && (_extentUpDowns[0].Value >= _extentUpDowns[2].Value || _extentUpDowns[1].Value >= _extentUpDowns[3].Value))
                return Refuse(_extentUpDowns[0], "The area's west edge must lie west of its east edge, and its south edge south of its north edge.");
            if (this.FtpEnabledCheckBox.Checked && this.FtpServerTextBox.Text.Trim().Length == 0)
                return Refuse(this.FtpServerTextBox, "Please enter the FTP server.");

            Settings s = Settings.Default;
            string format = Formats[this.FormatComboBox.SelectedIndex];
            // The extension is left to the format.
            if (Path.GetExtension(filename).Length > 0 && Array.IndexOf(Formats, Path.GetExtension(filename).Substring(1).ToUpperInvariant()) >= 0)
                filename = Path.GetFileNameWithoutExtension(filename);
            s.CaptureFolder = folder;
            s.CaptureFilename = filename;
            s.CaptureAffixTimestamp = this.TimestampCheckBox.Checked;
            s.CaptureFormat = format;
            s.CaptureFormatSubType = (int)this.QualityUpDown.Value;
            s.CaptureWidth = (int)this.WidthUpDown.Value;
            s.CaptureHeight = (int)this.HeightUpDown.Value;
            s.CaptureInterval = (int)this.IntervalUpDown.Value;
            s.CaptureTimedAutoStart = this.AutoStartCheckBox.Checked;
            s.CaptureGenerateWorldFile = this.WorldFileCheckBox.Checked;
            s.CaptureVisibleExtent = this.VisibleExtentRadioButton.Checked;
            // The invariant culture keeps '.' as the decimal point, so the commas separate only
            // the four values, in west, south, east, north order.
            s.CaptureCustomExtent = String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
                _extentUpDowns[0].Value, _extentUpDowns[1].Value, _extentUpDowns[2].Value, _extentUpDowns[3].Value);

            s.CaptureOverlayText = this.OverlayTextBox.Text;
            s.CaptureOverlayTextFont = _overlayFont;
            s.CaptureOverlayTextColor = this.OverlayColorButton.BackColor;
            s.CaptureOverlayTextShadow = this.OverlayShadowCheckBox.Checked;
            s.CaptureOverlayTextPosition = new Rectangle((int)_textRectUpDowns[0].Value, (int)_textRectUpDowns[1].Value,
                (int)_textRectUpDowns[2].Value, (int)_textRectUpDowns[3].Value);
            s.CaptureOverlayImagePath = this.OverlayImageTextBox.Text.Trim();
            // The picture's rectangle is stored as a position and a separate size.
            s.CaptureOverlayImagePosition = new Point((int)_imageRectUpDowns[0].Value, (int)_imageRectUpDowns[1].Value);
            s.CaptureOverlayImageSize = new Size((int)_imageRectUpDowns[2].Value, (int)_imageRectUpDowns[3].Value);

            s.CaptureFTPEnabled = this.FtpEnabledCheckBox.Checked;
            s.CaptureFTPServer = this.FtpServerTextBox.Text.Trim();
            s.CaptureFTPServerPort = (int)this.FtpPortUpDown.Value;
            s.CaptureFTPUsername = this.FtpUsernameTextBox.Text.Trim();
            // The password is kept as typed; the other FTP entries are trimmed.
            s.CaptureFTPPassword = this.FtpPasswordTextBox.Text;
            s.CaptureFTPPassive = this.FtpPassiveCheckBox.Checked;
            s.CaptureFTPDirectory = this.FtpDirectoryTextBox.Text.Trim();
            s.CaptureFTPRenameTo = this.FtpRenameTextBox.Text.Trim();
            s.Save();
            return true;
        }

        /// <summary>
        /// Shows the message, switches to the tab holding the control and focuses it. The control
        /// must sit directly on a TabPage. It returns false so a check can end with "return
        /// Refuse(...)".
        /// </summary>
        private bool Refuse(Control control, string message)
        {
            MessageBox.Show(this, message, "Screen Capture Settings");
            this.tabControl1.SelectedTab = (TabPage)control.Parent;
            control.Focus();
            return false;
        }

        #endregion

        #region Events

        private void FolderButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = this.FolderTextBox.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    this.FolderTextBox.Text = dialog.SelectedPath;
            }
        }

        private void CustomExtentRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            foreach (NumericUpDown number in _extentUpDowns)
                number.Enabled = this.CustomExtentRadioButton.Checked;
        }

        private void CurrentViewButton_Click(object sender, EventArgs e)
        {
            SetExtent(_extent);
            this.CustomExtentRadioButton.Checked = true;
        }

        private void OverlayFontButton_Click(object sender, EventArgs e)
        {
            using (FontDialog dialog = new FontDialog())
            {
                dialog.Font = _overlayFont;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _overlayFont = dialog.Font;
                    this.OverlayFontButton.Text = _overlayFont.Name + ", " + _overlayFont.SizeInPoints + "pt";
                }
            }
        }

        private void OverlayColorButton_Click(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = this.OverlayColorButton.BackColor;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    this.OverlayColorButton.BackColor = dialog.Color;
            }
        }

        private void OverlayImageButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Image files|*.png;*.gif;*.bmp;*.jpg|All Files|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    this.OverlayImageTextBox.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// Every other control on the FTP tab follows the check box, labels included.
        /// </summary>
        private void FtpEnabledCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control control in this.FtpEnabledCheckBox.Parent.Controls)
            {
                if (control != this.FtpEnabledCheckBox)
                    control.Enabled = this.FtpEnabledCheckBox.Checked;
            }
        }

        /// <summary>
        /// A capture needs an existing folder, so an empty one is refused here.
        /// </summary>
        private void CaptureNowButton_Click(object sender, EventArgs e)
        {
            if (this.FolderTextBox.Text.Trim().Length == 0)
            {
                Refuse(this.FolderTextBox, "Please choose the folder the images are written to.");
                return;
            }
            // CaptureNow is raised only after the settings are saved, so a handler reading
            // Settings sees the new values. The dialog stays open.
            if (SaveSettings() && CaptureNow != null)
                CaptureNow(this, EventArgs.Empty);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (SaveSettings())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        #endregion
    }
}
