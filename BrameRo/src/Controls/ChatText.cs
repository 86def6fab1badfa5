/*
 * Keeps a list of chat entries and paints them newest-first, from the bottom of the control
 * upward, as timestamped lines for messages, shared map coordinates, joins, leaves and map
 * markers. Every Draw also rebuilds a list of clickable hotspots, one per sender name, coordinate
 * link, join line or marker line, in the control's own coordinates. The mouse handlers test
 * pointer locations against these hotspots, so they reflect only what the last Draw painted. A
 * click raises CenterOnUser, MoveToExtent or MoveToPosition, depending on what the hotspot
 * carries. Adding an entry invalidates the parent so that a redraw follows.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using BrameRo.Utilities;
using BrameRo.Classes;

namespace BrameRo.Controls
{
    public partial class ChatText : BrameRo.Controls.Dialog.DialogChildBase
    {
        /// <summary>
        /// All entries in arrival order; Draw walks this list from the end, so the last item added
        /// is painted lowest.
        /// </summary>
        private List<ChatMessage> _chatMessages;
        /// <summary>
        /// Clickable regions from the most recent Draw only, offset by Left and Top so they match
        /// mouse event locations; cleared at the start of each Draw.
        /// </summary>
        private List<ChatHotspot> _hotspots;

        /// <summary>
        /// Raised with the sender name when a message name or a join line is clicked.
        /// </summary>
        public event StringEventHandler CenterOnUser;
        /// <summary>
        /// Raised with the hotspot's extent passed as the sender argument and empty event args.
        /// </summary>
        public event EventHandler MoveToExtent;
        public event PositionEventHandler MoveToPosition;

        /// <summary>
        /// Both lists are created before InitializeComponent so they exist before any event handler
        /// or Draw can touch them.
        /// </summary>
        public ChatText()
        {
            _chatMessages = new List<ChatMessage>();
            _hotspots = new List<ChatHotspot>();

            InitializeComponent();
        }
        
        /// <summary>
        /// Wraps raw text in a new entry; the parent, not this control, is invalidated, so the
        /// parent's repaint calls Draw.
        /// </summary>
        public void AppendText(string message)
        {
            _chatMessages.Add(new ChatMessage(message));

            _Parent.Invalidate();
        }

        public void AppendMessage(ChatMessage chatMsg)
        {
            _chatMessages.Add(chatMsg);

            _Parent.Invalidate();
        }

        /// <summary>
        /// Joins the unescaped Message text of every entry, whatever its activity, one per line;
        /// timestamps and sender names are not included.
        /// </summary>
        public string Conversation
        {
            get
            {
                System.Text.StringBuilder conversation = new System.Text.StringBuilder();

                foreach (ChatMessage chatMsg in _chatMessages)
                {
                    conversation.AppendLine(FormatUtility.UnescapeXml(chatMsg.Message));
                }

                return conversation.ToString();
            }
        }

        /// <summary>
        /// Layout runs bottom-up: each entry's full text is measured to find its wrapped height,
        /// bottom moves up by that height, and the pieces are drawn left to right at that new
        /// bottom.
        /// </summary>
        public override void Draw(System.Drawing.Graphics g)
        {
            base.Draw(g);

            // Running top edge of the next entry to draw; it starts at the control's bottom and
            // only decreases.
            float bottom = ControlRectF.Bottom;
            _hotspots.Clear();

            // Counting down from the last entry, so the newest entry sits at the bottom and older
            // ones stack above it.
            for (int c = _chatMessages.Count - 1; c >= 0; c--)
            {
                if (_chatMessages[c].Activity == ChatActivity.Message)
                {
                    StringFormat sfMeasure = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);

                    string lhs = _chatMessages[c].SentTimeShort + " ";
                    string mhs = "<" + _chatMessages[c].From + "> ";

                    // An empty sender gives "<" + "" + "> ", which is exactly 3 characters, so the
                    // bracketed name is dropped entirely.
                    if (mhs.Length == 3)
                    {
                        mhs = "";
                    }

                    string rhs = FormatUtility.UnescapeXml(_chatMessages[c].Message);
                    // Message lines wrap 130 pixels narrower than the control, while the other
                    // activity kinds below use the full width.
                    SizeF size = g.MeasureString(lhs + mhs+ rhs, this.Font, ControlRect.Width - 130, sfMeasure);

                    bottom -= size.Height;

                    // Stops once an entry would reach within 5 pixels of the parent's child area
                    // top. For example, with that top at 20 and a new bottom of 25 or less, this
                    // entry and all older ones are skipped and get no hotspots.
                    if (bottom <= _Parent.ChildControlsRect.Top + 5)
                    {
                        break;
                    }
                    
                    // Each piece is measured separately, using the whole entry's size as its
                    // layout box, so the pieces can be placed side by side.
                    SizeF uiSize = g.MeasureString(lhs, this.Font, size, sfMeasure);
                    SizeF userSize = g.MeasureString(mhs, this.Font, size, sfMeasure);
                    SizeF fromSize = g.MeasureString(rhs, this.Font, size, sfMeasure);

                    RectangleF uiRect = new RectangleF((float)this.ControlRectF.Left, bottom, uiSize.Width, uiSize.Height);
                    RectangleF userRect = new RectangleF((float)uiRect.Right, bottom, userSize.Width, userSize.Height);

                    // The sender-name hotspot is stored in control-relative coordinates by
                    // subtracting Left and Top. It is added even when the name part is empty.
                    _hotspots.Add(new ChatHotspot(new RectangleF(userRect.X - this.Left, userRect.Top - this.Top, userRect.Width, userRect.Height), _chatMessages[c].From));

                    RectangleF fromRect = new RectangleF(userRect.Right, bottom, fromSize.Width, fromSize.Height);

                    // The timestamp uses a darkened ForeColor and the name a brightened one; every
                    // piece gets a black shadow.
                    GraphicsUtility.DrawShadowedString(g, this.Font, uiRect, lhs, Color.Black, GraphicsUtility.Darken(this.ForeColor, 0.3), sfMeasure);
                    GraphicsUtility.DrawShadowedString(g, this.Font, userRect, mhs, Color.Black, GraphicsUtility.Brighten(this.ForeColor, 0.3), sfMeasure);
                    GraphicsUtility.DrawShadowedString(g, this.Font, fromRect, rhs, Color.Black, this.ForeColor, sfMeasure);

                    sfMeasure.Dispose();
                }
                else if (_chatMessages[c].Activity == ChatActivity.Extent)
                {
                    StringFormat sfMeasure = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);

                    string lhs = _chatMessages[c].SentTimeShort + " ";
                    string rhs = _chatMessages[c].From + " has sent you map coordinates";
                    // The link text is built from the sender, and its hotspot carries the entry's
                    // Extent rather than the sender.
                    SizeF size = g.MeasureString(lhs + rhs, this.Font, ControlRect.Width, sfMeasure);

                    bottom -= size.Height;

                    if (bottom <= _Parent.ChildControlsRect.Top + 5)
                    {
                        break;
                    }

                    SizeF uiSize = g.MeasureString(lhs, this.Font, size, sfMeasure);

                    // A bold, underlined copy of the font is made for the link and disposed after
                    // drawing.
                    Font underline = new Font(this.Font, FontStyle.Bold | FontStyle.Underline);
                    SizeF fromSize = g.MeasureString(rhs, underline, size, sfMeasure);

                    RectangleF uiRect = new RectangleF((float)this.ControlRectF.Left, bottom, uiSize.Width, uiSize.Height);
                    RectangleF fromRect = new RectangleF(uiRect.Right, bottom, fromSize.Width, fromSize.Height);

                    GraphicsUtility.DrawShadowedString(g, this.Font, uiRect, lhs, Color.Black, GraphicsUtility.Darken(this.ForeColor, 0.3), sfMeasure);
                    GraphicsUtility.DrawShadowedString(g, underline, fromRect, rhs, Color.Black, this.ForeColor, sfMeasure);

                    _hotspots.Add(new ChatHotspot(new RectangleF(fromRect.X - this.Left, fromRect.Top - this.Top, fromRect.Width, fromRect.Height), _chatMessages[c].Extent));
                   
                    underline.Dispose();
                    sfMeasure.Dispose();
                }
                else if (_chatMessages[c].Activity == ChatActivity.Join)
                {
                    StringFormat sfMeasure = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);

                    string lhs = _chatMessages[c].SentTimeShort + " ";
                    string rhs;
                    // A join by the local user names the room; a join by anyone else names the
                    // sender.
                    if (_chatMessages[c].IsMe)
                    {
                        rhs = "You have joined the '" + _chatMessages[c].Room + "' room.";
                    }
                    else
                    {
                        rhs = _chatMessages[c].From + " has joined the room.";
                    }

                    SizeF size = g.MeasureString(lhs + rhs, this.Font, ControlRect.Width, sfMeasure);

                    bottom -= size.Height;

                    if (bottom <= _Parent.ChildControlsRect.Top + 5)
                    {
                        break;
                    }

                    SizeF lhsSize = g.MeasureString(lhs, this.Font, size, sfMeasure);

                    Font bold = new Font(this.Font, FontStyle.Bold);
                    SizeF rhsSize = g.MeasureString(rhs, bold, size, sfMeasure);

                    RectangleF lhsRect = new RectangleF(this.ControlRectF.Left, bottom, lhsSize.Width, lhsSize.Height);
                    RectangleF rhsRect = new RectangleF(lhsRect.Right, bottom, rhsSize.Width, rhsSize.Height);

                    GraphicsUtility.DrawShadowedString(g, this.Font, lhsRect, lhs, Color.Black, GraphicsUtility.Darken(this.ForeColor, 0.3), sfMeasure);
                    GraphicsUtility.DrawShadowedString(g, bold, rhsRect, rhs, Color.Black, this.ForeColor, sfMeasure);

                    // The join hotspot carries From in both cases, so clicking it raises
                    // CenterOnUser.
                    _hotspots.Add(new ChatHotspot(new RectangleF(rhsRect.X - this.Left, rhsRect.Top - this.Top, rhsRect.Width, rhsRect.Height), _chatMessages[c].From));

                    bold.Dispose();
                    sfMeasure.Dispose();
                }
                else if (_chatMessages[c].Activity == ChatActivity.Leave)
                {
                    StringFormat sfMeasure = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);

                    string lhs = _chatMessages[c].SentTimeShort + " ";
                    // Leave lines are drawn in bold, but no hotspot is added for them, so they are
                    // not clickable.
                    string rhs;

                    if (_chatMessages[c].IsMe)
                    {
                        rhs = "You have left the '" + _chatMessages[c].Room + "' room.\r\n";
                    }
                    else
                    {
                        rhs = _chatMessages[c].From + " has left the room.";
                    }

                    SizeF size = g.MeasureString(lhs + rhs, this.Font, ControlRect.Width, sfMeasure);

                    bottom -= size.Height;

                    if (bottom <= _Parent.ChildControlsRect.Top + 5)
                    {
                        break;
                    }
                    
                    SizeF lhsSize = g.MeasureString(lhs, this.Font, size, sfMeasure);

                    Font bold = new Font(this.Font, FontStyle.Bold);
                    SizeF rhsSize = g.MeasureString(rhs, bold, size, sfMeasure);

                    RectangleF lhsRect = new RectangleF(this.ControlRectF.Left, bottom, lhsSize.Width, lhsSize.Height);
                    RectangleF rhsRect = new RectangleF(lhsRect.Right, bottom, rhsSize.Width, rhsSize.Height);

                    GraphicsUtility.DrawShadowedString(g, this.Font, lhsRect, lhs, Color.Black, GraphicsUtility.Darken(this.ForeColor, 0.3), sfMeasure);
                    GraphicsUtility.DrawShadowedString(g, bold, rhsRect, rhs, Color.Black, this.ForeColor, sfMeasure);

                    bold.Dispose();
                    sfMeasure.Dispose();
                }
                else if (_chatMessages[c].Activity == ChatActivity.Marker)
                {
                    StringFormat sfMeasure = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);

                    string lhs = _chatMessages[c].SentTimeShort + " ";
                    // The marker hotspot below carries the marker's Position, so clicking it
                    // raises MoveToPosition.
                    string rhs = _chatMessages[c].From + " has placed a marker on the map";
                    SizeF size = g.MeasureString(lhs + rhs, this.Font, ControlRect.Width, sfMeasure);

                    bottom -= size.Height;

                    if (bottom <= _Parent.ChildControlsRect.Top + 5)
                    {
                        break;
                    }
                    
                    SizeF lhsSize = g.MeasureString(lhs, this.Font, size, sfMeasure);

                    Font underline = new Font(this.Font, FontStyle.Bold | FontStyle.Underline);
                    SizeF rhsSize = g.MeasureString(rhs, underline, size, sfMeasure);

                    RectangleF lhsRect = new RectangleF(this.ControlRectF.Left, bottom, lhsSize.Width, lhsSize.Height);
                    RectangleF rhsRect = new RectangleF(lhsRect.Right, bottom, rhsSize.Width, rhsSize.Height);

                    GraphicsUtility.DrawShadowedString(g, this.Font, lhsRect, lhs, Color.Black, GraphicsUtility.Darken(this.ForeColor, 0.3), sfMeasure);
                    GraphicsUtility.DrawShadowedString(g, underline, rhsRect, rhs, Color.Black, this.ForeColor, sfMeasure);

                    _hotspots.Add(new ChatHotspot(new RectangleF(rhsRect.X - this.Left, rhsRect.Top - this.Top, rhsRect.Width, rhsRect.Height), _chatMessages[c].Marker.Position));

                    underline.Dispose();
                    sfMeasure.Dispose();
                }
            }
        }

        /// <summary>
        /// Font and color are read from application settings when the control loads, overriding any
        /// designer values.
        /// </summary>
        private void ScrollingText_Load(object sender, EventArgs e)
        {
            this.Font = BrameRo.Properties.Settings.Default.ChatDialogFont;
            this.ForeColor = BrameRo.Properties.Settings.Default.ChatDialogForeColor;
        }

        /// <summary>
        /// Shows a hand cursor while the pointer is over any hotspot, and the default cursor
        /// otherwise.
        /// </summary>
        private void ScrollingText_MouseMove(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;

            foreach (ChatHotspot hotspot in _hotspots)
            {
                if (hotspot.HotspotRect.Contains(e.Location))
                {
                    this.Cursor = Cursors.Hand;
                    break;
                }
            }
        }

        /// <summary>
        /// Only the first hotspot containing the click is handled. Within it, Extent is checked
        /// before User and User before Position, so a hotspot carrying several of them raises only
        /// one event. Events with no subscribers are skipped.
        /// </summary>
        private void ScrollingText_MouseUp(object sender, MouseEventArgs e)
        {
            foreach (ChatHotspot hotspot in _hotspots)
            {
                if (hotspot.HotspotRect.Contains(e.Location))
                {
                    if (hotspot.Extent != null)
                    {
                        if (this.MoveToExtent != null)
                        {
                            this.MoveToExtent(hotspot.Extent, System.EventArgs.Empty);
                        }
                    }
                    else if (hotspot.User != null)
                    {
                        if (this.CenterOnUser != null)
                        {
                            this.CenterOnUser(hotspot.User);
                        }

                    }
                    else if (hotspot.Position != null)
                    {
                        if (this.MoveToPosition != null)
                        {
                            this.MoveToPosition(hotspot.Position);
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Empties the entries but not the hotspots, which stay until the next Draw; no
        /// invalidation is requested here.
        /// </summary>
        internal void Clear()
        {
            _chatMessages.Clear();
        }
    }
}
