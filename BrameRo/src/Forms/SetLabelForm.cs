using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace BrameRo.Forms
{
    /// <summary>
    /// A balloon beside the end of a newly drawn line that asks for the line's label (at most 50
    /// characters); Set, Enter, Escape and the close box all close it, and the caller reads
    /// TitleTextBox.
    /// </summary>
    public class SetLabelForm : DevComponents.DotNetBar.Balloon
    {
        public DevComponents.DotNetBar.Controls.TextBoxX TitleTextBox;

        public SetLabelForm()
        {
            this.Font = new Font("Tahoma", 8.25F);
            DialogLayout.Add(this, new LabelX { AutoSize = true, Font = new Font("Tahoma", 8.25F, FontStyle.Bold) }, "Line Label", 12, 10, 0);
            this.TitleTextBox = DialogLayout.Add(this, new DevComponents.DotNetBar.Controls.TextBoxX { MaxLength = 50, Font = new Font("Tahoma", 9F) }, null, 12, 28, 166);
            this.TitleTextBox.Border.Class = "TextBoxBorder";
            this.TitleTextBox.KeyDown += new KeyEventHandler(this.TitleTextBox_KeyDown);
            ButtonX setButton = DialogLayout.Add(this, new ButtonX { ColorTable = eButtonColor.BlueOrb }, "Set", 182, 27, 34);
            setButton.Click += new EventHandler(this.SetButton_Click);
            this.ClientSize = new Size(236, 62);
        }

        private void SetButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void TitleTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                SetButton_Click(sender, e);
            }
        }
    }
}
