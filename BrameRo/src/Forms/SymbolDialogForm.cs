using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BrameRo.Forms
{
    /// <summary>
    /// Picks a font character as a point symbol: a font from the installed ones and a character
    /// from its grid (codes 32 to 255). The choice is described as "Font name:code", e.g.
    /// "Wingdings:74", which the constructor also takes back as the starting choice.
    /// </summary>
    public class SymbolDialogForm : Form
    {
        /// <summary>
        /// Codes run from 32 to 255: 16 columns by 14 rows of 26-pixel cells, and 32 + 16 × 14 =
        /// 256.
        /// </summary>
        private const int FirstCode = 32;
        private const int Columns = 16;
        private const int Rows = 14;
        private const int CellSize = 26;

        private ComboBox FontComboBox;
        private Panel CharacterPanel;
        private Label SelectionLabel;
        /// <summary>
        /// -1 means no character is chosen.
        /// </summary>
        private int _code = -1;
        private Font _cellFont;

        public SymbolDialogForm()
        {
            DialogLayout.AddLabel(this, "Font:", 12, 15);
            this.FontComboBox = DialogLayout.Add(this, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Sorted = true }, null, 50, 12, 200);
            this.FontComboBox.SelectedIndexChanged += new EventHandler(this.FontComboBox_SelectedIndexChanged);
            this.CharacterPanel = DialogLayout.Add(this, new Panel { BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle }, null, 12, 42, 0);
            // The panel is two pixels larger than the grid to allow for the single border: 16 × 26
            // + 2 = 418 wide, 14 × 26 + 2 = 366 high.
            this.CharacterPanel.Size = new Size(Columns * CellSize + 2, Rows * CellSize + 2);
            this.CharacterPanel.Paint += new PaintEventHandler(this.CharacterPanel_Paint);
            this.CharacterPanel.MouseClick += new MouseEventHandler(this.CharacterPanel_MouseClick);
            this.CharacterPanel.MouseDoubleClick += new MouseEventHandler(this.CharacterPanel_MouseDoubleClick);
            this.SelectionLabel = DialogLayout.AddLabel(this, "No character chosen", 12, 422);
            Button okButton = DialogLayout.AddButton(this, "OK", 206, 417, 75, new EventHandler(this.OkButton_Click));
            Button cancelButton = DialogLayout.AddButton(this, "Cancel", 287, 417, 75, null);
            DialogLayout.SetUpDialog(this, "Font Character Symbol", Columns * CellSize + 26, 452, okButton, cancelButton);

            foreach (FontFamily family in FontFamily.Families)
                this.FontComboBox.Items.Add(family.Name);
            SelectFont(SystemFonts.DefaultFont.FontFamily.Name);
        }

        public SymbolDialogForm(string description) : this()
        {
            // The description must contain a colon. The last colon splits it, so a font name
            // containing a colon stays whole. A code that is not a number or lies outside 32 to
            // 255 leaves no character chosen.
            int colon = description.LastIndexOf(':');
            int code;
            SelectFont(description.Substring(0, colon).Trim());
            if (Int32.TryParse(description.Substring(colon + 1).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code)
                && code >= FirstCode && code < FirstCode + Columns * Rows)
                SelectCode(code);
        }

        public string GetSymbolDescription()
        {
            // This yields "Name:-1" when no character is chosen, but OK never closes in that
            // state.
            return this.FontComboBox.Text + ":" + _code.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An unknown font leaves the current one chosen.
        /// </summary>
        private void SelectFont(string name)
        {
            // The list is sorted, so the fallback is the alphabetically first font.
            int index = this.FontComboBox.FindStringExact(name);
            if (index >= 0)
                this.FontComboBox.SelectedIndex = index;
            else if (this.FontComboBox.SelectedIndex < 0 && this.FontComboBox.Items.Count > 0)
                this.FontComboBox.SelectedIndex = 0;
        }

        private void SelectCode(int code)
        {
            _code = code;
            this.SelectionLabel.Text = "Character " + code + " ('" + (char)code + "')";
            this.CharacterPanel.Invalidate();
        }

        private void FontComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The previous cell font is disposed before the new one replaces it.
            if (_cellFont != null)
                _cellFont.Dispose();
            _cellFont = new Font(this.FontComboBox.Text, 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.CharacterPanel.Invalidate();
        }

        private void CharacterPanel_Paint(object sender, PaintEventArgs e)
        {
            if (_cellFont == null)
                return;

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            for (int i = 0; i < Columns * Rows; i++)
            {
                Rectangle cell = new Rectangle((i % Columns) * CellSize, (i / Columns) * CellSize, CellSize, CellSize);
                if (FirstCode + i == _code)
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, cell);
                e.Graphics.DrawRectangle(Pens.Gainsboro, cell);
                e.Graphics.DrawString(((char)(FirstCode + i)).ToString(), _cellFont,
                    FirstCode + i == _code ? SystemBrushes.HighlightText : Brushes.Black, cell, format);
            }
            format.Dispose();
        }

        private void CharacterPanel_MouseClick(object sender, MouseEventArgs e)
        {
            // Integer division finds the cell. For example, x 60, y 30 is column 2, row 1, which
            // gives code 32 + 16 + 2 = 50. Clicks in the border past the last cell are ignored.
            int column = e.X / CellSize;
            int row = e.Y / CellSize;
            if (column < Columns && row < Rows)
                SelectCode(FirstCode + row * Columns + column);
        }

        private void CharacterPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Chooses the cell under the pointer, then tries OK. A double-click outside the grid
            // with nothing chosen shows the message instead.
            CharacterPanel_MouseClick(sender, e);
            OkButton_Click(sender, e);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (_code < 0)
            {
                MessageBox.Show(this, "Please choose a character.", "Font Character Symbol");
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _cellFont != null)
                _cellFont.Dispose();
            base.Dispose(disposing);
        }
    }
}
