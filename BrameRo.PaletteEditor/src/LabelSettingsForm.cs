/*
 * Dialog for editing label display settings, exchanged with the caller through public fields. The
 * caller fills the fields, calls LoadSettings to copy them into the controls, and then shows the
 * form; OK runs SaveChanges to copy the controls back. The font, font color and background color
 * fields are also updated while the user edits, so they can change even if the dialog is
 * cancelled. Each such change goes through SetFont, which refreshes the preview label, and that
 * label's Paint handler draws the font name and size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrameRo.Utilities;

namespace BrameRo.PaletteEditor
{
    /// <summary>
    /// Dialog for editing label font, color, background, units, decimals and position.
    /// </summary>
    public partial class LabelSettingsForm : Form
    {
        #region Public Variables

        public Font FontSettings = new Font("Arial", 8);

        public Color FontColor = Color.White;

        public bool FontShadow = true;

        /// <summary>
        /// Either "Solid" or empty after SaveChanges; LoadSettings does not read it and instead
        /// derives the combo box choice from BackgroundColor.
        /// </summary>
        public string Background = "";

        public Color BackgroundColor = Color.Black;

        public string Units = "";

        /// <summary>
        /// Must lie in 0 to 10, the range of DecimalNumericUpDown, because LoadSettings assigns it
        /// to the control's Value, which throws outside that range.
        /// </summary>
        public int Decimals;

        /// <summary>
        /// Holds "Center", "Follow" or an empty string for Automatic; LoadSettings matches it
        /// case-insensitively and treats any other text as Automatic.
        /// </summary>
        public string Position = "";

        #endregion

        #region Constructors

        public LabelSettingsForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Does nothing, so the controls show the fields only if LoadSettings was called before the
        /// form is shown.
        /// </summary>
        private void LabelSettingsForm_Load(object sender, EventArgs e)
        {
            
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // SaveChanges runs before closing so the fields are current when ShowDialog returns to
            // the caller.
            SaveChanges();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Copies the public settings into the dialog controls.
        /// </summary>
        public void LoadSettings()
        {
            fontDialog1.Font = FontSettings;
            FontColorColorPickerButton.SelectedColor = FontColor;
            ShadowCheckBox.Checked = FontShadow;
            // The picker color is set before the combo index because an index change runs
            // BackgroundComboBox_SelectedIndexChanged, which reads BackgroundColor back from the
            // picker.
            BackgroundColorColorPickerButton.SelectedColor = BackgroundColor;
            if (BackgroundColor != Color.Transparent) BackgroundComboBox.SelectedIndex = 1;
            else BackgroundComboBox.SelectedIndex = 0;
            UnitsTextBox.Text = Units;
            DecimalNumericUpDown.Value = Decimals;
            if (Position.ToLower() == "center")
                PositionComboBox.SelectedIndex = 1;
            else if (Position.ToLower() == "follow")
                PositionComboBox.SelectedIndex = 2;
            else PositionComboBox.SelectedIndex = 0;
        }

        private void SaveChanges()
        {
            FontColor = FontColorColorPickerButton.SelectedColor;
            FontShadow = ShadowCheckBox.Checked;
            // BackgroundColor is taken from the picker only for a solid background; for a
            // transparent one it keeps the Color.Transparent set when index 0 was chosen.
            if (BackgroundComboBox.SelectedIndex == 1)
            {
                Background = "Solid";
                BackgroundColor = BackgroundColorColorPickerButton.SelectedColor;
            }
            else Background = "";
            Units = UnitsTextBox.Text;
            Decimals = (int)DecimalNumericUpDown.Value;
            if (PositionComboBox.SelectedIndex == 1)
                Position = "Center";
            else if (PositionComboBox.SelectedIndex == 2)
                Position = "Follow";
            else
                Position = "";
        }

        private void BackgroundColorColorPickerButton_SelectedColorChanged(object sender, EventArgs e)
        {
            // Picking a background color switches the choice to Solid.
            BackgroundComboBox.SelectedIndex = 1;
            BackgroundColor = BackgroundColorColorPickerButton.SelectedColor;
            SetFont();
        }

        private void LabelSettingsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (fontDialog1.ShowDialog() == DialogResult.OK)
            {
                // The dialog's font is kept only when the user confirms with OK.
                FontSettings = fontDialog1.Font;
                SetFont();
            }
        }

        private void SetFont()
        {
            FontSettingsLabel.Font = FontSettings;
            FontSettingsLabel.BackColor = BackgroundColor;
            FontSettingsLabel.Invalidate();
        }

        private void FontColorColorPickerButton_SelectedColorChanged(object sender, EventArgs e)
        {
            FontColor = FontColorColorPickerButton.SelectedColor;
            SetFont();
        }

        private void BackgroundComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A shadow is drawn only over a transparent background, so the check box is enabled
            // only then, matching the test in FontSettingsLabel_Paint.
            if (BackgroundComboBox.SelectedIndex == 0)
            {
                BackgroundColor = Color.Transparent;
                ShadowCheckBox.Enabled = true;
            }
            else
            {
                BackgroundColor = BackgroundColorColorPickerButton.SelectedColor;
                ShadowCheckBox.Enabled = false;
            }
            SetFont();
        }

        private void FontSettingsLabel_Paint(object sender, PaintEventArgs e)
        {
            // Preview text such as "Arial, 8pt", with the size rounded to whole points.
            string settings = String.Format("{0}, {1}pt", FontSettings.Name, Math.Round(FontSettings.Size, 0));
            var g = e.Graphics;
            if (ShadowCheckBox.Checked && BackgroundColor == Color.Transparent)
                g.DrawShadowedString(FontSettings,new Rectangle(0, 0, FontSettingsLabel.Width, FontSettingsLabel.Height), settings, Color.Black, FontColor);
            else
                g.DrawNormalString(FontSettings, new Rectangle(0, 0, FontSettingsLabel.Width, FontSettingsLabel.Height), settings, FontColor);
        }

        private void ShadowCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetFont();
        }

        #endregion
    }
}
