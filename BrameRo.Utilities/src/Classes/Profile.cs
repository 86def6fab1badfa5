using System;
using System.Globalization;
using System.Net;
using System.Xml;

namespace BrameRo.Utilities.Classes
{
    /// <summary>
    /// The member's community profile as the web service answers it:
    /// &lt;profile&gt;&lt;username/&gt;&lt;status/&gt;&lt;points/&gt;&lt;rank/&gt;&lt;ranklevel/&gt;&lt;picture&gt;image URL&lt;/picture&gt;
    /// &lt;latitude/&gt;&lt;longitude/&gt;&lt;member&gt;trial&lt;/member&gt;&lt;trialexpires&gt;yyyy-MM-dd&lt;/trialexpires&gt;&lt;/profile&gt;.
    /// A member is a trial user unless &lt;member&gt; names another membership.
    /// </summary>
    public class Profile
    {
        private string _url;
        private string _userName = "";
        private string _status = "";
        private int _points;
        private string _rank = "";
        private int _rankLevel;
        private string _picture = "";
        private Position _position;
        private bool _isTrialUser = true;
        private DateTime _trialExpires = DateTime.MinValue;

        /// <summary>
        /// Raised on the loading thread once a profile has been read.
        /// </summary>
        public event EventHandler ProfileUpdated;

        /// <summary>
        /// Only the address is stored here. Nothing is fetched until LoadProfile runs, so until
        /// then every property keeps its default and IsTrialUser is true.
        /// </summary>
        public Profile(string url)
        {
            _url = url;
        }

        public string UserName
        {
            get { return _userName; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public int Points
        {
            get { return _points; }
        }

        public string Rank
        {
            get { return _rank; }
        }

        public int RankLevel
        {
            get { return _rankLevel; }
        }

        /// <summary>
        /// The local file the profile picture was downloaded to; the reader deletes it.
        /// </summary>
        public string Picture
        {
            get { return _picture; }
        }

        public Position Position
        {
            get { return _position; }
        }

        public bool IsTrialUser
        {
            get { return _isTrialUser; }
        }

        public DateTime TrialExpires
        {
            get { return _trialExpires; }
        }

        /// <summary>
        /// Reads the profile (a WaitCallback, run on the thread pool). A failure is logged and
        /// leaves the profile as it was.
        /// </summary>
        public void LoadProfile(object threadContext)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, a DOCTYPE in the answer cannot make the parser fetch external
                // DTDs or entities.
                doc.XmlResolver = null;
                // The download and parse come before any field is written, so a network or XML
                // failure leaves every property unchanged.
                using (WebClient client = new WebClient())
                {
                    doc.LoadXml(client.DownloadString(_url));
                }
                XmlElement profile = doc.DocumentElement;

                _userName = Text(profile, "username");
                // An empty or missing status keeps the current value, which may have been set
                // locally.
                if (Text(profile, "status").Length > 0)
                {
                    _status = Text(profile, "status");
                }
                // TryParse writes 0 on failure, so a missing or non-numeric value resets the count
                // to 0 rather than keeping the old one.
                Int32.TryParse(Text(profile, "points"), out _points);
                _rank = Text(profile, "rank");
                Int32.TryParse(Text(profile, "ranklevel"), out _rankLevel);
                // Membership is compared ignoring case. Only a non-empty value other than trial
                // clears the trial flag.
                _isTrialUser = Text(profile, "member").Length == 0 || Text(profile, "member").ToLower() == "trial";
                if (!DateTime.TryParseExact(Text(profile, "trialexpires"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _trialExpires))
                {
                    _trialExpires = DateTime.MinValue;
                }

                double latitude, longitude;
                // Cleared first, so a profile lacking either coordinate ends with a null Position.
                // The invariant culture means 40.5 parses whatever the machine's decimal separator
                // is.
                _position = null;
                if (Double.TryParse(Text(profile, "latitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out latitude) &&
                    Double.TryParse(Text(profile, "longitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
                {
                    _position = new Position(latitude, longitude);
                    _position.Name = _userName;
                }

                // A picture that cannot be fetched leaves Picture empty; the rest still counts.
                _picture = "";
                if (Text(profile, "picture").Length > 0)
                {
                    try
                    {
                        string file = IOUtility.GetTempFileName();
                        using (WebClient client = new WebClient())
                        {
                            client.DownloadFile(Text(profile, "picture"), file);
                        }
                        _picture = file;
                    }
                    catch (Exception ex)
                    {
                        ErrorUtility.LogError(ex);
                    }
                }

                // Raised only when everything above succeeded. An exception thrown by a handler
                // lands in the outer catch and is logged as a load failure.
                if (ProfileUpdated != null)
                {
                    ProfileUpdated(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error loading profile.", ex));
            }
        }

        /// <summary>
        /// Returns the first child element with this name, trimmed, or an empty string when there
        /// is none.
        /// </summary>
        private static string Text(XmlElement parent, string name)
        {
            XmlNode node = parent[name];
            return node == null ? "" : node.InnerText.Trim();
        }
    }
}
