// Stand-in for jabber-net's jabber.connection: the XML stream over TCP, IQ tracking, and
// multi-user chat rooms (XEP-0045) joined through a JabberClient.
namespace jabber.connection
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Net.Sockets;
    using System.Security;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using jabber.client;
    using jabber.protocol;
    using jabber.protocol.client;

    public delegate void StanzaStreamHandler(object sender, StanzaStream stream);

    public delegate void IqCB(object sender, IQ iq, object data);

    public delegate void RoomEvent(Room room);

    /// <summary>
    /// One connection to the server: the socket, the XML stream read from it, and writes to it.
    /// </summary>
    public class StanzaStream
    {
        private const string StreamNS = "http://etherx.jabber.org/streams";

        private readonly TcpClient _tcp = new TcpClient();
        private readonly XmlDocument _document = new PacketDocument();
        private NetworkStream _net;
        private XmlReader _reader;

        internal void Open(string host, int port)
        {
            _tcp.Connect(host, port);
            _net = _tcp.GetStream();
        }

        /// <summary>
        /// Opens a stream to the server (again after authentication) and reads the server's header.
        /// </summary>
        internal void Start(string server)
        {
            Write("<?xml version='1.0'?><stream:stream to='" + SecurityElement.Escape(server)
                + "' xmlns='jabber:client' xmlns:stream='" + StreamNS + "' version='1.0'>");
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.CloseInput = false;
            settings.DtdProcessing = DtdProcessing.Prohibit;
            _reader = XmlReader.Create(_net, settings);
            _reader.MoveToContent();
        }

        /// <summary>
        /// Reads the next top-level element; null when the server ends the stream. The reader
        /// stops at the element's end, so it never waits for data the server has not sent.
        /// </summary>
        internal XmlElement Read()
        {
            while (_reader.Read())
            {
                if (_reader.NodeType == XmlNodeType.EndElement)
                    return null;
                if (_reader.NodeType == XmlNodeType.Element)
                {
                    using (XmlReader element = _reader.ReadSubtree())
                    {
                        element.Read();
                        return (XmlElement)_document.ReadNode(element);
                    }
                }
            }
            return null;
        }

        internal void Write(string xml)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            lock (_tcp)
                _net.Write(bytes, 0, bytes.Length);
        }

        internal void Close(bool clean)
        {
            try
            {
                if (clean && _net != null)
                    Write("</stream:stream>");
            }
            catch (IOException)
            {
            }
            _tcp.Close();
        }
    }

    /// <summary>
    /// Sends IQs and hands each answer (or null when the connection closes first) to its callback.
    /// </summary>
    public class IQTracker
    {
        private readonly JabberClient _client;
        private readonly Dictionary<string, KeyValuePair<IqCB, object>> _pending = new Dictionary<string, KeyValuePair<IqCB, object>>();
        private int _lastID;

        internal IQTracker(JabberClient client)
        {
            _client = client;
        }

        public void BeginIQ(IQ iq, IqCB cb, object cbArg)
        {
            if (iq.ID == "")
                iq.ID = "jn" + Interlocked.Increment(ref _lastID);
            lock (_pending)
                _pending[iq.ID] = new KeyValuePair<IqCB, object>(cb, cbArg);
            try
            {
                _client.Write(iq);
            }
            catch
            {
                lock (_pending)
                    _pending.Remove(iq.ID);
                throw;
            }
        }

        internal void Receive(IQ iq)
        {
            KeyValuePair<IqCB, object> entry;
            if (iq.Type != IQType.result && iq.Type != IQType.error)
                return;
            lock (_pending)
            {
                if (!_pending.TryGetValue(iq.ID, out entry))
                    return;
                _pending.Remove(iq.ID);
            }
            _client.Post(() => { if (entry.Key != null) entry.Key(this, iq, entry.Value); });
        }

        internal void Clear()
        {
            List<KeyValuePair<IqCB, object>> entries;
            lock (_pending)
            {
                entries = new List<KeyValuePair<IqCB, object>>(_pending.Values);
                _pending.Clear();
            }
            foreach (KeyValuePair<IqCB, object> entry in entries)
                _client.Post(() => { if (entry.Key != null) entry.Key(this, null, entry.Value); });
        }
    }

    /// <summary>
    /// Hands the presence its client receives to the rooms it made.
    /// </summary>
    public class ConferenceManager : Component
    {
        private readonly List<Room> _rooms = new List<Room>();
        private JabberClient _stream;

        public JabberClient Stream
        {
            get { return _stream; }
            set
            {
                if (_stream != null)
                {
                    _stream.OnPresence -= Stream_OnPresence;
                    _stream.OnDisconnect -= Stream_OnDisconnect;
                }
                _stream = value;
                if (_stream != null)
                {
                    _stream.OnPresence += Stream_OnPresence;
                    _stream.OnDisconnect += Stream_OnDisconnect;
                }
            }
        }

        /// <summary>
        /// The room room@conference-server, entered under the nickname given as the resource.
        /// </summary>
        public Room GetRoom(JID roomAndNick)
        {
            foreach (Room room in _rooms)
            {
                if (room.JID.ToString() == roomAndNick.ToString())
                    return room;
            }
            Room created = new Room(this, roomAndNick);
            _rooms.Add(created);
            return created;
        }

        private void Stream_OnPresence(object sender, Presence pres)
        {
            foreach (Room room in _rooms.ToArray())
            {
                if (pres.From != null && string.Equals(room.JID.Bare, pres.From.Bare, StringComparison.OrdinalIgnoreCase))
                    room.Receive(pres);
            }
        }

        private void Stream_OnDisconnect(object sender)
        {
            foreach (Room room in _rooms)
                room.Receive(null);
        }
    }

    /// <summary>
    /// A multi-user chat room: joined with presence to room@server/nick, spoken to with group-chat
    /// messages. Other members' presence and messages reach the client's OnPresence and OnMessage.
    /// </summary>
    public class Room
    {
        private const string MucNS = "http://jabber.org/protocol/muc";

        private readonly ConferenceManager _manager;
        private bool _joining;

        internal Room(ConferenceManager manager, JID roomAndNick)
        {
            _manager = manager;
            JID = roomAndNick;
        }

        public event RoomEvent OnJoin;

        public JID JID { get; private set; }

        /// <summary>
        /// When this join creates the room, its default configuration is accepted, which opens it.
        /// </summary>
        public bool DefaultConfig { get; set; }

        public bool IsParticipating { get; private set; }

        private JabberClient Client
        {
            get { return _manager.Stream; }
        }

        /// <summary>
        /// Asks to enter the room, without its history (members announce themselves afresh);
        /// OnJoin is raised when the server confirms.
        /// </summary>
        public void Join()
        {
            XmlDocument doc = Client.Document;
            Presence pres = new Presence(doc);
            pres.To = JID;
            XmlElement x = (XmlElement)pres.AppendChild(doc.CreateElement("x", MucNS));
            ((XmlElement)x.AppendChild(doc.CreateElement("history", MucNS))).SetAttribute("maxstanzas", "0");
            _joining = true;
            Client.Write(pres);
        }

        /// <summary>
        /// Leaves the room; does nothing when the room was not joined.
        /// </summary>
        public void Leave(string reason)
        {
            if (!_joining && !IsParticipating)
                return;
            _joining = false;
            IsParticipating = false;
            Presence pres = new Presence(Client.Document);
            pres.To = JID;
            pres.Type = PresenceType.unavailable;
            if (!string.IsNullOrEmpty(reason))
                pres.AppendChild(Client.Document.CreateElement("status", Packet.ClientNS)).InnerText = reason;
            Client.Write(pres);
        }

        public void PublicMessage(string body)
        {
            Message msg = new Message(Client.Document);
            msg.To = JID.Bare;
            msg.SetAttribute("type", "groupchat");
            msg.Body = body;
            Client.Write(msg);
        }

        /// <summary>
        /// Follows this member's own presence in the room; null when the connection closed.
        /// </summary>
        internal void Receive(Presence pres)
        {
            if (pres != null && (pres.From.Resource != JID.Resource || (!_joining && !IsParticipating)))
                return;
            // While joining, an unavailable presence is the answer to an earlier Leave (a refused
            // join is an error presence).
            if (pres != null && _joining && pres.Type == PresenceType.unavailable)
                return;
            if (pres == null || pres.Type == PresenceType.unavailable || pres.Type == PresenceType.error)
            {
                XmlElement error = pres == null ? null : pres["error", Packet.ClientNS];
                if (_joining && error != null && error.FirstChild != null)
                    Client.RaiseError(new Exception("Could not join the chat room " + JID.User + ": " + error.FirstChild.LocalName));
                _joining = false;
                IsParticipating = false;
                return;
            }
            if (IsParticipating)
                return;
            _joining = false;
            IsParticipating = true;
            if (DefaultConfig && HasStatus(pres, "201"))
            {
                IQ iq = new IQ(Client.Document);
                iq.Type = IQType.set;
                iq.To = JID.Bare;
                XmlElement query = (XmlElement)iq.AppendChild(Client.Document.CreateElement("query", MucNS + "#owner"));
                ((XmlElement)query.AppendChild(Client.Document.CreateElement("x", "jabber:x:data"))).SetAttribute("type", "submit");
                Client.Tracker.BeginIQ(iq, null, null);
            }
            if (OnJoin != null)
                OnJoin(this);
        }

        private static bool HasStatus(Presence pres, string code)
        {
            foreach (XmlElement status in pres.GetElementsByTagName("status", MucNS + "#user"))
            {
                if (status.GetAttribute("code") == code)
                    return true;
            }
            return false;
        }
    }
}
