using System;
using System.IO;
using System.Net;
using System.Threading;
using BrameRo.Utilities;

namespace BrameRo.Classes
{
	/// <summary>
	/// Runs one download per call to BeginDownload, whose object parameter matches WaitCallback so
	/// it can be queued on the thread pool; all events are raised on the thread running
	/// BeginDownload.
	/// </summary>
	internal class DownloadResource
	{
		private ManualResetEvent _doneEvent;
		private Uri _uri;
		private string _outputPath = "";
		private string _exceptionMessage;
		private bool _deleteAfterDownload = false;
		private string _outputFullPath = "";

		// Raised when the thread completes downloading successfully, providing it wrote to the file system.
		public event EventHandler DownloadComplete;

		// Raised when any step of the download fails.
		public event EventHandler DownloadError;

		// Raised when the WebRequest gets a GetResponse
		public event EventHandler ServerConnect;

		// Raised after each block is written to provide feedback on the state of the download.
		public event ProgressEventHandler DownloadProgress;

		public DownloadResource(Uri uri, string outputPath)
		{
			// NOTE: just a reset point to keep the thread sleeping initially (not started)
			_doneEvent = new ManualResetEvent(false);
			_exceptionMessage = "";
			_uri = uri;
			_outputPath = outputPath;
		}

		/// <summary>
		/// DownloadResource.DownloadResource -- alternative constructor utilizing absolute path names vs relative.
		/// if outputFullPath is null, uses tempFile to store the downloaded resource.
		/// </summary>
		/// <param name="url"></param>
		/// <param name="outputFullPath"></param>
		public DownloadResource(string url, string outputFullPath, bool useFullPath)
		{
			_doneEvent = new ManualResetEvent(false);
			_exceptionMessage = "";
			_uri = new Uri(url);
			if (outputFullPath == null)
			{
				_outputFullPath = Path.GetTempFileName();
				_deleteAfterDownload = true;
			}
			else
			{
				_outputFullPath = outputFullPath;
			}
		}

		public DownloadResource(string url, string path)
			: this(new Uri(url), path) {}

		public DownloadResource(string url)
			:this(url, (string)null, true) { }

		public string ExceptionMessage
		{
			get { return _exceptionMessage; }
		}

		public Uri Uri
		{
			get { return _uri; }
			set { _uri = value; }
		}

		public string OutputPath
		{
			get { return _outputPath; }
			set { _outputPath = value; }
		}

		/// <summary>
		/// DownloadResource
		/// </summary>
		/// <param name="threadContext">WaitHandle</param>
		public void BeginDownload(object threadContext)
		{
			// Blocks waiters again when an instance is reused.
			_doneEvent.Reset();

			Stream httpInputStream = null;
			FileStream outputFileStream = null;
			HttpWebResponse response = null;
			try
			{
				bool success = false;

				string filename = _uri.Segments[_uri.Segments.Length - 1].ToString();
				HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(_uri);
				request.Credentials = CredentialCache.DefaultCredentials;
				request.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;

				response = (HttpWebResponse)request.GetResponse();
				long size = response.ContentLength;

				if (response.StatusCode != HttpStatusCode.OK)
					throw new WebException("Error downloading Resource: " + response.StatusCode +
					                       " - " + response.StatusDescription);

				// allow callers to respond when the server connects.  ie:  User Interface.
				if (ServerConnect != null)
					ServerConnect(this, System.EventArgs.Empty);

				httpInputStream = response.GetResponseStream();

				// An empty full path means the Uri constructor was used; the folder and file name
				// are joined without a separator, so OutputPath must end with one.
				if (_outputFullPath.Length > 0) 
					outputFileStream = new FileStream(_outputFullPath, FileMode.Create, FileAccess.Write, FileShare.None);
				else 
					outputFileStream = new FileStream(_outputPath + filename, FileMode.Create, FileAccess.Write, FileShare.None);

				int readLength = 0;
				byte[] buf = new byte[2048];
				while ((readLength = httpInputStream.Read(buf, 0, buf.Length)) > 0)
				{
					outputFileStream.Write(buf, 0, readLength);
					// Reports bytes written so far against ContentLength, which is -1 when the
					// server sends no length.
					if (DownloadProgress != null) DownloadProgress((double)outputFileStream.Length, (double)size);
				}

				success = true;

				response.Close();
				httpInputStream.Close();
				outputFileStream.Close();

				// The temporary file from GetTempFileName is removed, so nothing is left on disk.
				if (_deleteAfterDownload)
					File.Delete(_outputFullPath);

				if (success)
				{
					if (DownloadComplete != null)
						DownloadComplete(this, System.EventArgs.Empty);
				}
				else throw new IOException("Resource was not completely downloaded to filesystem.");
			}
			catch (Exception ex)
			{
				// Handlers of DownloadError read this through ExceptionMessage.
				_exceptionMessage = ex.Message + "\nStack:" + ex.StackTrace;
				try
				{
					if (httpInputStream != null) httpInputStream.Close();
					if (response != null) response.Close();
				}
				catch (Exception) { }
				try
				{
					if (outputFileStream != null) outputFileStream.Close();
				}
				catch (Exception) { }
				try
				{
					if (_deleteAfterDownload) File.Delete(_outputFullPath);
				}
				catch (Exception) { }
				if (DownloadError != null)
					DownloadError(this, System.EventArgs.Empty);
			}

			// Set on both success and failure so waiters are always released; exceptions never
			// escape this method.
			_doneEvent.Set();
		}
	}
}
