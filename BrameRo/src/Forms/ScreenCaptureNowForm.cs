using System;
using System.IO;
using System.Windows.Forms;
using BrameRo.Properties;
using BrameRo.Utilities;

namespace BrameRo.Forms
{
    /// <summary>
    /// Asks where to save one image of the visible map and at what size, and whether to write a
    /// world file beside it. The file's extension gives the format (PNG, GIF, BMP, JPG or TIF;
    /// PNG is added when there is none); OK requires an existing folder.
    /// </summary>
    public class ScreenCaptureNowForm : Form
    {
        /// <summary>
        /// Kept in upper case with the dot, the form Path.GetExtension gives after
        /// ToUpperInvariant.
        /// </summary>
        private static readonly string[] Formats = { ".PNG", ".GIF", ".BMP", ".JPG", ".TIF" };

        public TextBox FilenameTextBox;
        public NumericUpDown WidthUpDown;
        public NumericUpDown HeightUpDown;
        public CheckBox WorldFileCheckBox;
        private SaveFileDialog saveFileDialog1;

        public ScreenCaptureNowForm(string mapTitle)
        {
            DialogLayout.AddLabel(this, "File:", 12, 15);
            this.FilenameTextBox = DialogLayout.AddTextBox(this, 60, 12, 270);
            DialogLayout.AddButton(this, "...", 336, 10, 27, new EventHandler(this.BrowseButton_Click));
            DialogLayout.AddLabel(this, "Width:", 12, 45);
            // Sizes run from 16 to 8000 pixels, with no decimals.
            this.WidthUpDown = DialogLayout.AddNumber(this, 60, 42, 70, 16, 8000, 0);
            DialogLayout.AddLabel(this, "Height:", 145, 45);
            this.HeightUpDown = DialogLayout.AddNumber(this, 195, 42, 70, 16, 8000, 0);
            this.WorldFileCheckBox = DialogLayout.AddCheckBox(this, "Write a world file (georeference)", 60, 72);
            Button okButton = DialogLayout.AddButton(this, "Capture", 207, 104, 75, new EventHandler(this.OkButton_Click));
            Button cancelButton = DialogLayout.AddButton(this, "Cancel", 288, 104, 75, null);
            DialogLayout.SetUpDialog(this, "Capture Map Image", 375, 139, okButton, cancelButton);
            this.saveFileDialog1 = new SaveFileDialog();
            this.saveFileDialog1.Filter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|Bitmap (*.bmp)|*.bmp|TIFF (*.tif)|*.tif";
            this.saveFileDialog1.Title = "Save Map Image";

            // The capture folder, else the desktop, else the home folder: the first that exists.
            string folder = Directory.Exists(Settings.Default.CaptureFolder) ? Settings.Default.CaptureFolder : IOUtility.GetDesktopFolder();
            if (!Directory.Exists(folder))
                folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Each character not allowed in a file name becomes '_'. A title left blank becomes
            // "Map". For example, "Roads: A/B" gives "Roads_ A_B.png".
            string name = mapTitle;
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            this.FilenameTextBox.Text = Path.Combine(folder, (name.Trim().Length > 0 ? name.Trim() : "Map") + ".png");
            DialogLayout.SetNumber(this.WidthUpDown, Settings.Default.CaptureWidth);
            DialogLayout.SetNumber(this.HeightUpDown, Settings.Default.CaptureHeight);
            this.WorldFileCheckBox.Checked = Settings.Default.CaptureGenerateWorldFile;
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            // Only the file name is handed to the dialog, not the folder.
            this.saveFileDialog1.FileName = Path.GetFileName(this.FilenameTextBox.Text);
            if (this.saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                this.FilenameTextBox.Text = this.saveFileDialog1.FileName;
        }

        /// <summary>
        /// A bare name such as "map.png" has folder "" and is refused. So is a path ending in a
        /// separator, which has no file name.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            string file = this.FilenameTextBox.Text.Trim();
            string folder = file.Length > 0 ? Path.GetDirectoryName(file) : "";

            if (file.Length == 0 || Path.GetFileName(file).Length == 0 || !Directory.Exists(folder))
            {
                MessageBox.Show(this, "Please enter a file name in an existing folder.", "Capture Map Image");
                this.FilenameTextBox.Focus();
                return;
            }

            // No extension means PNG. Any other extension must be in Formats, compared in upper
            // case with its dot, so ".Jpg" passes.
            string extension = Path.GetExtension(file);
            if (extension.Length == 0)
                file += ".png";
            else if (Array.IndexOf(Formats, extension.ToUpperInvariant()) < 0)
            {
                MessageBox.Show(this, "Images can be saved as .png, .gif, .bmp, .jpg or .tif files.", "Capture Map Image");
                this.FilenameTextBox.Focus();
                return;
            }

            // The caller reads the final name, including any added ".png", from FilenameTextBox.
            this.FilenameTextBox.Text = file;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
