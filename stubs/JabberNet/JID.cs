// Stand-in for jabber-net's JID: an XMPP address, user@server/resource.
namespace jabber
{
    public class JID
    {
        public JID(string jid)
        {
            int slash = jid.IndexOf('/');
            string bare = slash < 0 ? jid : jid.Substring(0, slash);
            int at = bare.IndexOf('@');
            User = at < 0 ? null : bare.Substring(0, at);
            Server = bare.Substring(at + 1);
            Resource = slash < 0 ? null : jid.Substring(slash + 1);
        }

        public JID(string user, string server, string resource)
        {
            User = string.IsNullOrEmpty(user) ? null : user;
            Server = server;
            Resource = string.IsNullOrEmpty(resource) ? null : resource;
        }

        public string User { get; private set; }

        public string Server { get; private set; }

        public string Resource { get; private set; }

        /// <summary>
        /// The address without its resource: user@server.
        /// </summary>
        public string Bare
        {
            get { return User == null ? Server : User + "@" + Server; }
        }

        public override string ToString()
        {
            return Resource == null ? Bare : Bare + "/" + Resource;
        }

        public static implicit operator JID(string jid)
        {
            return jid == null ? null : new JID(jid);
        }
    }
}
