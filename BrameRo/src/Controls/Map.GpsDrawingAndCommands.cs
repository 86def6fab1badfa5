/*
 * Keeps a GPS marker on the map, manages the map's GML drawings layer, and handles main-form
 * commands for this Map control. On its first call UpdateGPSPosition builds the "_GPSPosition"
 * layer and the shpGPS shape. Later calls move that shape and recolor it by signal strength. The
 * AddPoint overloads all end in the screen-point version, which asks for a label, adds a point to
 * the layer from GetDrawingLayer and saves it; DrawLine does the same for a line from _lineStart
 * to _lineEnd. The mode handlers set a cursor id, switch the viewer to user-defined mode, raise
 * GisModeChanged and set a mode flag.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Web;
using System.Threading;
using System.Runtime.InteropServices.ComTypes;
using GeoFramework.Gps;
using GeoFramework;
using BrameRo;
using BrameRo.Classes;
using BrameRo.Properties;
using BrameRo.Utilities;
using BrameRo.Forms;
using BrameRo.Utilities.Classes.Layers;
using TatukGIS_DK;

namespace BrameRo.Controls
{
	public partial class Map : System.Windows.Forms.UserControl
	{
		#region GPS Position
		private void UpdateGPSPosition(Utilities.Classes.Position p)
		{
			// A null result means this map has no GPS layer yet, so the layer and shpGPS are built
			// here. Later calls take the update branch, which reuses the shpGPS field.
			IXGIS_LayerVector gisLayer = (TatukGIS_DK.IXGIS_LayerVector)this.GIS.Get("_GPSPosition");

			// It will be nothing the first time we send our position, add the layer to the list
			if (gisLayer == null)
			{
				gisLayer = new TatukGIS_DK.XGIS_LayerVectorClass();

				gisLayer.Name = "_GPSPosition";
				gisLayer.Caption = "GPS Position";
				gisLayer.AddField("Direction", XGIS_FieldType.gisFieldTypeString, 3, 0);
				gisLayer.AddField("Speed", XGIS_FieldType.gisFieldTypeString, 5, 0);
				gisLayer.AddField("Time", XGIS_FieldType.gisFieldTypeDate, 3, 0);
				gisLayer.AddField("WDIcon", XGIS_FieldType.gisFieldTypeString, 50, 0);
				gisLayer.AddField("WDIconSize", XGIS_FieldType.gisFieldTypeString, 10, 0);
				gisLayer.AddField("WDToolTip", XGIS_FieldType.gisFieldTypeString, 50, 0);
				// The extent spans every longitude and latitude, so any reported position falls
				// inside it.
				gisLayer.Extent = GisUtils.GisExtent(-180, -90, 180, 90);

				
				
				GIS.Add(gisLayer);

				gisLayer.CachedPaint = false;

				// shpGPS is kept in a field because the update branch moves this same shape and
				// never looks it up again.
				shpGPS = gisLayer.CreateShape(XGIS_ShapeType.gisShapeTypeMultiPoint);
				
				//add the point
				shpGPS.Lock(XGIS_Lock.gisLockExtent);

				shpGPS.AddPart();

				shpGPS.AddPoint(p.GISPoint);

				int symbW, symbH;

				TatukGIS_DK.IXGIS_SymbolList symbList = new TatukGIS_DK.XGIS_SymbolListClass();
				// Prepare can yield null, for example when no symbol loads from the configured
				// path, so the sizing below is guarded.
				shpGPS.Params.Marker.Symbol = symbList.Prepare(IOUtility.GetGPSSymbol());

				
				if (shpGPS.Params.Marker.Symbol != null)
				{
					// The symbol is prepared once only to read its pixel size and is then
					// unprepared. The final size is 115 times the symbol height; a height of 20
					// gives 2300.
					shpGPS.Params.Marker.Size = 115;
					shpGPS.Params.Marker.Symbol.Prepare(this.GIS.Viewer, -5, Convert.ToUInt32(ColorTranslator.ToOle(Color.Black)), Convert.ToUInt32(ColorTranslator.ToOle(Color.Black)), 0, 0, TatukGIS_DK.XGIS_LabelPositions.gisLabelPositionMiddleCenter);
					symbW = shpGPS.Params.Marker.Symbol.Width;
					symbH = shpGPS.Params.Marker.Symbol.Height;
					shpGPS.Params.Marker.Symbol.Unprepare();
					shpGPS.Params.Marker.Size = shpGPS.Params.Marker.Size * symbH;
					shpGPS.Params.Marker.Color = Convert.ToUInt32(ColorTranslator.ToOle(Color.SteelBlue));
					shpGPS.Params.Marker.OutlineColor = Convert.ToUInt32(ColorTranslator.ToOle(Color.White));
				}

				// Time is stored in local time, and direction and speed are rounded to whole
				// numbers (187.6 becomes 188).
				shpGPS.SetField("Time", p.ReportTime.ToLocalTime());
				shpGPS.SetField("Direction", Math.Round(p.Direction, 0));
				shpGPS.SetField("Speed", Math.Round(p.Speed, 0));
				shpGPS.SetField("WDIcon","Beacon");
				shpGPS.SetField("WDIconSize", "48 48");
				// The tooltip starts as "Acquiring signal" until the first update sets it from the
				// signal level.
				shpGPS.SetField("WDToolTip", "Acquiring signal");

				shpGPS.Unlock();

				// A layer-list entry with an empty path; it stands for the GPS layer in the System
				// Layers group.
				BrameRo.Utilities.Classes.Layers.LayerStatic staticLayer = new BrameRo.Utilities.Classes.Layers.LayerStatic(gisLayer.Name, String.Empty);
				staticLayer.Caption = "GPS";

				try
				{
					// If the icon fails to load, the error is only logged and the entry is still
					// registered without an icon.
					staticLayer.Icon = System.Drawing.Image.FromFile(IOUtility.GetIconsFolderRoot() + "GPSPosition.png");
				}
				catch(Exception ex)
				{
					ErrorUtility.LogError(ex);
				}

				staticLayer.IsDirty = false;

				// The System Layers group is created when first needed, hidden, and inserted at
				// index 0 so it comes first. GetDrawingLayer repeats this pattern.
				if (_layers.Get("System Layers") == null)
				{
					BrameRo.Utilities.Classes.Layers.LayerGroup sysGroup = new BrameRo.Utilities.Classes.Layers.LayerGroup("System Layers");
					sysGroup.GroupState = BrameRo.Utilities.Classes.Layers.BaseState.Invisible;
					_layers.Insert(0, sysGroup);
				}

				_layers.Get("System Layers").Add(staticLayer);

				// call LayerAdded
				if (RefreshLayers != null)
				{
					RefreshLayers.Invoke(_layers);
				}
				
			}
			else if (gisLayer.Active)
			{
				shpGPS.Lock(XGIS_Lock.gisLockExtent);
				
				shpGPS.SetPosition(p.GISPoint, gisLayer, 0);
				
				shpGPS.SetField("Time", p.ReportTime.ToLocalTime());
				shpGPS.SetField("Direction", Math.Round(p.Direction, 0));
				shpGPS.SetField("Speed", Math.Round(p.Speed, 0));

				// Converts degrees to radians: a direction of 90 gives π/2, about 1.571.
				shpGPS.Params.Marker.SymbolRotate = p.Direction * System.Math.PI / 180;

				// Above 3 is blue, above 2 up to 3 is gold, and anything else is red. A signal of
				// 3 gives gold.
				if (p.Signal > 3)
				{
					shpGPS.Params.Marker.Color = Convert.ToUInt32(ColorTranslator.ToOle(Color.SteelBlue));
					shpGPS.SetField("WDToolTip", "GPS Position");
				}
				else if (p.Signal > 2)
				{
					shpGPS.Params.Marker.Color = Convert.ToUInt32(ColorTranslator.ToOle(Color.Gold));
					shpGPS.SetField("WDToolTip", "Weak signal");
				}
				else
				{
					shpGPS.Params.Marker.Color = Convert.ToUInt32(ColorTranslator.ToOle(Color.Red));
					shpGPS.SetField("WDToolTip", "Lost signal");
				}

				shpGPS.Unlock();
			}
		}
		#endregion

		/// <summary>
		/// Uses doNotDelete = false, so a saved drawings file is deleted and replaced by an empty
		/// one when the layer is not yet loaded.
		/// </summary>
		private IXGIS_LayerGML GetDrawingLayer()
		{
			return GetDrawingLayer(false);
		}

		/// <summary>
		/// Returns the loaded "_Drawings" layer if there is one. Otherwise it reloads the GML file
		/// named after MapTitle, or deletes it, depending on doNotDelete. If neither gives a layer,
		/// it creates a new one. Any exception is logged and shown, and the method returns null,
		/// which every caller checks.
		/// </summary>
		private IXGIS_LayerGML GetDrawingLayer(bool doNotDelete)
		{
			try
			{
				IXGIS_LayerGML gisLayer = (TatukGIS_DK.IXGIS_LayerGML)this.GIS.Get("_Drawings");

				string tempDrawingsPath = Path.Combine(IOUtility.GetDrawingsPath(), this.MapTitle + "_Drawings.gml");
				if (gisLayer != null)
				{
					// An already-loaded layer is reactivated and returned early, so it is not
					// added to the layer list a second time.
					gisLayer.Active = true;
					return gisLayer;
				}

                if (File.Exists(tempDrawingsPath))
				{
					if (doNotDelete)
					{
						// If GisCreateLayer returns null, gisLayer stays null and the new-layer
						// branch below runs.
						IXGIS_LayerAbstract layer = GisUtils.GisCreateLayer("_Drawings", tempDrawingsPath);
						if (layer != null)
						{
							layer.Caption = "Drawings";
							gisLayer = (IXGIS_LayerGML)layer;
						}
					}
					else
					{
						File.Delete(tempDrawingsPath);
					}
				}

				if (gisLayer == null)
				{
					gisLayer = new TatukGIS_DK.XGIS_LayerGMLClass();

					gisLayer.Name = "_Drawings";
					gisLayer.Caption = "Drawings";
					gisLayer.AddField("Label", XGIS_FieldType.gisFieldTypeString, 100, 0);
					gisLayer.AddField("WDIcon", XGIS_FieldType.gisFieldTypeString, 500, 0);
					gisLayer.AddField("WDToolTip", XGIS_FieldType.gisFieldTypeString, 100, 0);
					// The new layer takes the map's current extent and is stored at the
					// MapTitle-based path.
					gisLayer.Extent = this.GIS.Extent;
					gisLayer.Path = tempDrawingsPath;

					try
					{
						File.Copy(Path.Combine(IOUtility.GetDrawingsPath(), "Drawings.ini"), (tempDrawingsPath + ".ini"), true);
					}
					catch (Exception ex)
					{
						ErrorUtility.LogError(ex);
					}
					gisLayer.ConfigName = tempDrawingsPath;

					// Saving the empty layer writes its file to the path at once.
					gisLayer.SaveAll();
				}

				this.GIS.Add(gisLayer);

				LayerStatic staticLayer = new LayerStatic(gisLayer.Name, gisLayer.Path);
				// Unlike the GPS entry, this entry is marked dirty and has a real file path.
				staticLayer.IsDirty = true;
				staticLayer.Caption = gisLayer.Caption;
				staticLayer.IconPath = IOUtility.GetIconsFolderRoot() + "Drawing.png";
				staticLayer.LoadIcon();

				if (_layers.Get("System Layers") == null)
				{
					LayerGroup sysGroup = new LayerGroup("System Layers");
					sysGroup.GroupState = BaseState.Invisible;
					_layers.Insert(0, sysGroup);
				}

				_layers.Get("System Layers").Add(staticLayer);

				//call LayerAdded
				if (RefreshLayers != null)
				{
					RefreshLayers.Invoke(_layers);
				}
				gisLayer.Active = true;

				return gisLayer;
			}
			catch (Exception ex)
			{
				ErrorUtility.LogError(new Exception("Error referencing Drawings layer.", ex));
				MessageBox.Show("There was an error accessing the Drawings layer. Please remove this layer from your Map Layers > System Layers and try again.");
				return null;
			}
		}

		/// <summary>
		/// Entry point for map coordinates. If the point is outside the view, the map is centered
		/// on it first so that MapToScreen gives an on-screen spot for the marker dot and the
		/// dialog. Errors show a message and are logged.
		/// </summary>
		private void AddPoint(TatukGIS_DK.XGIS_Point gis_pt)
		{
			try
			{
				if (!GisUtils.GisIsPointInsideExtent(gis_pt, GIS.VisibleExtent))
				{
					GIS.CenterViewport(gis_pt);
				}

				TatukGIS_DK.XPoint scr_pt = GIS.MapToScreen(gis_pt);
				AddPoint(scr_pt, gis_pt);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Unable to Add point. Please try again.", "Error Adding Point");
				ErrorUtility.LogError(new Exception("Error Adding Point:", ex));
			}
		}

		/// <summary>
		/// Entry point for a mouse click. Passing null makes the shared overload compute the map
		/// point from the screen point.
		/// </summary>
		private void AddPoint(AxTatukGIS_DK.IXGIS_ViewerWndEvents_OnMouseUpEvent e)
		{
			TatukGIS_DK.XPoint pt = new TatukGIS_DK.XPointClass();
			pt.X = e.x;
			pt.Y = e.y;

			AddPoint(pt, null);
		}

		private void AddPoint(TatukGIS_DK.XPoint pt, TatukGIS_DK.XGIS_Point actual_pt)
		{
			// The 6×6 dot centered on pt is drawn straight onto the viewer window, not into any
			// layer, as feedback while the dialog is open.
			Graphics g = Graphics.FromHwnd((System.IntPtr)this.GIS.HWnd);
			GraphicsUtility.SetGraphicsQuality(g, Settings.Default.GraphicsQuality);

			Pen drawingPen = new Pen(Color.Black, 2);
			SolidBrush pointBrush = new SolidBrush(Color.Yellow);

			g.DrawEllipse(drawingPen, pt.X-3, pt.Y-3, 6, 6);
			g.FillEllipse(pointBrush, pt.X-3, pt.Y-3, 6, 6);
			drawingPen.Dispose();
			pointBrush.Dispose();

			AddPointForm addPtForm = new AddPointForm();

			addPtForm.Owner = this._mainForm;
			// The dialog sits 35 px left of and 10 px below the click, shifted by the main form's
			// client origin. A click at (200,100) with origin (0,0) gives (165,110).
			addPtForm.Location = new System.Drawing.Point(pt.X + _mainForm.ClientLeft - 35, pt.Y + _mainForm.ClientTop + 10);

			addPtForm.ShowDialog();

			string label = addPtForm.TitleTextBox.Text.Trim();
			string icon = addPtForm.IconString;

			// The drawing layer is fetched only after the dialog closes; if it cannot be obtained,
			// nothing is added.
			IXGIS_LayerGML drawingLayer = GetDrawingLayer();
			if (drawingLayer == null)
			{
				return;
			}

			drawingLayer.Lock();

			TatukGIS_DK.XGIS_ShapePoint shpPt = (TatukGIS_DK.XGIS_ShapePoint)drawingLayer.CreateShape(XGIS_ShapeType.gisShapeTypeMultiPoint);

			shpPt.Lock(XGIS_Lock.gisLockExtent);

			shpPt.AddPart();
			
			// An exact map point, when one was given, is used as is instead of being converted
			// back from rounded screen pixels.
			if (actual_pt != null)
			{
				shpPt.AddPoint(actual_pt);
			}
			else
			{
				shpPt.AddPoint(this.GIS.ScreenToMap(pt));
			}

            // With an icon, the label becomes the icon's tooltip; with no icon, it goes in the
            // Label field.
            if (icon != String.Empty)
            {
                shpPt.SetField("WDIcon", icon);
				shpPt.SetField("WDToolTip", label);
            }
            else
            {
                shpPt.SetField("Label", label);
            }
            
            shpPt.Unlock();

			drawingLayer.Unlock();

			// Every added point is saved to the GML file at once.
			drawingLayer.SaveAll();

			GIS.Update();
		}

		/// <summary>
		/// Builds a labelled two-point line from the screen coordinates in _lineStart and _lineEnd.
		/// The label dialog is placed 35 px left of and 5 px below the line's end.
		/// </summary>
		private void DrawLine()
		{
			SetLabelForm labelForm = new SetLabelForm();
			labelForm.Owner = this._mainForm;
			labelForm.Location = new System.Drawing.Point(_lineEnd.X + _mainForm.ClientLeft - 35, _lineEnd.Y + _mainForm.ClientTop + 5);
			labelForm.ShowDialog();

			string label = labelForm.TitleTextBox.Text.Trim();
			
			TatukGIS_DK.XPoint pt1 = new TatukGIS_DK.XPointClass();
			pt1.X = _lineStart.X;
			pt1.Y = _lineStart.Y;

			TatukGIS_DK.XPoint pt2 = new TatukGIS_DK.XPointClass();
			pt2.X = _lineEnd.X;
			pt2.Y = _lineEnd.Y;


			IXGIS_LayerGML drawingLayer = GetDrawingLayer();
			if (drawingLayer == null)
			{
				return;
			}

			drawingLayer.Lock();

			TatukGIS_DK.XGIS_ShapeArc shp = (TatukGIS_DK.XGIS_ShapeArc)drawingLayer.CreateShape(XGIS_ShapeType.gisShapeTypeArc);

			shp.Lock(XGIS_Lock.gisLockExtent);
			
			shp.AddPart();
			// Both ends are converted with the current viewport, so they match the map only if the
			// view has not moved since they were captured.
			shp.AddPoint(this.GIS.ScreenToMap(pt1));
			shp.AddPoint(this.GIS.ScreenToMap(pt2));

			shp.SetField("Label", label);

			shp.Unlock();

			// The endpoints are reset only after the shape is built; the early return above leaves
			// them as they were.
			this._lineStart = new System.Drawing.Point(0,0);
			this._lineEnd = new System.Drawing.Point(0,0);

			drawingLayer.Unlock();

			drawingLayer.SaveAll();

			GIS.Update();
		}

		#region MainForm Events

		/// <summary>
		/// Makes the drawings layer the active one, if ActivateLayer has a handler, before
		/// switching to the erase cursor and mode.
		/// </summary>
		private void _mainForm_EraseDrawingMode()
		{
			IXGIS_LayerGML drawingLayer = GetDrawingLayer();
			if (drawingLayer != null && ActivateLayer != null)
			{
				ActivateLayer.Invoke(drawingLayer.Name);
			}

			this.GIS.CursorForUserDefined = 2058;
			this.GIS.Mode = XGIS_ViewerMode.gisMode_UserDefined;

			if (GisModeChanged != null)
			{
				GisModeChanged.Invoke(this.GIS);
			}

			this._GISModeEraser = true;
		}

		/// <summary>
		/// Does nothing unless this map is the main form's ActiveMap.
		/// </summary>
		private void _mainForm_AddPointByCoordinate(TatukGIS_DK.IXGIS_Point p)
		{
			if (this == _mainForm.ActiveMap)
			{
				AddPoint((TatukGIS_DK.XGIS_Point)p);
			}
		}

		/// <summary>
		/// Centers on the coordinate, enters perimeter mode, and sets the perimeter center to that
		/// screen point with radius 0. _lineStart is set to the same point.
		/// </summary>
		private void _mainForm_AddPerimeterByCoordinate(TatukGIS_DK.IXGIS_Point p)
		{
			if (this == _mainForm.ActiveMap)
			{
				this.GIS.CenterViewport((TatukGIS_DK.XGIS_Point)p);
				TatukGIS_DK.XPoint pt = this.GIS.MapToScreen((TatukGIS_DK.XGIS_Point)p);

				_mainForm_AlertPerimeterMode();

				this._perimeterSettingsOption = true;
				this._perimeterPos = pt;
				this._perimeterRadius = 0;

				_lineStart = new System.Drawing.Point(pt.X, pt.Y);
			}
		}

		/// <summary>
		/// Clearing removes the whole "_Drawings" layer through the normal layer-deletion handler.
		/// </summary>
		private void _mainForm_ClearDrawings()
		{
			LayerBase layer = this.Layers.GetLayer("_Drawings");
			if (layer != null)
			{
				Layers_LayerDeleted(layer);
			}
		}

		private void _mainForm_AddPointMode()
		{
			IXGIS_LayerGML drawingLayer = GetDrawingLayer();
			if (drawingLayer != null && ActivateLayer != null)
			{
				ActivateLayer.Invoke(drawingLayer.Name);
			}

			this.GIS.CursorForUserDefined = 2055;
			this.GIS.Mode = XGIS_ViewerMode.gisMode_UserDefined;

			if (GisModeChanged != null)
			{
				GisModeChanged.Invoke(this.GIS);
			}

			this._GISModeAddPoint = true;
		}

		private void _mainForm_DrawLineMode()
		{
			IXGIS_LayerGML drawingLayer = GetDrawingLayer();
			if (drawingLayer != null && ActivateLayer != null)
			{
				ActivateLayer.Invoke(drawingLayer.Name);
			}

			this.GIS.CursorForUserDefined = 2056;
			this.GIS.Mode = XGIS_ViewerMode.gisMode_UserDefined;

			if (GisModeChanged != null)
			{
				GisModeChanged.Invoke(this.GIS);
			}

			this._GISModeDrawLine = true;
		}

		/// <summary>
		/// Unlike the drawing modes, measure mode does not activate the drawings layer.
		/// </summary>
		private void _mainForm_MeasureMode()
		{
			this.GIS.CursorForUserDefined = 2054;
			this.GIS.Mode = XGIS_ViewerMode.gisMode_UserDefined;

			if (GisModeChanged != null)
			{
				GisModeChanged.Invoke(this.GIS);
			}

			this._GISModeMeasure = true;
		}

		/// <summary>
		/// Each team layer is removed from both the layer list and the viewer. The list is then
		/// refreshed and the view invalidated so the markers disappear.
		/// </summary>
		private void _mainForm_RemoveTeamLayers()
		{
			if (this.GIS.Get("_TeamPositions") != null)
			{
				_layers.RemoveLayer("_TeamPositions");
				this.GIS.Delete("_TeamPositions");
			}

			if (this.GIS.Get("_TeamMarkers") != null)
			{
				_layers.RemoveLayer("_TeamMarkers");
				this.GIS.Delete("_TeamMarkers");
			}
			
			if (RefreshLayers != null)
			{
				RefreshLayers.Invoke(_layers);
			}
			GIS.InvalidateExtent(GIS.VisibleExtent);
		}

		private void _mainForm_RefreshMap()
		{
			this.GIS.Update();
		}

		private void _mainForm_MoveToPosition(Utilities.Classes.Position p)
		{
			this.GIS.CenterViewport(p.GISPoint);
		}

		/// <summary>
		/// These three handlers set their flag before changing the mode, not after.
		/// </summary>
		private void _mainForm_AddMarkerMode()
		{
			this._GISModeAddMarker = true;
			this.GIS.CursorForUserDefined = 2051;
            this.GIS.Mode = XGIS_ViewerMode.gisMode_UserDefined;

			if (GisModeChanged != null)
			{
				GisModeChanged.Invoke(this.GIS);
			}
		}

		private void _mainForm_AddPositionMode()
		{
			this._GISModeAddPosition = true;
            this.GIS.CursorForUserDefined = 2050;
            this.GIS.Mode = XGIS_ViewerMode.gisMode_UserDefined;

			if (GisModeChanged != null)
			{
				GisModeChanged.Invoke(this.GIS);
			}
		}

		private void _mainForm_ForecastMode()
		{
			this._GISModeForecast = true;
            this.GIS.CursorForUserDefined = 2052;
            this.GIS.Mode = XGIS_ViewerMode.gisMode_UserDefined;

			if (GisModeChanged != null)
			{
				GisModeChanged.Invoke(this.GIS);
			}
		}

		private void _mainForm_MarkerPositionAdded(Utilities.Classes.Marker m)
		{
			AddMarkerPosition(m);
		}

		private void _mainForm_HomePositionChanged(Utilities.Classes.Position p)
		{
			UpdateHomePosition(p);
		}

		private void _mainForm_GPSPositionChanged(Utilities.Classes.Position p)
		{
			UpdateGPSPosition(p);
		}

		/// <summary>
		/// For the local user, the map centers on the home coordinates from settings, not on the
		/// GPS position.
		/// </summary>
		private void _mainForm_CenterOnUser(string s)
		{
			// Is it ourselves?  We know our position so just pull it up
			if (s == Settings.Default.Username)
			{
				TatukGIS_DK.XGIS_Point pt = new TatukGIS_DK.XGIS_PointClass();
				pt.X = Settings.Default.HomeLongitude;
				pt.Y = Settings.Default.HomeLatitude;

				GIS.CenterViewport(pt);

				return;
			}

			TatukGIS_DK.IXGIS_LayerVector posLayer = (TatukGIS_DK.IXGIS_LayerVector)this.GIS.Get("_TeamPositions");

			// Team Positions layer not loaded, return
			if (posLayer == null)
			{
				return;
			}

			// Scans every shape in the whole world, in order, and centers on the first one whose
			// "User" field matches. If no shape matches, the view does not move.
			posLayer.MoveFirst(this.GisUtils.GisWholeWorld(), string.Empty, null, string.Empty, true);

			while (posLayer.Eof() == false)
			{
				TatukGIS_DK.IXGIS_Shape s2 = posLayer.Shape();

				string username = (string)s2.GetField("User");

				if (username == s)
				{
					GIS.CenterViewport(s2.Centroid());
					return;
				}

				posLayer.MoveNext();
			}
		}

		private void _mainForm_MoveExtent(object sender, EventArgs e)
		{
			// The sender itself carries the new extent.
			TatukGIS_DK.IXGIS_Extent extent = (TatukGIS_DK.IXGIS_Extent)sender;

			GIS.VisibleExtent = (TatukGIS_DK.XGIS_Extent)extent;
		}

		/// <summary>
		/// When this user joins, both team layers are reset. When someone else leaves, their
		/// position is hidden. Other activities are ignored.
		/// </summary>
		private void _mainForm_ChatEvent(ChatMessage chatMsg)
		{
			switch (chatMsg.Activity)
			{
				case ChatActivity.Message:
					BubbleMessage(chatMsg);
					break;
				case ChatActivity.Position:
					UpdateUserPosition(chatMsg);
					break;
				case ChatActivity.Marker:
					AddMarkerPosition(chatMsg);
					break;
				case ChatActivity.Join:
					if (chatMsg.IsMe)
					{
						ResetGroupPositionsLayer();
						ResetGroupMarkersLayer();
					}
					break;
				case ChatActivity.Leave:
					if (!chatMsg.IsMe)
						HideUserPosition(chatMsg);
					break;
			}
		}

		private void _mainForm_SaveMapProject()
		{
			SaveProject();
		}

		#endregion

		
		#region TatukGIS Events

		/// <summary>
		/// Sets translated to mark the paint as handled, then draws. If drawing fails, the error is
		/// logged and translated is cleared.
		/// </summary>
		private void GIS_OnPaint(object sender, AxTatukGIS_DK.IXGIS_ViewerWndEvents_OnPaintEvent e)
		{
			e.translated = true;

			try
			{
				this.GIS.Draw();
			}
			catch(Exception ex)
			{
				ErrorUtility.LogError(new Exception("Error drawing GIS layers:", ex));
				e.translated = false; 
			}
		}

		#endregion
	}
}
