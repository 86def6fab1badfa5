/*
 * Renders the map to an image file with overlays, and can then upload it by FTP. PerformCapture
 * takes its parameters from the CaptureNow properties when a filename has been set, and from the
 * application settings otherwise. It exports the engine's view to a temporary PNG, then draws
 * popup icons, an overlay image and overlay text onto it. It saves the result in the requested
 * format, with an optional copied world file. PaintPopUpIcons draws icons for vector layers that
 * carry a WDIcon field. _doneEvent is reset when a capture starts and set on the export-failure
 * return and at the normal end.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using TatukGIS_DK;

using BrameRo.Controls;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Properties;

namespace BrameRo.Classes
{
	/// <summary>
	/// Summary description for ScreenCapture.
	/// </summary>
	public class ScreenCapture
	{
		/// <summary>
		/// Map whose GISEngine is locked and exported, and whose title feeds the overlay text
		/// tokens.
		/// </summary>
		private Map _map;

		/// <summary>
		/// Starts unsignaled. PerformCapture resets it on entry and sets it when the capture ends,
		/// so a caller on another thread can wait on it.
		/// </summary>
		public ManualResetEvent _doneEvent;

		private int _captureNowHeight;
		/// <summary>
		/// When non-null, PerformCapture uses the four CaptureNow values and the visible extent
		/// instead of the settings; nothing here clears it, so it stays in effect for later
		/// captures.
		/// </summary>
		private string _captureNowFilename;
		private int _captureNowWidth;
		private bool _captureNowWorldFile;

		public bool CaptureNowWorldFile { get { return _captureNowWorldFile; } set { _captureNowWorldFile = value; } }
		public int CaptureNowHeight { get { return _captureNowHeight; } set { _captureNowHeight = value; } }
		public int CaptureNowWidth { get { return _captureNowWidth; } set { _captureNowWidth = value; } }
		public string CaptureNowFilename { get { return _captureNowFilename; } set { _captureNowFilename = value; } }

		public ScreenCapture(Map map)
		{
			_doneEvent = new ManualResetEvent(false);
			_map = map;
		}

		/// <summary>
		/// The object parameter gives this method the WaitCallback shape, so it can be queued on
		/// the thread pool.
		/// </summary>
		public void PerformCapture(object threadContext)
		{
			_doneEvent.Reset();

			string filename;
			XGIS_Extent extent = new XGIS_ExtentClass();	// Something to pass
			string format;
			bool affixTimestamp;
			int formatSubType;
			int height;
			int width;
			bool ftpEnabled;
			bool worldFileEnabled;

			if (_captureNowFilename != null)
			{			// We have loaded a capture profile.
				filename = _captureNowFilename;
				extent = _map.GISEngine.VisibleExtent;
				// Format comes from the extension, e.g. 'shot.jpg' gives 'JPG'; timestamps and FTP
				// are off in this mode.
				format = Path.GetExtension(filename).ToUpper().Replace(".", "");
				affixTimestamp = false;
				formatSubType = 95;
				height = _captureNowHeight;
				width = _captureNowWidth;
				ftpEnabled = false;
				worldFileEnabled = _captureNowWorldFile;
			}
			else
			{															// Use the defaults.
				filename = Path.Combine(Settings.Default.CaptureFolder, Settings.Default.CaptureFilename);
				// Either the current view or a custom extent parsed from the settings string.
				if (Settings.Default.CaptureVisibleExtent)
					extent = _map.GISEngine.VisibleExtent;
				else
					extent = (XGIS_Extent)GisUtility.GetExtentFromString(Settings.Default.CaptureCustomExtent);
				format = Settings.Default.CaptureFormat;
				affixTimestamp = Settings.Default.CaptureAffixTimestamp;
				formatSubType = Settings.Default.CaptureFormatSubType;
				height = Settings.Default.CaptureHeight;
				width = Settings.Default.CaptureWidth;
				ftpEnabled = Settings.Default.CaptureFTPEnabled;
				worldFileEnabled = Settings.Default.CaptureGenerateWorldFile;
			}

			// Get rid of the file extension, if needed		
			// (in any case, which it keeps).
			string extension = "." + format;
			// Example: 'Map.png' with format 'PNG' keeps '.png' as the extension and leaves 'Map',
			// so a timestamp lands before it as 'Map_yyyyMMdd-HHmmss.png'; without a match, '.PNG'
			// is simply appended.
			if (filename.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
			{
				extension = filename.Substring(filename.Length - extension.Length);
				filename = filename.Remove(filename.Length - extension.Length);
			}

			// Affix timestamp, if desired
			if (affixTimestamp)
				filename += DateTime.Now.ToString("_yyyyMMdd-HHmmss");

			// Finally, add the extension
			filename += extension;
			
			int drawOptions = 1;					// all draw options
			// The engine always exports to this temporary PNG; any world file it writes sits
			// beside it under the same stem, which the copy and cleanup steps below search for.
			string tempFilename = Path.GetTempFileName() + ".PNG";

			bool errored = false;
			// The flag and the engine lock are held only for the export and are released in
			// finally even when it throws.
			IOUtility.ScreenCaptureInProgress = true;
			try
			{
				_map.GISEngine.Lock();
				_map.GISEngine.ExportToImage(tempFilename, extent as IXGIS_Extent, width, height, formatSubType, drawOptions, 96);
			}
			catch (Exception ex)
			{
				ErrorUtility.LogError(new Exception("Error while performing Screen Capture:", ex));
				ErrorUtility.LogStatus("Unable to perform Screen Capture. Your system may not have enough memory.");
				errored = true;
			}
			finally
			{
				_map.GISEngine.Unlock();
				IOUtility.ScreenCaptureInProgress = false;
			}

			// Nothing was exported, so signal completion and stop.
			if (errored)
			{
				_doneEvent.Set();
				return;
			}

			// Add overlays
			Bitmap bm = new Bitmap(tempFilename);
			// Overlays are drawn onto the exported bitmap in this order: popup icons, the overlay
			// image, then the text, so later ones paint over earlier ones.
			Graphics g = Graphics.FromImage(bm);
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			g.SmoothingMode = SmoothingMode.HighQuality;
			ImageFormat imageFmt = ImageFormat.Png;
			int i;
			// Add popup icons
			for (i = 0; i < _map.GISEngine.Items.Count; i++)
			{
				// Only active vector layers with a WDIcon field get icons painted.
				IXGIS_LayerAbstract la = (XGIS_LayerAbstract)_map.GISEngine.Items[i];
				if (la.Active)
				{
					if (la is XGIS_LayerVector)
					{
						IXGIS_LayerVector lv = (la as IXGIS_LayerVector);
						// See if the WDIcon field exists
						int ndx = lv.FindField("WDIcon");
						if (ndx > 0)
						{
							PaintPopUpIcons(lv, g, extent, width, height);
						}
					}
				}
			}

			// The overlay image is scaled into the rectangle given by the configured position and
			// size; it is skipped when the file is missing.
			if (File.Exists(Settings.Default.CaptureOverlayImagePath))
			{
				Bitmap overlay = new Bitmap(Settings.Default.CaptureOverlayImagePath);
				Rectangle rect = new Rectangle(Settings.Default.CaptureOverlayImagePosition, Settings.Default.CaptureOverlayImageSize);
				g.DrawImage(overlay, rect);
				overlay.Dispose();
			}

			// ReplaceTokens, given the map title, expands the text; the shadowed variant draws a
			// black shadow under the configured color.
			if (Settings.Default.CaptureOverlayText != "")
			{
				if (Settings.Default.CaptureOverlayTextShadow)
					GraphicsUtility.DrawShadowedString(g, 
						Settings.Default.CaptureOverlayTextFont, 
						Settings.Default.CaptureOverlayTextPosition,
						Settings.Default.CaptureOverlayText.ReplaceTokens(_map.MapTitle),
						Color.Black,
						Settings.Default.CaptureOverlayTextColor);
				else
				{
					Brush clrBrush = new SolidBrush(Settings.Default.CaptureOverlayTextColor);
					g.DrawString(Settings.Default.CaptureOverlayText.ReplaceTokens(_map.MapTitle), 
						Settings.Default.CaptureOverlayTextFont,
						clrBrush,
						Settings.Default.CaptureOverlayTextPosition);
					clrBrush.Dispose();
				}
			}

			// An unlisted format keeps the PNG encoding while the file still gets the requested
			// extension.
			switch (format.ToUpper())
			{
				case "PNG": imageFmt = ImageFormat.Png; break;
				case "GIF": imageFmt = ImageFormat.Gif; break;
				case "BMP": imageFmt = ImageFormat.Bmp; break;
				case "JPG": imageFmt = ImageFormat.Jpeg; break;
				case "TIF": imageFmt = ImageFormat.Tiff; break;
			}

			// A save or copy that fails (a missing folder, say) is logged; the bitmap is released
			// and the capture still ends with the done event set.
			String pathWorldFile = "";
			try
			{
				// Save the image capture to file
				bm.Save(filename, imageFmt);

				// Copy world file
				if (worldFileEnabled)
				{
					// Matches sidecars such as 'tmpXXXX.tmp.PGW' next to the temporary image; only
					// the first match is copied.
					string[] worldFile = Directory.GetFiles(Path.GetDirectoryName(tempFilename), Path.GetFileNameWithoutExtension(tempFilename) + ".??W");
					if (worldFile.Length > 0)
					{
						// The copy takes the output stem and the sidecar's extension, then the
						// extension is adjusted to the format: 'Map.jpg' gets 'Map.PGW' and then
						// 'Map.JFW', while PNG keeps 'PGW'.
						pathWorldFile = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + Path.GetExtension(worldFile[0]));

						switch (format.ToUpper())
						{
							case "GIF": pathWorldFile = pathWorldFile.Replace("PGW", "GFW"); break;
							case "BMP": pathWorldFile = pathWorldFile.Replace("PGW", "BFW"); break;
							case "JPG": pathWorldFile = pathWorldFile.Replace("PGW", "JFW"); break;
							case "TIF": pathWorldFile = pathWorldFile.Replace("PGW", "TFW"); break;
						}

						File.Copy(worldFile[0], pathWorldFile, true);
					}
				}
			}
			catch (Exception ex)
			{
				ErrorUtility.LogError(new Exception("Error while saving Screen Capture:", ex));
				ErrorUtility.LogStatus("Unable to save Screen Capture to " + filename + ".");
			}
			finally
			{
				bm.Dispose();
				g.Dispose();
			}

			// Clean up
			foreach (String pathTemp in Directory.GetFiles(Path.GetDirectoryName(tempFilename), Path.GetFileNameWithoutExtension(tempFilename) + ".*"))
				File.Delete(pathTemp);

			// Upload to FTP server
			if (ftpEnabled)
			{
				// Uploads from the final local path; the world-file upload below follows the
				// CaptureGenerateWorldFile setting.
				Net.FTP ftp = new Net.FTP(Settings.Default.CaptureFTPServer, Settings.Default.CaptureFTPServerPort, 
					Settings.Default.CaptureFTPUsername, Settings.Default.CaptureFTPPassword);
				try
				{
					ftp.PassiveMode = Settings.Default.CaptureFTPPassive;
					ftp.Connect();

					if (ftp.IsConnected)
					{
						if (Settings.Default.CaptureFTPDirectory != "")
							ftp.ChangeDir(Settings.Default.CaptureFTPDirectory);

						// Upload the file itself
						ftp.OpenUpload(filename);
						// DoUpload is called repeatedly until it returns zero or less, which ends
						// the transfer.
						while (ftp.DoUpload() > 0)
						{
						}
						// Renames the uploaded file on the server to the configured fixed name.
						if (Settings.Default.CaptureFTPRenameTo != "")
							ftp.RenameFile(Path.GetFileName(filename), Settings.Default.CaptureFTPRenameTo);

						// Upload world file, if applicable
						if (Settings.Default.CaptureGenerateWorldFile)
						{
							ftp.OpenUpload(pathWorldFile);
							while (ftp.DoUpload() > 0)
							{
							}

							if (Settings.Default.CaptureFTPRenameTo != "")
							{
								// The world file takes the rename stem with its own extension,
								// e.g. RenameTo 'latest.jpg' with 'Map.JFW' gives 'latest.JFW'.
								string newName = Path.GetFileNameWithoutExtension(Settings.Default.CaptureFTPRenameTo) + 
									Path.GetExtension(pathWorldFile);
								ftp.RenameFile(Path.GetFileName(pathWorldFile), newName);
							}
						}

						ftp.Disconnect();
					}
				}
				catch (Exception ex)
				{
					// Upload failures are logged and the connection dropped; the local file stays.
					ErrorUtility.LogError(new Exception("Could not upload: " + filename, ex));
					if (ftp.IsConnected)
						ftp.Disconnect();
				}
			}

			// Reached after the save and upload, whether they succeeded or were logged as
			// failures.
			_doneEvent.Set();
		}

		/// <summary>
		/// Draws the WDIcon image for each shape of lv inside extent whose zoom window admits the
		/// current scale, positioned by its WDIconPos field. width and height must be the exported
		/// image size so pixel positions line up.
		/// </summary>
		public void PaintPopUpIcons(IXGIS_LayerVector lv, Graphics g, IXGIS_Extent extent, int width, int height)
		{
			string query = "WDIcon <> NULL";
			IXGIS_Shape shp = lv.FindFirst((XGIS_Extent)extent, query, null, null, true);

			// Scale as pixels per degree across the image, compared against each shape's zoom
			// limits.
			double ppx = GisUtility.PixelsPerDegreeX(extent, width);

			while (shp != null && !lv.Eof())
			{
				// A missing WDMinZoom defaults to 1, and a missing WDMaxZoom defaults to ppx + 1,
				// which always passes, so an absent maximum means no upper bound.
				if (ppx > Double.Parse(GisUtility.GetField(shp, "WDMinZoom", "1")))		// Only show markers if it is within the minZoom ratio
				{
					if (ppx < Double.Parse(GisUtility.GetField(shp, "WDMaxZoom", (ppx + 1).ToString())))	// And if it is not beyond the max ratio, too
					{
						Point pt = GisUtility.CalculatePixelPosition(shp.Centroid(), extent, width, height);

						// A Point.Empty result from the position calculation skips the shape.
						if (pt != Point.Empty) {
							String sFile = GisUtility.GetField(shp, "WDIcon", "Default");
							SmartIcon smIcon = null;
							try					// If an Icon can't be parsed, skip it.
							{
								smIcon = new SmartIcon("", "", sFile);
							}
							catch (Exception ex)
							{
								// The failure is logged and smIcon stays null, so drawing is
								// skipped.
								ErrorUtility.LogError(ex);
							}
							if (smIcon != null)
							{
								smIcon.Title = lv.Caption;		// tooltip - not used
								String sIconPos = GisUtility.GetField(shp, "WDIconPos", "CENTER").ToUpper();
								// Each case maps a bounding-box corner, edge midpoint or centroid
								// to pixels, then shifts by the icon size. The default centers the
								// icon: a 32x32 icon on a centroid at (100, 50) gets its corner at
								// (84, 34).
								switch (sIconPos)
								{
									case "TOPLEFT":			pt = GisUtility.CalculatePixelPosition(_map.GisUtils.GisPoint(shp.BoundingBox.XMin, shp.BoundingBox.YMax),    
																	   extent, width, height); 
															break;
									case "TOPCENTER":		pt = GisUtility.CalculatePixelPosition(_map.GisUtils.GisPoint(shp.Centroid().X, shp.BoundingBox.YMax),    
																	   extent, width, height);
															pt = new Point(pt.X - smIcon.Width / 2, pt.Y); break;
									case "TOPRIGHT":		pt = GisUtility.CalculatePixelPosition(_map.GisUtils.GisPoint(shp.BoundingBox.XMax, shp.BoundingBox.YMax),    
																	   extent, width, height);
															pt = new Point(pt.X, pt.Y - smIcon.Height); break;
									case "CENTERLEFT":      pt = GisUtility.CalculatePixelPosition(_map.GisUtils.GisPoint(shp.BoundingBox.XMin, shp.Centroid().Y),    
																	   extent, width, height);
															pt = new Point(pt.X, pt.Y - smIcon.Height / 2); break;
									case "CENTERRIGHT":     pt = GisUtility.CalculatePixelPosition(_map.GisUtils.GisPoint(shp.BoundingBox.XMax, shp.Centroid().Y),    
																	   extent, width, height);
															pt = new Point(pt.X - smIcon.Width, pt.Y - smIcon.Height / 2); break;
									case "BOTTOMLEFT":      pt = GisUtility.CalculatePixelPosition(_map.GisUtils.GisPoint(shp.BoundingBox.XMin, shp.BoundingBox.YMin),    
																	   extent, width, height);
															pt = new Point(pt.X, pt.Y - smIcon.Height); break;
									case "BOTTOMCENTER":    pt = GisUtility.CalculatePixelPosition(_map.GisUtils.GisPoint(shp.Centroid().X,shp.BoundingBox.YMin),    
																	   extent, width, height);
															pt = new Point(pt.X - smIcon.Width / 2, pt.Y - smIcon.Height); break;
									case "BOTTOMRIGHT":     pt = GisUtility.CalculatePixelPosition(_map.GisUtils.GisPoint(shp.BoundingBox.XMax, shp.BoundingBox.YMin),    
																	   extent, width, height);
															pt = new Point(pt.X - smIcon.Width, pt.Y - smIcon.Height); break;
									case "CENTERLABEL":		pt = GisUtility.CalculatePixelPosition(shp.Centroid(), extent, width, height);
															// CENTERLABEL centers like the default but moves
															// down by the icon image's height.
															pt = new Point(pt.X - smIcon.Width / 2, pt.Y - smIcon.Height / 2 + smIcon.Icon.Height); break;
									default:                pt = GisUtility.CalculatePixelPosition(shp.Centroid(), extent, width, height);
															pt = new Point(pt.X - smIcon.Width / 2, pt.Y - smIcon.Height / 2); break;
								}
								smIcon.Location = pt;
								// Icons that still need downloading are left out of the capture.
								if (!smIcon.RequiresDownload)
								{
									g.DrawImage(smIcon.Icon, smIcon.Bounds);			// draw the popup icon;
								}
							}
						}
					}
				}
				try					// IndexOutOf error sometimes happens here
				{
					// A failure here is logged and ends the loop by clearing shp.
					shp = (IXGIS_Shape)lv.FindNext();
				}
				catch (Exception e)
				{
					ErrorUtility.LogError(new Exception("Error while rendering popup icons:", e));
					shp = null;
				}
			}
		}

	}
}
