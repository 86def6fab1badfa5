using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using BrameRo.Utilities.Classes;

namespace BrameRo.Forms
{
    /// <summary>
    /// A balloon at a clicked map point that describes a marker to share with the chat room: its
    /// title, a note and the colour of its flag. Share sets SaveMarker and fills the marker; the
    /// caller removes the provisional shape oldShapeUid however the balloon closes.
    /// </summary>
    public class AddMarkerForm : DevComponents.DotNetBar.Balloon
    {
        private static readonly string[] FlagColors = { "Blue", "Green", "Red", "Yellow" };

        private DevComponents.DotNetBar.Controls.TextBoxX TitleTextBox;
        private DevComponents.DotNetBar.Controls.TextBoxX InfoTextBox;
        private ComboBox FlagComboBox;

        public int oldShapeUid;
        public Marker marker;
        public bool SaveMarker;

        public AddMarkerForm()
        {
            this.Font = new Font("Tahoma", 8.25F);
            DialogLayout.Add(this, new LabelX { AutoSize = true, Font = new Font("Tahoma", 8.25F, FontStyle.Bold) }, "Marker", 12, 12, 0);
            this.TitleTextBox = DialogLayout.Add(this, new DevComponents.DotNetBar.Controls.TextBoxX { MaxLength = 50 }, null, 70, 10, 180);
            this.TitleTextBox.Border.Class = "TextBoxBorder";
            DialogLayout.Add(this, new LabelX { AutoSize = true }, "Note", 12, 38, 0);
            this.InfoTextBox = DialogLayout.Add(this, new DevComponents.DotNetBar.Controls.TextBoxX { MaxLength = 200 }, null, 70, 36, 180);
            this.InfoTextBox.Border.Class = "TextBoxBorder";
            DialogLayout.Add(this, new LabelX { AutoSize = true }, "Flag", 12, 65, 0);
            this.FlagComboBox = DialogLayout.Add(this, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, null, 70, 62, 100);
            this.FlagComboBox.Items.AddRange(FlagColors);
            this.FlagComboBox.SelectedIndex = 0;
            ButtonX shareButton = DialogLayout.Add(this, new ButtonX { ColorTable = eButtonColor.OrangeWithBackground }, "Share", 190, 61, 60);
            shareButton.Click += new EventHandler(this.ShareButton_Click);
            this.AcceptButton = shareButton;
            this.ClientSize = new Size(276, 96);
        }

        /// <summary>
        /// Shows the balloon without an owner window of its own; focus puts the cursor in the
        /// title box.
        /// </summary>
        public void Show(bool focus)
        {
            this.Show();
            if (focus)
            {
                this.Activate();
                this.TitleTextBox.Focus();
            }
        }

        private void ShareButton_Click(object sender, EventArgs e)
        {
            if (this.TitleTextBox.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Please give the marker a title.", "Share Marker");
                this.TitleTextBox.Focus();
                return;
            }

            this.marker.Title = this.TitleTextBox.Text.Trim();
            this.marker.Info = this.InfoTextBox.Text.Trim();
            this.marker.Icon = "Flag" + FlagColors[this.FlagComboBox.SelectedIndex];
            this.marker.Time = DateTime.Now;
            this.SaveMarker = true;
            this.Close();
        }
    }
}
