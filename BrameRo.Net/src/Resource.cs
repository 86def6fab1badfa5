/*
 * Keeps local copies of one or more remote files for a map layer in step with their source by
 * polling over HTTP and downloading only when the server's Last-Modified date is newer than the
 * local copy. The constructor reads its settings from the layer: dynamic layers bring their own
 * interval and retry times, and every other layer is marked download-once. Update is meant for a
 * worker thread and walks the URLs in order. For each one it fills in the placeholders, works out
 * the paths with SetFileAndPath, streams the body to a temp file, then handles it by content type
 * and file content: a plain copy, radar processing, CSV/XML renaming, loading a layer definition,
 * or unzipping. The first URL decides the main output file, and later URLs are saved beside it.
 * Events report the start, progress, status, errors and completion, and _doneEvent is reset at the
 * start of each run and set at the end so callers can wait on it.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Collections.Generic;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Net
{
	/* ************** Resource Class ********************
	 * This is a simple class that will handle the local tracking of a remotely located resource file. It will use the HttpWebRequest object to poll
	 * the source to determine if the source has been updated since the last polling time. If the source has been updated, it shadow copies the file from the
	 * source to the local destination.
	 * *****************************/
	public class Resource
	{
		private bool _captureInProgress = false;

		// The LayerBase source for this resource
		public LayerBase _layer;

		/// <summary>
		/// Progress is reported only when the rounded fraction rises more than this above the last
		/// reported value, so a rise from 0.10 to 0.13 is reported but a rise to 0.11 is not.
		/// </summary>
		private const float REPORT_PROGRESS_THRESHOLD = 0.02f;
		private string _name;
		private string _status = "";
		/// <summary>
		/// This is a copy of the caller's list, so when Update removes a download-once URL from the
		/// layer's UpdateUrls, the loop running over this list is not disturbed.
		/// </summary>
		private List<DownloadUrl> _urls;
		/// <summary>
		/// Minutes between scheduled checks, applied with AddMinutes in NextUpdate.
		/// </summary>
		private int _updateInterval;
		private DateTime _lastUpdate;
		private string _outputFolder;
		private string _outputFile;
		private bool _downloading;
		/// <summary>
		/// The server's Last-Modified value from the last check that reached it.
		/// </summary>
		private DateTime _lastSourceDate;
		private bool _cancel = false;
		/// <summary>
		/// Set when a check finds nothing new or fails, and used by NextUpdate for the retry
		/// countdown.
		/// </summary>
		private DateTime _lastTry;
		/// <summary>
		/// Minutes to wait after _lastTry before the next attempt.
		/// </summary>
		private int _retryTime;
		private bool _downloadOnce = false;
		private bool _isMultipleLayerArchive = false;
		private bool _isLayerDefinition = false;
		/// <summary>
		/// Full paths of the files in an extracted archive folder, filled by SetFileAndPath or
		/// after unzipping several layers.
		/// </summary>
		private string[] _archiveFiles;
		private string _archiveName;
		private bool _refreshOnReposition = false;
		private double _gisZoom = 0;
		private double _gisCenterLatitude = 0;
		private double _gisCenterLongitude = 0;
		private string _username = "";
		private string _password = "";
		private string _version = ""; // Used by WMS

		/// <summary>
		/// The URL list is copied, and the archive name and flags are cleared, so the paths and
		/// URLs come only from these arguments. Despite its name, outputFolder holds a full file
		/// path that is split below.
		/// </summary>
		public void Init(string name, List<DownloadUrl> urls, int updateInterval, DateTime lastUpdate,
			string outputFolder, DateTime lastSourceDate, int retryTime)
		{
			_name = name;
			_urls = new List<DownloadUrl>(urls);
			_updateInterval = updateInterval;
			_lastUpdate = lastUpdate;
			// The path is split at the last directory separator. The folder keeps its trailing separator,
			// and a path without one leaves the folder empty.
			_outputFolder = outputFolder.Substring(0, outputFolder.LastIndexOf(Path.DirectorySeparatorChar) + 1);
			// LastIndexOf returns -1 when there is no separator, and the +1 then makes the file
			// name the whole string: "a.shp" stays "a.shp", and "C:\gis\a.shp" gives "a.shp" with
			// '\' as the separator.
			_outputFile = outputFolder.Substring(outputFolder.LastIndexOf(Path.DirectorySeparatorChar) + 1);
			_isMultipleLayerArchive = false;
			_isLayerDefinition = false;
			_archiveName = "";
			_lastSourceDate = lastSourceDate;
			_retryTime = retryTime;
		}

		/// <summary>
		/// Intialize the Resource with the LayerBase passed to the constructor.
		/// </summary>
		/// <param name="layer">The LayerBase used to set values for the Resource</param>
		public Resource(LayerBase layer)
		{
			// Created unsignalled before any Update can run, because Update resets and sets this
			// event on every call.
			_doneEvent = new ManualResetEvent(false);
            _layer = layer;
			// A dynamic layer passes its LastUpdate as both the last update and the last source
			// date, and its retry interval is raised to at least 1 minute, so 0 becomes 1.
			if(layer is LayerDynamic)
			{
				LayerDynamic d = (LayerDynamic)layer;
				Init(d.Name, d.UpdateUrls, d.UpdateInterval, d.LastUpdate,
					layer.FilePath, d.LastUpdate, Math.Max(d.RetryInterval,1));
				_refreshOnReposition = d.RefreshOnReposition;
			}
			else
			{
				// Any other layer is fetched once from its SourceUrls. DateTime.MinValue as the
				// last update makes it due at once.
				_downloadOnce = true;
				Init(layer.Name, layer.SourceUrls, 1, DateTime.MinValue, layer.FilePath, DateTime.MinValue, 1);
			}
		}

		#region # POST Values (for WMS) #
		/// <summary>
		/// Username, Password and Version fill the {USERNAME}, {PASSWORD} and {VERSION}
		/// placeholders in each URL during Update. The password is also hidden by MaskSecrets when
		/// an error is logged.
		/// </summary>
		public string Password
		{
			get
			{
				return _password;
			}
			set
			{
				_password = value;
			}
		}
		public string Version
		{
			get
			{
				return _version;
			}
			set
			{
				_version = value;
			}
		}
		public string Username
		{
			get
			{
				return _username;
			}
			set
			{
				_username = value;
			}
		}
		public bool CaptureInProgress
		{
			get
			{
				return _captureInProgress;
			}
			set
			{
				_captureInProgress = value;
			}
		}
		/// <summary>
		/// Zoom and centre fill the {ZOOM}, {CENTERLATITUDE} and {CENTERLONGITUDE} placeholders.
		/// The centre also picks the radar station for {STATION}.
		/// </summary>
		public double GisZoom
		{
			get
			{
				return _gisZoom;
			}
			set
			{
				_gisZoom = value;
			}
		}
		public double GisCenterLatitude
		{
			get
			{
				return _gisCenterLatitude;
			}
			set
			{
				_gisCenterLatitude = value;
			}
		}
		public double GisCenterLongitude
		{
			get
			{
				return _gisCenterLongitude;
			}
			set
			{
				_gisCenterLongitude = value;
			}
		}
		#endregion

		public bool RefreshOnReposition
		{
			get
			{
				return _refreshOnReposition;
			}
			set
			{
				_refreshOnReposition = value;
			}
		}
		/// <summary>
		/// For a downloaded zip this is its lower-cased file name. When an extracted folder already
		/// exists, it is the name SetFileAndPath took from _outputFile.
		/// </summary>
		public string ArchiveName
		{
			get
			{
				return _archiveName;
			}
		}
		public bool IsMultipleLayerArchive
		{
			get
			{
				return _isMultipleLayerArchive;
			}
		}
		public string[] ArchiveFiles
		{
			get
			{
				return _archiveFiles;
			}
		}
		public bool DownloadOnce
		{
			get
			{
				return _downloadOnce;
			}
		}
		/// <summary>
		/// Returns minutes and seconds, not zero-padded, until the next check. 3 minutes 5 seconds
		/// reads "3:5", and because TimeSpan.Minutes drops hours, 75 minutes reads "15:0". Once the
		/// scheduled time has passed, the retry countdown is shown only within a minute of the last
		/// try: with a 5-minute retry and a try 30 seconds ago it reads "4:30", and after that
		/// minute it reads "00:00".
		/// </summary>
		public string NextUpdate
		{
			get
			{
				if (_lastUpdate.AddMinutes(_updateInterval) < DateTime.Now)
				{
					if (_lastTry.AddMinutes(1) < DateTime.Now)
					{
						return "00:00";
					}
					TimeSpan nw = _lastTry.AddMinutes(_retryTime) - DateTime.Now;
					return nw.Minutes.ToString() + ":" + nw.Seconds.ToString();
				}
				else
				{
					TimeSpan nw = _lastUpdate.AddMinutes(_updateInterval) - DateTime.Now;
					return nw.Minutes.ToString() + ":" + nw.Seconds.ToString();
				}
			}
		}
		/// <summary>
		/// Updated at each stage of Update, and holds the error text when a run fails.
		/// </summary>
		public string Status
		{
			get
			{
				return _status;
			}
		}
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
		/// <summary>
		/// Update clears this when it finishes, and nothing in this class sets it to true.
		/// </summary>
		public bool Downloading
		{
			get
			{
				return _downloading;
			}
			set
			{
				_downloading = value;
			}
		}
		public string OutputFolder
		{
			get
			{
				return _outputFolder;
			}
			set
			{
				_outputFolder = value;
			}
		}
		/// <summary>
		/// After zip handling _outputFolder may be the "_ZIP" folder. If _outputFile holds a rooted
		/// path, as it does when SetFileAndPath takes it from Directory.GetFiles, Path.Combine
		/// returns that path alone.
		/// </summary>
		public string OutputFolderFile
		{
			get
			{
				return Path.Combine(_outputFolder, _outputFile);
			}
		}
		public int UpdateInterval
		{
			get
			{
				return _updateInterval;
			}
			set
			{
				_updateInterval = value;
			}
		}
		public int RetryTime
		{
			get
			{
				return _retryTime;
			}
			set
			{
				_retryTime = value;
			}
		}
		public DateTime LastUpdate
		{
			get
			{
				return _lastUpdate;
			}
			set
			{
				_lastUpdate = value;
			}
		}
		public DateTime LastSourceDate
		{
			get
			{
				return _lastSourceDate;
			}
			set
			{
				_lastSourceDate = value;
			}
		}
		public DateTime LastTry
		{
			get
			{
				return _lastTry;
			}
			set
			{
				_lastTry = value;
			}
		}

		/// <summary>
		/// Cancel the Update - Kind of a hack. Okay the thread has started so lets make it stop ;)
		/// </summary>
		public void CancelUpdate()
		{
			// Update checks this flag after each 2048-byte block. It then stops reading, does not
			// use the file for that URL, reports "Cancelled" and leaves the URL loop.
			_cancel = true;
		}
		private bool IsFTP(Uri uri)
		{
			return (uri.ToString().IndexOf("ftp://", 0, 6) == 0);
		}
		/// <summary>
		/// Returns the fraction done, rounded to two places: 1000 of 3000 bytes gives 0.333...,
		/// which is returned as 0.33.
		/// </summary>
		private float GetPercent(long progress, long total)
		{
			float pct = (float)progress / (float)total;
			double round = Math.Round((double)pct, 2);
			return (float)round;
		}
		/// <summary>
		/// Returns "" for a null URI, so an error raised before any URI was built can still be
		/// logged.
		/// </summary>
		private string MaskSecrets(Uri uri)
		{
			if (uri == null)
			{
				return "";
			}
			string text = uri.ToString();
			if (!string.IsNullOrEmpty(_password))
			{
				// The URL-encoded form is replaced first, because the {PASSWORD} placeholder
				// inserts the encoded password. The raw form is replaced after it for URLs that
				// contain the password unencoded.
				text = text.Replace(HttpUtility.UrlEncode(_password), "****").Replace(_password, "****");
			}
			return text;
		}
		/// <summary>
		/// Works out, for one URL, the file name, the temp path, the local path and the local
		/// copy's last write time. Update compares that time with the server's Last-Modified. Only
		/// the URL at index 0 can move _outputFolder and _outputFile, and later URLs are saved in
		/// the current folder under their own names.
		/// </summary>
		private void SetFileAndPath(DownloadUrl du, int duIndex, Uri uri, out string saveto, out string filename, out string outputFolderFile, out DateTime lastModifiedDate)
		{
			if (du.RenameTo != null && du.RenameTo.Length > 0)
			{
				filename = du.RenameTo;
			}
			else
			{
				filename = uri.Segments[uri.Segments.Length - 1].ToString();
			}
			// The temp path is the temp folder string followed directly by the file name.
			saveto = IOUtility.GetTempFolder(uri) + filename;
			// This stays at MinValue when neither a local file nor an extracted folder exists, so
			// any real server date counts as newer.
			lastModifiedDate = DateTime.MinValue;
			if (duIndex == 0)
			{
				// If no folder is set yet, or the file is not in the current folder, the folder
				// derived from the URL becomes its home and is created if needed.
				if (this._outputFolder.Length == 0 || System.IO.File.Exists(Path.Combine(this._outputFolder, filename)) == false)
				{
					this._outputFolder = IOUtility.GetGISFolderFromUrl(uri);
					this._outputFile = filename;
					if (!System.IO.Directory.Exists(this._outputFolder)) System.IO.Directory.CreateDirectory(this._outputFolder);
				}
				// Radar layers always take the folder from the URL, even when the file already
				// exists elsewhere.
				if (this._layer is LayerRadar)
				{
					this._outputFolder = IOUtility.GetGISFolderFromUrl(uri);
					this._outputFile = filename;
				}
				outputFolderFile = Path.Combine(this._outputFolder, this._outputFile);
			}
			else
			{
				outputFolderFile = Path.Combine(this._outputFolder, filename);
			}
			// An existing local file supplies the comparison date, and zip handling is skipped.
			if (File.Exists(outputFolderFile))
			{
				FileInfo fi = new FileInfo(outputFolderFile);
				lastModifiedDate = fi.LastWriteTime;
				return;
			}
			// For a zip that is not on disk as a file, the extracted folder is looked for instead:
			// "C:\gis\roads.zip" maps to "C:\gis\roads_ZIP". _outputFolder is pointed there even
			// if the folder does not exist yet, so a later extraction writes into it.
			if (outputFolderFile.ToUpper().EndsWith(".ZIP"))
			{
				string archivePath = outputFolderFile.Remove(outputFolderFile.Length - 4) + "_ZIP";
				this._outputFolder = archivePath;
				if (Directory.Exists(archivePath))
				{
					DirectoryInfo di = new DirectoryInfo(archivePath);
					// Update sets this folder's write time to the server's Last-Modified when it
					// extracts, and the earlier of that time and _lastUpdate is used here.
					lastModifiedDate = this._lastUpdate < di.LastWriteTime ? this._lastUpdate : di.LastWriteTime;
					_archiveFiles = System.IO.Directory.GetFiles(archivePath);
					_archiveName = Path.GetFileName(_outputFile);
					int layerFiles = 0;
					// Each supported GIS file overwrites _outputFile with its full path, so the
					// last one found wins. Finding more than one marks the archive as multi-layer.
					foreach (string layerFile in _archiveFiles)
					{
						if (FormatUtility.IsSupportedGISFormat(layerFile))
						{
							_outputFile = layerFile;
							layerFiles += 1;
						}
					}
					if (layerFiles > 1)
					{
						_isMultipleLayerArchive = true;
					}
				}
			}
		}

		// This is the heart of the class. This method is what the Resouce uses to poll the source and determine
		// if the local resource needs to be updated. The method is asynchronous so that it runs in a different
		// thread allowing the overall app to maintain responsiveness in the UI.
		public ManualResetEvent _doneEvent;
		/// <summary>
		/// The single object parameter matches the WaitCallback shape and is not read. URLs are
		/// handled one after another, and the first failure ends the run through the outer catch.
		/// </summary>
		public void Update(Object threadContext)
		{
			// Reset so that waiters block until this run ends. The catch below does not rethrow,
			// so the Set at the end is always reached.
			_doneEvent.Reset();
			Stream webStream = null;
			FileStream localFileStream = null;
			Uri remoteUri = null;
			string tmpFile = "", localFile = "", fileName = ""; 
			DateTime lastModifiedDate = DateTime.MinValue;
			bool newWebFile, downloaded;
			bool success = false;
			bool skipContour = false;
			if (BeginUpdateEv != null)
			{
				BeginUpdateEv(this);
			}
			// Counts the URLs handled. Index 0 is the primary URL, and a value above 1 after the
			// loop means at least two were handled.
			int duIndex = 0;
			try
			{
				foreach (DownloadUrl du in _urls)
				{
					// Create a platform independed URI from the string representing the URL
					remoteUri = new Uri(du.Uri.ToString()
						.Replace("{TIMEZONE}", FormatUtility.GetTimeZoneOffset().ToString())
						.Replace("{ZOOM}", _gisZoom.ToString())
						.Replace("{CENTERLATITUDE}", _gisCenterLatitude.ToString())
						.Replace("{CENTERLONGITUDE}", _gisCenterLongitude.ToString())
						.Replace("{USERNAME}", HttpUtility.UrlEncode(_username))
						.Replace("{PASSWORD}", HttpUtility.UrlEncode(_password))
						.Replace("{VERSION}", _version));
					// The station is looked up only when the placeholder is present, using the
					// centre coordinates, and a second Uri is built.
					if (remoteUri.ToString().Contains("{STATION}"))
					{
						string station = GisUtility.GetNearestRadarStation(_gisCenterLatitude, _gisCenterLongitude);
						remoteUri = new Uri(remoteUri.ToString().Replace("{STATION}", station));
					}
					// Paths are worked out before the request and again at the redirect check if
					// the server redirected.
					SetFileAndPath(du, duIndex, remoteUri, out tmpFile, out fileName, out localFile, out lastModifiedDate);
					newWebFile = true;
					downloaded = false;
					if (IsFTP(remoteUri))
					{
						// The outer catch turns this into an error status and stops the remaining
						// URLs.
						throw new Exception("FTP protocol not yet supported.");
					}
					_status = "Connecting";
					// Create a request that has the request headers allowing us to check to see if the source has been updated.
					HttpWebRequest req = (HttpWebRequest)WebRequest.Create(remoteUri);
					req.AllowAutoRedirect = true;
					// Per-URL credentials are used only when both the name and the password are
					// non-empty. Otherwise the process's default credentials are sent.
					if (du.UserName != string.Empty && du.Password != string.Empty)
					{
						req.Credentials = new NetworkCredential(du.UserName, du.Password);
					}
					else
					{
						req.Credentials = System.Net.CredentialCache.DefaultCredentials;
					}
                    req.Proxy.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
					HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
					// After a redirect, the local names come from the final URL, so a redirect to
					// another file name saves under that name.
					if (!resp.ResponseUri.Equals(remoteUri))
					{
						// redirect
						SetFileAndPath(du, duIndex, resp.ResponseUri, out tmpFile, out fileName, out localFile, out lastModifiedDate);
					}
					long fileSize = resp.ContentLength;
					_status = "Checking Server Response Code";
					// GetResponse itself throws WebException for error statuses, so this check
					// catches other non-200 codes that reach this point.
					if (resp.StatusCode != HttpStatusCode.OK)
					{
						req.Abort();
						resp.Close();
						throw new WebException("Bad server status: " + resp.StatusCode.ToString() + " - " + resp.StatusDescription);
					}
					_status = "Checking Source Date";
					// If Last-Modified is not newer than the local copy, nothing is downloaded.
					// With no local copy, lastModifiedDate stays at DateTime.MinValue, so any real
					// server date triggers a download. So does a layer with no file yet (one just
					// added), which is built from the download as a first one.
					if (resp.LastModified <= lastModifiedDate && _layer.FilePath.Length > 0)
					{
						// no update, so lets close out connections and go home...
						_lastSourceDate = resp.LastModified;
						// The source date, not the current time, becomes the last update. When the
						// source is older than one interval, the resource stays due and NextUpdate
						// shows the retry countdown from the _lastTry set further down.
						_lastUpdate = _lastSourceDate;
						newWebFile = false;
						req.Abort();
						resp.Close();
					}
					if (newWebFile)
					{
						try
						{
							// Request and copy data 
							webStream = resp.GetResponseStream();
							// FileMode.Create truncates any temp file left by an earlier run with
							// the same name.
							localFileStream = new FileStream(tmpFile, FileMode.Create, FileAccess.Write, FileShare.None);
							int cnt = 0;
							byte[] buffer = new Byte[2048];
							float percent = 0;
							if (UpdateProgressEv != null)
							{
								UpdateProgressEv(this, percent);
							}
							while((cnt = webStream.Read(buffer, 0, buffer.Length)) > 0)
							{
								localFileStream.Write(buffer, 0, cnt);
								// Worked example for a 100,000-byte body: after 2048 bytes the
								// rounded value is 0.02, which is neither above 0 + 0.02 nor below
								// 0.02, so nothing is reported. After 4096 bytes it is 0.04, which
								// is reported.
								if ((GetPercent(localFileStream.Length, fileSize) > percent + REPORT_PROGRESS_THRESHOLD))
								{
									percent = GetPercent(localFileStream.Length, fileSize);
									if (UpdateProgressEv != null)
									{
										UpdateProgressEv(this, percent);
									}
								}
								else if (GetPercent(localFileStream.Length, fileSize) < REPORT_PROGRESS_THRESHOLD)
								{
									// While progress is still below the threshold, each block
									// reports 0.01, so a slow start still shows movement.
									percent = 0.01f;
									if (UpdateProgressEv != null)
									{
										UpdateProgressEv(this, percent);
									}
								}
								// Integer percent: 51,200 of 204,800 bytes gives "Updating 25 %".
								_status = "Updating " +  ((localFileStream.Length * 100) / fileSize).ToString() + " %";
								// When cancelled, the loop stops part way and the partial temp
								// file is not taken as a new file.
								if (_cancel) break; // blank cancel! :)
							}
							// True only when the loop ended because the stream ran out.
							downloaded = !_cancel;	// ... we have a new file
							resp.Close();
							webStream.Close();
							localFileStream.Close();
						}
						catch (Exception downloadEx)
						{
							req.Abort();
							resp.Close();
							// Any read or write error is rewrapped with its message only, and the
							// outer catch records it.
							throw new WebException("Request/Response error while downloading: " + downloadEx.Message);
						}
					}
					else if(duIndex == 0)
					{
						// The primary URL was unchanged, which later suppresses the completion
						// event and reports "Not updated".
						skipContour = true;
					}
					if (downloaded)
					{
						// Update local LastUpdate from source!
						_lastSourceDate = resp.LastModified;
						// The next scheduled check is counted from now, not from the server date.
						_lastUpdate = DateTime.Now;
						_status = "Completed";
						if (resp.ContentType.StartsWith("image") ||
							resp.ContentType.StartsWith("model") ||
							resp.ContentType.StartsWith("drawing")
							)
						{
							// Polls once a second until both capture flags are clear, so the local
							// file is not replaced while a capture is running. The same wait comes
							// before each copy below.
							while (IOUtility.AnimationFrameCaptureInProgress || IOUtility.ScreenCaptureInProgress)
							{
								ErrorUtility.LogMessage("Resource.Update(image): Waiting for capture to complete...");
								Thread.Sleep(1000);
							}
							File.Copy(tmpFile, localFile, true);
							File.Delete(tmpFile);
						}
                        else if (resp.ContentType.Contains("text/plain") ||
                            resp.ContentType.Contains("application/octet-stream"))
						{
							// Check for nexrad/other radar formats
							if (RadarUtility.IsRadarFile(tmpFile))
							{
								// A new LayerRadar is built when the current layer is not a radar
								// layer or has no file. It replaces _layer, so the later steps and
								// the events see the new layer, with a caption from the scan
								// header's site and product.
								if (!(_layer is LayerRadar) || _layer.FilePath == "")
								{
									RadarProcessor rp = new RadarProcessor(tmpFile, "Radar");
									rp.LoadHeader();
									LayerRadar newLayer = new LayerRadar(_name, localFile + ".shp");
									newLayer.Caption = rp.Header.SiteID + " " + rp.Header.ProductDesc;
									newLayer.LastUpdate = _lastUpdate;
									newLayer.IconPath = IOUtility.GetIconsFolderRoot() + "Radar.png";
									newLayer.LoadIcon();
									newLayer.UpdateUrls.Add(new DownloadUrl(remoteUri, du.UserName, du.Password));
									// The new layer is polled every 4 minutes with a 1-minute
									// retry, the units Init uses.
									newLayer.UpdateInterval = 4;
									newLayer.RetryInterval = 1;
									newLayer.Header = rp.Header;
									newLayer.EffectSettings = new EffectsSettings(ContourMode.Solid);
									newLayer.EffectSettings.Field = "DBZ";
									newLayer.PalettePath = Path.Combine(IOUtility.GetPalettesFolderRoot(), "Reflectivity.pal");
									_outputFile = Path.GetFileName(newLayer.FilePath);
									_layer = newLayer;
								}
								if (this._layer.EffectSettings != null)
								{
									(this._layer as LayerRadar).GenerateInputValues(tmpFile);
									_layer.FilePath = "";
									_outputFile = Path.GetFileName(_layer.OriginalFile);
								}
								else
								{
									(this._layer as LayerRadar).GenerateRadarShapefile(tmpFile);
									_outputFile = Path.GetFileName((this._layer as LayerRadar).ShapeFile);
								}
								
								while (IOUtility.AnimationFrameCaptureInProgress || IOUtility.ScreenCaptureInProgress)
								{
									ErrorUtility.LogMessage("Resource.Update(radar): Waiting for capture to complete...");
									Thread.Sleep(1000);
								}
								// Every file in the temp file's folder, not only this download, is
								// moved next to the local file.
								string[] radarFiles = Directory.GetFiles(Path.GetDirectoryName(tmpFile), "*.*");
								for (int li = 0; li < radarFiles.Length; li++)
								{
									string targetFile = Path.Combine(Path.GetDirectoryName(localFile), Path.GetFileName(radarFiles[li]));
									File.Copy(radarFiles[li], targetFile, true);
									File.Delete(radarFiles[li]);
								}
							}
							else if (FormatUtility.IsCSVFormat(tmpFile))
							{
								while (IOUtility.AnimationFrameCaptureInProgress || IOUtility.ScreenCaptureInProgress)
								{
									ErrorUtility.LogMessage("Resource.Update(csv): Waiting for capture to complete...");
									Thread.Sleep(1000);
								}
								// Text and octet-stream data detected as CSV or XML is given the
								// matching extension. The first address's _outputFile takes it too,
								// so the two stay in step; later addresses keep their own names.
								if (duIndex == 0) _outputFile += ".csv";
								File.Copy(tmpFile, localFile + ".csv", true);
								File.Delete(tmpFile);
							}
							else if (FormatUtility.IsXmlFormat(tmpFile))
							{
								while (IOUtility.AnimationFrameCaptureInProgress || IOUtility.ScreenCaptureInProgress)
								{
									ErrorUtility.LogMessage("Resource.Update(xml): Waiting for capture to complete...");
									Thread.Sleep(1000);
								}
								if (duIndex == 0) _outputFile += ".xml";
								File.Copy(tmpFile, localFile + ".xml", true);
								File.Delete(tmpFile);
							}
							else
							{
								// default - just copy the file name over - the filename will not match the url in this case!
								File.Copy(tmpFile, localFile, true);
								File.Delete(tmpFile);
							}
						}
                        else if (resp.ContentType.Contains("text/xml"))
                        {
							while (IOUtility.AnimationFrameCaptureInProgress || IOUtility.ScreenCaptureInProgress)
							{
								ErrorUtility.LogMessage("Resource.Update(text/xml): Waiting for capture to complete...");
								Thread.Sleep(1000);
							}
							// The name of the primary output decides this, even for later URLs:
							// "feed" becomes "feed.xml", while "roads.kml" is kept as it is.
							if(this._outputFile.ToUpper().EndsWith(".XML") || 
								this._outputFile.ToUpper().EndsWith(".GML") || 
								this._outputFile.ToUpper().EndsWith(".KML"))
							{
								File.Copy(tmpFile, localFile, true);
							}
							else 
							{
								if (duIndex == 0) _outputFile += ".xml";
								File.Copy(tmpFile, localFile + ".xml", true);
							}
							File.Delete(tmpFile);
                        }
						else if (FormatUtility.IsLayerDefinitionFromFile(tmpFile))
						{
							// The downloaded definition replaces _layer, and no file is copied
							// into the output folder.
							LayerDefinition ld = new LayerDefinition();
							ld.LoadDefinitionFromFile(tmpFile);
							this._layer = ld.Layer;
							File.Delete(tmpFile);
						}
						// Else treat as 'archive'...
						else if (ZipUtility.IsZip(tmpFile))
						{
							string baseName = fileName.ToLower();
							_archiveName = baseName;
							string[] nextFiles = new string[0];
							// Only temp names ending in .zip or .kmz are unzipped. Any other zip
							// content leaves the list empty and ends in the "not supported" error.
							if (tmpFile.ToUpper().EndsWith(".ZIP") || tmpFile.ToUpper().EndsWith(".KMZ"))
							{
								nextFiles = ZipUtility.Unzip(tmpFile);
							}

							while (IOUtility.AnimationFrameCaptureInProgress || IOUtility.ScreenCaptureInProgress)
							{
								ErrorUtility.LogMessage("Resource.Update(archives): Waiting for capture to complete...");
								Thread.Sleep(1000);
							}
							if (nextFiles.Length > 0)
							{
								if (!Directory.Exists(_outputFolder)) Directory.CreateDirectory(_outputFolder);
								int layerFiles = 0;
								// Entry 0 of the unzip result is treated as the extraction folder
								// and is deleted afterwards, so the files start at 1. Each
								// supported file overwrites _outputFile, so the last one wins.
								for (int i = 1; i < nextFiles.Length; i++)
								{
									if (FormatUtility.IsSupportedGISFormat(nextFiles[i]))
									{
										layerFiles += 1;
										_outputFile = Path.GetFileName(nextFiles[i]);
									}

									string childFile = Path.GetFileName(nextFiles[i]);

									File.Copy(nextFiles[i], Path.Combine(_outputFolder, childFile), true);
									File.Delete(nextFiles[i]);
									DirectoryInfo di = new DirectoryInfo(_outputFolder);
									// Stamping the folder with Last-Modified gives SetFileAndPath
									// a comparison date on the next run.
									di.LastWriteTime = resp.LastModified;
								}
								if (layerFiles == 1)
								{
									_isMultipleLayerArchive = false;
								}
								else if (layerFiles > 1)
								{
									_isMultipleLayerArchive = true;
									_archiveFiles = Directory.GetFiles(_outputFolder);
								}
								else
								{
									// An archive with no supported GIS file fails the whole run.
									throw new WebException("No attachable layers found in archive: '" + tmpFile + "'");
								}

								Directory.Delete(nextFiles[0], true);
								File.Delete(tmpFile);
							}
							else
							{

								throw new WebException("Archive Format not supported: '" + tmpFile.Substring(tmpFile.LastIndexOf(".")) + "'");
							}
						}
						else if (resp.ContentType != "application/octet-stream")
						{
							while (IOUtility.AnimationFrameCaptureInProgress || IOUtility.ScreenCaptureInProgress)
							{
								ErrorUtility.LogMessage("Resource.Update(else): Waiting for capture to complete...");
								Thread.Sleep(1000);
							}
							File.Copy(tmpFile, localFile, true);
							File.Delete(tmpFile);
						}
						// Set for every downloaded file, including content that matched no copy
						// branch above.
						success = true;
					}
					else
					{
						if (this._cancel)
						{
							// Cleared so the next run starts without the cancel flag, and the
							// remaining URLs are skipped.
							_cancel = false;
							if (ReportStatusEv != null)
							{
								ReportStatusEv(this, "Cancelled");
							}
							break;
						}
						_status = "Server not updated yet";
						_lastTry = DateTime.Now;
					}
					// Cleared after each URL, so a cancel that arrives once a URL is finished does
					// not carry over to the next.
					_cancel = false;
					duIndex ++;

					// Download-once URLs leave the dynamic layer's list after their first pass,
					// whether or not anything was downloaded.
					if (_layer is LayerDynamic && du.DownloadOnce)
					{
						((LayerDynamic)_layer).UpdateUrls.Remove(du);
                    }
                }
                // After all URLs, contouring runs on the main output. FilePath is set to the
                // input, the effect is processed, _outputFile is switched to the contour output,
                // and FilePath is then set again so it points to that output.
                if (this._layer.EffectSettings != null)
				{
					FormatUtility.ContourFileFormat contourFormat = FormatUtility.IsContourDataFile(this.OutputFolderFile);
					if (contourFormat == FormatUtility.ContourFileFormat.ArcGisShapefile)
					{
						this._layer.FilePath = this.OutputFolderFile;
						this._layer.ProcessContourEffectWithDataFile(this.OutputFolderFile);
						_outputFile = Path.GetFileName(this._layer.ProcessContourOutputFile);
						this._layer.FilePath = this.OutputFolderFile;
					}
					else if (this._layer is LayerRadar)
					{
						// A radar scan arrives as the CSV of its bins, which is contoured here.
						this._layer.FilePath = this.OutputFolderFile;
						this._layer.ProcessContourEffectWithDataFile(this.OutputFolderFile);
						_outputFile = Path.GetFileName(this._layer.ProcessContourOutputFile);
						this._layer.FilePath = this.OutputFolderFile;
					}
				}
				else if (this._layer is LayerRadar)
				{
					// A radar layer without effects shows the shapefile generated from the scan.
					_outputFile = Path.GetFileName((this._layer as LayerRadar).ShapeFile);
					this._layer.FilePath = this.OutputFolderFile;
				}
			}
			catch (Exception ex)
			{
				// Records the failure for NextUpdate, raises the error and status events, and logs
				// the URL with the password hidden. Files saved for earlier URLs stay in place.
				_lastTry = DateTime.Now;
				_status = "Error downloading: " + ex.Message;
				if (ex.InnerException != null)
				{
					_status += "\n" + ex.InnerException.Message;
				}
                if (UpdateErrorEv != null)
                {
                    UpdateErrorEv(this, ex);
                }
				if (ReportStatusEv != null)
				{
					ReportStatusEv(this, "Error");
				}
				ErrorUtility.LogError(new Exception(String.Format("Error updating layer \"{0}\"\r\n\tRemote={1}\r\n\t Local={2}", _name, MaskSecrets(remoteUri), localFile), ex));
				success = false;
			}
			if (success && !skipContour)
			{
				// With more than one URL handled, the layer's path is moved to the current main
				// output and its icon is reloaded.
				if (duIndex > 1)
				{
					this._layer.FilePath = this.OutputFolderFile;
					this._layer.LoadIcon();
				}
				// This event is fired so the engine can send the update to the GeoView control - only if the resource was successfully updated.
				if (UpdateCompleteEv != null)
				{
					UpdateCompleteEv(this);
				}
			}
			else if(skipContour)
			{
				if (this._layer.EffectSettings != null)
				{
					_outputFile = Path.GetFileName(this._layer.ProcessContourOutputFile);
				}
				if (ReportStatusEv != null)
				{
					ReportStatusEv(this, "Not updated");
				}
			}
			_downloading = false;
			// Reached on every path, because the catch above does not rethrow.
			_doneEvent.Set();
		}
		#region HANDLERS
		public event LayerEventHandler PackageDownload;

		/// <summary>
		/// These events are raised on whatever thread runs Update, so UI handlers must marshal to
		/// their own thread.
		/// </summary>
		public event ProgressEventHandler UpdateProgressEv;

		public event UpdateErrorHand UpdateErrorEv;

		public event ResourceEventHandler BeginUpdateEv;

		public event ResourceEventHandler UpdateCompleteEv;

		public event ReportStatusHandler ReportStatusEv;

		/// <summary>
		/// percentComplete is a fraction from 0 to 1 from GetPercent, or 0.01 while the download is
		/// still below the threshold.
		/// </summary>
		public delegate void ProgressEventHandler(Resource resource, float percentComplete);

		public delegate void UpdateErrorHand(Resource resource, Exception error);

		public delegate void ResourceEventHandler(Resource resource);

		public delegate void ReportStatusHandler(Resource resource, string status);
		#endregion
	}
}
