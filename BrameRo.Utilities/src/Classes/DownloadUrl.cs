namespace BrameRo.Utilities.Classes {
    using System;
    /// <summary>
    /// A lightwieght little container to use for defining urls and authentication
    /// for downloading files.
    /// </summary>
    public class DownloadUrl {
        private Uri _uri;
        private bool _downloadOnce;
        private string _username = "";
        private string _password = "";
        private string _renameto = "";

        /// <summary>
        /// Constructor - a default/basic version of the resource.
        /// </summary>
        /// <param name="url">String Url to the resource</param>
        public DownloadUrl(string url) {
            // The Uri constructor throws on an empty or malformed string, so callers must filter
            // out blank URLs first, as the layer loaders do.
            _uri = new Uri(url);
        }

        /// <summary>
        /// Constructor - Creates a new object using the URI parameter as a resource path
        /// </summary>
        /// <param name="uri">Uri object pointing to a resource to download.</param>
        public DownloadUrl(Uri uri) {
            _uri = uri;
        }

        /// <summary>
        /// Constructor - Creates a new object with username and password credentials as well as the URI path to the resource.
        /// </summary>
        /// <param name="url">Url String</param>
        /// <param name="username">Username for authentication</param>
        /// <param name="password">Password for authentication</param>
        public DownloadUrl(string url, string username, string password) {
            _uri = new Uri(url);
            _username = username;
            _password = password;
        }

        /// <summary>
        /// Constructor - Creates a new object with username and password credentials as well as the URI path to the resource, and a 'rename to' path.
        /// </summary>
        /// <param name="url">Url String</param>
        /// <param name="username">Username for authentication</param>
        /// <param name="password">Password for authentication</param>
        /// <param name="renameTo">Path to relocate the URL'd resource. Allows for parameters in the string which are relative to the current date/time</param>
        public DownloadUrl(string url, string username, string password, string renameTo) {
            // Username, password and renameTo are stored as passed, so a null here replaces the
            // empty-string defaults.
            _uri = new Uri(url);
            _username = username;
            _password = password;
            _renameto = renameTo;
        }

        /// <summary>
        /// Constructor - Creates a new object with username and password credentials as well as the URI path to the resource.
        /// </summary>
        /// <param name="uri">Uri object pointing to a resource to download.</param>
        /// <param name="username">Username for authentication</param>
        /// <param name="password">Password for authentication</param>
        public DownloadUrl(Uri uri, string username, string password) {
            // This overload leaves RenameTo empty, meaning the resource is not relocated.
            _uri = uri;
            _username = username;
            _password = password;
        }

        /// <summary>
        /// URI to the location of the resource to retrive/download.
        /// </summary>
        public Uri Uri {
            get { return _uri; }
            set { _uri = value; }
        }

        /// <summary>
        /// Username to be used if authentication is requires when accessing the resource.
        /// </summary>
        public string UserName {
            get { return _username; }
            set { _username = value; }
        }

        /// <summary>
        /// Password to be used if authentication is required when accessing the resource.
        /// </summary>
        public string Password {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// This is the path to which the resource should be relocated to after retrieving it. Allows for 'parameters' such as %Y, %Y%M, %Y%M%D, %H:%m to be used as placeholders for the year, year/month, year/month/day format. The format does not have to be strictly an H:M hour minute as the actual parameters %H and %m do not have to be included, as long as the format all fits inside the box one way or another. Example %Y%M%D%H.%m, or %Y%M%D%H_%m_%Z are valid. They map back to the actual UTC time of the 'current harvest'.
        /// </summary>
        public string RenameTo {
            get { return _renameto; }
            set { _renameto = value; }
        }

        /// <summary>
        /// Indicates if a resource should only be downloaded once. A typical behavior is to download a resource
        /// at regular intervals to both download and update the application, however this behavior may not be desired
        /// and this flag gives the layer class the opporunity to not attempt to download the resource any more than the 
        /// first time instead of at a regular interval update.
        /// </summary>
        public bool DownloadOnce {
            // The flag defaults to false, so every resource is fetched again at each interval
            // unless this is set.
            get { return _downloadOnce; }
            set { _downloadOnce = value; }
        }
    }
}
