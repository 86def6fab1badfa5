using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using BrameRo.Utilities;

namespace BrameRo.Forms
{
    /// <summary>
    /// Names a new chat room. The name becomes the room's address on the conference server in
    /// lower case with underscores for spaces ("Storm Chasers" gives storm_chasers), is added to
    /// the known rooms file so the room list shows it while it is empty, and is handed on with
    /// ChatRoomCreated; joining the room creates it on the server.
    /// </summary>
    public class ChatRoomCreateForm : Office2007Form
    {
        private TextBox RoomNameTextBox;
        private string _room;

        public event StringArrayEventHandler ChatRoomCreated;

        public ChatRoomCreateForm()
        {
            DialogLayout.Add(this, new Label { Height = 32, UseMnemonic = false },
                "Room name (letters, digits, spaces, '-' and '_'):", 12, 10, 276);
            this.RoomNameTextBox = DialogLayout.AddTextBox(this, 12, 46, 276);
            this.RoomNameTextBox.MaxLength = 40;
            ButtonX createButton = DialogLayout.Add(this, new ButtonX { ColorTable = eButtonColor.OrangeWithBackground }, "Create", 132, 78, 75);
            createButton.Click += new EventHandler(this.CreateButton_Click);
            ButtonX cancelButton = DialogLayout.Add(this, new ButtonX { ColorTable = eButtonColor.OrangeWithBackground }, "Cancel", 213, 78, 75);
            DialogLayout.SetUpDialog(this, "Create Chat Room", 300, 113, createButton, cancelButton);
        }

        private void CreateButton_Click(object sender, EventArgs e)
        {
            string name = this.RoomNameTextBox.Text.Trim();
            if (!Regex.IsMatch(name, @"^[A-Za-z0-9][A-Za-z0-9 _\-]*$"))
            {
                MessageBox.Show(this, "Please enter a room name made of letters, digits, spaces, '-' and '_'.", "Create Chat Room");
                this.RoomNameTextBox.Focus();
                return;
            }

            _room = Regex.Replace(name.ToLowerInvariant(), @"\s+", "_");
            try
            {
                File.AppendAllText(IOUtility.GetChatRoomFile(), _room + Environment.NewLine);
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error saving the chat room listing.", ex));
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The room is handed on once this dialog's own loop has ended: the listener closes the
        /// room list that opened it, which stays disabled until then.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (this.DialogResult != DialogResult.OK || ChatRoomCreated == null)
                return;
            string[] room = new string[] { _room };
            if (this.Owner != null && this.Owner.IsHandleCreated)
                this.Owner.BeginInvoke(ChatRoomCreated, new object[] { room });
            else
                ChatRoomCreated(room);
        }
    }
}
