using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace BrameRo.Forms
{
    /// <summary>
    /// Asks for the password of a private chat room; OK requires one.
    /// </summary>
    public class ChatRoomPasswordForm : Office2007Form
    {
        private TextBox PasswordTextBox;

        public ChatRoomPasswordForm(string room)
        {
            // With mnemonics off, an '&' in the room name shows as typed. The height leaves room
            // for two lines.
            DialogLayout.Add(this, new Label { Height = 32, UseMnemonic = false },
                "The room '" + room + "' is private. Please enter its password:", 12, 10, 276);
            this.PasswordTextBox = DialogLayout.AddTextBox(this, 12, 46, 276);
            this.PasswordTextBox.UseSystemPasswordChar = true;
            ButtonX joinButton = DialogLayout.Add(this, new ButtonX { ColorTable = eButtonColor.OrangeWithBackground }, "Join", 132, 78, 75);
            joinButton.Click += new EventHandler(this.JoinButton_Click);
            ButtonX cancelButton = DialogLayout.Add(this, new ButtonX { ColorTable = eButtonColor.OrangeWithBackground }, "Cancel", 213, 78, 75);
            DialogLayout.SetUpDialog(this, "Private Chat Room", 300, 113, joinButton, cancelButton);
        }

        public string Password
        {
            // Returned untrimmed: leading and trailing spaces count as part of the password.
            get { return this.PasswordTextBox.Text; }
        }

        private void JoinButton_Click(object sender, EventArgs e)
        {
            // Only an empty box is refused. A password of spaces alone is accepted.
            if (this.PasswordTextBox.Text.Length == 0)
            {
                MessageBox.Show(this, "Please enter the room's password.", "Private Chat Room");
                this.PasswordTextBox.Focus();
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
