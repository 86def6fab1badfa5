using System;
using System.IO;
using System.Net;

namespace BrameRo.Net
{
    /// <summary>
    /// The FTP upload of screen captures, over the framework's FtpWebRequest: each command is a
    /// request of its own on the server, in the directory chosen by ChangeDir (relative to the
    /// log-in directory). An empty user name logs in anonymously.
    /// </summary>
    public class FTP
    {
        private const int ChunkSize = 32768;

        private string _host;
        private int _port;
        private NetworkCredential _credentials;
        private string _directory = "";
        private bool _connected;
        private bool _passiveMode = true;

        private FileStream _uploadFile;
        private FtpWebRequest _uploadRequest;
        private Stream _uploadStream;

        public FTP(string host, int port, string username, string password)
        {
            _host = host;
            _port = port;
            if (!String.IsNullOrEmpty(username))
                _credentials = new NetworkCredential(username, password ?? "");
        }

        public bool PassiveMode
        {
            get { return _passiveMode; }
            set { _passiveMode = value; }
        }

        public bool IsConnected
        {
            get { return _connected; }
        }

        /// <summary>
        /// Logs in once to check the server and the account; a refusal throws a WebException.
        /// </summary>
        public void Connect()
        {
            Send(Request("", WebRequestMethods.Ftp.PrintWorkingDirectory));
            _connected = true;
        }

        /// <summary>
        /// A path starting with '/' is taken from the log-in directory, any other from the current
        /// one. The directory must exist.
        /// </summary>
        public void ChangeDir(string directory)
        {
            string target = directory.StartsWith("/") ? directory.Trim('/') : (_directory + "/" + directory.Trim('/')).Trim('/');
            Send(Request(target + "/", WebRequestMethods.Ftp.ListDirectory));
            _directory = target;
        }

        /// <summary>
        /// Starts sending a local file under its own name into the current directory; DoUpload
        /// then sends it a chunk at a time.
        /// </summary>
        public void OpenUpload(string localFile)
        {
            CloseUpload();
            _uploadFile = File.OpenRead(localFile);
            try
            {
                _uploadRequest = Request(Path.GetFileName(localFile), WebRequestMethods.Ftp.UploadFile);
                _uploadRequest.ContentLength = _uploadFile.Length;
                _uploadStream = _uploadRequest.GetRequestStream();
            }
            catch
            {
                CloseUpload();
                throw;
            }
        }

        /// <summary>
        /// Sends the next chunk and returns its size; at the end it completes the transfer and
        /// returns 0.
        /// </summary>
        public int DoUpload()
        {
            if (_uploadStream == null)
                return 0;

            byte[] buffer = new byte[ChunkSize];
            int read = _uploadFile.Read(buffer, 0, buffer.Length);
            if (read > 0)
            {
                _uploadStream.Write(buffer, 0, read);
                return read;
            }

            _uploadStream.Close();
            _uploadStream = null;
            FtpWebRequest request = _uploadRequest;
            CloseUpload();
            Send(request);
            return 0;
        }

        public void RenameFile(string fromName, string toName)
        {
            FtpWebRequest request = Request(fromName, WebRequestMethods.Ftp.Rename);
            request.RenameTo = toName;
            Send(request);
        }

        public void Disconnect()
        {
            CloseUpload();
            _connected = false;
        }

        private FtpWebRequest Request(string name, string method)
        {
            string path = _directory.Length > 0 ? _directory + "/" + name : name;
            UriBuilder uri = new UriBuilder("ftp", _host, _port, path);
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri.Uri);
            request.Method = method;
            request.UsePassive = _passiveMode;
            request.UseBinary = true;
            request.KeepAlive = false;
            request.Proxy = null;
            if (_credentials != null)
                request.Credentials = _credentials;
            return request;
        }

        private static void Send(FtpWebRequest request)
        {
            using (WebResponse response = request.GetResponse())
            {
                Stream data = response.GetResponseStream();
                if (data != null)
                    data.CopyTo(Stream.Null);
            }
        }

        private void CloseUpload()
        {
            if (_uploadStream != null)
            {
                try
                {
                    _uploadStream.Close();
                }
                catch (WebException)
                {
                }
                _uploadStream = null;
            }
            if (_uploadFile != null)
            {
                _uploadFile.Close();
                _uploadFile = null;
            }
            _uploadRequest = null;
        }
    }
}
