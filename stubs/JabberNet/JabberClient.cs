// Stand-in for jabber-net's JabberClient: an XMPP client over TCP (SASL PLAIN, in-band
// registration, resource binding, stanzas in and out) raising its events on InvokeControl's thread.
namespace bedrock
{
    using System;

    public delegate void ObjectHandler(object sender);

    public delegate void ExceptionHandler(object sender, Exception ex);
}

namespace jabber.client
{
    using System;
    using System.ComponentModel;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using jabber.connection;
    using jabber.protocol;
    using jabber.protocol.client;
    using Control = System.Windows.Forms.Control;
    using MethodInvoker = System.Windows.Forms.MethodInvoker;

    public delegate void MessageHandler(object sender, Message msg);

    public delegate void PresenceHandler(object sender, Presence pres);

    public delegate void IQHandler(object sender, IQ iq);

    public class JabberClient : Component
    {
        private const string SaslNS = "urn:ietf:params:xml:ns:xmpp-sasl";
        private const string BindNS = "urn:ietf:params:xml:ns:xmpp-bind";
        private const string RegisterNS = "jabber:iq:register";

        private readonly XmlDocument _document = new PacketDocument();
        private readonly IQTracker _tracker;
        private StanzaStream _stream;

        public JabberClient(IContainer container)
        {
            container.Add(this);
            _tracker = new IQTracker(this);
            Port = 5222;
        }

        public event StanzaStreamHandler OnConnect;
        public event bedrock.ObjectHandler OnAuthenticate;
        public event ProtocolHandler OnAuthError;
        public event IQHandler OnRegistered;
        public event bedrock.ObjectHandler OnDisconnect;
        public event bedrock.ExceptionHandler OnError;
        public event MessageHandler OnMessage;
        public event PresenceHandler OnPresence;

        public string User { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The server's domain, which is also the host connected to.
        /// </summary>
        public string Server { get; set; }

        public int Port { get; set; }

        public string Resource { get; set; }

        /// <summary>
        /// The control on whose thread the events are raised; without one (or before its handle
        /// exists) they are raised on the connection's thread.
        /// </summary>
        public Control InvokeControl { get; set; }

        // Stored only: the local server runs without TLS or compression, and this client neither
        // reconnects nor pings by itself.
        public bool AutoStartTLS { get; set; }

        public bool AutoStartCompression { get; set; }

        public bool PlaintextAuth { get; set; }

        public float AutoReconnect { get; set; }

        public float KeepAlive { get; set; }

        public X509Certificate LocalCertificate { get; set; }

        public XmlDocument Document
        {
            get { return _document; }
        }

        public IQTracker Tracker
        {
            get { return _tracker; }
        }

        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// Connects and logs in on a thread of its own; OnConnect, then OnAuthenticate or
        /// OnAuthError, report how far it got. An open connection is closed first.
        /// </summary>
        public void Connect()
        {
            Close(true);
            StanzaStream stream = new StanzaStream();
            _stream = stream;
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start(stream);
        }

        public void Close()
        {
            Close(true);
        }

        /// <summary>
        /// Closes the connection (ending the stream first when clean) and raises OnDisconnect.
        /// </summary>
        public void Close(bool clean)
        {
            StanzaStream stream = Interlocked.Exchange(ref _stream, null);
            if (stream == null)
                return;
            stream.Close(clean);
            Disconnected();
        }

        /// <summary>
        /// Registers the account jid.User with this client's Password (XEP-0077) on the open
        /// connection, which may not be logged in yet; OnRegistered receives the server's answer.
        /// </summary>
        public void Register(JID jid)
        {
            IQ iq = new IQ(_document);
            iq.Type = IQType.set;
            iq.To = new JID(null, jid.Server, null);
            XmlElement query = (XmlElement)iq.AppendChild(_document.CreateElement("query", RegisterNS));
            query.AppendChild(_document.CreateElement("username", RegisterNS)).InnerText = jid.User;
            query.AppendChild(_document.CreateElement("password", RegisterNS)).InnerText = Password;
            _tracker.BeginIQ(iq, Registered, null);
        }

        internal void Write(XmlElement packet)
        {
            StanzaStream stream = _stream;
            if (stream == null)
                throw new InvalidOperationException("Not connected to the chat server.");
            stream.Write(packet.OuterXml);
        }

        /// <summary>
        /// Runs the action on InvokeControl's thread, or at once without one.
        /// </summary>
        internal void Post(MethodInvoker action)
        {
            Control control = InvokeControl;
            if (control != null && control.IsHandleCreated)
                control.BeginInvoke(action);
            else
                action();
        }

        internal void RaiseError(Exception ex)
        {
            Post(() => { if (OnError != null) OnError(this, ex); });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close(false);
            base.Dispose(disposing);
        }

        private void Run(object state)
        {
            StanzaStream stream = (StanzaStream)state;
            try
            {
                stream.Open(Server, Port);
                Post(() => { if (OnConnect != null) OnConnect(this, stream); });
                stream.Start(Server);
                stream.Read();
                string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes("\0" + User + "\0" + Password));
                stream.Write("<auth xmlns='" + SaslNS + "' mechanism='PLAIN'>" + credentials + "</auth>");
                XmlElement element;
                while ((element = stream.Read()) != null)
                    Receive(stream, element);
            }
            catch (Exception ex)
            {
                if (_stream == stream)
                    RaiseError(ex);
            }
            if (Interlocked.CompareExchange(ref _stream, null, stream) == stream)
            {
                stream.Close(false);
                Disconnected();
            }
        }

        private void Receive(StanzaStream stream, XmlElement element)
        {
            if (element.NamespaceURI == SaslNS && element.LocalName == "success")
            {
                stream.Start(Server);
                stream.Read();
                Bind(Resource);
            }
            else if (element.NamespaceURI == SaslNS && element.LocalName == "failure")
            {
                // The failure is handed on with its condition (such as not-authorized) as its last
                // child; the server's optional descriptive text is dropped.
                XmlElement text = element["text", SaslNS];
                if (text != null)
                    element.RemoveChild(text);
                Post(() => { if (OnAuthError != null) OnAuthError(this, element); });
            }
            else if (element is IQ)
            {
                _tracker.Receive((IQ)element);
            }
            else if (element is Message)
            {
                // Only messages with a body are raised (not a room's subject, not errors): the
                // handlers read Body.
                Message msg = (Message)element;
                if (msg.Body != null && msg.GetAttribute("type") != "error")
                    Post(() => { if (OnMessage != null) OnMessage(this, msg); });
            }
            else if (element is Presence)
            {
                Presence pres = (Presence)element;
                Post(() => { if (OnPresence != null) OnPresence(this, pres); });
            }
            else if (element.LocalName == "error")
            {
                RaiseError(new Exception("Chat server error: " + element.FirstChild.LocalName));
            }
        }

        private void Bind(string resource)
        {
            IQ iq = new IQ(_document);
            iq.Type = IQType.set;
            XmlElement bind = (XmlElement)iq.AppendChild(_document.CreateElement("bind", BindNS));
            if (!string.IsNullOrEmpty(resource))
                bind.AppendChild(_document.CreateElement("resource", BindNS)).InnerText = resource;
            _tracker.BeginIQ(iq, Bound, resource);
        }

        private void Bound(object sender, IQ iq, object resource)
        {
            if (iq == null)
                return;
            if (iq.Type == IQType.result)
            {
                IsAuthenticated = true;
                if (OnAuthenticate != null)
                    OnAuthenticate(this);
            }
            else if (resource != null)
            {
                // The server refused the resource: let it choose one.
                Bind(null);
            }
            else
            {
                RaiseError(new Exception("The chat server refused to bind a resource."));
            }
        }

        private void Registered(object sender, IQ iq, object state)
        {
            if (iq != null && OnRegistered != null)
                OnRegistered(this, iq);
        }

        private void Disconnected()
        {
            IsAuthenticated = false;
            _tracker.Clear();
            Post(() => { if (OnDisconnect != null) OnDisconnect(this); });
        }
    }
}
