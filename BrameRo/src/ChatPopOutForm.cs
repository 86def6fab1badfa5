/*
 * A pop-out chat window for one Jabber room shows a formatted conversation and a members list, and
 * posts typed lines to the room. Assigning JabberClient subscribes four handlers, which write
 * connection status and incoming room traffic into the conversation box. Each incoming message is
 * wrapped in a ChatMessage, whose Activity picks how the entry is worded and colored. Pressing
 * Enter posts only when JabberRoom has been set and is participating. FormClosing and Dispose
 * remove the handlers again, so the client stops writing into a closed form.
 */
namespace BrameRo
{
    using DevComponents.DotNetBar;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using jabber;
    using jabber.client;
    using jabber.connection;
    using jabber.protocol;
    using jabber.protocol.client;
    using BrameRo.Classes;
    using BrameRo.Forms;
    using BrameRo.Properties;
    using BrameRo.Utilities;

    public class ChatPopOutForm : Office2007Form
    {
        /// <summary>
        /// Kept so the same handlers can be removed in ChatForm_FormClosing and Dispose; it is null
        /// after either has run.
        /// </summary>
        private JabberClient _jabberClient;
        private Room _jabberRoom;
        /// <summary>
        /// Members whose Resource part is shown as one row each in MembersListView.
        /// </summary>
        private List<JID> _jabberMembers;
        private IContainer components;
        private TextBox speakTextBox;
        public RichTextBox conversationRichTextBox;
        private DevComponents.DotNetBar.Controls.ListViewEx MembersListView;
        private FontDialog fontDialog1;
        private ColumnHeader columnHeader1;

        //********************************
        //*** Jabber
        //********************************

        public ChatPopOutForm(string _room)
        {
            this.InitializeComponent();
            // The caller's room string is the first title; the window's own join message later
            // replaces it with "Chat: " plus the room.
            this.Text = _room;
        }

        /// <summary>
        /// Write-only; speakTextBox_KeyDown reads it and posts only if it is non-null and
        /// IsParticipating.
        /// </summary>
        public Room JabberRoom { set { this._jabberRoom = value; } }

        public List<JID> JabberMembers
        {
            set
            {
                this._jabberMembers = value;
                // Assigning null stores null but leaves the rows already shown in place.
                if (this._jabberMembers != null)
                {
                    this.RefreshMembersList();
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch, one row per member with image index 0; any exception is
        /// logged rather than raised, so the form stays usable.
        /// </summary>
        private void RefreshMembersList()
        {
            try
            {
                this.MembersListView.Items.Clear();
                foreach (JID _m in this._jabberMembers)
                {
                    this.MembersListView.Items.Add(new ListViewItem(_m.Resource, 0));
                }
            }
            catch (Exception _e)
            {
                ErrorUtility.LogError(_e);
            }

        }

        public JabberClient JabberClient
        {
            set
            {
                // Handlers are added to whatever client is assigned and stay attached until
                // ChatForm_FormClosing or Dispose removes them.
                this._jabberClient = value;
                this._jabberClient.OnMessage += new MessageHandler(this._jabberClient_OnMessage);
                this._jabberClient.OnConnect += new StanzaStreamHandler(this._jabberClient_OnConnect);
                this._jabberClient.OnAuthenticate += new bedrock.ObjectHandler(this._jabberClient_OnAuthenticate);
                this._jabberClient.OnAuthError += new ProtocolHandler(this._jabberClient_OnAuthError);
            }
        }

        private void _jabberClient_OnAuthError(object sender, XmlElement rp)
        {
            // The server's error element is shown as raw inner XML.
            this.conversationRichTextBox.AppendText("*** Login failed: " + rp.InnerXml + "\r\n");
        }

        private void _jabberClient_OnAuthenticate(object sender)
        {
            this.conversationRichTextBox.AppendText("Logged in.\r\n");
        }

        private void _jabberClient_OnConnect(object sender, StanzaStream stream)
        {
            this.conversationRichTextBox.AppendText("Connected.\r\n");
        }

        /// <summary>
        /// Each branch follows the same pattern: append a piece, select exactly the last
        /// _text.Length characters, then set font or color on that selection only. _text keeps the
        /// last piece appended, and stays empty when no branch matches, which turns off the scroll
        /// at the end.
        /// </summary>
        private void _jabberClient_OnMessage(object sender, jabber.protocol.client.Message msg)
        {
            ChatMessage _msg = new ChatMessage(msg);

            String _text = "";

            if (_msg.Activity == ChatActivity.Text)
            {
                // Regular chat message
                try
                {
                    _text = DateTime.Now.ToString("h:mm tt");
                    this.conversationRichTextBox.AppendText(_text);
                    // Example: with 100 characters already in the box, appending "3:05 PM" (7
                    // characters) gives TextLength 107, so the selection starts at 100 and covers
                    // only the new time stamp, which is then bolded.
                    this.conversationRichTextBox.Select(this.conversationRichTextBox.TextLength - _text.Length, _text.Length);
                    this.conversationRichTextBox.SelectionFont = new Font(this.conversationRichTextBox.Font, FontStyle.Bold);
                    // Both branches write the same " <resource> " text; only the color differs,
                    // blue for the window's own messages and red for everyone else's.
                    if (_msg.IsMe)
                    {
                        _text = " <" + msg.From.Resource + "> ";
                        this.conversationRichTextBox.AppendText(_text);
                        this.conversationRichTextBox.Select(this.conversationRichTextBox.TextLength - _text.Length, _text.Length);
                        this.conversationRichTextBox.SelectionColor = Color.Blue;
                    }
                    else
                    {
                        _text = " <" + msg.From.Resource + "> ";
                        this.conversationRichTextBox.AppendText(_text);
                        this.conversationRichTextBox.Select(this.conversationRichTextBox.TextLength - _text.Length, _text.Length);
                        this.conversationRichTextBox.SelectionColor = Color.Red;
                    }
                    // The body is unescaped before display, with a line break added after it.
                    _text = msg.Body.UnescapeXml() + "\r\n";
                    this.conversationRichTextBox.AppendText(_text);
                    this.conversationRichTextBox.Select(this.conversationRichTextBox.TextLength - _text.Length, _text.Length);
                    // Resets the body's selection to the box's base font and black, so the bold
                    // and color set on the time stamp and name don't carry into the message text.
                    this.conversationRichTextBox.SelectionFont = this.conversationRichTextBox.Font;
                    this.conversationRichTextBox.SelectionColor = Color.Black;
                }
                catch (Exception _e)
                {
                    // The sender and the raw body are logged; whatever was not yet appended for
                    // this entry is skipped.
                    ErrorUtility.LogError(new Exception(String.Format("Error writing Chat Message: from '{0}', body '{1}'", msg.From.Resource, msg.Body), _e));
                }
            }
            else if (_msg.Activity == ChatActivity.Join)
            {
                // Welcome message
                try
                {
                    // Only the window's own join retitles it with the room name that ChatMessage
                    // reports.
                    if (_msg.IsMe)
                    {
                        this.Text = "Chat: " + _msg.Room;
                    }
                    _text = String.Format("{0} has joined the room. \r\n", msg.From.Resource);
                    this.conversationRichTextBox.AppendText(_text);
                    this.conversationRichTextBox.Select(this.conversationRichTextBox.TextLength - _text.Length, _text.Length);
                    this.conversationRichTextBox.SelectionFont = new Font(this.conversationRichTextBox.Font, FontStyle.Bold);
                    this.conversationRichTextBox.SelectionColor = Color.Gray;
                }
                catch (Exception _e)
                {
                    ErrorUtility.LogError(new Exception(String.Format("Error writing Chat Join: user '{0}'", msg.From.Resource), _e));
                }
            }
            else if (_msg.Activity == ChatActivity.Leave)
            {
                // Leave message
                try
                {
                    _text = String.Format("{0} has left the room. \r\n", msg.From.Resource);
                    this.conversationRichTextBox.AppendText(_text);
                    this.conversationRichTextBox.Select(this.conversationRichTextBox.TextLength - _text.Length, _text.Length);
                    this.conversationRichTextBox.SelectionFont = new Font(this.conversationRichTextBox.Font, FontStyle.Bold);
                    this.conversationRichTextBox.SelectionColor = Color.Gray;
                }
                catch (Exception _e)
                {
                    ErrorUtility.LogError(new Exception(String.Format("Error writing Chat Leave: user '{0}'", msg.From.Resource), _e));
                }
            }
            else if (_msg.Activity == ChatActivity.Marker)
            {
                // Map Update message
                try
                {
                    _text = String.Format("{0} has placed a marker on the map. \r\n", msg.From.Resource);
                    this.conversationRichTextBox.AppendText(_text);
                    this.conversationRichTextBox.Select(this.conversationRichTextBox.TextLength - _text.Length, _text.Length);
                    this.conversationRichTextBox.SelectionFont = new Font(this.conversationRichTextBox.Font, FontStyle.Bold);
                    this.conversationRichTextBox.SelectionColor = Color.Purple;
                }
                catch (Exception _e)
                {
                    ErrorUtility.LogError(new Exception(String.Format("Error writing Chat Marker: user '{0}'", msg.From.Resource), _e));
                }
            }
            else if (_msg.Activity == ChatActivity.Extent)
            {
                // Map Zoom message
                try
                {
                    _text = String.Format("{0} has sent you map coordinates. \r\n", msg.From.Resource);
                    this.conversationRichTextBox.AppendText(_text);
                    this.conversationRichTextBox.Select(this.conversationRichTextBox.TextLength - _text.Length, _text.Length);
                    this.conversationRichTextBox.SelectionFont = new Font(this.conversationRichTextBox.Font, FontStyle.Bold);
                    this.conversationRichTextBox.SelectionColor = Color.Purple;
                }
                catch (Exception _e)
                {
                    ErrorUtility.LogError(new Exception(String.Format("Error writing Chat Extent: user '{0}'", msg.From.Resource), _e));
                }
            }

            // Force scroll
            if (_text.Length > 0)
            {
                // Focusing the conversation box first makes ScrollToCaret bring the newest text
                // into view; focus then returns to the typing box. This runs whenever a branch set
                // _text, even if that branch later failed.
                this.conversationRichTextBox.Focus();
                this.conversationRichTextBox.ScrollToCaret();
                this.speakTextBox.Focus();
            }
        }

        //********************************
        //*** Events
        //********************************

        private void speakTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The typing box is multiline, so SuppressKeyPress on Enter keeps a newline from being
            // inserted; every other key passes through.
            if (e.KeyCode == Keys.Return)
            {
                // Whitespace-only input is not sent and stays in the box.
                if (this.speakTextBox.Text.Trim().Length == 0)
                {
                    e.SuppressKeyPress = true;
                    return;
                }

                if (this._jabberRoom != null && this._jabberRoom.IsParticipating)
                {
                    // The untrimmed text is posted; the room's own echo comes back through
                    // _jabberClient_OnMessage, and that is what shows it in the conversation.
                    this._jabberRoom.PublicMessage(this.speakTextBox.Text);
                }
                else
                {
                    this.conversationRichTextBox.AppendText("Not connected.\r\n");
                }

                // Cleared in both cases, so text typed while not connected is discarded.
                this.speakTextBox.Clear();
                e.SuppressKeyPress = true;
            }
        }

        private void conversationRichTextBox_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // The clicked link text serves as both constructor arguments.
            GenericBrowserForm _form = new GenericBrowserForm(e.LinkText, e.LinkText);
            _form.Show();

        }

        private void ChatForm_Load(object sender, EventArgs e)
        {
            // Replaces the box's content with an RTF header that sets Arial at 20 half-points (10
            // pt) and a color table with blue and red.
            this.conversationRichTextBox.Rtf = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fswiss\fcharset0 Arial;}}{\colortbl ;\red0\green0\blue255;\red255\green0\blue0;}\viewkind4\uc1\pard\f0\fs20";

            this.speakTextBox.Focus();
        }

        /// <summary>
        /// Any key pressed in the read-only-style conversation box moves focus back to the typing
        /// box.
        /// </summary>
        private void conversationRichTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            this.speakTextBox.Focus();
        }

        private void ChatForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removing a fresh delegate works because delegates compare equal by target and
            // method, so these match the ones added in the JabberClient setter.
            this._jabberClient.OnMessage -= new MessageHandler(this._jabberClient_OnMessage);
            this._jabberClient.OnConnect -= new StanzaStreamHandler(this._jabberClient_OnConnect);
            this._jabberClient.OnAuthenticate -= new bedrock.ObjectHandler(this._jabberClient_OnAuthenticate);
            this._jabberClient.OnAuthError -= new ProtocolHandler(this._jabberClient_OnAuthError);
            this._jabberRoom = null;
            this._jabberClient = null;
        }

        private void fontButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Any error from the dialog or from applying the font is silently ignored.
                if (this.fontDialog1.ShowDialog() == DialogResult.OK)
                {
                    this.ApplyFont();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Font and color apply to both boxes as a whole; colors already set on individual
        /// selections in the conversation are set separately from ForeColor.
        /// </summary>
        private void ApplyFont()
        {
            this.conversationRichTextBox.Font = this.fontDialog1.Font;
            this.conversationRichTextBox.ForeColor = this.fontDialog1.Color;
            this.speakTextBox.Font = this.fontDialog1.Font;
            this.speakTextBox.ForeColor = this.fontDialog1.Color;
        }

        /// <summary>
        /// Raised by the dialog's Apply button, so the choice can be previewed before pressing OK.
        /// </summary>
        private void fontDialog1_Apply(object sender, EventArgs e)
        {
            this.ApplyFont();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);

            // If the form is disposed without ChatForm_FormClosing having run, the handlers are
            // removed here instead.
            if (this._jabberClient != null)
            {
                this._jabberClient.OnMessage -= new MessageHandler(this._jabberClient_OnMessage);
                this._jabberClient.OnConnect -= new StanzaStreamHandler(this._jabberClient_OnConnect);
                this._jabberClient.OnAuthenticate -= new bedrock.ObjectHandler(this._jabberClient_OnAuthenticate);
                this._jabberClient.OnAuthError -= new ProtocolHandler(this._jabberClient_OnAuthError);
                this._jabberClient = null;
            }
        }

        /// <summary>
        /// Lays out the window: the typing box docks at the bottom (multiline, 500 characters at
        /// most), the members list docks right, and the conversation fills the rest. It also wires
        /// the key, link, load, closing and font Apply events used above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatPopOutForm));
            this.speakTextBox = new System.Windows.Forms.TextBox();
            this.conversationRichTextBox = new System.Windows.Forms.RichTextBox();
            this.MembersListView = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.SuspendLayout();
            // 
            // speakTextBox
            // 
            this.speakTextBox.AllowDrop = true;
            this.speakTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.speakTextBox.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.speakTextBox.Location = new System.Drawing.Point(0, 250);
            this.speakTextBox.Margin = new System.Windows.Forms.Padding(1);
            this.speakTextBox.MaxLength = 500;
            this.speakTextBox.Multiline = true;
            this.speakTextBox.Name = "speakTextBox";
            this.speakTextBox.Size = new System.Drawing.Size(456, 39);
            this.speakTextBox.TabIndex = 1;
            this.speakTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.speakTextBox_KeyDown);
            // 
            // conversationRichTextBox
            // 
            this.conversationRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.conversationRichTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.conversationRichTextBox.Location = new System.Drawing.Point(0, 0);
            this.conversationRichTextBox.Margin = new System.Windows.Forms.Padding(5);
            this.conversationRichTextBox.Name = "conversationRichTextBox";
            this.conversationRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.conversationRichTextBox.Size = new System.Drawing.Size(335, 250);
            this.conversationRichTextBox.TabIndex = 4;
            this.conversationRichTextBox.TabStop = false;
            this.conversationRichTextBox.Text = "";
            this.conversationRichTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.conversationRichTextBox_KeyDown);
            this.conversationRichTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.conversationRichTextBox_LinkClicked);
            // 
            // MembersListView
            // 
            this.MembersListView.Border.Class = "ListViewBorder";
            this.MembersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.MembersListView.Dock = System.Windows.Forms.DockStyle.Right;
            this.MembersListView.Location = new System.Drawing.Point(335, 0);
            this.MembersListView.MultiSelect = false;
            this.MembersListView.Name = "MembersListView";
            this.MembersListView.Size = new System.Drawing.Size(121, 250);
            this.MembersListView.TabIndex = 5;
            this.MembersListView.TabStop = false;
            this.MembersListView.UseCompatibleStateImageBehavior = false;
            this.MembersListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Members";
            this.columnHeader1.Width = 118;
            // 
            // fontDialog1
            // 
            this.fontDialog1.ShowApply = true;
            this.fontDialog1.ShowColor = true;
            this.fontDialog1.Apply += new System.EventHandler(this.fontDialog1_Apply);
            // 
            // ChatPopOutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(456, 289);
            this.Controls.Add(this.conversationRichTextBox);
            this.Controls.Add(this.MembersListView);
            this.Controls.Add(this.speakTextBox);
            this.EnableGlass = false;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChatPopOutForm";
            this.Text = "Chat";
            this.Load += new System.EventHandler(this.ChatForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChatForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
