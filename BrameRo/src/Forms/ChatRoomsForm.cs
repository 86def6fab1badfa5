/*
 * Lets the user pick a chat room and reports the choice to subscribers of JoinedChatRoom.
 * Assigning JabberClient sends a discovery items query to the configured conference server, and a
 * timer repeats it every 15 seconds. The reply arrives in GotItems, which rebuilds the list from
 * the server's rooms plus room names read from a local file. Each row keeps display text in its
 * first column and the room's JID user in the second, which joining reads. Joining a listed or
 * newly created room raises the event and closes the form.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using jabber.connection;
using System.IO;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using System.Collections.Generic;
using BrameRo.Properties;

namespace BrameRo.Forms
{
    public partial class ChatRoomsForm : Office2007Form
    {
        /// <summary>
        /// Backing delegate for JoinedChatRoom, invoked with {room} or, for a private room, {room,
        /// password}.
        /// </summary>
        event StringArrayEventHandler ev;

        jabber.client.JabberClient _jabberClient;
        Room _jabberRoom;
        Profile _userProfile;
        bool _private;

        public event StringArrayEventHandler JoinedChatRoom
        {
            add
            {
                ev += value;
            }
            remove
            {
                ev -= value;
            }
        }

        public Room JabberRoom
        {
            get { return _jabberRoom; }
            set { _jabberRoom = value; }
        }

        public ChatRoomsForm(Profile userProfile)
        {
            _userProfile = userProfile;
            InitializeComponent();
        }

        public jabber.client.JabberClient JabberClient
        {
            get { return _jabberClient; }

            set
            {
                _jabberClient = value;

                // Only a non-null client starts a query; assigning null just clears the field.
                if (_jabberClient != null)
                {
                    QueryRooms();
                }
            }
        }

        /// <summary>
        /// The request is sent asynchronously and its reply comes back through GotItems. Any
        /// exception while building or sending, including one from a null client, is logged and
        /// leaves a single error row, which cannot be joined because it has no second column.
        /// </summary>
        private void QueryRooms()
        {
            try
            {
                jabber.protocol.iq.DiscoItemsIQ pIQ = new jabber.protocol.iq.DiscoItemsIQ(_jabberClient.Document);
                pIQ.To = Settings.Default.ChatConferenceServer;
                _jabberClient.Tracker.BeginIQ(pIQ, new IqCB(this.GotItems), null);
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error Querying Chat Rooms: ", ex));
                RoomsListView.Items.Clear();
                RoomsListView.Items.Add("Error retrieving Chat Rooms. Please try again later.");
            }
        }

        /// <summary>
        /// The list is cleared on every reply, so each timer query replaces rather than appends. A
        /// null response or a non-result type leaves only an error row and keeps Join disabled.
        /// </summary>
        private void GotItems(object sender, jabber.protocol.client.IQ response, object state)
        {
            RoomsListView.Items.Clear();

            if (response == null)
            {
                RoomsListView.Items.Add("Error: Check your Internet connection.");
                return;
            }
            if (response.Type != jabber.protocol.client.IQType.result)
            {
                RoomsListView.Items.Add("Error: Invalid room listing. Contact support.");
                return;
            }

            jabber.protocol.iq.DiscoItems q = response.Query as jabber.protocol.iq.DiscoItems;
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Globalization.TextInfo ti = ci.TextInfo;
            List<string> roomListing = new List<string>();

            //Get list of known rooms
            try
            {
                // Known rooms are read one per line, trimmed, with blank lines dropped. If reading
                // fails, the error is logged and only server rooms are shown.
                StreamReader sr = new StreamReader(IOUtility.GetChatRoomFile());
                string[] rooms = sr.ReadToEnd().Split('\n');

                for (int i = 0; i < rooms.Length; i++)
                {
                    if (rooms[i].Trim().Length > 0)
                    { roomListing.Add(rooms[i].Trim()); }
                }
                sr.Close();
            }
            catch (Exception ex) { ErrorUtility.LogError(new Exception("Error retrieving chat room listing.", ex)); }

            foreach (jabber.protocol.iq.DiscoItem item in (System.Xml.XmlNode)q)
            {
                // Underscores become spaces and the result is title-cased, so "fun_zone" shows as
                // "Fun Zone".
                ListViewItem lvi = new ListViewItem(ti.ToTitleCase(item.Named.Replace('_', ' ')));
                lvi.SubItems.Add(item.Jid.User);

                //Set current room as selected
                if (_jabberRoom != null && item.Jid.User == _jabberRoom.JID.User)
                {
                    lvi.ImageKey = "Current";
                }

                // The lobby is skipped after the Current mark is set, so it is never shown, even
                // as the current room.
                if (item.Jid.User == "main_lobby") { continue; }    //We don't need to display the main lobby

                //Room is already listed by the server
                if (roomListing.Contains(item.Jid.User.ToLower()))
                {
                    // Remove uses the JID user as given, so a stored name equal to it is not added
                    // again below.
                    roomListing.Remove(item.Jid.User);
                }

                RoomsListView.Items.Add(lvi);
            }

            //Add rooms that have been deleted from the listing (empty)
            foreach (string room in roomListing)
            {
                // Rooms found only in the local file get a " (0)" suffix, and their stored name is
                // used for joining.
                ListViewItem lvi = new ListViewItem(ti.ToTitleCase(room) + " (0)");
                lvi.SubItems.Add(room);
                RoomsListView.Items.Add(lvi);
            }


            RoomsListView.Sort();
            // Join is enabled only after a valid listing has been shown.
            JoinButton.Enabled = true;
        }

        private void RoomsListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RoomsListView.SelectedItems.Count > 0)
            {
                SelectedRoomLabel.Text = RoomsListView.SelectedItems[0].Text;

                // _private is recomputed from the Tag on each selection; a row without a Tag
                // counts as public.
                if (RoomsListView.SelectedItems[0].Tag != null && RoomsListView.SelectedItems[0].Tag.ToString() == "Private")
                {
                    _private = true;
                }
                else
                {
                    _private = false;
                }
            }
        }

        void JoinButton_Click(object sender, EventArgs e)
        {
            if (RoomsListView.SelectedItems.Count == 0) { return; }

            ListViewItem lvi = RoomsListView.SelectedItems[0];

            // Error and placeholder rows have a single column and are ignored here.
            if (lvi.SubItems.Count < 2) { return; }

            string roomToJoin = lvi.SubItems[1].Text;

            if (roomToJoin.Trim().Length > 0)
            {
                if (_private)
                {
                    // The event fires and the form closes only if the password dialog returns OK;
                    // cancelling keeps the form open.
                    ChatRoomPasswordForm form = new ChatRoomPasswordForm(roomToJoin);

                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        if (ev != null)
                        {
                            ev(new string[] { roomToJoin, form.Password });
                        }
                        this.Close();
                    }
                }
                else
                {
                    if (ev != null)
                    {
                        ev(new string[] { roomToJoin });
                    }
                    this.Close();
                }
            }
        }

        private void ChatRoomsForm_Load(object sender, EventArgs e)
        {

        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            QueryRooms();
        }

        private void CreateRoomLink_Click(object sender, EventArgs e)
        {
            //Create room is only available to registered users.
            if (_userProfile.Points < 1000)
            {
                System.Windows.Forms.MessageBox.Show("Sorry, this feature is only available to registered members (Rank 'Silver Defender' or higher).");
                return;
            }

            ChatRoomCreateForm createRoomForm = new ChatRoomCreateForm();
            createRoomForm.ChatRoomCreated += new StringArrayEventHandler(
                ChatRoomCreateForm_ChatRoomCreated);
            createRoomForm.ShowDialog(this);
        }

        void ChatRoomCreateForm_ChatRoomCreated(string[] s)
        {
            // The created room is joined at once, also at the first login when no room is set yet
            // (on a server without rooms that is the only way in).
            if (ev != null)
            {
                ev(s);
            }
            this.Close();
        }

        private void RoomsListView_DoubleClick(object sender, EventArgs e)
        {
            // A double-click runs the same checks and the same join path as the button.
            this.JoinButton_Click(sender, e);
        }
    }
}
