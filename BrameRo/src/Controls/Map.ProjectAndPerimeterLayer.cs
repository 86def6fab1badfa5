using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using AxTatukGIS_DK;
using TatukGIS_DK;
using BrameRo.Controls;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using BrameRo.Forms;
using BrameRo.Classes;
using System.Drawing.Drawing2D;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Web;
using BrameRo.Net;
using System.Media;
using DevComponents.DotNetBar;

namespace BrameRo.Controls
{
    public partial class Map : UserControl
    {
        #region Map Life Cycle
        public void LoadProject(string projectPath, BrameRo.Net.DownloadManager dlm)
        {
            _filePath = projectPath;
            _createHomePerimeterForFirstRun = Properties.Settings.Default.CreateFirstRunMap;
            ErrorUtility.LogMessage("Loading Map \"" + projectPath + "\"...");

            DLM = dlm;
            DLM.UpdateComplete += new DownloadManager.ResourceEventHandler(DLM_UpdateComplete);
            DLM.ReportStatus   += new DownloadManager.ReportStatusHandler(DLM_ReportStatus);
            //For demos, we're supporting .map files... but we'll translate it to a user data project
            if (projectPath.ToUpper().EndsWith(".MAP"))
            {
                // Swaps the 4-character extension, e.g. "Storm.map" becomes "Storm.TTKGP". The
                // copy overwrites any earlier conversion, and from here on the project is loaded
                // from the copy.
                string userProjectPath = projectPath.Remove(projectPath.Length - 4) + ".TTKGP";
                System.IO.File.Copy(projectPath, userProjectPath, true);
                projectPath = userProjectPath;
            }
            
            // The finally block runs whether or not Open succeeds. Layers, title and animation
            // setup happen even after a COMException. Any other exception still propagates once
            // the finally block has run.
            try
            {
                //ALWAYS open the GIS map first!!!
                GIS.Open(projectPath);
                ErrorUtility.LogMessage("Opened.", false);
                // An empty Tag means the last open succeeded. After a COMException it holds that
                // exception's message instead.
                GIS.Tag = ""; //Clears the Error Tag

            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                //If the layers don't exist, the GIS originally tosses an error... we need the extra try { } in here.... no extra catch {}
                ErrorUtility.LogError(comEx);
                GIS.Tag = comEx.Message; //Sets an error on tag
            }
            finally
            {
                
                //This now gets called every time a map is opened...
                ErrorUtility.LogMessage("Reading project properties...", false);
                // This comes from the possibly rewritten path, so a converted ".map" keeps the
                // same base name as its title.
                MapTitle = System.IO.Path.GetFileNameWithoutExtension(projectPath);

                //Load "Locked" attribute from Project File
                _locked = GIS.ProjectFile.ReadBoolean("_Locked", false);

                //Load the Layers...
                ErrorUtility.LogMessage("Creating layers...", false);
                _layers = new LayerList(GIS, projectPath);
                // Saves go on to the .map opened (its copy is what the engine writes), so it
                // opens again as saved.
                _layers.SaveAsFileName = _filePath;

                //With the layers defined... we need to apply project level change settings to the GIS Layer...
                ErrorUtility.LogMessage("Setting layer properties...", false);
                for (int i = 0; i < GIS.Items.Count; i++)
                {
                    XGIS_LayerAbstract layer = GIS.Items[i] as XGIS_LayerAbstract;
                    LayerBase lyrUD = _layers.GetLayer(layer.Name);
                    if (lyrUD != null)
                    {
                        layer.StoreParamsInProject = lyrUD.UseProjectParams;
                        //We need to check for any  settings, one of which is the URL... if an update URL point to the old source switch URLs
                        if (lyrUD is LayerDynamic)
                        {
                            LayerDynamic lyrD = lyrUD as LayerDynamic;
                            // Only the first update URL is checked and rewritten. Layers whose
                            // first URL lacks this path are left alone.
                            if (lyrD.UpdateUrls[0].Uri.ToString().Contains("weather.noaa.gov/pub/SL.us008001/DF.of/DC.radar/DS.p19r0"))
                            {
                                ErrorUtility.LogMessage("Upgrading layer '" + lyrUD.Name + "' ... (p19 to p94 radar source)", false);
                                lyrD.UpdateUrls[0] = new DownloadUrl(lyrD.UpdateUrls[0].Uri.ToString().Replace("/DS.p19r0", "/DS.p94r0"));
                            }
                        }
                    }
                }
                
                // The download manager gets the view state of the project as opened.
                DLM.GisZoom = GIS.Zoom;
                DLM.GisCenterLatitude = GIS.Center.Y;
                DLM.GisCenterLongitude = GIS.Center.X;

                if (RefreshLayers != null) RefreshLayers(Layers);
                if (ProjectOpened != null) ProjectOpened(_layers);

                //Animation Definitions...
                _animCaptureFile = System.IO.Path.Combine(IOUtility.GetAnimationFolderRoot(), _mapTitle + System.DateTime.Now.ToString(" - dddd, MMM dd, hmm tt") + ".avi");

                ErrorUtility.LogMessage(String.Format("Map \"{0}\" loaded with {1} layers.", _mapTitle, GIS.Items.Count));

                if (Properties.Settings.Default.AnimationsEnabled)
                {
                    // 10000 ms gives the map time to settle before the first capture.
                    timerAnimCapture.Interval = 10000;  //10 Seconds to let map settle in
                    timerAnimCapture.Start();
                }
            }
        }

        public void SaveProject()
        {
            //_locked simply is a status thing now only
            _layers.SaveProject(_locked);
            Properties.Settings.Default.Save();
        }

        public void SaveProject(string filename)
        {
            string oldTitle = MapTitle;
            string newTitle = System.IO.Path.GetFileNameWithoutExtension(filename);

            ErrorUtility.LogMessage(String.Format("Saving '{0}' as \"{1}\"...", _mapTitle, filename));               
            // The title has to change before the perimeter layer is rebuilt below, because
            // GetAlertPerimetersLayer builds its GML path from MapTitle. The rebuilt layer then
            // opens the copies made under the new title.
            MapTitle = newTitle;

            //Save AlertPerimeters File...
            IXGIS_LayerAbstract lyrAP;
            if (GIS.Get("_AlertPerimeters") != null)
            {
                lyrAP = GIS.Get("_AlertPerimeters");
                // Flush pending shape edits to disk before copying, so the copies hold the current
                // perimeters.
                lyrAP.SaveAll();
                string[] filesAP = System.IO.Directory.GetFiles(
                    IOUtility.GetAlertPerimetersPath(), 
                    System.IO.Path.GetFileNameWithoutExtension(lyrAP.Path) + ".*"
                );
                foreach (string file in filesAP)
                {
                    // This replaces the old title anywhere in the full path, e.g.
                    // "...\Home_Perimeters.gml" becomes "...\Storm_Perimeters.gml". It copies
                    // rather than moves, so the old-title files stay, and an existing target is
                    // overwritten.
                    string newFile = file.Replace(oldTitle, newTitle);
                    System.IO.File.Copy(file, newFile, true);
                }

                //Re-Establish the Perimeters Layer...
                GIS.Delete("_AlertPerimeters");
                // The layer has to go from both the map and the layer cache first. Otherwise
                // GetAlertPerimetersLayer finds the old layer in the map and returns it unchanged,
                // still pointing at the old-title files.
                _layers.RemoveLayer("_AlertPerimeters");
                GetAlertPerimetersLayer(); //automatically adds it to the layer cache
            }


            //Save _Drawings
            IXGIS_LayerAbstract lyrDraw;
            if (GIS.Get("_Drawings") != null)
            {
                lyrDraw = GIS.Get("_Drawings");
                lyrDraw.SaveAll();
                string[] filesDraw = System.IO.Directory.GetFiles(
                    IOUtility.GetDrawingsPath(),
                    System.IO.Path.GetFileNameWithoutExtension(lyrDraw.Path) + ".*"
                );
                foreach (string file in filesDraw)
                {
                    string newFile = file.Replace(oldTitle, newTitle);
                    System.IO.File.Copy(file, newFile, true);
                }

                //Re-Establish the Drawings Layer...
                GIS.Delete("_Drawings");
                _layers.RemoveLayer("_Drawings");
                GetDrawingLayer(true);
            }


            if (RefreshLayers != null) RefreshLayers(Layers);
            // This must be set before SaveProject, which writes to this path.
            _layers.SaveAsFileName = filename;  //This represents what becomes the MAP FILE path
            //_locked simply is a status thing now only
            _layers.SaveProject(_locked);
            if (Properties.Settings.Default.AnimationsEnabled)
            {
                //Restart the timer to allow the map to capture a new beginning and then the new End
                timerAnimCapture.Stop();
                // The file name carries a timestamp, e.g. title "Home" on a Tuesday, Mar 05 at
                // 3:07 PM gives "Home - Tuesday, Mar 05, 307 PM.avi". Stopping and restarting
                // gives the renamed map a fresh 10 s settle delay.
                _animCaptureFile = System.IO.Path.Combine(IOUtility.GetAnimationFolderRoot(), _mapTitle + System.DateTime.Now.ToString(" - dddd, MMM dd, hmm tt") + ".avi");
                timerAnimCapture.Start();
            }
            GIS.Update(); //This needs to be here so the icons will repaint... for some reason...**
            ErrorUtility.LogMessage(String.Format("Map '{0}' saved.", _mapTitle));
        }
        #endregion

        //We'd like to see what the mode is set at in the viewer... since it can be set with SHIFT left clicking o the map
        //We need this function for the plus button capture...
        public void SetGisMode(XGIS_ViewerMode mode)
        {
            GIS.Mode = mode;
            // GisModeChanged is raised after the mode is set, so it sees the new mode.
            if (GisModeChanged != null) GisModeChanged(GIS); //Important Events
        }

        private void BubbleMessage(ChatMessage chatMsg)
        {
            if (chatMsg.IsMe)
            {
                //Paint it on my home home marker  (if it exists!)
                Position home = new Position(Properties.Settings.Default.HomeLatitude, Properties.Settings.Default.HomeLongitude);
                // If home is outside the visible extent, no bubble is shown.
                if (GisUtils.GisIsPointInsideExtent(home.GISPoint, GIS.VisibleExtent))
                {
                    XPoint homeXPt = GIS.MapToScreen(home.GISPoint);
                    Point homePt = new Point(homeXPt.X, homeXPt.Y);
                    ChatBubble cb = new ChatBubble(chatMsg.From + "\r\n" + FormatUtility.UnescapeXml(chatMsg.Message), homePt);
                    cb.Location = homePt;
                    // The bubble sits above the point with its tail near it. E.g. point (200,300)
                    // and height 40 give top 255, left 185.
                    cb.Top -= (cb.Height + 5);
                    cb.Left -= 15;
                    cb.HideBubble += new EventHandler(cb_HideBubble);
                    transparentControl1.Controls.Add(cb);
                    cb.ShowBubble();
                }
            }
            else
            {
                //Get the user and put the message on their position/avatar
                IXGIS_LayerVector lv = GIS.Get("_TeamPositions") as IXGIS_LayerVector;
                // A missing layer drops the message silently.
                if (lv == null) return;  //Team Visibility may be off
                lv.MoveFirst(GisUtils.GisWholeWorld(), "", null, "", true);
                while (!lv.Eof())
                {
                    IXGIS_Shape shp = lv.Shape();
                    string from = (string)shp.GetField("User");
                    // Only the first visible shape of the sender gets a bubble, and the loop stops
                    // there.
                    if (from == chatMsg.From && shp.IsInsideExtent(GIS.VisibleExtent, XGIS_InsideType.gisInsideUnknown))
                    {
                        XPoint result = GIS.MapToScreen(shp.Centroid());
                        Point pt = new Point(result.X, result.Y);
                        ChatBubble cb = new ChatBubble(from + ":\r\n" + FormatUtility.UnescapeXml(chatMsg.Message), pt);
                        cb.Location = pt;
                        cb.Top -= (cb.Height + 5);
                        cb.Left -= 15;
                        cb.HideBubble += new EventHandler(cb_HideBubble);
                        transparentControl1.Controls.Add(cb);
                        cb.ShowBubble();
                        break;
                    }
                    lv.MoveNext();
                }
                
            }
        }
        private void cb_HideBubble(object sender, EventArgs e)
        {
            //Need to force the map to update... since we're removing a control form above the map... see transparent control
            ChatBubble cb = sender as ChatBubble;
            // Invalidate before removal, while the bubble's bounds still describe the area to
            // repaint.
            GIS.Invalidate(cb.Bounds);
            transparentControl1.Controls.Remove(cb);
            // Removing an equal delegate unsubscribes the handler added when the bubble was shown.
            cb.HideBubble -= new EventHandler(cb_HideBubble); //Need to remove event listener
        }

        private void AddMarker(AxTatukGIS_DK.IXGIS_ViewerWndEvents_OnMouseUpEvent e)
        {
            
            //Get the click point...
            XPoint xpClick = new XPoint();
            xpClick.X = e.x;
            xpClick.Y = e.y;
            XGIS_Point ptg = GIS.ScreenToMap(xpClick);
            Marker marker = new Marker(ptg.Y, ptg.X);
            marker.Title = "";
            marker.Icon = "FlagBlue";
            marker.IconPosition = "TOPRIGHT";
            marker.IconSize = "24 24";

            //Create TeamMarkers layer and shape for such marker...  we need to maintain this shape with the form... it's not committed yet
            int uid = AddMarkerPosition(marker);

            //Show the Marker Form associated with it...
            AddMarkerForm ff = new AddMarkerForm();
            // The provisional shape's uid travels with the form, so closing can remove it.
            ff.oldShapeUid = uid;
            ff.marker = marker;
            ff.Owner = _mainForm;
            ff.FormClosing += new FormClosingEventHandler(AddMarkerForm_FormClosing);
            // The form opens at the click point, offset by the main form's client origin.
            ff.Location = new Point(xpClick.X + _mainForm.ClientLeft, xpClick.Y + _mainForm.ClientTop);
            ff.Show(true);
        }

        private void AddMarkerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            AddMarkerForm amf = sender as AddMarkerForm;
            // The provisional shape is removed on every close, saved or not. A saved marker is
            // handed to MarkerAdded.
            RemoveMarkerPosition(amf.oldShapeUid);
            if (amf.SaveMarker)
            {
                if (MarkerAdded != null) MarkerAdded(amf.marker);
            }
        }


        private IXGIS_LayerVector ResetGroupMarkersLayer()
        {
            //Get the marker shape layer and clear all of it's shapes;
            IXGIS_LayerVector layerGroupMarkers = GIS.Get("_TeamMarkers") as IXGIS_LayerVector;
            if (layerGroupMarkers != null)
            {
                // RevertAll drops the layer's uncommitted shapes.
                layerGroupMarkers.RevertAll();
            }
            else
            {
                layerGroupMarkers = new XGIS_LayerVector();
                layerGroupMarkers.Name = "_TeamMarkers";
                layerGroupMarkers.Caption = "Team Markers";
                GIS.Add((IXGIS_LayerAbstract)layerGroupMarkers);

                //Add the Team Markers Layer to the UI Project...
                LayerStatic lyrStatic = new LayerStatic(layerGroupMarkers.Name, "");
                lyrStatic.Caption = "Team Markers";
                try { lyrStatic.Icon = System.Drawing.Image.FromFile(IOUtility.GetIconsFolderRoot() + "TeamMarkers.png"); }
                catch (Exception ex) {ErrorUtility.LogError(ex);}
                lyrStatic.IsDirty = false;  //We don't want this saved to the project file... it is dynamic

                LayerGroup systemGroup = _layers.Get("System Layers");
                if (systemGroup == null)
                {
                    systemGroup = new LayerGroup("System Layers");
                    systemGroup.GroupState = BaseState.Hidden;
                    _layers.Insert(0, systemGroup);
                }
                systemGroup.Add(lyrStatic);

                if (RefreshLayers != null) RefreshLayers(Layers);
            }

            
            // Fields are added on both paths, so a layer found in the map also gets this schema.
            layerGroupMarkers.AddField("User", XGIS_FieldType.gisFieldTypeString, 50, 0);
            layerGroupMarkers.AddField("Time", XGIS_FieldType.gisFieldTypeDate, 50, 0);
            layerGroupMarkers.AddField("Title", XGIS_FieldType.gisFieldTypeString, 50, 0);
            layerGroupMarkers.AddField("Information", XGIS_FieldType.gisFieldTypeString, 500, 0);
            layerGroupMarkers.AddField("WDIcon", XGIS_FieldType.gisFieldTypeString, 255, 0);
            layerGroupMarkers.AddField("WDIconSize", XGIS_FieldType.gisFieldTypeString, 10, 0);
            layerGroupMarkers.AddField("WDToolTip", XGIS_FieldType.gisFieldTypeString, 50, 0);
            layerGroupMarkers.AddField("WDIconPos", XGIS_FieldType.gisFieldTypeString, 20, 0); //TOPRIGHT
            layerGroupMarkers.AddField("WDDetails", XGIS_FieldType.gisFieldTypeString, 500, 0);
            // Whole-world extent, so markers anywhere are inside the layer.
            layerGroupMarkers.Extent = GisUtils.GisExtent(-180, -90, 180, 90);
            return layerGroupMarkers;
        }
        //Let's rewrite this bad boy to be focus only on the message being processed
        private void AddMarkerPosition(ChatMessage chatMsg)
        {
            if (chatMsg.Marker == null) return;
            // Markers from the local user are not drawn from chat.
            if (chatMsg.IsMe) return; //Not needed for the climber yet
            IXGIS_LayerVector layerTeamPositions = GIS.Get("_TeamMarkers") as IXGIS_LayerVector;
            if (layerTeamPositions == null) //even set to 0 in defaults... makes out a layer
            {
                layerTeamPositions = ResetGroupMarkersLayer();
            }

            //Always Create a new shape
            IXGIS_Shape shpUser = layerTeamPositions.CreateShape(XGIS_ShapeType.gisShapeTypePoint);
            // Lock and Unlock bracket the edit so the extent is recalculated once, after the point
            // is set.
            shpUser.Lock(XGIS_Lock.gisLockExtent);
            shpUser.AddPart(); //this is needed for a updated shape object...
            shpUser.AddPoint(chatMsg.Marker.Position.GISPoint);
            SetMarkerFields(shpUser, chatMsg.Marker);
            shpUser.Unlock();
            PopulateSelectables();  //we don't want informational popups to block tool tips, if we repopulate all the shapes at once, we are alright
        }
        private void UpdateMarkerPosition(int uid, Marker m)
        {
            IXGIS_LayerVector layerTeamPositions = GIS.Get("_TeamMarkers") as IXGIS_LayerVector;
            if (layerTeamPositions == null) //even set to 0 in defaults... makes out a layer
            {
                layerTeamPositions = ResetGroupMarkersLayer();
            }

            IXGIS_Shape shpUser = layerTeamPositions.GetShape(uid);
            if (shpUser != null)
            {
                // An unknown uid is ignored, since GetShape gives null.
                shpUser.SetPosition(m.Position.GISPoint, layerTeamPositions, 0);
                //Update with the new info as available
                SetMarkerFields(shpUser, m);
                PopulateSelectables();  //we don't want informational popups to block tool tips, if we repopulate all the shapes at once, we are alright
            }
        }
        private int AddMarkerPosition(Marker m)
        {
            IXGIS_LayerVector layerTeamPositions = GIS.Get("_TeamMarkers") as IXGIS_LayerVector;
            if (layerTeamPositions == null) //even set to 0 in defaults... makes out a layer
            {
                layerTeamPositions = ResetGroupMarkersLayer();
            }
            IXGIS_Shape shpUser = layerTeamPositions.CreateShape(XGIS_ShapeType.gisShapeTypePoint);
            shpUser.Lock(XGIS_Lock.gisLockExtent);
            shpUser.AddPart(); //this is needed for a updated shape object...
            shpUser.AddPoint(m.Position.GISPoint);
            SetMarkerFields(shpUser, m);
            shpUser.Unlock();
            PopulateSelectables();  //we don't want informational popups to block tool tips, if we repopulate all the shapes at once, we are alright

            // The uid is what AddMarkerForm later uses to remove this shape.
            return shpUser.Uid;
        }
        private void RemoveMarkerPosition(int uid)
        {
            IXGIS_LayerVector layerTeamPositions = GIS.Get("_TeamMarkers") as IXGIS_LayerVector;
            // With no marker layer there is nothing to delete.
            if (layerTeamPositions == null) return;
            layerTeamPositions.Delete(uid);
            PopulateSelectables();  //we don't want informational popups to block tool tips, if we repopulate all the shapes at once, we are alright
        }
        private void SetMarkerFields(IXGIS_Shape shp, Marker m)
        {
            // The User field is always the local username, not a value from the marker.
            shp.SetField("User", Properties.Settings.Default.Username);
            // DateTime.MinValue means "no time": the Time field is left unset and the tooltip gets
            // no suffix.
            if (m.Time != DateTime.MinValue)
            {
                shp.SetField("Time", m.Time);
            }
            shp.SetField("Title", m.Title);
            shp.SetField("Information", m.Info);
            shp.SetField("WDIcon", m.Icon);
            shp.SetField("WDIconSize", m.IconSize);
            shp.SetField("WDIconPos", m.IconPosition);
            shp.SetField("WDDetails", m.Info);
            string tooltip = m.Title;
            if (m.Time != DateTime.MinValue)
            {
                DateTime dt = m.Time;
                // Only month and day are compared, not the year. Today gives "Flood (3:05 PM)",
                // another day "Flood (3/4 3:05 PM)".
                if (dt.ToString("M/d") == DateTime.Now.ToString("M/d"))  //This shows without date... just time...
                {
                    tooltip = tooltip +  " (" + m.Time.ToString("h:mm tt") + ")" ;
                }
                else
                {
                    tooltip = tooltip + " (" + m.Time.ToString("M/d h:mm tt") + ")"; 
                }
            }
            shp.SetField("WDToolTip", tooltip);
        }

        private void GetForecast(AxTatukGIS_DK.IXGIS_ViewerWndEvents_OnMouseUpEvent e)
        {
            //Get the click point...
            XPoint xpClick = new XPoint();
            xpClick.X = e.x;
            xpClick.Y = e.y;
            XGIS_Point ptg = GIS.ScreenToMap(xpClick);
            // The title shows absolute values rounded to 3 decimals, e.g. Y=35.46789 and
            // X=-97.12345 give "35.468ºN  97.123ºW".
            InfoDialogForm ff = new InfoDialogForm(String.Format("Forecast:   {0}ºN  {1}ºW", Math.Abs(Math.Round(ptg.Y, 3)), Math.Abs(Math.Round(ptg.X, 3))));
            // ForecastUrl receives {0} as latitude and {1} as longitude, each rounded to 4
            // decimals.
            ff.RenderHTML(String.Format(Properties.Settings.Default.ForecastUrl, Math.Round(ptg.Y, 4), Math.Round(ptg.X, 4)));
            ff.Owner = _mainForm;
            ff.Location = new Point(xpClick.X + _mainForm.ClientLeft, xpClick.Y + _mainForm.ClientTop);
            ff.Show(this); //use this as owner for child controls
        }

        #region Alert Perimeters

        //these files exist:
        //Project_Name_Perimeters.ini
        //Project_Name_Perimeters.gml

        private IXGIS_LayerGML GetAlertPerimetersLayer()
        {
            //Find it in the map...
            IXGIS_LayerGML lyr = GIS.Get("_AlertPerimeters") as IXGIS_LayerGML;

            //The GML Path...
            string pathGML = System.IO.Path.Combine(IOUtility.GetAlertPerimetersPath(), MapTitle + "_Perimeters.gml");

            if (lyr != null)
            {
                lyr.Active = true;  //maintain always in view...or on the map
                return lyr;  //it's valid... and ready to go!
            }
            else
            {
                IXGIS_LayerAbstract lyrAbs = null;
                //check if it got moved to a new MAP folder...if exists that will get the new map perimeters.
                if (System.IO.File.Exists(pathGML))
                {
                    // Any exception from this call is not caught here and leaves the method.
                    lyrAbs = GisUtils.GisCreateLayer("_AlertPerimeters", pathGML); //this will throw exception if not valid!!!
                    if (lyrAbs != null)
                    {
                        lyrAbs.Caption = "Alert Perimeters";
                        lyr = lyrAbs as IXGIS_LayerGML;  //loading of the projects successful... and is added to the layer cache
                    }
                }
                if (lyrAbs == null)
                {
                    //Otherwise... create dynamically.
                    lyr = new XGIS_LayerGML();  //This is to support GML... but... Shape Layers work in Express/Client
                    lyr.Name = "_AlertPerimeters";
                    lyr.Caption = "Alert Perimeters";
                    lyr.AddField("Name", XGIS_FieldType.gisFieldTypeString, 30, 0);
                    lyr.AddField("Conditions", XGIS_FieldType.gisFieldTypeString, 500, 0);
                    lyr.AddField("RecordID", XGIS_FieldType.gisFieldTypeString, 50, 0);
                    lyr.AddField("Action", XGIS_FieldType.gisFieldTypeString, 255, 0);
                    lyr.AddField("Range", XGIS_FieldType.gisFieldTypeString, 8, 0);
                    lyr.AddField("MinDelay", XGIS_FieldType.gisFieldTypeString, 3, 0);
                    lyr.AddField("Highlight", XGIS_FieldType.gisFieldTypeString, 5, 0);
                    lyr.AddField("LastAlert", XGIS_FieldType.gisFieldTypeString, 30, 0);
                    // A new layer starts with the map's current extent.
                    lyr.Extent = GIS.Extent;
                    lyr.Path = pathGML;
                    try
                    {
                        // The ini sits beside the GML as "<title>_Perimeters.gml.ini". If the copy
                        // fails, it is logged and the layer is still created.
                        System.IO.File.Copy(System.IO.Path.Combine(IOUtility.GetAlertPerimetersPath(), "Perimeters.ini"), pathGML + ".ini", true);
                    }
                    catch (Exception e) {
                        ErrorUtility.LogError(e);
                    }
                    lyr.ConfigName = pathGML;
                    lyr.SaveAll();  //Creates the files...
                }
            }

            //Add the new layer...
            GIS.Add((IXGIS_LayerAbstract)lyr);  //this is the essential component of getting the Perimeters GML Opened


            //Need to make sure the previous perimeter layer (if it existed) has all the required fields...  
            bool foundLastAlertField = false;
            bool foundHighlightField = false;
            bool foundMinDelayField = false;
            bool foundRangeField = false;
            bool foundRecordIDField = false;
            // Field names match case-insensitively. Files from before a field existed get it
            // appended below.
            for (int i = 0; i < lyr.Fields.Count; i++)
            {
                IXGIS_FieldInfo fld = lyr.Fields[i] as IXGIS_FieldInfo;
                if (fld.Name.ToLower() == "lastalert")
                {
                    foundLastAlertField = true;
                }
                if (fld.Name.ToLower() == "mindelay")
                {
                    foundMinDelayField = true;
                }
                if (fld.Name.ToLower() == "highlight")
                {
                    foundHighlightField = true;
                }
                if (fld.Name.ToLower() == "range")
                {
                    foundRangeField = true;
                }
                if (fld.Name.ToLower() == "recordid")
                {
                    foundRecordIDField = true;
                }
            }
            if (!foundLastAlertField)
            {
                lyr.AddField("LastAlert", XGIS_FieldType.gisFieldTypeString, 30, 0);
            }
            if (!foundMinDelayField)
            {
                lyr.AddField("MinDelay", XGIS_FieldType.gisFieldTypeString, 3, 0);
            }
            if (!foundHighlightField)
            {
                lyr.AddField("Highlight", XGIS_FieldType.gisFieldTypeString, 5, 0);
            }
            if (!foundRangeField)
            {
                lyr.AddField("Range", XGIS_FieldType.gisFieldTypeString, 8, 0);
            }
            if (!foundRecordIDField)
            {
                lyr.AddField("RecordID", XGIS_FieldType.gisFieldTypeString, 50, 0);
            }
            if (foundLastAlertField || foundMinDelayField || foundHighlightField || foundRangeField || foundRecordIDField)
            {
                lyr.SaveAll();
            }
            
           
            LayerStatic lyrStatic = new LayerStatic(lyr.Name, lyr.Path);
            lyrStatic.IsDirty = true;
            lyrStatic.Caption = lyr.Caption;
            lyrStatic.IconPath = IOUtility.GetIconsFolderRoot() + "Perimeter.png";
            lyrStatic.LoadIcon();

            // The first caller creates the hidden "System Layers" group at index 0. Later callers
            // reuse it.
            LayerGroup systemGroup = _layers.Get("System Layers");
            if (systemGroup == null)
            {
                systemGroup = new LayerGroup("System Layers");
                systemGroup.GroupState = BaseState.Hidden;
                _layers.Insert(0, systemGroup);
            }
            systemGroup.Add(lyrStatic);
            if (RefreshLayers != null) RefreshLayers(Layers);
            
            
            //Start it up...
            lyr.Active = true;

            return lyr;
        }

        //Ideally, we can just enable the Alert Perimeter Mode (which will create the layer, 
        //and start listening for the click event wtihin the Map.cs Class
        private void _mainForm_AlertPerimeterMode()
        {
            //Make sure the layer exists...
            GetAlertPerimetersLayer();

            //Set us up for results... 
            _GISModeAlertPerimeter = true;
            GIS.CursorForUserDefined = 2053; //gisUserDefined
            GIS.Mode = XGIS_ViewerMode.gisUserDefined;
            if (GisModeChanged != null) GisModeChanged(GIS); //Important Events
        }

        //A bunch of work to create a polygon from a radius
        private int CreatePerimeterShape(XGIS_Point centerPtg, double distance, int miles)
        {
            IXGIS_Topology topo;
            IXGIS_Shape bufferShp;
            //Create a meter measure from this point...
            IXGIS_LayerGML alertLayer = GetAlertPerimetersLayer();  //ensure the layer is present...
            // Must stay paired with the Unlock below, before SaveAll.
            alertLayer.Lock();  //I don't think we need visual progress info.

            //We need to add a temporary layer in order to do the topological buffer work...
            XGIS_LayerVector tmpLayer = new XGIS_LayerVector();
            // The point shape and buffer are built on a temporary whole-world layer, which is
            // removed once the buffer has been copied into the perimeter layer.
            GIS.Add((IXGIS_LayerAbstract)tmpLayer);
            tmpLayer.Extent = GisUtils.GisExtent(-180, -90, 180, 90);

            IXGIS_Shape shp = tmpLayer.CreateShape(XGIS_ShapeType.gisShapeTypePoint);
            shp.Params.Marker.Size = 0; //set to font

            shp.Lock(XGIS_Lock.gisLockExtent);
            shp.AddPart(); //this is needed for a updated shape object...
            shp.AddPoint(centerPtg);
            shp.Unlock();
            
            topo = new XGIS_Topology();
            bufferShp = topo.MakeBuffer(shp, distance, 36, true);  //In perimeters WE'RE in LL Coordinates 4326

            //Store this shape in the perimeters gml layer... 

            int newUid = alertLayer.GetNewUid();
            IXGIS_Shape newShape = alertLayer.AddShape(bufferShp, true);  //uses actual distance for the perimeter calculation
            // Range is rounded to 5 decimals to fit its 8-character string field, e.g. 0.123456 is
            // stored as 0.12346.
            newShape.SetField("Range", Math.Round(distance, 5));  

            alertLayer.Unlock();
            // Saving right away writes the new shape to the perimeter files.
            alertLayer.SaveAll();  //This ensures that the perimeter/dbf file is available to select later... 

            //Clear the unneeded shape
            GIS.Delete(tmpLayer.Name);
            bufferShp = null;
            topo = null;
            return newUid;
        }

        //based off of where we're clicking...
        private void AddAlertPerimeter(AxTatukGIS_DK.IXGIS_ViewerWndEvents_OnMouseUpEvent e)
        {
            //Ensure valid...
            if (_perimeterRadius == 0) return;

            
            XGIS_Point ptgCenter = GIS.ScreenToMap(_perimeterPos);
            XGIS_Point ptgX = GIS.ScreenToMap(GisUtils.Point(_perimeterPos.X + _perimeterRadius, e.y));
            // The radius is a horizontal offset in map X units, degrees in lat/long. E.g. center
            // at X=-95.0 and the point radius pixels to the right at X=-94.5 give a distance of
            // 0.5.
            double distance = ptgX.X - ptgCenter.X;

            //Check Client Perimeter Limits...
            if (_mainForm.USER_LICENSE == LicenseType.ClientLimited && GetPerimeterCount() >= 3)
            {
                // The limit applies only to ClientLimited licenses. The count is taken before
                // adding, so 3 existing perimeters block a fourth.
                MessageBox.Show("Your license allows a maximum of 3 Perimeters.", "Unable to Create Perimeter");
                _perimeterRadius = 0;  //We need to clear out old registered perimeters...
                return;
            }
            
            int newUid = this.CreatePerimeterShape(ptgCenter, distance, _perimeterRadius);

            transparentControl1_PerimeterSettings("_AlertPerimeters", newUid);

            GIS.Update();
            // Clearing the radius means the next click does nothing until a new radius is set.
            _perimeterRadius = 0;  //We need to clear out old registered perimeters...
            // Marks the mouse-up as handled for the viewer.
            e.translated = true;  //TatukGIS means consider the tool revolution over!

        }
        private int GetPerimeterCount()
        {
            IXGIS_LayerGML lyr = GIS.Get("_AlertPerimeters") as IXGIS_LayerGML;
            if (lyr == null) return 0;
            // Each item in the perimeter layer counts as one perimeter, and a missing layer counts
            // 0.
            return lyr.Items.Count;
        }
        #endregion
    }
}
