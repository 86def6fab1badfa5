using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrameRo.Utilities.Classes;

namespace BrameRo.Forms
{
    /// <summary>
    /// Edits how gridded symbols follow a field's values: the field, and one or two value ranges,
    /// each with a colour ramp and a size ramp and the colour and size of values outside it. The
    /// ranges are edited on copies; OK (which needs a field and each minimum below its maximum)
    /// hands them back in RenderSettings and RenderField.
    /// </summary>
    public class RendererSettingsForm : Form
    {
        /// <summary>
        /// Sizes every per-range array below. The layout places range i at 12 + i * 250, so the
        /// form's width fits two ranges.
        /// </summary>
        private const int RangeCount = 2;

        private ComboBox FieldComboBox;
        private CheckBox[] _rangeCheckBoxes = new CheckBox[RangeCount];
        private GroupBox[] _rangeGroups = new GroupBox[RangeCount];
        /// <summary>
        /// Columns: 0 minimum, 1 maximum, 2 start size, 3 end size, 4 size of other values.
        /// _colorButtons columns: 0 start, 1 end, 2 other values.
        /// </summary>
        private NumericUpDown[,] _numbers = new NumericUpDown[RangeCount, 5];
        private Button[,] _colorButtons = new Button[RangeCount, 3];
        private ColorDialog colorDialog1 = new ColorDialog();
        private List<RenderSettings> _renderSettings = new List<RenderSettings>();

        public RendererSettingsForm(List<RenderSettings> renderSettings, string renderField, ComboBox.ObjectCollection fields)
        {
            string[] numberLabels = { "Minimum value:", "Maximum value:", "Start size:", "End size:", "Other values' size:" };
            string[] colorLabels = { "Start colour:", "End colour:", "Other values' colour:" };

            DialogLayout.AddLabel(this, "Field:", 12, 15);
            this.FieldComboBox = DialogLayout.Add(this, new ComboBox(), null, 60, 12, 180);
            for (int i = 0; i < RangeCount; i++)
            {
                _rangeCheckBoxes[i] = DialogLayout.AddCheckBox(this, "Use range " + (i + 1), 12 + i * 250, 45);
                // Range 1's box is disabled and always checked, so a confirmed result always holds
                // at least one range.
                _rangeCheckBoxes[i].Enabled = i > 0;
                _rangeCheckBoxes[i].CheckedChanged += new EventHandler(this.RangeCheckBox_CheckedChanged);
                _rangeGroups[i] = DialogLayout.Add(this, new GroupBox(), "Range " + (i + 1), 12 + i * 250, 68, 240);
                _rangeGroups[i].Height = 230;
                for (int n = 0; n < 5; n++)
                {
                    DialogLayout.AddLabel(_rangeGroups[i], numberLabels[n], 10, 24 + n * 26);
                    // Value bounds run from -1,000,000 to 1,000,000 with two decimals. Sizes run
                    // from 1 to 100, whole numbers only.
                    _numbers[i, n] = n < 2 ? DialogLayout.AddNumber(_rangeGroups[i], 130, 22 + n * 26, 95, -1000000, 1000000, 2)
                        : DialogLayout.AddNumber(_rangeGroups[i], 130, 22 + n * 26, 95, 1, 100, 0);
                }
                for (int c = 0; c < 3; c++)
                {
                    DialogLayout.AddLabel(_rangeGroups[i], colorLabels[c], 10, 157 + c * 24);
                    _colorButtons[i, c] = DialogLayout.AddButton(_rangeGroups[i], "", 130, 153 + c * 24, 95, new EventHandler(this.ColorButton_Click));
                    _colorButtons[i, c].FlatStyle = FlatStyle.Flat;
                }
            }
            Button okButton = DialogLayout.AddButton(this, "OK", 346, 310, 75, new EventHandler(this.OkButton_Click));
            Button cancelButton = DialogLayout.AddButton(this, "Cancel", 427, 310, 75, null);
            DialogLayout.SetUpDialog(this, "Renderer Settings", 514, 345, okButton, cancelButton);
            this.colorDialog1.FullOpen = true;

            foreach (object field in fields)
                this.FieldComboBox.Items.Add(field);
            this.FieldComboBox.Text = renderField;
            for (int i = 0; i < RangeCount; i++)
            {
                // Ranges beyond the list passed in are shown with a new RenderSettings' values.
                RenderSettings rs = i < renderSettings.Count ? renderSettings[i] : new RenderSettings();
                // Range 2 is checked only when a second setting was passed in.
                _rangeCheckBoxes[i].Checked = i == 0 || i < renderSettings.Count;
                // Casting a NaN or infinite double to decimal throws OverflowException.
                DialogLayout.SetNumber(_numbers[i, 0], (decimal)rs.MinValue);
                DialogLayout.SetNumber(_numbers[i, 1], (decimal)rs.MaxValue);
                DialogLayout.SetNumber(_numbers[i, 2], rs.StartSize);
                DialogLayout.SetNumber(_numbers[i, 3], rs.EndSize);
                DialogLayout.SetNumber(_numbers[i, 4], rs.DefaultSize);
                _colorButtons[i, 0].BackColor = rs.StartColor;
                _colorButtons[i, 1].BackColor = rs.EndColor;
                _colorButtons[i, 2].BackColor = rs.DefaultColor;
            }
            // Setting Checked fires the handler only on a change. This call makes each group's
            // Enabled match boxes that kept their initial state.
            RangeCheckBox_CheckedChanged(this, EventArgs.Empty);
        }

        public List<RenderSettings> RenderSettings
        {
            // Empty until OK succeeds. After that it holds only the checked ranges, range 1 first.
            get { return _renderSettings; }
        }

        public string RenderField
        {
            // Free text typed in the combo counts as a field too, not only the listed items.
            get { return this.FieldComboBox.Text.Trim(); }
        }

        private void RangeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < RangeCount; i++)
                _rangeGroups[i].Enabled = _rangeCheckBoxes[i].Checked;
        }

        private void ColorButton_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            this.colorDialog1.Color = button.BackColor;
            // Cancelling the colour dialog leaves the button's colour as it was.
            if (this.colorDialog1.ShowDialog(this) == DialogResult.OK)
                button.BackColor = this.colorDialog1.Color;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (this.RenderField.Length == 0)
            {
                MessageBox.Show(this, "Please choose the field whose values drive the symbols.", "Renderer Settings");
                this.FieldComboBox.Focus();
                return;
            }

            List<RenderSettings> result = new List<RenderSettings>();
            for (int i = 0; i < RangeCount; i++)
            {
                if (!_rangeCheckBoxes[i].Checked)
                    continue;
                // Equal minimum and maximum are rejected as well. The form stays open and
                // RenderSettings keeps its previous list.
                if (_numbers[i, 0].Value >= _numbers[i, 1].Value)
                {
                    MessageBox.Show(this, "The minimum value of range " + (i + 1) + " must be below its maximum.", "Renderer Settings");
                    _numbers[i, 0].Focus();
                    return;
                }

                RenderSettings rs = new RenderSettings();
                rs.MinValue = (double)_numbers[i, 0].Value;
                rs.MaxValue = (double)_numbers[i, 1].Value;
                // Sizes have no decimals, so these casts lose nothing.
                rs.StartSize = (int)_numbers[i, 2].Value;
                rs.EndSize = (int)_numbers[i, 3].Value;
                rs.DefaultSize = (int)_numbers[i, 4].Value;
                rs.StartColor = _colorButtons[i, 0].BackColor;
                rs.EndColor = _colorButtons[i, 1].BackColor;
                rs.DefaultColor = _colorButtons[i, 2].BackColor;
                result.Add(rs);
            }

            // Replaced only once every checked range has passed, so a failed check never leaves a
            // partial list.
            _renderSettings = result;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
