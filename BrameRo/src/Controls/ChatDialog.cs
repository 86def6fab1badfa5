/*
 * A chat panel for a Jabber multi-user room: it shows status lines and room messages in a
 * scrolling view, sends typed text to the room, and re-raises toolbar and link clicks as its own
 * events for the host to act on. The host supplies the client, room and member list through
 * properties. Setting the client attaches handlers that feed the scrolling view. Messages are sent
 * only when a room has been set. Font and color choices are saved to application settings and
 * restored in the constructor, and Dispose detaches the client handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using BrameRo.Controls.Dialog;
using BrameRo.Classes;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;

using jabber.client;
using jabber.connection;

namespace BrameRo.Controls
{
  /// <summary>
  /// Modeless dialog with toolbar buttons on top.
  /// </summary>
  public class ChatDialog : DialogBase
  {
    /// <summary>
    /// The first three re-raise the matching events of scrollingText1 and the other four are raised
    /// by toolbar buttons; each is raised only when a handler is attached.
    /// </summary>
    public event StringEventHandler CenterOnUser;
    public event EventHandler MoveToExtent;
    public event PositionEventHandler MoveToPosition;
    public event EmptyEventHandler LoadRoomsMenu;
    public event EmptyEventHandler Reconnect;
    public event EmptyEventHandler ShareView;
    public event EmptyEventHandler PlaceMarker;

    /// <summary>
    /// All three stay null until the host assigns them through the properties below.
    /// </summary>
    private JabberClient _jabberClient = null;
    private jabber.connection.Room _jabberRoom = null;
    private List<jabber.JID> _jabberMembers = null;
    private System.ComponentModel.IContainer components;

    public ChatDialog()
    {
      InitializeComponent();

      // Set some events for our child controls
      SetChildControlEvents();

      // Update font/color.
      fontDialog1.Font = Properties.Settings.Default.ChatDialogFont;
      // Restores the saved font and color. The members list takes only the font family, at a fixed
      // size of 8 with white text, and ApplyFont never changes it.
      fontDialog1.Color = Properties.Settings.Default.ChatDialogForeColor;
      this.textEntry1.Font = this.fontDialog1.Font;
      this.textEntry1.ForeColor = this.fontDialog1.Color;
      this.scrollingText1.Font = this.fontDialog1.Font;
      this.scrollingText1.ForeColor = this.fontDialog1.Color;
      this.membersList.Font = new Font(this.fontDialog1.Font.FontFamily, 8);
      this.membersList.ForeColor = Color.White;
    }

    #region Properties

    public bool IsTyping
    {
      // True while the entry box has keyboard focus, whether or not it holds any text.
      get { return this.textEntry1.Focused; }
    }

    public string Conversation
    {
      get { return this.scrollingText1.Conversation; }
    }

    public jabber.connection.Room JabberRoom
    {
      get { return _jabberRoom; }
      set { _jabberRoom = value; }
    }

    public JabberClient JabberClient
    {
      get { return _jabberClient; }
      // Handlers go on whichever client is assigned, and Dispose removes them from the client held
      // at that time. Assigning null attaches nothing.
      set
      {
        _jabberClient = value;
        if (_jabberClient != null) // Attach events
        {
          _jabberClient.OnMessage += new jabber.client.MessageHandler(_jabberClient_OnMessage);
          _jabberClient.OnConnect += new jabber.connection.StanzaStreamHandler(_jabberClient_OnConnect);
          _jabberClient.OnAuthenticate += new bedrock.ObjectHandler(_jabberClient_OnAuthenticate);
          _jabberClient.OnAuthError += new jabber.protocol.ProtocolHandler(_jabberClient_OnAuthError);
          _jabberClient.OnDisconnect += new bedrock.ObjectHandler(_jabberClient_OnDisconnect);
          _jabberClient.OnError += new bedrock.ExceptionHandler(_jabberClient_OnError);
          _jabberClient.OnRegistered += new jabber.client.IQHandler(_jabberClient_OnRegistered);
        }
      }
    }

    public List<jabber.JID> JabberMembers
    {
      get { return _jabberMembers; }
      // Rebuilds the panel text from scratch on every set. Members with resources alpha and beta
      // give "Members:\nalpha\nbeta\n", and null leaves only the header.
      set 
      {
        _jabberMembers = value;

        this.membersList.Text = "Members:\n";
        if (_jabberMembers != null)
        {
          foreach (jabber.JID jid in _jabberMembers)
          {
            this.membersList.Text += jid.Resource + "\n";
          }
        }
      }
    }

    #endregion

    #region jabberClient events

    private void _jabberClient_OnRegistered(object sender, jabber.protocol.client.IQ iq)
    {
      // A result IQ means the account was created. Any other type shows the failure text.
      if (iq.Type == jabber.protocol.client.IQType.result)
        scrollingText1.AppendText("Registered.");
      else
        scrollingText1.AppendText("*** Error creating your account. Try closing/reopening the chat window. If problem persists, contact support.");
    }

    private void _jabberClient_OnError(object sender, Exception ex)
    {
      scrollingText1.AppendText("*** Error: " + ex.Message);
    }

    private void _jabberClient_OnAuthError(object sender, System.Xml.XmlElement rp)
    {
      // Every authentication error is reported as a first login, whatever the error element
      // contains.
      scrollingText1.AppendText("First login. Registering account...");
    }

    private void _jabberClient_OnAuthenticate(object sender)
    {
      scrollingText1.AppendText("Logged in.");
    }

    private void _jabberClient_OnConnect(object sender, StanzaStream stream)
    {
      scrollingText1.AppendText("Please wait, logging in...");
    }

    private void _jabberClient_OnDisconnect(object sender)
    {
      scrollingText1.AppendText("Disconnected.");
    }

    private void _jabberClient_OnMessage(object sender, jabber.protocol.client.Message msg)
    {
      try
      {
        // ChatMessage parses the stanza. If parsing or any later step throws, the catch logs it
        // and nothing is shown.
        ChatMessage message = new ChatMessage(msg);

        // Set Title
        if (message.Activity == ChatActivity.Join && message.IsMe)
        {
          // The title changes only on our own join, so it names the room we entered.
          this.TitleText = "Chat: " + message.Room;
        }

        // Display chat message
        if (message.Activity == ChatActivity.Message ||
            message.Activity == ChatActivity.Extent ||
            message.Activity == ChatActivity.Join ||
            message.Activity == ChatActivity.Leave ||
            message.Activity == ChatActivity.Marker)
        {
          // Display the message.
          this.scrollingText1.AppendMessage(message);
        }
        
        // Play Sound Effects.
        if(Properties.Settings.Default.SoundEffects)
        {
          // Our own echoed messages play only the outgoing sound for plain messages. Our own
          // joins, leaves, extents and markers stay silent.
          if (message.IsMe)
          {
            if (message.Activity == ChatActivity.Message)
              SoundUtility.ChatOutgoing();
          }
          else
          {
            switch (message.Activity)
            {
              case ChatActivity.Message:
                SoundUtility.ChatIncoming(); break;
              case ChatActivity.Extent:
                SoundUtility.ChatIncoming(); break;
              case ChatActivity.Marker:
                SoundUtility.ChatIncoming(); break;
              case ChatActivity.Join:
                SoundUtility.ChatJoining(); break;
              case ChatActivity.Leave:
                SoundUtility.ChatLeaving(); break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        // The exception is logged and not rethrown, so it does not propagate back into the
        // client's event dispatch.
        ErrorUtility.LogError(new Exception("Error receiving chat message:", ex));
      }
    }

    #endregion

    private void ChatDialog_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      // Any key pressed while the dialog has focus moves focus to the entry box so that typing
      // lands there.
      this.textEntry1.Focus();
    }

    private void textEntry1_Submit()
    {
      // Whitespace-only input returns early, so it stays in the box and is not cleared.
      if (this.textEntry1.Text.Trim().Length == 0)
        return;

      // Send it to the room
      if (_jabberRoom != null)
      {
        try
        {
          // The text is escaped for XML before sending, and the untrimmed text is what goes out.
          _jabberRoom.PublicMessage(FormatUtility.EscapeXml(this.textEntry1.Text));
        }
        catch (Exception ex)
        {
          scrollingText1.AppendText("Error sending message. (" + ex.Message + ")");
        }
      }
      else
      {
        // Without a room the text is still cleared below, so the typed message is discarded.
        scrollingText1.AppendText("Not connected.");
      }

      // Reset text.
      this.textEntry1.Text = "";
    }

    private void SwitchRoomsButton_Click(object sender, EventArgs e)
    {
      if (LoadRoomsMenu != null)
        LoadRoomsMenu();

      // uncheck button
      this.SwitchRoomsButton.Checked = false;
    }

    private void ShareViewButton_Click(object sender, EventArgs e)
    {
      if (ShareView != null)
      {
        ShareView();
      }
    }

    private void ReconnectButton_Click(object sender, EventArgs e)
    {
      if (Reconnect != null)
      {
        Reconnect();
      }
    }

    private void MarkerButton_Click(object sender, EventArgs e)
    {
      if (PlaceMarker != null)
      {
        PlaceMarker();
      }
    }

    private void fontButton_Click(object sender, EventArgs e)
    {
      try
      {
        // Any exception from showing the dialog or applying the font is discarded.
        if (this.fontDialog1.ShowDialog() == DialogResult.OK)
          ApplyFont();
      }
      catch { }
    }

    /// <summary>
    /// The dialog's Apply button applies the choice at once while the dialog stays open.
    /// </summary>
    private void fontDialog1_Apply(object sender, EventArgs e)
    {
      ApplyFont();
    }

    private void ApplyFont()
    {
      // Stores the choice, restyles the chat and entry boxes (not the members list), saves the
      // settings, and repaints the children.
      Properties.Settings.Default.ChatDialogFont = this.fontDialog1.Font;
      Properties.Settings.Default.ChatDialogForeColor = this.fontDialog1.Color;
      this.scrollingText1.Font = this.fontDialog1.Font;
      this.scrollingText1.ForeColor = this.fontDialog1.Color;
      this.textEntry1.Font = this.fontDialog1.Font;
      this.textEntry1.ForeColor = this.fontDialog1.Color;
      Properties.Settings.Default.Save();
      this.Invalidate(true);
    }

    private void membersButton_Click(object sender, EventArgs e)
    {
      StringBuilder sb = new StringBuilder();
      // Lists each member's resource on its own line, from the same list the members panel shows.
      foreach (jabber.JID jid in this._jabberMembers)
      {
        sb.AppendLine(jid.Resource);
      }
      MessageBox.Show(sb.ToString(), "Members in this room");
    }

    private void scrollingText1_MoveExtent(object sender, EventArgs e)
    {
      // Passes on the original sender and arguments from scrollingText1 unchanged.
      if (MoveToExtent != null)
        MoveToExtent(sender, e);
    }

    private void scrollingText1_MoveUser(string s)
    {
      if (CenterOnUser != null)
        CenterOnUser(s);
    }

    private void scrollingText1_MoveToPosition(Position p)
    {
      if (MoveToPosition != null)
        MoveToPosition(p);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      // The base is disposed first, and the client handlers are removed afterwards.
      base.Dispose(disposing);

      // Detach from the connection
      if (_jabberClient != null)
      {
        // Removing with new delegate instances works because delegate removal matches on target
        // and method.
        _jabberClient.OnMessage -= new MessageHandler(_jabberClient_OnMessage);
        _jabberClient.OnMessage -= new MessageHandler(_jabberClient_OnMessage);
        _jabberClient.OnConnect -= new StanzaStreamHandler(_jabberClient_OnConnect);
        _jabberClient.OnAuthenticate -= new bedrock.ObjectHandler(_jabberClient_OnAuthenticate);
        _jabberClient.OnAuthError -= new jabber.protocol.ProtocolHandler(this._jabberClient_OnAuthError);
        _jabberClient.OnDisconnect -= new bedrock.ObjectHandler(this._jabberClient_OnDisconnect);
        _jabberClient.OnError -= new bedrock.ExceptionHandler(this._jabberClient_OnError);
        _jabberClient.OnRegistered -= new IQHandler(_jabberClient_OnRegistered);
        // Dropping the reference means a second Dispose skips the detach block.
        _jabberClient = null;
      }
    }

    /// <summary>
    /// Builds the layout: the chat text on the left, a 90-pixel members column on the right, the
    /// entry box along the bottom and the toolbar buttons at the top right. It also wires the child
    /// events that this class forwards.
    /// </summary>
    private void InitializeComponent()
    {
      this.textEntry1 = new BrameRo.Controls.TextEntry();
      this.fontDialog1 = new System.Windows.Forms.FontDialog();
      this.colorDialog1 = new System.Windows.Forms.ColorDialog();
      this.scrollingText1 = new ChatText();
      this.membersList = new GenericText();
      this.MarkerButton = new ToolButton();
      this.FontButton = new ToolButton();
      this.ShareViewButton = new ToolButton();
      this.SwitchRoomsButton = new ToolButton();
      this.ReconnectButton = new ToolButton();
      this.SuspendLayout();
      // 
      // textEntry1
      // 
      this.textEntry1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textEntry1.CaretPosition = 0;
      this.textEntry1.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.textEntry1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.textEntry1.HoverOpacity = 0;
      this.textEntry1.HoverOpacityMax = 200;
      this.textEntry1.HoverOpacityMin = 0;
      this.textEntry1.HoverOpacityStep = 50;
      this.textEntry1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.textEntry1.IsHovering = false;
      this.textEntry1.KeepVisible = false;
      this.textEntry1.Location = new System.Drawing.Point(6, 126);
      this.textEntry1.LocationOffset = new System.Drawing.Point(0, 0);
      this.textEntry1.Name = "textEntry1";
      this.textEntry1.Size = new System.Drawing.Size(440, 24);
      this.textEntry1.TabIndex = 2;
      this.textEntry1.ToolTipText = null;
      this.textEntry1.ToolTipTitle = null;
      this.textEntry1.Submit += new BrameRo.Utilities.EmptyEventHandler(this.textEntry1_Submit);
      // 
      // fontDialog1
      // 
      this.fontDialog1.FontMustExist = true;
      this.fontDialog1.ShowApply = true;
      this.fontDialog1.ShowColor = true;
      this.fontDialog1.Apply += new System.EventHandler(this.fontDialog1_Apply);
      // 
      // scrollingText1
      // 
      this.scrollingText1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.scrollingText1.Cursor = System.Windows.Forms.Cursors.Default;
      this.scrollingText1.Font = new System.Drawing.Font("Lucida Console", 9F);
      this.scrollingText1.ForeColor = System.Drawing.Color.Yellow;
      this.scrollingText1.HoverOpacity = 0;
      this.scrollingText1.HoverOpacityMax = 200;
      this.scrollingText1.HoverOpacityMin = 0;
      this.scrollingText1.HoverOpacityStep = 50;
      this.scrollingText1.IsHovering = false;
      this.scrollingText1.KeepVisible = false;
      this.scrollingText1.Location = new System.Drawing.Point(6, 29);
      this.scrollingText1.LocationOffset = new System.Drawing.Point(0, 0);
      this.scrollingText1.Name = "scrollingText1";
      this.scrollingText1.Size = new System.Drawing.Size(350, 95);
      this.scrollingText1.TabIndex = 5;
      this.scrollingText1.ToolTipText = null;
      this.scrollingText1.ToolTipTitle = null;
      this.scrollingText1.CenterOnUser += new BrameRo.Utilities.StringEventHandler(this.scrollingText1_MoveUser);
      this.scrollingText1.MoveToPosition += new BrameRo.Utilities.PositionEventHandler(this.scrollingText1_MoveToPosition);
      this.scrollingText1.MoveToExtent += new EventHandler(this.scrollingText1_MoveExtent);
      // 
      // membersList
      // 
      this.membersList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.membersList.Cursor = System.Windows.Forms.Cursors.Default;
      this.membersList.HoverOpacity = 0;
      this.membersList.HoverOpacityMax = 200;
      this.membersList.HoverOpacityMin = 0;
      this.membersList.HoverOpacityStep = 50;
      this.membersList.IsHovering = false;
      this.membersList.KeepVisible = false;
      this.membersList.Location = new System.Drawing.Point(356, 29);
      this.membersList.LocationOffset = new System.Drawing.Point(0, 0);
      this.membersList.Name = "membersList";
      this.membersList.Size = new System.Drawing.Size(90, 95);
      this.membersList.TabIndex = 10;
      this.membersList.ToolTipText = null;
      this.membersList.ToolTipTitle = null;
      this.membersList.WrapText = false;
      // 
      // MarkerButton
      // 
      this.MarkerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.MarkerButton.AutoCheckOnClick = false;
      this.MarkerButton.ButtonAnimationOffset = 0;
      this.MarkerButton.ButtonImage = global::BrameRo.Properties.Resources.FlagRed;
      this.MarkerButton.Checked = false;
      this.MarkerButton.CheckedOpacity = 0;
      this.MarkerButton.CheckedOpacityMin = 0;
      this.MarkerButton.ClickOpacityMax = 255;
      this.MarkerButton.ClickOpacityMin = 0;
      this.MarkerButton.ClickOpacityStep = 50;
      this.MarkerButton.CornerSize = 2;
      this.MarkerButton.Cursor = System.Windows.Forms.Cursors.Hand;
      this.MarkerButton.DefaultOpacity = 255;
      this.MarkerButton.HoverOpacity = 32;
      this.MarkerButton.HoverOpacityMax = 224;
      this.MarkerButton.HoverOpacityMin = 32;
      this.MarkerButton.HoverOpacityStep = 50;
      this.MarkerButton.IsClicking = false;
      this.MarkerButton.IsHovering = false;
      this.MarkerButton.IsMouseDown = false;
      this.MarkerButton.KeepVisible = false;
      this.MarkerButton.Location = new System.Drawing.Point(328, 3);
      this.MarkerButton.LocationOffset = new System.Drawing.Point(0, 0);
      this.MarkerButton.Name = "MarkerButton";
      this.MarkerButton.ShrunkButtonImage = null;
      this.MarkerButton.Size = new System.Drawing.Size(28, 28);
      this.MarkerButton.TabIndex = 15;
      this.MarkerButton.ToolTipText = null;
      this.MarkerButton.ToolTipTitle = null;
      this.MarkerButton.Click += new System.EventHandler(this.MarkerButton_Click);
      // 
      // fontButton
      // 
      this.FontButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.FontButton.AutoCheckOnClick = false;
      this.FontButton.ButtonAnimationOffset = 0;
      this.FontButton.ButtonImage = global::BrameRo.Properties.Resources.Font_24;
      this.FontButton.Checked = false;
      this.FontButton.CheckedOpacity = 0;
      this.FontButton.CheckedOpacityMin = 0;
      this.FontButton.ClickOpacityMax = 255;
      this.FontButton.ClickOpacityMin = 0;
      this.FontButton.ClickOpacityStep = 50;
      this.FontButton.CornerSize = 2;
      this.FontButton.Cursor = System.Windows.Forms.Cursors.Hand;
      this.FontButton.DefaultOpacity = 255;
      this.FontButton.HoverOpacity = 32;
      this.FontButton.HoverOpacityMax = 224;
      this.FontButton.HoverOpacityMin = 32;
      this.FontButton.HoverOpacityStep = 50;
      this.FontButton.IsClicking = false;
      this.FontButton.IsHovering = false;
      this.FontButton.IsMouseDown = false;
      this.FontButton.KeepVisible = false;
      this.FontButton.Location = new System.Drawing.Point(370, 3);
      this.FontButton.LocationOffset = new System.Drawing.Point(0, 0);
      this.FontButton.Name = "FontButton";
      this.FontButton.ShrunkButtonImage = null;
      this.FontButton.Size = new System.Drawing.Size(20, 20);
      this.FontButton.TabIndex = 14;
      this.FontButton.ToolTipText = null;
      this.FontButton.ToolTipTitle = null;
      this.FontButton.Click += new System.EventHandler(this.fontButton_Click);
      // 
      // shareViewButton
      // 
      this.ShareViewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.ShareViewButton.AutoCheckOnClick = false;
      this.ShareViewButton.ButtonAnimationOffset = 0;
      this.ShareViewButton.ButtonImage = global::BrameRo.Properties.Resources.Globe_View_24;
      this.ShareViewButton.Checked = false;
      this.ShareViewButton.CheckedOpacity = 0;
      this.ShareViewButton.CheckedOpacityMin = 0;
      this.ShareViewButton.ClickOpacityMax = 255;
      this.ShareViewButton.ClickOpacityMin = 0;
      this.ShareViewButton.ClickOpacityStep = 50;
      this.ShareViewButton.CornerSize = 2;
      this.ShareViewButton.Cursor = System.Windows.Forms.Cursors.Hand;
      this.ShareViewButton.DefaultOpacity = 255;
      this.ShareViewButton.HoverOpacity = 32;
      this.ShareViewButton.HoverOpacityMax = 224;
      this.ShareViewButton.HoverOpacityMin = 32;
      this.ShareViewButton.HoverOpacityStep = 50;
      this.ShareViewButton.IsClicking = false;
      this.ShareViewButton.IsHovering = false;
      this.ShareViewButton.IsMouseDown = false;
      this.ShareViewButton.KeepVisible = false;
      this.ShareViewButton.Location = new System.Drawing.Point(298, 3);
      this.ShareViewButton.LocationOffset = new System.Drawing.Point(0, 0);
      this.ShareViewButton.Name = "ShareViewButton";
      this.ShareViewButton.ShrunkButtonImage = null;
      this.ShareViewButton.Size = new System.Drawing.Size(28, 28);
      this.ShareViewButton.TabIndex = 13;
      this.ShareViewButton.ToolTipText = null;
      this.ShareViewButton.ToolTipTitle = null;
      this.ShareViewButton.Click += new System.EventHandler(this.ShareViewButton_Click);
      // 
      // SwitchRoomsButton
      // 
      this.SwitchRoomsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.SwitchRoomsButton.AutoCheckOnClick = false;
      this.SwitchRoomsButton.ButtonAnimationOffset = 0;
      this.SwitchRoomsButton.ButtonImage = global::BrameRo.Properties.Resources.SwitchRooms_24;
      this.SwitchRoomsButton.Checked = false;
      this.SwitchRoomsButton.CheckedOpacity = 0;
      this.SwitchRoomsButton.CheckedOpacityMin = 0;
      this.SwitchRoomsButton.ClickOpacityMax = 255;
      this.SwitchRoomsButton.ClickOpacityMin = 0;
      this.SwitchRoomsButton.ClickOpacityStep = 50;
      this.SwitchRoomsButton.CornerSize = 2;
      this.SwitchRoomsButton.Cursor = System.Windows.Forms.Cursors.Hand;
      this.SwitchRoomsButton.DefaultOpacity = 255;
      this.SwitchRoomsButton.HoverOpacity = 32;
      this.SwitchRoomsButton.HoverOpacityMax = 224;
      this.SwitchRoomsButton.HoverOpacityMin = 32;
      this.SwitchRoomsButton.HoverOpacityStep = 50;
      this.SwitchRoomsButton.IsClicking = false;
      this.SwitchRoomsButton.IsHovering = false;
      this.SwitchRoomsButton.IsMouseDown = false;
      this.SwitchRoomsButton.KeepVisible = false;
      this.SwitchRoomsButton.Location = new System.Drawing.Point(268, 3);
      this.SwitchRoomsButton.LocationOffset = new System.Drawing.Point(0, 0);
      this.SwitchRoomsButton.Name = "SwitchRoomsButton";
      this.SwitchRoomsButton.ShrunkButtonImage = null;
      this.SwitchRoomsButton.Size = new System.Drawing.Size(28, 28);
      this.SwitchRoomsButton.TabIndex = 11;
      this.SwitchRoomsButton.ToolTipText = null;
      this.SwitchRoomsButton.ToolTipTitle = null;
      this.SwitchRoomsButton.Click += new System.EventHandler(this.SwitchRoomsButton_Click);
      // 
      // reconnectButton
      // 
      this.ReconnectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.ReconnectButton.AutoCheckOnClick = false;
      this.ReconnectButton.ButtonAnimationOffset = 0;
      this.ReconnectButton.ButtonImage = global::BrameRo.Properties.Resources.Connections;
      this.ReconnectButton.Checked = false;
      this.ReconnectButton.CheckedOpacity = 0;
      this.ReconnectButton.CheckedOpacityMin = 0;
      this.ReconnectButton.ClickOpacityMax = 255;
      this.ReconnectButton.ClickOpacityMin = 0;
      this.ReconnectButton.ClickOpacityStep = 50;
      this.ReconnectButton.CornerSize = 2;
      this.ReconnectButton.Cursor = System.Windows.Forms.Cursors.Hand;
      this.ReconnectButton.DefaultOpacity = 255;
      this.ReconnectButton.HoverOpacity = 32;
      this.ReconnectButton.HoverOpacityMax = 224;
      this.ReconnectButton.HoverOpacityMin = 32;
      this.ReconnectButton.HoverOpacityStep = 50;
      this.ReconnectButton.IsClicking = false;
      this.ReconnectButton.IsHovering = false;
      this.ReconnectButton.IsMouseDown = false;
      this.ReconnectButton.KeepVisible = false;
      this.ReconnectButton.Location = new System.Drawing.Point(396, 3);
      this.ReconnectButton.LocationOffset = new System.Drawing.Point(0, 0);
      this.ReconnectButton.Name = "ReconnectButton";
      this.ReconnectButton.ShrunkButtonImage = null;
      this.ReconnectButton.Size = new System.Drawing.Size(20, 20);
      this.ReconnectButton.TabIndex = 14;
      this.ReconnectButton.ToolTipText = null;
      this.ReconnectButton.ToolTipTitle = null;
      this.ReconnectButton.Click += new System.EventHandler(this.ReconnectButton_Click);
      // 
      // ChatDialog
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.CBPopOutEnabled = true;
      this.CollapsingRectangleMin = new System.Drawing.Rectangle(0, 0, 0, 156);
      this.Controls.Add(this.MarkerButton);
      this.Controls.Add(this.ReconnectButton);
      this.Controls.Add(this.FontButton);
      this.Controls.Add(this.ShareViewButton);
      this.Controls.Add(this.SwitchRoomsButton);
      this.Controls.Add(this.membersList);
      this.Controls.Add(this.textEntry1);
      this.Controls.Add(this.scrollingText1);
      this.Name = "ChatDialog";
      this.Size = new System.Drawing.Size(453, 157);
      this.TitleText = "Chat: Room";
      this.PreviewKeyDown += new PreviewKeyDownEventHandler(ChatDialog_PreviewKeyDown);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// scrollingText1 is the ChatText that shows messages and raises the navigation events
    /// forwarded above, and textEntry1 raises Submit when the user sends.
    /// </summary>
    private TextEntry textEntry1;
    private System.Windows.Forms.FontDialog fontDialog1;
    private System.Windows.Forms.ColorDialog colorDialog1;
    private ChatText scrollingText1;
    private GenericText membersList;
    private ToolButton SwitchRoomsButton;
    private ToolButton ShareViewButton;
    private ToolButton FontButton;
    private ToolButton MarkerButton;
    private ToolButton ReconnectButton;
  }
}
