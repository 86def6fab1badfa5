using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrameRo.Controls;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using jabber;
using jabber.client;
using jabber.connection;

namespace BrameRo.Forms
{
    /// <summary>
    /// The team chat window: a fading DialogForm around the ChatDialog. It passes the dialog's
    /// events on, hands it the connection, room and members, raises ExitChat when the dialog is
    /// closed, and opens the chat in a ChatPopOutForm (hiding itself until that closes) when
    /// the dialog's pop-out icon is clicked.
    /// </summary>
    public class ChatDialogForm : DialogForm
    {
        public event EventHandler MoveToExtent;
        public event StringEventHandler CenterOnUser;
        public event PositionEventHandler MoveToPosition;
        public event EmptyEventHandler ShareView;
        public event EmptyEventHandler PlaceMarker;
        public event EmptyEventHandler Reconnect;
        public event EmptyEventHandler LoadRoomsMenu;
        public event EmptyEventHandler ExitChat;

        private System.ComponentModel.IContainer components;
        private ChatDialog chatDialog1;
        private JabberClient _jabberClient;
        private Room _jabberRoom;
        /// <summary>
        /// The same list object is handed to the dialog and the pop-out, not a copy.
        /// </summary>
        private List<JID> _jabberMembers;
        private ChatPopOutForm _popOut;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.chatDialog1 = new BrameRo.Controls.ChatDialog();
            this.SuspendLayout();
            // 
            // chatDialog1
            // 
            this.chatDialog1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chatDialog1.CBCloseEnabled = true;
            this.chatDialog1.HoverOpacityMax = 229;
            this.chatDialog1.HoverOpacityMin = 191;
            this.chatDialog1.HoverOpacityStep = 25;
            this.chatDialog1.Location = new System.Drawing.Point(2, 2);
            this.chatDialog1.Name = "chatDialog1";
            this.chatDialog1.Size = new System.Drawing.Size(453, 157);
            this.chatDialog1.TabIndex = 0;
            this.chatDialog1.MoveToExtent += new System.EventHandler(this.chatDialog1_MoveToExtent);
            this.chatDialog1.CenterOnUser += new StringEventHandler(this.chatDialog1_CenterOnUser);
            this.chatDialog1.MoveToPosition += new PositionEventHandler(this.chatDialog1_MoveToPosition);
            this.chatDialog1.ShareView += new EmptyEventHandler(this.chatDialog1_ShareView);
            this.chatDialog1.PlaceMarker += new EmptyEventHandler(this.chatDialog1_PlaceMarker);
            this.chatDialog1.Reconnect += new EmptyEventHandler(this.chatDialog1_Reconnect);
            this.chatDialog1.LoadRoomsMenu += new EmptyEventHandler(this.chatDialog1_LoadRoomsMenu);
            this.chatDialog1.CloseButtonClicked += new EmptyEventHandler(this.chatDialog1_CloseButtonClicked);
            this.chatDialog1.PopOutDialog += new System.EventHandler(this.chatDialog1_PopOutDialog);
            // 
            // ChatDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(457, 161);
            this.Controls.Add(this.chatDialog1);
            this.MaxOpacity = 0.9;
            this.MinOpacity = 0.4;
            this.Name = "ChatDialogForm";
            this.Opacity = 0.4;
            this.VisibleChanged += new System.EventHandler(this.ChatDialogForm_VisibleChanged);
            this.ResumeLayout(false);
        }

        public ChatDialogForm()
        {
            InitializeComponent();
            SetChildControlEvents();
        }

        #region Connection

        public void SetJabberClient(JabberClient jabberClient)
        {
            this._jabberClient = jabberClient;
            this.chatDialog1.JabberClient = jabberClient;
        }

        public void SetJabberRoom(Room jabberRoom)
        {
            this._jabberRoom = jabberRoom;
            this.chatDialog1.JabberRoom = jabberRoom;
            // An open pop-out follows room and member changes as well. The client is passed on
            // only when the pop-out is created.
            if (this._popOut != null)
                this._popOut.JabberRoom = jabberRoom;
        }

        public void SetJabberMembers(List<JID> jabberMembers)
        {
            this._jabberMembers = jabberMembers;
            this.chatDialog1.JabberMembers = jabberMembers;
            if (this._popOut != null)
                this._popOut.JabberMembers = jabberMembers;
        }

        #endregion

        #region Pop out

        /// <summary>
        /// Moves the chat into its own window, with the conversation so far.
        /// </summary>
        private void chatDialog1_PopOutDialog(object sender, EventArgs e)
        {
            // Only one pop-out exists at a time; a second click brings it to the front.
            if (this._popOut != null)
            {
                this._popOut.Activate();
                return;
            }

            // Drops the six-character "Chat: " prefix, so "Chat: Team" becomes "Team". A title
            // without the prefix is used as it is.
            string room = this.chatDialog1.TitleText.StartsWith("Chat: ") ? this.chatDialog1.TitleText.Substring(6) : this.chatDialog1.TitleText;
            this._popOut = new ChatPopOutForm(room);
            this._popOut.JabberClient = this._jabberClient;
            this._popOut.JabberRoom = this._jabberRoom;
            this._popOut.JabberMembers = this._jabberMembers;
            this._popOut.FormClosed += new FormClosedEventHandler(popOut_FormClosed);
            // The pop-out shares this form's owner, not this form, so it stays visible while this
            // form is hidden.
            this._popOut.Show(this.Owner);
            // After Show: the form's Load sets up the text box's formatting and clears it.
            this._popOut.conversationRichTextBox.AppendText(this.chatDialog1.Conversation);
            // Hidden rather than closed, so the room, members and subscriptions remain for when
            // the pop-out closes.
            this.Hide();
        }

        private void popOut_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cleared first, so the next pop-out click creates a new window.
            this._popOut = null;
            // This form may already be disposed when the pop-out closes, and showing a disposed
            // form throws.
            if (!this.IsDisposed)
                this.Show(this.Owner);
        }

        #endregion

        #region Chat dialog events

        private void chatDialog1_MoveToExtent(object sender, EventArgs e)
        {
            // Each forwarder raises its event only when someone has subscribed.
            if (MoveToExtent != null)
                MoveToExtent(sender, e);
        }

        private void chatDialog1_CenterOnUser(string s)
        {
            if (CenterOnUser != null)
                CenterOnUser(s);
        }

        private void chatDialog1_MoveToPosition(Position p)
        {
            if (MoveToPosition != null)
                MoveToPosition(p);
        }

        private void chatDialog1_ShareView()
        {
            if (ShareView != null)
                ShareView();
        }

        private void chatDialog1_PlaceMarker()
        {
            if (PlaceMarker != null)
                PlaceMarker();
        }

        private void chatDialog1_Reconnect()
        {
            if (Reconnect != null)
                Reconnect();
        }

        private void chatDialog1_LoadRoomsMenu()
        {
            if (LoadRoomsMenu != null)
                LoadRoomsMenu();
        }

        /// <summary>
        /// Closing the chat panel leaves the chat; DialogForm hides the window.
        /// </summary>
        private void chatDialog1_CloseButtonClicked()
        {
            if (ExitChat != null)
                ExitChat();
        }

        private void ChatDialogForm_VisibleChanged(object sender, EventArgs e)
        {
            // The fade starts again each time the window is shown.
            if (this.Visible)
                this.chatDialog1.ShowFade();
        }

        #endregion
    }
}
