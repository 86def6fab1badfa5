using System;
using System.Globalization;
using System.Windows.Forms;
using TatukGIS_DK;
using BrameRo.Properties;

namespace BrameRo.Forms
{
    /// <summary>
    /// Edits how the map's animation is recorded: the seconds between frames (at least 15, since
    /// the map treats a 10 second timer as its settling wait) and whether the recordings are
    /// deleted when the program closes. OK saves them; the frames show the visible map, whose
    /// extent is shown for reference.
    /// </summary>
    public class AnimationSettingsForm : Form
    {
        private NumericUpDown IntervalUpDown;
        private CheckBox DeleteOnExitCheckBox;

        public AnimationSettingsForm(XGIS_Extent extent)
        {
            DialogLayout.AddLabel(this, "Record a frame every (seconds):", 12, 16);
            this.IntervalUpDown = DialogLayout.AddNumber(this, 200, 14, 70, 15, 3600, 0);
            this.DeleteOnExitCheckBox = DialogLayout.AddCheckBox(this, "Delete the recorded animations when the program closes", 15, 44);
            Label extentLabel = DialogLayout.Add(this, new Label(), null, 12, 72, 336);
            extentLabel.Height = 30;
            Button okButton = DialogLayout.AddButton(this, "OK", 192, 110, 75, new EventHandler(this.OkButton_Click));
            Button cancelButton = DialogLayout.AddButton(this, "Cancel", 273, 110, 75, null);
            DialogLayout.SetUpDialog(this, "Animation Settings", 360, 145, okButton, cancelButton);

            DialogLayout.SetNumber(this.IntervalUpDown, Settings.Default.CaptureAnimInterval);
            this.DeleteOnExitCheckBox.Checked = Settings.Default.DeleteAnimationsOnExit;
            extentLabel.Text = extent == null ? "Frames are recorded of the visible map of each open map."
                : String.Format(CultureInfo.InvariantCulture, "Frames show the visible map, now from {0:0.##}, {1:0.##} to {2:0.##}, {3:0.##} (longitude, latitude).",
                    extent.XMin, extent.YMin, extent.XMax, extent.YMax);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            Settings.Default.CaptureAnimInterval = (int)this.IntervalUpDown.Value;
            Settings.Default.DeleteAnimationsOnExit = this.DeleteOnExitCheckBox.Checked;
            Settings.Default.Save();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
