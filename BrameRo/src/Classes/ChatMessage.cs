using System;
using jabber.protocol.client;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using System.Xml;

namespace BrameRo.Classes
{
    public class ChatMessage
    {

        // ************************ PRIVATE MEMBERS ********************* //

        private jabber.protocol.client.Message _jabberMessage;
        private DateTime _sentTime;
        private string _from;
        private string _rank;
        private int _rankLevel;
        private string _message;
        private ChatActivity _activity;
        private Position _position;
        private TatukGIS_DK.IXGIS_Extent _extent;
        private string _room;
        private Marker _marker;

        // ************************** CONSTRUCTORS ********************** //

        public ChatMessage(string msg)
        {
            _jabberMessage = null;
            _sentTime = DateTime.Now;
            _from = "";
            _rank = "";
            // -1 marks a sender with no rank level, the same value ParsePosition uses when rank
            // data is absent.
            _rankLevel = -1;
            _room = "";
            _message = msg;
            _activity = ChatActivity.Message;
            _position = null;
            _marker = null;
        }

        public ChatMessage(jabber.protocol.client.Message msg)
        {
            _jabberMessage = msg;
            // Only the resource part of the sender's address is kept, and IsMe compares against
            // that.
            _from = msg.From.Resource;
            _message = msg.Body ?? "";
            // This records the time the object is built, not any timestamp carried by the message.
            _sentTime = DateTime.Now;
            // Fields not set in this constructor keep their defaults unless a parser sets them:
            // _room, _rank, _marker and _extent are null, and _rankLevel is 0.
            _position = null;

            // The first matching prefix and suffix pair decides the activity. "<position" and
            // "<marker" leave the tag open so attributes can follow, while the others must be bare
            // tags with nothing inside the opening tag.
            if (_message.StartsWith("<position") && _message.EndsWith("</position>"))
            {
                _activity = ChatActivity.Position;
                ParsePosition(_message);
            }
            else if (_message.StartsWith("<extent>") && _message.EndsWith("</extent>"))
            {
                _activity = ChatActivity.Extent;
                ParseExtent(_message);
            }
            else if (_message.StartsWith("<join>") && _message.EndsWith("</join>"))
            {
                _activity = ChatActivity.Join;
                ParseRoom(_message);
            }
            else if (_message.StartsWith("<leave>") && _message.EndsWith("</leave>"))
            {
                _activity = ChatActivity.Leave;
                ParseRoom(_message);
            }
            else if (_message.StartsWith("<marker") && _message.EndsWith("</marker>"))
            {
                _activity = ChatActivity.Marker;
                ParseMarker(_message);
            }
            else
            {
                _activity = ChatActivity.Message;
            }
        }

        // ************* PUBLIC ACCESSORS ********************* //

        /// <summary>
        /// Gets or sets the user's rank in the group.
        /// </summary>
        /// <value>The user's rank in the group.</value>
        public string Rank
        {
            get { return _rank; }
            set { _rank = value; }
        }

        /// <summary>
        /// Gets or sets the integer representing the user's rank level.
        /// </summary>
        /// <value>The integer representing the user's rank level.</value>
        public int RankLevel
        {
            get { return _rankLevel; }
            set { _rankLevel = value; }
        }

        /// <summary>
        /// Gets a bool that states if this message is from the user.
        /// </summary>
        public bool IsMe
        {
            get
            {
                // True only when the sender name equals the configured Username exactly, including
                // case.
                return _from == Properties.Settings.Default.Username;
            }
        }

        /// <summary>
        /// Gets a short string of the message sent time.
        /// </summary>
        /// <value>A short string of the message sent time.</value>
        public string SentTimeShort
        {
            get 
            {
                // The "t" specifier gives only the first letter of the AM/PM designator. 3:07 PM
                // is shown as "3:07p".
                return _sentTime.ToString("h:mmt").ToLower();
            }
        }

        /// <summary>
        /// Gets or sets the jabber message.
        /// </summary>
        /// <value>The jabber message.</value>
        public jabber.protocol.client.Message JabberMessage
        {
            get { return _jabberMessage; }
            set { _jabberMessage = value; }
        }

        /// <summary>
        /// Gets or sets who this message is from.
        /// </summary>
        /// <value>Who this message is from.</value>
        public string From
        {
            get { return _from; }
            set { _from = value; }
        }

        /// <summary>
        /// Gets or sets the room.
        /// </summary>
        /// <value>The room.</value>
        public string Room
        {
            get { return _room; }
            set { _room = value; }
        }

        /// <summary>
        /// Gets or sets the message sent.
        /// </summary>
        /// <value>The message sent.</value>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// Gets or sets the time message was sent.
        /// </summary>
        /// <value>The time message was sent.</value>
        public DateTime SentTime
        {
            get { return _sentTime; }
            set { _sentTime = value; }
        }

        /// <summary>
        /// Gets or sets the activity taken with the message.
        /// </summary>
        /// <value>The activity taken with the message.</value>
        public ChatActivity Activity
        {
            get { return _activity; }
            set { _activity = value; }
        }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>The position.</value>
        public Position Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Gets or sets the marker.
        /// </summary>
        /// <value>The marker.</value>
        public Marker Marker
        {
            get { return _marker; }
            set { _marker = value; }
        }

        /// <summary>
        /// Gets or sets the extent.
        /// </summary>
        /// <value>The extent.</value>
        public TatukGIS_DK.IXGIS_Extent Extent
        {
            get { return _extent; }
            set { _extent = value; }
        }

        // ******************** PRIVATE HELPERS *************************** //

        /// <summary>
        /// Helper to parse a room message.
        /// </summary>
        /// <param name="msg">The message.</param>
        private void ParseRoom(string msg)
        {
            try
            {
                // The room is the text between the first ">" and the first "</". For
                // "<join>ops</join>" that is Substring(6, 9 - 5 - 1), which gives "ops". On
                // failure _room keeps its prior value.
                _room = msg.Substring(msg.IndexOf(">") + 1, msg.IndexOf("</") - msg.IndexOf(">") - 1);
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error parsing room. XML=\"" + msg + "\".", ex));
            }
        }

        /// <summary>
        /// Helper to parse a marker message.
        /// </summary>
        /// <param name="msg">The message.</param>
        private void ParseMarker(string msg)
        {
            try
            {
                // Load the characters into an xml document so we can parse out the data.
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities named in the
                // message text.
                doc.XmlResolver = null;
                doc.LoadXml(msg);

                // parse attributes
                string[] coordinates = doc.DocumentElement.InnerText.Split(new char[] { ',' });
                double lat = double.Parse(coordinates[0]);
                double lon = double.Parse(coordinates[1]);
                string time = doc.DocumentElement.GetAttribute("time");
                string icon = doc.DocumentElement.GetAttribute("icon");
                string size = doc.DocumentElement.GetAttribute("size");
                string pos = doc.DocumentElement.GetAttribute("position");
                string title = doc.DocumentElement.GetAttribute("title");
                string info = doc.DocumentElement.GetAttribute("info");

                // create the marker with the params
                _marker = new Marker(lon, lat);
                // A missing or unparsable time is ignored, and the rest of the marker is still
                // kept.
                try
                {
                    _marker.Time = DateTime.Parse(time);
                }
                catch { }
                _marker.Icon = icon;
                _marker.IconSize = size;
                _marker.IconPosition = pos;
                _marker.Title = title;
                _marker.Info = info;
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error parsing shared marker. XML=\"" + msg + "\".", ex));
                // Activity stays Marker even when parsing fails, so readers of Marker must expect
                // null.
                _marker = null;
            }
        }

        /// <summary>
        /// Helper to parse an extent message.
        /// </summary>
        private void ParseExtent(string msg)
        {

            // The extent is created before parsing, so a failed parse still leaves a non-null
            // extent holding whatever values were set before the error.
            _extent = new TatukGIS_DK.XGIS_ExtentClass();

            try
            {
                // The body must read "xmin,ymin xmax,ymax", with one space between corners.
                // "<extent>-98,34 -96,36</extent>" gives XMin -98, YMin 34, XMax -96, YMax 36.
                string xml = msg.Substring(msg.IndexOf(">") + 1, msg.IndexOf("</") - msg.IndexOf(">") - 1);
                string[] pts = xml.Split(new char[] { ' ' });
                string[] c = pts[0].Split(new char[] { ',' });
                _extent.XMin = double.Parse(c[0]);
                _extent.YMin = double.Parse(c[1]);
                c = pts[1].Split(new char[] { ',' });
                _extent.XMax = double.Parse(c[0]);
                _extent.YMax = double.Parse(c[1]);

            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error parsing shared extent. XML=\"" + msg + "\".", ex));
            }
        }

        /// <summary>
        /// Helper to parse a position message.
        /// </summary>
        /// <param name="msg">The message.</param>
        private void ParsePosition(string msg)
        {
            try
            {
                // Load the characters into an xml document so we can parse out the position.
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(msg);

                // parse attributes
                string[] coordinates = doc.DocumentElement.InnerText.Split(new char[] { ',' });
                double lat = double.Parse(coordinates[0]);
                double lon = double.Parse(coordinates[1]);
                // Direction is required. A missing attribute yields "", which double.Parse
                // rejects, and that drops the whole position.
                double dir = double.Parse(doc.DocumentElement.GetAttribute("direction"));
                string sts = doc.DocumentElement.GetAttribute("status");
                // Rank is applied only when both rank and level are present. Otherwise the sender
                // is treated as unranked, with "" and -1.
                if (doc.DocumentElement.GetAttribute("rank") != "" && doc.DocumentElement.GetAttribute("level") != "")
                {
                    _rank = doc.DocumentElement.GetAttribute("rank");
                    _rankLevel = int.Parse(doc.DocumentElement.GetAttribute("level"));
                }
                else
                {
                    _rankLevel = -1;
                    _rank = "";
                }

                // create the position with the params
                _position = new Position(lon, lat);
                _position.Direction = dir;
                _position.Status = sts;

                
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error parsing user position. XML=\"" + msg + "\".", ex));
                // Any parse failure leaves Position null while Activity is still Position.
                _position = null;
            }
        }

    }
}
