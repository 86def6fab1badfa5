/*
 * Turns the shapes of a vector layer into pop-up icons on an overlay control, and reacts when
 * those icons are hovered or clicked by drawing range rings or a path line, or by opening an HTML
 * detail popup. It also loads layers into the GIS viewer and the _layers collection from dropped
 * files, folders, zip archives, radar files, URLs and layer definitions. Icons that need a remote
 * image start background downloads, tracked by URL in _downloadingResources, and a finished
 * download repopulates the selectables on the UI thread. Radar files are processed on the thread
 * pool, and their callback adds the resulting layer on the UI thread. Each change of the visible
 * extent is appended to a bounded view history unless _viewMove suppresses it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using System.Text.RegularExpressions;

using BrameRo;
using BrameRo.Properties;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using BrameRo.Classes;

using TatukGIS_DK;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;


namespace BrameRo.Controls
{
    public partial class Map : UserControl
    {
        #region Control Functions/ Events
        /// <summary>
        /// iterate through the popup icon layer and find shapes to add to the transparent control
        /// </summary>
        /// <param name="lv"></param>
        protected void RenderPopUpIcons(IXGIS_LayerVector lv)
        {
            // Only shapes inside the current visible extent are searched, first those with an
            // icon; the loop below then steps with FindNext from whichever of these three searches
            // returned a shape.
            IXGIS_Shape shape = lv.FindFirst(GIS.VisibleExtent, "WDIcon <> NULL", null, null, true);

            // catch shapes with details but no icon
            if (shape == null)
            {
                // Fallback when no visible shape has a WDIcon value, so shapes carrying only a
                // tooltip still get an icon.
                shape = lv.FindFirst(GIS.VisibleExtent, "WDToolTip <> NULL", null, null, true);
            }
            if (shape == null)
            {
                shape = lv.FindFirst(GIS.VisibleExtent, "WDDetails <> NULL", null, null, true);
            }

            // The walk ends when no shape is returned, when the layer reports Eof, or when a
            // FindNext failure sets shape to null.
            while ((shape != null) && (!lv.Eof()))
            {
                // An icon is shown only when WDMinZoom < zoom < WDMaxZoom. A missing min defaults
                // to 1, and a missing max defaults to the current zoom + 1, so it never hides the
                // icon. Example: zoom 3 with WDMinZoom 2 and no max gives 3 > 2 and 3 < 4, so the
                // icon is shown.
                if (GIS.Zoom <= Double.Parse(GisUtility.GetField(shape, "WDMinZoom", "1")))
                {
                    // too far zoomed out for this icon to appear
                }
                else
                {
                    if (GIS.Zoom >= Double.Parse(GisUtility.GetField(shape, "WDMaxZoom", (GIS.Zoom+1).ToString())))
                    {
                        // too far zoomed in for this icon to appear
                    }
                    else
                    {
                        // Starting position at the shape's centroid in screen pixels; every branch
                        // of the switch below replaces it.
                        XPoint point = GIS.MapToScreen(shape.Centroid());
                        Point location = new Point(point.X, point.Y);
                        string iconRef = GisUtility.GetField(shape, "WDIcon", "Default");
                        // A non-empty WDPath overrides any WDIcon value, so the icon is treated as
                        // a path marker whose click and hover draw a line.
                        if (GisUtility.GetField(shape, "WDPath", "") != "")
                        {
                            // this is a path, so set the icon ref to path explicitly
                            iconRef = "Path";
                        }

                        SmartIcon icon = null;
                        // If the icon cannot be built, the error is logged and the walk moves to
                        // the next shape here. The continue skips the FindNext at the bottom of
                        // the loop, and a failing FindNext ends the loop through a null shape.
                        try
                        {
                            icon = new SmartIcon(GisUtility.GetField(shape, "WDToolTip"), GisUtility.GetField(shape, "WDDetails"), iconRef);
                        }
                        catch (Exception ex)
                        {
                            ErrorUtility.LogError(ex);
                            try
                            {
                                shape = lv.FindNext();
                            }
                            catch (Exception findEx)
                            {
                                ErrorUtility.LogError(new Exception("Error while rendering popup icons:", findEx));
                                shape = null;
                            }
                            continue;
                        }
                        // The layer caption becomes the icon title, which the click handler puts
                        // before the tooltip in the popup window title.
                        icon.Title = lv.Caption;
                        // A path icon whose WDPath cannot be parsed by SetPathInfo is dropped, and
                        // the walk moves straight to the next shape.
                        if ((iconRef == "Path") && (!icon.SetPathInfo(GisUtility.GetField(shape, "WDPath", ""))))
                        {
                            // icon path bad, skip this icon
                            shape = lv.FindNext();
                            continue;
                        }

                        // WDIconPos picks the anchor point on the shape's bounding box; CENTER and
                        // any unrecognised value fall to the default case, which centres the icon
                        // on the centroid. Screen Y grows downward, so the map YMax lands at the
                        // top of the screen. Example: TOPRIGHT anchors at (XMax, YMax) and shifts
                        // left by the icon width, so the icon's right edge meets that corner.
                        string iconPosition = GisUtility.GetField(shape, "WDIconPos", "CENTER");
                        switch (iconPosition.ToUpper())
                        {
                            case "TOPLEFT":
                                point = GIS.MapToScreen(GisUtils.GisPoint(shape.BoundingBox.XMin, shape.BoundingBox.YMax));
                                location = new Point(point.X, point.Y);
                                break;
                            case "TOPCENTER":
                                point = GIS.MapToScreen(GisUtils.GisPoint(shape.Centroid().X, shape.BoundingBox.YMax));
                                location = new Point(point.X - (icon.Width / 2), point.Y);
                                break;
                            case "TOPRIGHT":
                                point = GIS.MapToScreen(GisUtils.GisPoint(shape.BoundingBox.XMax, shape.BoundingBox.YMax));
                                location = new Point(point.X - icon.Width, point.Y);
                                break;
                            case "CENTERLEFT":
                                point = GIS.MapToScreen(GisUtils.GisPoint(shape.BoundingBox.XMin, shape.Centroid().Y));
                                location = new Point(point.X, point.Y - (icon.Height / 2));
                                break;
                            case "CENTERRIGHT":
                                point = GIS.MapToScreen(GisUtils.GisPoint(shape.BoundingBox.XMax, shape.Centroid().Y));
                                location = new Point(point.X - icon.Width, point.Y - (icon.Height / 2));
                                break;
                            case "BOTTOMLEFT":
                                point = GIS.MapToScreen(GisUtils.GisPoint(shape.BoundingBox.XMin, shape.BoundingBox.YMin));
                                location = new Point(point.X, point.Y - icon.Height);
                                break;
                            case "BOTTOMCENTER":
                                point = GIS.MapToScreen(GisUtils.GisPoint(shape.Centroid().X, shape.BoundingBox.YMin));
                                location = new Point(point.X - (icon.Width / 2), point.Y - icon.Height);
                                break;
                            case "BOTTOMRIGHT":
                                point = GIS.MapToScreen(GisUtils.GisPoint(shape.BoundingBox.XMax, shape.BoundingBox.YMin));
                                location = new Point(point.X - icon.Width, point.Y - icon.Height);
                                break;
                            // The OFFCENTER cases offset by the size of the icon image (icon.Icon)
                            // plus a 4-pixel gap rather than by the control size. Example: an
                            // image 16 pixels high under OFFCENTERDOWN puts the icon's top 20
                            // pixels below the centroid.
                            case "OFFCENTERDOWN":
                                point = GIS.MapToScreen(shape.Centroid());
                                location = new Point(point.X - (icon.Width / 2), point.Y + icon.Icon.Height + 4);
                                break;
                            case "OFFCENTERUP":
                                point = GIS.MapToScreen(shape.Centroid());
                                location = new Point(point.X - (icon.Width / 2), point.Y - icon.Icon.Height - 4);
                                break;
                            case "OFFCENTERRIGHT":
                                point = GIS.MapToScreen(shape.Centroid());
                                location = new Point(point.X + icon.Icon.Width + 4, point.Y - (icon.Height / 2));
                                break;
                            case "OFFCENTERLEFT":
                                point = GIS.MapToScreen(shape.Centroid());
                                location = new Point(point.X - icon.Icon.Width - 4, point.Y - (icon.Height / 2));
                                break;
                            default:
                                point = GIS.MapToScreen(shape.Centroid());
                                location = new Point(point.X - icon.Width / 2, point.Y - icon.Height / 2);
                                break;
                        }

                        icon.Location = location;
                        // The same URL is never queued twice while it is still listed here; both
                        // the completion handler and the error handler remove it, after which a
                        // later render can request it again.
                        if ((icon.RequiresDownload) && (!_downloadingResources.Contains(icon.Url)))
                        {
                            _downloadingResources.Add(icon.Url);
                            // The download target folder is derived from the URL, and
                            // BeginDownload runs on a thread-pool thread, so its events may be
                            // raised off the UI thread.
                            DownloadResource dr = new DownloadResource(icon.Url, IOUtility.GetIconFolderFromUrl(icon.Url));
                            dr.DownloadComplete += new EventHandler(DownloadResource_DownloadComplete);
                            dr.DownloadError += new EventHandler(DownloadResource_DownloadError);
                            ThreadPool.QueueUserWorkItem(dr.BeginDownload);
                        }
                        // A snapshot of the map under the icon's bounds becomes its background, so
                        // the icon appears drawn over the map rather than over a blank box.
                        icon.BackgroundImage = (Image)ControlToImage(GIS, icon.Bounds);
                        // Animatable images, such as multi-frame GIFs, get an AnimatedImage
                        // wrapper, and startIconAnimator is set so animation can be started.
                        if (ImageAnimator.CanAnimate(icon.Icon))
                        {
                            icon.AnimatedIcon = new AnimatedImage(icon.Icon);
                            startIconAnimator = true;
                        }
                        // Records which layer produced the icon, by layer name.
                        icon.Source = lv.Name;

                        transparentControl1.Icons.Add(icon);
                        // Only the icon's rectangle is repainted, not the whole overlay.
                        this.transparentControl1.Invalidate(icon.Bounds);
                    }
                }

                // Advances to the next matching shape; a failure is logged and ends the walk
                // through a null shape.
                try
                {
                    shape = lv.FindNext();
                }
                catch (Exception ex)
                {
                    ErrorUtility.LogError(new Exception("Error while rendering popup icons:", ex));
                    shape = null;
                }
            }
        }

        /// <summary>
        /// invoked when the download completes 
        /// </summary>
        void DownloadResource_DownloadComplete(object sender, EventArgs e)
        {
            // The Uri's string form must match the icon.Url string that was added, or the entry
            // stays in the set and blocks any new download of that URL.
            DownloadResource dr = sender as DownloadResource;
            _downloadingResources.Remove(dr.Uri.ToString());
            dr.DownloadComplete -= new EventHandler(DownloadResource_DownloadComplete);
            dr.DownloadError -= new EventHandler(DownloadResource_DownloadError);
            // Repopulation runs on the control's thread because this handler can fire on the
            // download's worker thread.
            ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(PopulateSelectables));
        }

        /// <summary>
        /// invoked when the download has issues
        /// </summary>
        void DownloadResource_DownloadError(object sender, EventArgs e)
        {
            // Same cleanup as on completion but with no repopulation, so the icon keeps its
            // current image until a later render queues the URL again.
            DownloadResource dr = sender as DownloadResource;
            _downloadingResources.Remove(dr.Uri.ToString());
            dr.DownloadComplete -= new EventHandler(DownloadResource_DownloadComplete);
            dr.DownloadError -= new EventHandler(DownloadResource_DownloadError);
        }

        /// <summary>
        /// when the icons are clicked, display the pop up
        /// </summary>
        /// <param name="smartIcon"></param>
        void transparentControl1_SmartIcon_OnClick(SmartIcon smartIcon)
        {
            // At least four values are required because SetupPathGeometry reads indexes 0 to 3 as
            // the start and end coordinates.
            if ((smartIcon.PathInfo != null) && (smartIcon.PathInfo.Length > 3))
            {
                _selectedPath = smartIcon;
                SetupPathGeometry();
            }

            // A popup opens only for non-blank details. It is placed 5 pixels to the right of the
            // icon, offset by the main form's client origin, and owned by this control.
            if ((smartIcon.Details != null) && (smartIcon.Details.Trim().Length > 0))
            {
                Forms.InfoDialogForm popup = new Forms.InfoDialogForm(smartIcon.Title + " - " + smartIcon.Tooltip);
                popup.RenderHTML(smartIcon.Details);
                Point p = new Point(MainForm.ClientLeft + smartIcon.Bounds.Right + 5, MainForm.ClientTop + smartIcon.Bounds.Top);
                popup.Location = p;
                popup.Show(this);
                if (Settings.Default.SoundEffects)
                {
                    SoundUtility.Popup();
                }
            }
        }

        /// <summary>
        /// when an icon is hovered, show the range rings or the path
        /// </summary>
        /// <param name="smartIcon"></param>
        void transparentControl1_SmartIcon_HoverIn(SmartIcon smartIcon)
        {
            // Range rings apply only to Home and Beacon icons. Their centre is the icon's centre,
            // and only a 100 by 100 pixel square around that centre is repainted.
            if (!_drawRangeRings)
            {
                if ((smartIcon.IconRef == "Home") || (smartIcon.IconRef == "Beacon"))
                {
                    _drawRangeRings = true;
                    _rangeCenterPoint.X = smartIcon.Location.X + smartIcon.Size.Width / 2;
                    _rangeCenterPoint.Y = smartIcon.Location.Y + smartIcon.Size.Height / 2;
                    this.GIS.Invalidate(new Rectangle(_rangeCenterPoint.X - 50, _rangeCenterPoint.Y - 50, 100, 100));
                }
            }

            if ((smartIcon.PathInfo != null) && (smartIcon.PathInfo.Length > 3))
            {
                // The path is rebuilt only when the hovered icon sits at a different location from
                // the current selection. The whole map is invalidated first with no selection set,
                // so the previous line gets erased.
                if ((_selectedPath == null) || (_selectedPath.Location != smartIcon.Location))
                {
                    _selectedPath = null;
                    this.GIS.Invalidate();
                    _selectedPath = smartIcon;
                    SetupPathGeometry();
                }
            }
            
        }

        /// <summary>
        /// Hide the range rings when the home icon is no longer hovered
        /// </summary>
        /// <param name="smartIcon"></param>
        void transparentControl1_SmartIcon_HoverOut(SmartIcon smartIcon)
        {
            // Rings are cleared with a full-map repaint, because the ring area is not tracked
            // after hover-in.
            if ((smartIcon.IconRef == "Home") || (smartIcon.IconRef == "Beacon"))
            {
                _drawRangeRings = false;
                this.GIS.Invalidate();
            }
        }

        /// <summary>
        /// setup the path before rendering it later
        /// </summary>
        private void SetupPathGeometry()
        {
            // calculate the points to draw between
            XGIS_Point gp1 = new XGIS_PointClass();
            // PathInfo[0..1] and [2..3] are the map X/Y of the start and end points. The same
            // point object is reused for both conversions to screen pixels.
            gp1.X = _selectedPath.PathInfo[0];
            gp1.Y = _selectedPath.PathInfo[1];
            XPoint p = GIS.MapToScreen(gp1);
            Point pt1 = new Point(p.X, p.Y);

            gp1.X = _selectedPath.PathInfo[2];
            gp1.Y = _selectedPath.PathInfo[3];
            p = GIS.MapToScreen(gp1);
            Point pt2 = new Point(p.X, p.Y);

            // The colours stay Transparent unless they are supplied. Index 4 is an ARGB start
            // colour that is also used for the end, and index 5, if present, overrides the end.
            // Example: a length of 5 gives both ends the index 4 colour.
            Color startColor = Color.Transparent;
            Color endColor = Color.Transparent;
            if (_selectedPath.PathInfo.Length > 4)
            {
                try
                {
                    startColor = Color.FromArgb((int)_selectedPath.PathInfo[4]);
                    endColor = startColor;
                }
                catch
                { }
            }
            if (_selectedPath.PathInfo.Length > 5)
            {
                try
                {
                    endColor = Color.FromArgb((int)_selectedPath.PathInfo[5]);
                }
                catch
                { }
            }

            // The geometry holds screen coordinates computed at this moment, so it matches the
            // view that was current when the icon was selected or hovered.
            PathGeometry pg = new PathGeometry(pt1, pt2, startColor, endColor);
            this.transparentControl1.SelectedPath = pg;
            this.transparentControl1.Invalidate(true);
        }

        /// <summary>
        /// setup the event for the transparent control
        /// </summary>
        private void transparentControl1_DragEnter(object sender, DragEventArgs e)
        {
            // Forwards to the map's own handler so that drops still work where the overlay covers
            // the map.
            Map_DragEnter(sender, e);
        }

        /// <summary>
        /// setup the drag drop event for the transparent control
        /// </summary>
        private void transparentControl1_DragDrop(object sender, DragEventArgs e)
        {
            Map_DragDrop(sender, e);
        }
        #endregion

        #region Map Functions / Events
        /// <summary>
        /// when the user is dragging something over the map
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Map_DragEnter(object sender, DragEventArgs e)
        {
            // Files accept any effect, URL drags are shown as a link, and every other payload is
            // refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
            else if (e.Data.GetDataPresent("UniformResourceLocator", true))
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// add a single layer to the control from an existing layer
        /// </summary>
        /// <param name="layer">the layer to add</param>
        /// <param name="group">the group to add the layer to</param>
        /// <returns>the number of layers added</returns>
        public int AddSingleLayer(LayerBase layer, string group)
        {
            // Only the file path, caption and comments are passed on, and the file-path overload
            // builds a fresh LayerStatic from them.
            string name = layer.Caption;
            return AddSingleLayer(layer.FilePath, group, name, layer.Comments);
        }

        public int AddSingleLayer(string filepath, string group)
        {
            // The caption falls back to the file name without its extension, and the comments
            // start empty.
            string name = Path.GetFileNameWithoutExtension(filepath);
            return AddSingleLayer(filepath, group, name, "");
        }

        public void RaiseRefreshLayers()
        {
            // Notifies listeners with the whole layer collection so they can rebuild their view of
            // it.
            if (RefreshLayers != null)
            {
                RefreshLayers(_layers);
            }
        }

        private int AddSingleLayer(string f, string group, string layerCaption, string layerComments)
        {
            // For supported formats the caption and comments passed in are used only when the
            // constructed layer leaves them empty.
            if (FormatUtility.IsSupportedGISFormat(f))
            {
                LayerStatic layer = new LayerStatic(layerCaption, f);
                if (layer.Caption == "")
                {
                    layer.Caption = layerCaption;
                }

                if (layer.Comments == "")
                {
                    layer.Comments = layerComments;
                }
                try
                {
                    IXGIS_LayerAbstract newLayer = GIS.Get(layer.Name);
                    // A name already present in the viewer raises LayerAlreadyExists
                    // asynchronously on the UI thread and still returns 1, without adding to
                    // _layers.
                    if (newLayer != null)
                    {
                        ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(delegate()
                            {
                                if (LayerAlreadyExists != null)
                                {
                                    LayerAlreadyExists(newLayer.Name);
                                }
                            }));
                        return 1;
                    }
                    
                    newLayer = GisUtils.GisCreateLayer(layer.Name, layer.FilePath);
                    newLayer.Caption = layer.Caption;
                    newLayer.Comments = layer.Comments;
                    // StoreParamsInProject is set to false on the viewer layer before it is added
                    // to the viewer.
                    newLayer.StoreParamsInProject = false;
                    GIS.Add(newLayer);
                    layer.Active = newLayer.Active;

                }
                catch (Exception ex)
                {
                    // A load failure still adds the layer to _layers with LoadError set, an error
                    // message and Active false, and it still counts as 1 added.
                    ErrorUtility.LogError(ex);
                    layer.LoadError = true;
                    layer.ErrorMessage = "Error while loading layer '" + layer.Name + "'.\r\nPath: \"" + layer.FilePath + "\"\r\nDetails:\r\n" + ex.Message;
                    layer.Active = false;
                }
                _layers.AddLayer(layer, group);
                if (LayerAddedToMap != null)
                {
                    LayerAddedToMap(new LayerDefinition(layer, group));
                }
                return 1;
            }
            else if (f.ToUpper().EndsWith(".LAYER"))
            {
                LayerDefinition def = new LayerDefinition();
                def.LoadDefinitionFromFile(f);
                this.AddLayerFromLayerDefinition(def);
                return 1;
            }

            // Returns 0 only for unsupported files, which lets Map_DragDrop detect that nothing
            // was added.
            return 0;
        }

        private int AddSingleLayer(LayerRadar lr, string group)
        {
            // The viewer stays locked while the layer is created; both the duplicate return and
            // the exception path reach an Unlock.
            GIS.Lock();

            try
            {
                IXGIS_LayerAbstract newLayer = GIS.Get(lr.Name);
                if (newLayer != null)
                {
                    ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(delegate()
                    {
                        if (LayerAlreadyExists != null)
                        {
                            LayerAlreadyExists(newLayer.Name);
                        }
                    }));
                    // Early return for a duplicate name, so the viewer is unlocked here instead of
                    // at the end.
                    GIS.Unlock();
                    return 1;
                }
                
                newLayer = GisUtils.GisCreateLayer(lr.Name, lr.FilePath);
                newLayer.Caption = lr.Caption;
                newLayer.Comments = lr.Comments;
                newLayer.StoreParamsInProject = false;
                GIS.Add(newLayer);
                lr.Active = newLayer.Active;

            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(ex);
                lr.LoadError = true;
                lr.ErrorMessage = "Error while loading radar layer '" + lr.Name + "'.\r\nPath: \"" + lr.FilePath + "\"\r\nDetails:\r\n" + ex.Message;
                lr.Active = false;
            }

            GIS.Unlock();
            this._layers.AddLayer(lr, group);

            if (LayerAddedToMap != null)
            {
                LayerAddedToMap(new LayerDefinition(lr, group));
            }

            return 1;
        }
        
        /// <summary>
        /// when someone drops something onto the map
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Map_DragDrop(object sender, DragEventArgs e)
        {
            // The viewer stays locked for the whole batch and is unlocked in finally even if a
            // copy or add throws.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // get the dropped files and add each of them
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                GIS.Lock();
                int added = 0;
                try
                {
                    foreach (string f in files)
                    {
                        ErrorUtility.LogMessage("Adding layer from disk '" + f + "'...");
                        if (System.IO.Directory.Exists(f))
                        {
                            // A dropped folder becomes a group named after its last path segment,
                            // made unique by GetFreeGroupName. Only its top-level files are added,
                            // not its subfolders.
                            string group = GetFreeGroupName(f.Substring(f.LastIndexOf("\\") + 1));
                            string[] fileNames = System.IO.Directory.GetFiles(f);
                            foreach (string filename in fileNames)
                            {
                                added += AddSingleLayer(filename, group);
                            }
                        }
                        else if(f.ToUpper().EndsWith(".ZIP"))
                        {
                            ErrorUtility.LogMessage("Archived package...");
                            string pkgName = f.Substring(f.LastIndexOf("\\") + 1);
                            string[] zipFiles = new string[] { };
                            string unPacked = IOUtility.GetGISFolderRoot();
                            if (f.ToUpper().EndsWith(".ZIP"))
                            {
                                // As used here, element 0 of the Unzip result is a directory that
                                // is deleted at the end, and the rest are extracted files. They
                                // are copied, with overwrite, into the GIS folder root under the
                                // upper-cased package name with .ZIP replaced by _ZIP; for
                                // example, roads.zip goes into ROADS_ZIP\.
                                zipFiles = ZipUtility.Unzip(f);
                                unPacked = unPacked + pkgName.ToUpper().Replace(".ZIP","_ZIP\\");
                            }

                            if (zipFiles.Length > 0)
                            {
                                if (!Directory.Exists(unPacked))
                                    Directory.CreateDirectory(unPacked);
                                string group = GetFreeGroupName(pkgName);
                                for (int i = 1; i < zipFiles.Length; i++)
                                {
                                    string zipFile = zipFiles[i].Substring(zipFiles[i].LastIndexOf("\\") + 1);
                                    File.Copy(zipFiles[i], unPacked + zipFile, true);
                                    added += AddSingleLayer(unPacked + zipFile, group);
                                    // The extracted temporary file is deleted once its copy has
                                    // been added.
                                    File.Delete(zipFiles[i]);
                                }
                                Directory.Delete(zipFiles[0]);
                            }
                        }
                        else if (RadarUtility.IsRadarFile(f))
                        {
                            // Radar files are converted on the thread pool and counted as added
                            // straight away; the layer itself is added later by
                            // RadarGenerator_RadarProcessed.
                            ErrorUtility.LogMessage("Radar file...");
                            RadarProcessor rgen = new RadarProcessor(f, "Radar");
                            rgen.RadarProcessed += new RadarEventHandler(RadarGenerator_RadarProcessed);
                            ThreadPool.QueueUserWorkItem(rgen.GenerateShapefilePolygon);
                            added++;
                        }
                        else
                        {
                            // Any other file goes into the Ungrouped group; unsupported ones
                            // return 0.
                            added += AddSingleLayer(f, "Ungrouped");
                        }
                    }
                    ErrorUtility.LogMessage(added.ToString() + " layer(s) added.");
                }
                finally
                {
                    GIS.Unlock();
                }

                // The message lists every dropped file, not only the ones that failed, and appears
                // only when nothing at all was added.
                if (added == 0)
                {
                    string msg = "File(s) could not be added because they are not a supported GIS format:\n";
                    foreach (string f in files)
                    {
                        msg += "\n-     " + f;
                    }
                    ErrorUtility.LogError(new Exception(msg));
                    MessageBox.Show(msg, "Error Adding Layers", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else if (e.Data.GetDataPresent("UniformResourceLocator") || e.Data.GetDataPresent(DataFormats.Text))
            {
                // The text is read in the Text format and checked by FormatUtility.IsUrl; anything
                // that does not pass is reported as an invalid URL.
                string text = (string)e.Data.GetData(DataFormats.Text);
                if (FormatUtility.IsUrl(text))
                {
                    AddLayerFromUrl(text);
                }
                else 
                {
                    MessageBox.Show("Not a valid URL:\n" + text);
                }
            }

            // Raised after every drop, including payloads that matched neither branch.
            if (RefreshLayers != null)
            {
                RefreshLayers(_layers);
            }
        }

        public void AddLayerFromLayerDefinition(LayerDefinition layerDef)
        {
            // A locked map refuses the definition with a message and changes nothing.
            if (_locked)
            {
                MessageBox.Show("This map is locked and cannot be customized.\nPlease unlock before attempting to add layers.", "Map Locked");
                return;
            }

            // Duplicates are detected by layer name in the viewer, and they raise
            // LayerAlreadyExists here without marshalling.
            IXGIS_LayerAbstract newLayer = GIS.Get(layerDef.Layer.Name);
            if (newLayer != null)
            {
                if (LayerAlreadyExists != null)
                {
                    LayerAlreadyExists(newLayer.Name);
                }
                return;
            }

            string group = "Ungrouped";
            if (layerDef.Group != null)
            {
                group = layerDef.Group;
            }

            // Dynamic layers and layers with download URLs go straight into _layers with no viewer
            // layer created here; file-backed layers are loaded through AddSingleLayer.
            if ((layerDef.Layer is LayerDynamic) || (layerDef.Layer.SourceUrls.Count > 0))
            {
                _layers.AddLayer(layerDef.Layer, group);
            }
            else if (File.Exists(layerDef.Layer.FilePath))
            {
                AddSingleLayer(layerDef.Layer, group);
            }
            else
            {
                // Throws when a definition has no download URLs and its file path does not exist.
                throw (new Exception("Error adding Layer: Invalid Layer Definition (must contain Download Urls or Filepath)"));
            }

            if (LayerStateChanged != null) LayerStateChanged(layerDef.Layer);
            if (LayerAddedToMap != null)
            {
                LayerAddedToMap(layerDef);
            }

            RaiseRefreshLayers();
        }

        public void AddLayerFromUrl(string url)
        {
            if (_locked)
            {
                MessageBox.Show("This map is locked and cannot be customized.\nPlease unlock before attempting to add layers.", "Map Locked");
                return;
            }

            // The layer name is the text after the last '/', so a URL ending in /data/roads.shp
            // gives roads.shp; that name is also what the duplicate check uses.
            string name = url.Substring(url.LastIndexOf("/") + 1);
            IXGIS_LayerAbstract newLayer = GIS.Get(name);
            if (newLayer != null)
            {
                if (LayerAlreadyExists != null)
                {
                    LayerAlreadyExists(newLayer.Name);
                }
                return;
            }

            // The layer starts with an empty file path, the URL as its only source, a download
            // request flag and Active set to true.
            LayerBase lb = new LayerBase(name, "");
            lb.SourceUrls.Add(new DownloadUrl(url));
            lb.SourceDownloadRequested = true;
            lb.Active = true;
            _layers.AddLayer(lb, "Ungrouped");
            if (LayerStateChanged != null) LayerStateChanged(lb);
            if (LayerAddedToMap != null)
            {
                LayerAddedToMap(new LayerDefinition(lb, ""));
            }
            RaiseRefreshLayers();
        }

        /// <summary>
        /// Creates a new layer group that will accept other layers.  Group type based on enum of GroupBehavior
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="behavior"></param>
        public void AddLayerGroup(string groupName, GroupBehavior behavior)
        {
            if (_locked)
            {
                MessageBox.Show("This map is locked and cannot be customized.\nPlease unlock before attempting to add groups.", "Map Locked");
                return;
            }

            // The group name is made unique first and the group goes to index 0 of _layers; the
            // empty case simply adds it.
            LayerGroup newGroup = new LayerGroup(GetFreeGroupName(groupName));
            newGroup.Behavior = behavior;

            // seed the layer group into the first position
            if (_layers.Count > 0)
            {
                _layers.Insert(0, newGroup);
            }
            else
            {
                _layers.Add(newGroup);
            }

            if (RefreshLayers != null)
            {
                RefreshLayers(_layers);
            }

        }
        #endregion

        #region Radar Generator Events
        /// <summary>
        /// when a full radar has been processed raise an event to add the layer to the layers list and group
        /// </summary>
        /// <param name="inputFile">the input .radar file</param>
        /// <param name="outputFile">the output .shp file</param>
        /// <param name="radarHeader">the information about the radar</param>
        /// <param name="addToGroup"></param>
        void RadarGenerator_RadarProcessed(string inputFile, string outputFile, RadarHeader radarHeader, string addToGroup)
        {
            // Processing finishes on a worker thread, so all of the layer setup runs on the
            // control's thread.
            ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(delegate()
            {
                // The layer name combines site and product IDs, so a second radar with the same
                // pair hits the duplicate check in AddSingleLayer.
                string lname = radarHeader.SiteID + "_" + radarHeader.ProductID;
                LayerRadar radarLayer = new LayerRadar(lname, outputFile);
                radarLayer.Caption = radarHeader.SiteID + " " + radarHeader.ProductDesc;
                radarLayer.LastUpdate = radarHeader.ScanTime;
                radarLayer.IconPath = IOUtility.GetIconsFolderRoot()+ "Radar.png";
                radarLayer.LoadIcon();
                radarLayer.Header = radarHeader;
                radarLayer.PalettePath = Path.Combine(IOUtility.GetPalettesFolderRoot(), "Reflectivity.pal");
                // The shapefile settings are written next to the input file as input + .shp.ini
                // before the layer is added.
                radarLayer.GenerateRadarShapefileIni(inputFile + ".shp.ini");
                AddSingleLayer(radarLayer, addToGroup);
                if (RefreshLayers != null)
                {
                    RefreshLayers(_layers);
                }
            }));
        }
        #endregion

        #region View Functions
        void GIS_OnAfterVisibleExtentChanged(object sender, AxTatukGIS_DK.IXGIS_ViewerWndEvents_OnAfterVisibleExtentChangedEvent e)
        {
            // When _viewMove is set, exactly one extent change is left out of the history and the
            // flag is cleared.
            if (!_viewMove)
            {
                _viewHistoryIndex++;
                _viewHistory[_viewHistoryIndex] = GIS.VisibleExtent;

                // At the cap the oldest entry is dropped by shifting left, keeping the array
                // length and pulling the index back by one.
                if (_viewHistoryIndex == _viewHistoryMax)
                {
                    XGIS_Extent[] tempHistory = new XGIS_Extent[_viewHistory.Length];
                    Array.Copy(_viewHistory, 1, tempHistory, 0, _viewHistoryIndex);
                    _viewHistory = tempHistory;
                    _viewHistoryIndex--;
                }
                else
                {
                    // Below the cap the array is rebuilt with length index + 2, keeping entries
                    // 0..index and leaving one empty slot. This drops any entries after the
                    // current index and keeps the next write in range. Example: index 2 gives an
                    // array of length 4, with slots 0 to 2 filled.
                    XGIS_Extent[] tempHistory = new XGIS_Extent[_viewHistoryIndex + 2];
                    Array.Copy(_viewHistory, tempHistory, _viewHistoryIndex + 1);
                    _viewHistory = tempHistory;
                }
                SetMapViewChanged();
            }
            else
            {
                _viewMove = false;
            }
        }
        #endregion
    }



}
