using System;
using System.Windows.Forms;

namespace BrameRo.Forms
{
    /// <summary>
    /// Asks for a position in decimal degrees (north and east positive). The boxes take any
    /// number, so that a value out of range is refused with a message rather than silently cut.
    /// </summary>
    public class CoordinateForm : Form
    {
        public NumericUpDown LatitudeNumericUpDown;
        public NumericUpDown LongitudeNumericUpDown;

        public CoordinateForm()
        {
            DialogLayout.AddLabel(this, "Latitude (-90 to 90):", 12, 16);
            // The wide range and four decimals let any typed number through. The OK handler does
            // the real range check.
            this.LatitudeNumericUpDown = DialogLayout.AddNumber(this, 150, 14, 100, -9999, 9999, 4);
            DialogLayout.AddLabel(this, "Longitude (-180 to 180):", 12, 44);
            this.LongitudeNumericUpDown = DialogLayout.AddNumber(this, 150, 42, 100, -9999, 9999, 4);
            Button okButton = DialogLayout.AddButton(this, "OK", 94, 78, 75, new EventHandler(this.OkButton_Click));
            Button cancelButton = DialogLayout.AddButton(this, "Cancel", 175, 78, 75, null);
            DialogLayout.SetUpDialog(this, "Enter Coordinate", 264, 113, okButton, cancelButton);
            // The saved home position must lie within -9999 to 9999, or setting Value throws.
            this.LatitudeNumericUpDown.Value = (decimal)Properties.Settings.Default.HomeLatitude;
            this.LongitudeNumericUpDown.Value = (decimal)Properties.Settings.Default.HomeLongitude;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Bounds are inclusive: 90 and -90 are accepted, 90.0001 is refused.
            if (Math.Abs(this.LatitudeNumericUpDown.Value) > 90)
            {
                MessageBox.Show(this, "The latitude must lie between -90 and 90 degrees.", "Enter Coordinate");
                this.LatitudeNumericUpDown.Select();
                return;
            }
            if (Math.Abs(this.LongitudeNumericUpDown.Value) > 180)
            {
                MessageBox.Show(this, "The longitude must lie between -180 and 180 degrees.", "Enter Coordinate");
                this.LongitudeNumericUpDown.Select();
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
