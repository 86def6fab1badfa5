// Stand-in for jabber-net's packets (jabber.protocol.*): XMPP stanzas as System.Xml elements.
// PacketDocument makes the typed packets below for the elements read from the server.
namespace jabber.protocol
{
    using System.Xml;
    using jabber.protocol.client;
    using jabber.protocol.iq;

    public delegate void ProtocolHandler(object sender, XmlElement rp);

    /// <summary>
    /// A stanza of the client namespace, addressed by its to and from attributes.
    /// </summary>
    public class Packet : XmlElement
    {
        internal const string ClientNS = "jabber:client";

        protected Packet(string localName, XmlDocument doc)
            : base("", localName, ClientNS, doc)
        {
        }

        public JID To
        {
            get { return HasAttribute("to") ? new JID(GetAttribute("to")) : null; }
            set { SetAttribute("to", value.ToString()); }
        }

        public JID From
        {
            get { return HasAttribute("from") ? new JID(GetAttribute("from")) : null; }
            set { SetAttribute("from", value.ToString()); }
        }

        public string ID
        {
            get { return GetAttribute("id"); }
            set { SetAttribute("id", value); }
        }
    }

    /// <summary>
    /// Creates the typed packets when elements are read or built in it.
    /// </summary>
    internal class PacketDocument : XmlDocument
    {
        public override XmlElement CreateElement(string prefix, string localName, string namespaceURI)
        {
            if (string.IsNullOrEmpty(prefix) && namespaceURI == Packet.ClientNS)
            {
                switch (localName)
                {
                    case "message": return new Message(this);
                    case "presence": return new Presence(this);
                    case "iq": return new IQ(this);
                }
            }
            if (string.IsNullOrEmpty(prefix) && namespaceURI == DiscoItems.NS)
            {
                if (localName == "query")
                    return new DiscoItems(this);
                if (localName == "item")
                    return new DiscoItem(this);
            }
            return base.CreateElement(prefix, localName, namespaceURI);
        }
    }
}

namespace jabber.protocol.client
{
    using System;
    using System.Xml;
    using jabber.protocol;

    public class Message : Packet
    {
        public Message(XmlDocument doc)
            : base("message", doc)
        {
        }

        /// <summary>
        /// The text of the body element; null when the message has none.
        /// </summary>
        public string Body
        {
            get
            {
                XmlElement body = this["body", ClientNS];
                return body == null ? null : body.InnerText;
            }
            set
            {
                XmlElement body = this["body", ClientNS];
                if (body == null)
                    body = (XmlElement)AppendChild(OwnerDocument.CreateElement("body", ClientNS));
                body.InnerText = value;
            }
        }
    }

    public enum PresenceType
    {
        available,
        unavailable,
        subscribe,
        subscribed,
        unsubscribe,
        unsubscribed,
        probe,
        error
    }

    public class Presence : Packet
    {
        public Presence(XmlDocument doc)
            : base("presence", doc)
        {
        }

        /// <summary>
        /// A presence without a type attribute is available.
        /// </summary>
        public PresenceType Type
        {
            get { return HasAttribute("type") ? (PresenceType)Enum.Parse(typeof(PresenceType), GetAttribute("type")) : PresenceType.available; }
            set
            {
                if (value == PresenceType.available)
                    RemoveAttribute("type");
                else
                    SetAttribute("type", value.ToString());
            }
        }
    }

    public enum IQType
    {
        get,
        set,
        result,
        error
    }

    public class IQ : Packet
    {
        public IQ(XmlDocument doc)
            : base("iq", doc)
        {
        }

        public IQType Type
        {
            get { return HasAttribute("type") ? (IQType)Enum.Parse(typeof(IQType), GetAttribute("type")) : IQType.get; }
            set { SetAttribute("type", value.ToString()); }
        }

        /// <summary>
        /// The first child element, the query the IQ carries.
        /// </summary>
        public XmlElement Query
        {
            get
            {
                foreach (XmlNode node in ChildNodes)
                {
                    if (node is XmlElement)
                        return (XmlElement)node;
                }
                return null;
            }
        }
    }
}

namespace jabber.protocol.iq
{
    using System.Xml;
    using jabber.protocol.client;

    /// <summary>
    /// A disco#items request (XEP-0030), such as the list of rooms on a conference host.
    /// </summary>
    public class DiscoItemsIQ : IQ
    {
        public DiscoItemsIQ(XmlDocument doc)
            : base(doc)
        {
            Type = IQType.get;
            AppendChild(doc.CreateElement("query", DiscoItems.NS));
        }
    }

    public class DiscoItems : XmlElement
    {
        internal const string NS = "http://jabber.org/protocol/disco#items";

        internal DiscoItems(XmlDocument doc)
            : base("", "query", NS, doc)
        {
        }
    }

    public class DiscoItem : XmlElement
    {
        internal DiscoItem(XmlDocument doc)
            : base("", "item", DiscoItems.NS, doc)
        {
        }

        public JID Jid
        {
            get { return new JID(GetAttribute("jid")); }
        }

        /// <summary>
        /// The item's name; an item without one (a room with no title) is named by the user part
        /// of its address.
        /// </summary>
        public string Named
        {
            get { return HasAttribute("name") ? GetAttribute("name") : Jid.User ?? Jid.Server; }
        }
    }
}
