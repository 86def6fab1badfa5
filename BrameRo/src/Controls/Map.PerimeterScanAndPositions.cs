/*
 * Raises perimeter alerts from vector-layer shapes, runs the perimeter settings dialog, and keeps
 * the team-position and home-position marker layers. ScanPerimeters walks the perimeter shapes on
 * active perimeter layers and tests each perimeter's conditions against the given layer's shapes
 * inside its extent. It then follows trailing AND conditions onto other layers and fires the
 * perimeter's action, subject to its minimum re-alert delay, stamping LastAlert back on the
 * perimeter shape. transparentControl1_PerimeterSettings opens the settings form, whose
 * ApplySettings, AddRequiredLayersToMap and FormClosing handlers write fields back to the layer
 * and raise PerimetersChanged. Positions from other users' chat messages move or create markers
 * keyed by the "User" field in "_TeamPositions", and the user's own marker lives in
 * "_HomePosition" through the shared shpHome field.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Windows.Forms;

namespace BrameRo.Controls {
	public partial class Map : System.Windows.Forms.UserControl {

		/// <summary>
		/// For every active vector layer that counts as a perimeter layer, reads each perimeter
		/// shape and, when that perimeter's conditions reference lv, searches lv for matching
		/// shapes. Among the matches it keeps the intersection vertex nearest the perimeter centre,
		/// and passes that vertex and its shape to InitiateAction.
		/// </summary>
		private void ScanPerimeters(TatukGIS_DK.IXGIS_LayerVector lv) {
			string Query = "T";    // Query for always true (would be nice to have a proper NULL/NIL ...)

			int i;
			for (i = 0; i < this.GIS.Items.Count; i++) {
				TatukGIS_DK.IXGIS_LayerAbstract LayerAbs = (TatukGIS_DK.XGIS_LayerAbstract)this.GIS.Items[i];

				if (LayerAbs.Active && LayerAbs is TatukGIS_DK.XGIS_LayerVector) {

					TatukGIS_DK.IXGIS_LayerVector CurrentLayer = LayerAbs as TatukGIS_DK.IXGIS_LayerVector;

					// The name test comes first, so the registry lookup is skipped for the
					// built-in "_AlertPerimeters" layer.
					if (CurrentLayer.Name == "_AlertPerimeters" || _layers.GetLayer(CurrentLayer.Name).IsPerimeter)
					{

						if (CurrentLayer == null)
							break;

						int PerimeterCount = 0;
						// Search Perimeter in current Layer
						TatukGIS_DK.IXGIS_Shape Perimeter = CurrentLayer.FindFirst(CurrentLayer.Extent, "", null, null, true);
						while (Perimeter != null && !CurrentLayer.Eof()) {

							PerimeterCount++;

							// A new wrapper is built for each perimeter shape visited, so no
							// wrapper state carries over between scans.
							BrameRo.Utilities.Classes.Perimeter perimeter = new BrameRo.Utilities.Classes.Perimeter(Perimeter);

							// Perimeters whose conditions never mention the scanned layer are
							// skipped without any shape search.
							if (perimeter.UsingLayer(lv.Name))
							{
								BrameRo.Utilities.ErrorUtility.LogMessage("Scanning Perimeter '" + perimeter.Name + "' on Layer '" + lv.Caption + "'...");

								bool addPerimeter = false;

								// shpDebug, MinPoint and MinLen track the matching shape whose
								// intersection vertex lies nearest the centre; MinLen starts at
								// double.MaxValue so the first vertex checked always wins.
								TatukGIS_DK.IXGIS_Shape shpDebug = null;
								TatukGIS_DK.XGIS_Point MinPoint = null;
								double MinLen = double.MaxValue;

								int matchedShapes = 0;
								// Filled by every EvaluateConditions call, so after the loop it
								// holds the index from the last shape evaluated, matched or not.
								int lastConditionIndex = 0;

								// Searches lv using the perimeter's extent and the perimeter shape
								// itself as bounds, with the always-true query string.
								TatukGIS_DK.IXGIS_Shape Shape = lv.FindFirst(Perimeter.Extent, "", Perimeter, Query, true);
								while (!lv.Eof())
								{
									if (perimeter.EvaluateConditions(Shape, out lastConditionIndex))
									{
										matchedShapes++;
										addPerimeter = true;
										if (perimeter.Highlight)
										{
											// MakeEditable returns the shape to change, so the
											// result is reassigned before the selection flag is
											// set.
											Shape = Shape.MakeEditable();
											Shape.IsSelected = true;
										}

										// Only vertices of the overlap between perimeter and shape
										// are candidates; an overlap with parts of 4 and 3 points
										// yields 7 distance checks.
										TatukGIS_DK.IXGIS_Shape tr = GisTopo.Combine(Perimeter, Shape, TatukGIS_DK.XGIS_TopologyCombineType.Intersection, false);

										for (int part = 0; part < tr.GetNumParts(); part++)
										{
											for (int pt = 0; pt < tr.GetPartSize(part); pt++)
											{
												TatukGIS_DK.XGIS_Point pt1 = tr.GetPoint(part, pt);
												double ptLen = GisUtils.GisLineLength(perimeter.CenterPoint, pt1);
												if (ptLen < MinLen)
												{
													// We Shape is closer to our Perimeter start
													shpDebug = Shape;
													MinPoint = pt1;
													MinLen = ptLen;
												}
											}
										}
									}

									Shape = lv.FindNext();
								}

								// Reached only if at least one shape in lv satisfied the
								// conditions.
								if (addPerimeter) {

									#region Combine Conditions as a Path!!!!!
									// Search for AND Condition of the End of the Condition List and Add these Layers to the list

									bool canAdd = true;

									List<string> LayersAND = new List<string>();
									// Collects the layers of consecutive AND conditions after the
									// last evaluated one; with conditions [A, B And, C And, D Or]
									// and lastConditionIndex 0 it collects B and C and stops at D.
									for (int condIdx = lastConditionIndex + 1; condIdx < perimeter.Conditions.Count; condIdx++) {
										if (perimeter.Conditions[condIdx].Conjunction != Utilities.Classes.ConditionConjunction.And)
											break;

										LayersAND.Add(perimeter.Conditions[condIdx].Layer);
									}

									// canAdd starts true; each AND layer present on the map resets
									// it to false until one of its shapes matches. Layers missing
									// from the map are skipped and leave canAdd as it was.
									foreach (string layerID in LayersAND) {

										BrameRo.Utilities.ErrorUtility.LogMessage("Evaluating conditions on Layer '" + layerID + "'...", false);

										TatukGIS_DK.IXGIS_LayerVector ANDLayer = GIS.Get(layerID) as TatukGIS_DK.IXGIS_LayerVector;
										if (ANDLayer == null)
											continue;
										canAdd = false;

										TatukGIS_DK.IXGIS_Shape ANDShape = ANDLayer.FindFirst(Perimeter.Extent, "", Perimeter, Query, true);
										while (!ANDLayer.Eof()) {

											// This call also overwrites lastConditionIndex, which
											// the outer search no longer needs.
											if (perimeter.EvaluateConditions(ANDShape, out lastConditionIndex))
											{
												if (perimeter.Highlight)
												{
													ANDShape = ANDShape.MakeEditable();
													ANDShape.IsSelected = true;
												}

												canAdd = true;
												break;
											}

											ANDShape = ANDLayer.FindNext();
										}

										// Breaking here skips the alert for this perimeter only.
										// Later perimeters and layers are still checked in this
										// call.
										if (!canAdd)
											break;
									}

									#endregion

									// The delay check is strict: with MinDelay 10, an elapsed 10.5
									// minutes alerts, while exactly 10 only logs the message
									// below.
									TimeSpan ts = DateTime.Now - perimeter.LastAlertTime;
									if (canAdd && ts.TotalMinutes > perimeter.MinDelay) {
										perimeter.InitiateAction(shpDebug, MinPoint, lv.Caption);
										// LastAlert is written on the layer this perimeter was
										// read from.
										Perimeter_UpdateLastAlertTime(perimeter);
									} else if (canAdd) {
										BrameRo.Utilities.ErrorUtility.LogMessage("Minimum re-alert delay (" + perimeter.MinDelay + " minutes) not reached.");
									}

								}
							}

							// A FindNext that throws is logged and ends this layer's perimeter
							// loop by nulling Perimeter.
							try {
								Perimeter = CurrentLayer.FindNext();
							} catch (Exception ex)
							{
								BrameRo.Utilities.ErrorUtility.LogError(new Exception("Error while finding perimeter shape:", ex));
								Perimeter = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Selects the perimeter shape, recentres the view when its centroid is off screen, and
		/// shows the settings form modeless with this control as owner. Saving happens later in the
		/// wired handlers, not here; if the layer is missing nothing happens.
		/// </summary>
		public void transparentControl1_PerimeterSettings(string layerName, int shpId) {			//Perimeter Config Start
			TatukGIS_DK.IXGIS_LayerVector Layer = GIS.Get(layerName) as TatukGIS_DK.IXGIS_LayerVector;
			if (Layer != null) {
				TatukGIS_DK.IXGIS_Shape Shape = Layer.GetShape(shpId);

				if (Shape != null) {

					Shape = Shape.MakeEditable();
					Shape.IsSelected = true;
					Shape.Invalidate(true);

					// Wenn Shape außerhalb des Bildes ==> Globus zentrieren
					if (!GisUtils.GisIsPointInsideExtent(Shape.Centroid(), GIS.VisibleExtent))
						GIS.CenterViewport(Shape.Centroid());

					Utilities.Classes.Perimeter perimeter = new BrameRo.Utilities.Classes.Perimeter(Shape);

					// The form receives every map item, the layer name, the layer registry, the
					// wrapped perimeter and the trial-user flag.
					Forms.PerimeterSettingsForm _tc = new BrameRo.Forms.PerimeterSettingsForm(GIS.Items, layerName, _layers, perimeter, _mainForm.UserProfile.IsTrialUser);
					_tc.ApplySettings += new EventHandler(PerimeterSettingsForm_ApplySettings);
					_tc.AddRequiredLayersToMap += new EventHandler(PerimeterSettingsForm_AddRequiredLayersToMap);
					_tc.FormClosing += new FormClosingEventHandler(PerimeterSettingsForm_Closing);
					_tc.Show(this);
				} else {
					// Shown only when the layer exists but holds no shape with that Uid.
					System.Windows.Forms.MessageBox.Show("Perimeter was not found in collection: " + shpId.ToString());
				}
			}
		}

		private void PerimeterSettingsForm_AddRequiredLayersToMap(object sender, EventArgs e) {
			Forms.PerimeterSettingsForm psf = (Forms.PerimeterSettingsForm)sender;

			// Missing layers are added from their definition; existing but inactive ones are
			// passed by name to ActivateLayer.
			foreach (Utilities.Classes.Layers.LayerDefinition ld in psf.RequiredLayers) {
				// A null result means the layer is not registered at all, so it is built from its
				// definition rather than activated.
				Utilities.Classes.Layers.LayerBase layer = _layers.GetLayer(ld.Layer.Name);
				if (layer == null) {
					AddLayerFromLayerDefinition(ld);
				} else {
					if (!layer.Active) {
						if (ActivateLayer != null) ActivateLayer.Invoke(layer.Name);
					}
				}
			}
		}

		/// <summary>
		/// When the form closes, shapes on layers not registered as perimeter layers are deleted if
		/// removal was requested or their Conditions field is empty; otherwise they are deselected.
		/// PerimetersChanged is raised whenever the layer is found, whatever the outcome.
		/// </summary>
		private void PerimeterSettingsForm_Closing(object sender, FormClosingEventArgs e) {
			Forms.PerimeterSettingsForm psf = (Forms.PerimeterSettingsForm)sender;

			TatukGIS_DK.IXGIS_LayerVector lv = GIS.Get(psf.LayerName) as TatukGIS_DK.IXGIS_LayerVector;

			if (lv != null) {
				// The shape is fetched from the layer again by the Uid the form's perimeter holds.
				TatukGIS_DK.IXGIS_Shape s = lv.GetShape(psf.Perimeter.Shape.Uid);

				if (s != null && !Layers.GetLayer(psf.LayerName).IsPerimeter) {
					if (psf.RemovePerimeter) {
						psf.RemovePerimeter = false;
						lv.Delete(s.Uid);
						lv.SaveAll();
						GIS.InvalidateExtent(lv.Extent);
					} else if (Utilities.GisUtility.GetField(s, "Conditions", "") == "") {
						lv.Delete(s.Uid);
						lv.SaveAll();
						GIS.InvalidateExtent(lv.Extent);
					} else {
						s = s.MakeEditable();
						s.IsSelected = false;
						s.Invalidate(true);
					}
				}

				if (PerimetersChanged != null) PerimetersChanged.Invoke();
			}
		}

		/// <summary>
		/// Writes the current time to LastAlert on the layer that owns the perimeter shape,
		/// re-fetched by Uid, then saves. Failures are logged, not thrown, so the scan that called
		/// this keeps running.
		/// </summary>
		private void Perimeter_UpdateLastAlertTime(Utilities.Classes.Perimeter p) {
			TatukGIS_DK.IXGIS_LayerVector perimetersLayer = p.Shape.Layer;

			if (perimetersLayer != null) {
				TatukGIS_DK.IXGIS_Shape perimeterShape = perimetersLayer.GetShape(p.Shape.Uid);
				if (perimeterShape != null) {
					try {
						perimeterShape.SetField("LastAlert", DateTime.Now);
						perimetersLayer.SaveAll();
					} catch (Exception ex) {
						Utilities.ErrorUtility.LogError(new Exception("Error setting Last Alert field in Perimeter settings:", ex));
					}
				}
			}
		}

		/// <summary>
		/// Applies the form's values. It first enforces the lightning radius caps and the
		/// one-lightning-perimeter rule, then writes every perimeter field to the shape with Uid
		/// id. When a resize replaced the shape, the old one is offered for deletion at the end.
		/// </summary>
		private void PerimeterSettingsForm_ApplySettings(object sender, EventArgs e) {
			Forms.PerimeterSettingsForm psf = (Forms.PerimeterSettingsForm)sender;

			Utilities.Classes.Perimeter p = psf.Perimeter;

			int id = p.Shape.Uid;
			int removeId = 0;

			TatukGIS_DK.IXGIS_LayerVector layerP = GIS.Get(psf.LayerName) as TatukGIS_DK.IXGIS_LayerVector;

			// Radius in miles, derived from the stored Range and the centre point.
			double calcMiles = Utilities.GisUtility.DistanceInMiles(p.Range, p.CenterPoint);

			if (p.UsingLayer("Lightning_Pro"))
			{
				// Personal licences cap lightning perimeters at 25 miles and Commercial at 50; any
				// other licence value skips both caps.
				if (_mainForm.USER_LICENSE == LicenseType.Personal && calcMiles > 25)
				{
					DialogResult yn = MessageBox.Show("Lightning Alerts are restricted to a 25-mile radius.\n\nResize Perimeter to 25-miles?", "Data Restriction", MessageBoxButtons.YesNoCancel);
					if (yn == DialogResult.Yes)
					{
						removeId = p.Shape.Uid;
						double newRange = 0.4794914375;
						// The replacement shape's Uid becomes id, so the fields below go to the
						// new shape while the old Uid waits in removeId.
						id = CreatePerimeterShape(p.CenterPoint, newRange, 25);
						p.Range = newRange;
					}
					else
					{
						// On No or Cancel the settings form is reopened for the same shape and
						// nothing is saved.
						transparentControl1_PerimeterSettings(psf.LayerName, p.Shape.Uid);
						return;
					}
				}
				else if (_mainForm.USER_LICENSE == LicenseType.Commercial && calcMiles > 50)
				{
					DialogResult yn = MessageBox.Show("Lightning Alerts are restricted to a 50-mile radius.\n\nResize Perimeter to 50-miles?", "Data Restriction", MessageBoxButtons.YesNoCancel);
					if (yn == DialogResult.Yes)
					{
						removeId = p.Shape.Uid;
						double newRange = 0.958982875;
						id = CreatePerimeterShape(p.CenterPoint, newRange, 50);
						p.Range = newRange;
					}
					else
					{
						transparentControl1_PerimeterSettings(psf.LayerName, p.Shape.Uid);
						return;
					}
				}

				// True only when the layer holds a shape besides the edited one and its
				// replacement; with a replacement, 3 items means at least one other.
				if (layerP.Items.Count > 2 || (removeId == 0 && layerP.Items.Count > 1))
				{
					int removeIdLightning = 0;
					// Keeps the Uid of the last other lightning perimeter found, so only that one
					// is offered for removal.
					for (int i = 0; i < layerP.Items.Count; i++) {
						TatukGIS_DK.IXGIS_Shape s = (TatukGIS_DK.IXGIS_Shape)layerP.Items[i];
						Utilities.Classes.Perimeter tmpP = new BrameRo.Utilities.Classes.Perimeter(s);
						if (s.Uid == id || s.Uid == removeId) continue;

						if (tmpP.UsingLayer("lightning_pro")) {
							removeIdLightning = s.Uid;
						}
					}

					if (removeIdLightning > 0) {
						// Yes strips the lightning conditions from the other perimeter and saves
						// it; No or Cancel strips them from the perimeter being applied instead.
						DialogResult yn = MessageBox.Show("Lightning Alerts may only be used in one Perimeter at a time.\n\nRemove Lightning Alert from other Perimeter(s)?", "Data Restriction", MessageBoxButtons.YesNoCancel);
						if (yn == DialogResult.Yes) {
							TatukGIS_DK.IXGIS_Shape s = layerP.GetShape(removeIdLightning);
							Utilities.Classes.Perimeter tmpP = new BrameRo.Utilities.Classes.Perimeter(s);
							for (int i = 0; i < tmpP.Conditions.Count; i++) {
								// The layer name is lower-cased, so the comparison ignores case.
								if (tmpP.Conditions[i].Layer.ToLower() == "lightning_pro")
									tmpP.Conditions.RemoveAt(i);
							}
							// The remaining conditions are serialised back into the Conditions
							// field.
							s.SetField("Conditions", tmpP.GetConditionsQuery());
							layerP.SaveAll();
						} else {
							for (int i = 0; i < p.Conditions.Count; i++) {
								if (p.Conditions[i].Layer.ToLower() == "lightning_pro")
									p.Conditions.RemoveAt(i);
							}
						}
					}
				}
			}

			if (layerP != null) {
				TatukGIS_DK.IXGIS_Shape shp = layerP.GetShape(id);

				if (shp != null) {
					try {
						// The length check comes before any SetField, so an over-long query leaves
						// every field unchanged and only produces the logged error and message
						// box.
						if (p.GetConditionsQuery().Length > 500)
							throw new Exception("Too many conditions for one Perimeter.");

						shp.SetField("Name", p.Name);
						shp.SetField("Conditions", p.GetConditionsQuery());
						shp.SetField("RecordID", p.RecordID);
						shp.SetField("Action", p.Action);
						shp.SetField("MinDelay", p.MinDelay);
						shp.SetField("Highlight", p.Highlight);

						// If setting Range throws, a string Range field of width 8 is added to the
						// layer instead.
						try {
							shp.SetField("Range", p.Range);
						} catch
						{
							layerP.AddField("Range", TatukGIS_DK.XGIS_FieldType.String, 8, 0);
						}

						layerP.SaveAll();

						// Raised only after the save completes without an exception.
						if (PerimetersChanged != null) PerimetersChanged.Invoke();
					} catch (Exception ex) {
						BrameRo.Utilities.ErrorUtility.LogError(new Exception("Error while saving Perimeter settings:", ex));
						MessageBox.Show("Error saving Perimeter settings:\r\n" + ex.Message + "\r\nPlease check your settings and try again.");
					}

					GIS.InvalidateExtent(layerP.Extent);
				}
			}

			// Nonzero only after a Yes to a resize; the old shape is deleted only if the user
			// confirms again in the dialog.
			if (removeId > 0) {
				transparentControl1_PerimeterDelete(layerP.Name, removeId);
			}
		}

		/// <summary>
		/// Asks for confirmation and only on Yes deletes the shape with Uid i, saves the layer and
		/// raises PerimetersChanged.
		/// </summary>
		private void transparentControl1_PerimeterDelete(string layerName, int i) {
			TatukGIS_DK.IXGIS_LayerVector Layer = GIS.Get(layerName) as TatukGIS_DK.IXGIS_LayerVector;

			if (Layer != null) {
				DialogResult result = MessageBox.Show("Are you sure you want to delete this perimeter?", "Please Confirm", MessageBoxButtons.YesNoCancel);
				if (result == DialogResult.Yes)
				{
					Layer.Delete(i);
					Layer.SaveAll();
					if (PerimetersChanged != null) PerimetersChanged.Invoke();
				}
			}
		}

		/// <summary>
		/// Returns the "_TeamPositions" layer. An existing one is reverted; otherwise a new one is
		/// created, registered under the "System Layers" group (created at the front of the
		/// registry if missing), and RefreshLayers is raised. Both paths then add the marker fields
		/// and set a whole-world extent.
		/// </summary>
		private TatukGIS_DK.IXGIS_LayerVector ResetGroupPositionsLayer() {

			TatukGIS_DK.IXGIS_LayerVector gpLayer = (TatukGIS_DK.IXGIS_LayerVector)GIS.Get("_TeamPositions");

			if (gpLayer != null) {
				gpLayer.RevertAll();
			} else {
				gpLayer = new TatukGIS_DK.XGIS_LayerVectorClass();
				gpLayer.Name = "_TeamPositions";
				gpLayer.Caption = "Team Positions";
				GIS.Add(gpLayer);

				BrameRo.Utilities.Classes.Layers.LayerStatic gpl = new BrameRo.Utilities.Classes.Layers.LayerStatic(gpLayer.Name, "");
				gpl.Caption = "Team Positions";

				try
				{ gpl.Icon = System.Drawing.Image.FromFile(BrameRo.Utilities.IOUtility.GetIconsFolderRoot() + "TeamPositions.png"); }
				catch (Exception ex) { BrameRo.Utilities.ErrorUtility.LogError(ex); }

				gpl.IsDirty = false;

				BrameRo.Utilities.Classes.Layers.LayerGroup lgroup = _layers.Get("System Layers");
				if (lgroup == null) {
					lgroup = new BrameRo.Utilities.Classes.Layers.LayerGroup("System Layers");
					lgroup.GroupState = Utilities.Classes.Layers.BaseState.CheckState_On;
					_layers.Insert(0, lgroup);
				}
				lgroup.Add(gpl);

				if (RefreshLayers != null)
					RefreshLayers.Invoke(_layers);
			}

			// These fields feed the marker tooltip, icon and details written by
			// UpdateUserPosition.
			gpLayer.AddField("User", TatukGIS_DK.XGIS_FieldType.String, 50, 0);
			gpLayer.AddField("Status", TatukGIS_DK.XGIS_FieldType.String, 50, 0);
			gpLayer.AddField("Direction", TatukGIS_DK.XGIS_FieldType.String, 3, 0);
			gpLayer.AddField("Time", TatukGIS_DK.XGIS_FieldType.Date, 50, 0);
			gpLayer.AddField("WDIcon", TatukGIS_DK.XGIS_FieldType.String, 50, 0);
			gpLayer.AddField("WDIconPos", TatukGIS_DK.XGIS_FieldType.String, 10, 0);
			gpLayer.AddField("WDToolTip", TatukGIS_DK.XGIS_FieldType.String, 50, 0);
			gpLayer.AddField("WDDetails", TatukGIS_DK.XGIS_FieldType.String, 200, 0);

			// Spans longitude -180 to 180 and latitude -90 to 90.
			gpLayer.Extent = GisUtils.GisExtent(-180, -90, 180, 90);

			return gpLayer;
		}

		/// <summary>
		/// Ignores messages without a position and the user's own messages. Updates the first shape
		/// whose User matches the sender, otherwise creates one. A stored marker whose kind no
		/// longer fits the direction is deleted and, since update stays false, recreated below with
		/// the right style.
		/// </summary>
		private void UpdateUserPosition(BrameRo.Classes.ChatMessage chatMsg) {
			if (chatMsg.Position == null) return;

			if (chatMsg.IsMe) return;

			TatukGIS_DK.IXGIS_LayerVector gpLayer = (TatukGIS_DK.IXGIS_LayerVector)GIS.Get("_TeamPositions");

			if (gpLayer == null) {
				gpLayer = ResetGroupPositionsLayer();
			}

			// Look, if Position of the User already exist
			TatukGIS_DK.IXGIS_Shape shp = null;
			// Whole-world bounds with no filter, so every team marker is visited.
			gpLayer.MoveFirst(GisUtils.GisWholeWorld(), "", null, "", true);

			bool update = false;
			while (! gpLayer.Eof()) {
				shp = gpLayer.Shape();

				string user = (string)shp.GetField("User");

				if (user == chatMsg.From) {
					shp.Lock(TatukGIS_DK.XGIS_Lock.Extent);

					shp.SetPosition(chatMsg.Position.GISPoint, gpLayer, 0);

					if (chatMsg.Position.Direction >= 0) {
						// Direction 0 or more needs a rotated symbol marker; a marker without one
						// cannot be rotated, so it is replaced.
						if (shp.Params.Marker.Symbol == null) {
							shp.Delete();
							break;
						}
						// Converts degrees to radians: a direction of 90 gives about 1.5708.
						shp.Params.Marker.SymbolRotate = chatMsg.Position.Direction * 3.1415926535897931 / 180;
						shp.SetField("WDIconPos", "OFFCENTERLEFT");
					} else
					{
						// A negative direction means no heading, so a marker that still carries a
						// symbol is replaced by a plain one.
						if (shp.Params.Marker.Symbol != null) {
							shp.Delete();
							break;
						}
						shp.SetField("WDIconPos", "CENTER");
					}

					shp.SetField("Direction", chatMsg.Position.Direction);
					shp.SetField("Status", chatMsg.Position.Status);
					shp.SetField("WDIcon", GetUserIconByRank(chatMsg));
					shp.SetField("WDToolTip", chatMsg.From + " (" + chatMsg.Position.Status + ")");
					// The sender name is URL-encoded before being placed into the profile URL
					// template.
					shp.SetField("WDDetails", String.Format(Properties.Settings.Default.CommunityViewProfileUrl, HttpUtility.UrlEncode(chatMsg.From)));

					shp.Unlock();
					update = true;
					break;
				}

				gpLayer.MoveNext();
			}

			if (! update) {
				// Position of User was not found, create a new one

				shp = gpLayer.CreateShape(TatukGIS_DK.XGIS_ShapeType.MultiPoint);
				// The new shape is one multipoint with a single part holding the reported point.
				shp.Lock(TatukGIS_DK.XGIS_Lock.Extent);
				shp.AddPart();
				shp.AddPoint(chatMsg.Position.GISPoint);

				if (chatMsg.Position.Direction >= 0) {
					shp.Params.Marker.Symbol = new TatukGIS_DK.XGIS_SymbolListClass().Prepare(Utilities.IOUtility.GetGPSSymbol());

					if (shp.Params.Marker.Symbol != null) {
						shp.Params.Marker.Size = 80;
						// The symbol is prepared only to measure it and is unprepared straight
						// after; the size becomes 80 times the symbol height, so a height of 16
						// gives 1280.
						shp.Params.Marker.Symbol.Prepare(GIS.Viewer, -5, Convert.ToUInt32(System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black)),
							Convert.ToUInt32(System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black)), 0, 0,
							TatukGIS_DK.XGIS_LabelPositions.XGIS_LabelCenter);

						int symbolWidth = shp.Params.Marker.Symbol.Width;
						int symbolHeight = shp.Params.Marker.Symbol.Height;

						shp.Params.Marker.Symbol.Unprepare();

						shp.Params.Marker.Size = shp.Params.Marker.Size * symbolHeight;

						shp.Params.Marker.Color = Convert.ToUInt32(System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.SteelBlue));
						shp.Params.Marker.OutlineColor = Convert.ToUInt32(System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.White));
						shp.Params.Marker.SymbolRotate = chatMsg.Position.Direction * 3.1415926535897931 / 180;			// Symbol Rotation in Radiant
					}

					// Set even when the symbol could not be loaded, in which case the marker keeps
					// default styling.
					shp.SetField("WDIconPos", "OFFCENTERLEFT");
				} else {
					shp.Params.Marker.Color = Convert.ToUInt32(System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Blue));
					shp.Params.Marker.Size = -5;

					shp.SetField("WDIconPos", "CENTER");
				}


				shp.SetField("User", chatMsg.From);
				shp.SetField("Direction", chatMsg.Position.Direction);
				shp.SetField("Status", chatMsg.Position.Status);
				shp.SetField("WDIcon", GetUserIconByRank(chatMsg));
				shp.SetField("WDToolTip", chatMsg.From + " (" + chatMsg.Position.Status + ")");
				shp.SetField("WDDetails", String.Format(Properties.Settings.Default.CommunityViewProfileUrl, HttpUtility.UrlEncode(chatMsg.From)));

				shp.Unlock();
			}

			// Called on both the update and create paths.
			PopulateSelectables();
		}

		/// <summary>
		/// An empty rank gives the generic "User" icon; otherwise rank "Gold" with level 3 yields
		/// IconsUrl followed by "GoldDefenderLevel3.png".
		/// </summary>
		private string GetUserIconByRank(BrameRo.Classes.ChatMessage chatMsg) {
			if (chatMsg.Rank == "")
				return "User";

			return BrameRo.Properties.Settings.Default.IconsUrl + String.Format("{0}DefenderLevel{1}.png", chatMsg.Rank, chatMsg.RankLevel);
		}

		/// <summary>
		/// Deletes the first marker whose User equals the sender; does nothing if the layer is
		/// missing or no marker matches.
		/// </summary>
		private void HideUserPosition(BrameRo.Classes.ChatMessage chatMsg) {
			TatukGIS_DK.IXGIS_LayerVector gpLayer = (TatukGIS_DK.IXGIS_LayerVector)GIS.Get("_TeamPositions");
			if (gpLayer == null) return;

			// Look, if Position of the User already exist
			TatukGIS_DK.IXGIS_Shape shp = null;
			gpLayer.MoveFirst(GisUtils.GisWholeWorld(), "", null, "", true);

			while (!gpLayer.Eof()) {
				shp = gpLayer.Shape();

				string user = (string)shp.GetField("User");

				if (user == chatMsg.From) {
					gpLayer.Delete(shp.Uid);
					return;
				}

				gpLayer.MoveNext();
			}
		}

		/// <summary>
		/// Leaves add-position mode first, returning the viewer to Drag and raising GisModeChanged.
		/// The first call creates "_HomePosition" with its single marker in shpHome and registers
		/// it; later calls move that marker. This relies on shpHome being set whenever the layer
		/// exists.
		/// </summary>
		public void UpdateHomePosition(Utilities.Classes.Position p) {
			if (_GISModeAddPosition) {
				_GISModeAddPosition = false;
				GIS.Mode = TatukGIS_DK.XGIS_ViewerMode.Drag;
				if (this.GisModeChanged != null)
					GisModeChanged(GIS);
			}

			// Look, if Position of the User already exist
			TatukGIS_DK.IXGIS_LayerVector homeLayer = (TatukGIS_DK.IXGIS_LayerVector)GIS.Get("_HomePosition");
			if (homeLayer == null) {
				homeLayer = new TatukGIS_DK.XGIS_LayerVectorClass();
				homeLayer.Name = "_HomePosition";
				homeLayer.Caption = "Home Position";

				homeLayer.AddField("Name", TatukGIS_DK.XGIS_FieldType.String, 50, 0);
				homeLayer.AddField("WDIcon", TatukGIS_DK.XGIS_FieldType.String, 50, 0);
				homeLayer.AddField("WDIconSize", TatukGIS_DK.XGIS_FieldType.String, 10, 0);
				homeLayer.AddField("WDToolTip", TatukGIS_DK.XGIS_FieldType.String, 50, 0);
				homeLayer.AddField("WDDetails", TatukGIS_DK.XGIS_FieldType.String, 200, 0);

				homeLayer.Extent = GisUtils.GisExtent(-180, -90, 180, 90);
				GIS.Add(homeLayer);

				shpHome = homeLayer.CreateShape(TatukGIS_DK.XGIS_ShapeType.MultiPoint);
				shpHome.Lock(TatukGIS_DK.XGIS_Lock.Extent);
				shpHome.AddPart();
				shpHome.AddPoint(p.GISPoint);
				shpHome.SetField("Name", p.Name);
				shpHome.SetField("WDIcon", "Home");
				shpHome.SetField("WDIconSize", "24 24");
				// The tooltip reads "Username - Status" when the profile status is not blank,
				// otherwise just the username.
				if (_mainForm.UserProfile.Status.Trim().Length > 0) {
					shpHome.SetField("WDToolTip", String.Format("{0} - {1}", BrameRo.Properties.Settings.Default.Username, _mainForm.UserProfile.Status));
				} else {
					shpHome.SetField("WDToolTip", BrameRo.Properties.Settings.Default.Username);
				}

				shpHome.SetField("WDDetails", String.Format(BrameRo.Properties.Settings.Default.CommunityViewProfileUrl, HttpUtility.UrlEncode(BrameRo.Properties.Settings.Default.Username)));

				shpHome.Unlock();

				BrameRo.Utilities.Classes.Layers.LayerStatic hl = new BrameRo.Utilities.Classes.Layers.LayerStatic(homeLayer.Name, "");
				hl.Caption = "Home";

				try
				{ hl.Icon = System.Drawing.Image.FromFile(Utilities.IOUtility.GetIconsFolderRoot() + "HomePosition.png"); }
				catch (Exception ex) { BrameRo.Utilities.ErrorUtility.LogError(ex); }

				hl.IsDirty = false;

				BrameRo.Utilities.Classes.Layers.LayerGroup lgroup = _layers.Get("System Layers");
				if (lgroup == null) {
					lgroup = new BrameRo.Utilities.Classes.Layers.LayerGroup("System Layers");
					lgroup.GroupState = Utilities.Classes.Layers.BaseState.CheckState_On;
					// With an empty registry the group is appended; otherwise it is inserted at
					// the front.
					if (_layers.Count > 0) {
						_layers.Insert(0, lgroup);
					}else {
						_layers.Add(lgroup);
					}
				}
				lgroup.Add(hl);

				if (RefreshLayers != null)
					RefreshLayers.Invoke(_layers);
			} else {
				// Only position, name and tooltip are refreshed; icon, size and details keep their
				// first values.
				shpHome.SetPosition(p.GISPoint, homeLayer, 0);
				shpHome.SetField("Name", p.Name);
				if (_mainForm.UserProfile.Status.Trim().Length > 0)
				{
					shpHome.SetField("WDToolTip", String.Format("{0} - {1}", BrameRo.Properties.Settings.Default.Username, _mainForm.UserProfile.Status));
				} else
				{
					shpHome.SetField("WDToolTip", BrameRo.Properties.Settings.Default.Username);
				}
			}

			PopulateSelectables();
		}

		/// <summary>
		/// Converts the mouse-up screen point to map coordinates and raises HomePositionSet with a
		/// Position built from map Y first and X second, with an empty name. The home marker itself
		/// is not moved here.
		/// </summary>
		private void SetHomePosition(AxTatukGIS_DK.IXGIS_ViewerWndEvents_OnMouseUpEvent e) {
			TatukGIS_DK.XPoint screen = new TatukGIS_DK.XPointClass();
			screen.X = e.x;
			screen.Y = e.y;
			TatukGIS_DK.XGIS_Point p = GIS.ScreenToMap(screen);

			Utilities.Classes.Position pos = new BrameRo.Utilities.Classes.Position(p.Y, p.X);
			pos.Name = "";

			if (HomePositionSet != null)
				HomePositionSet.Invoke(pos);
		}
	}
}
