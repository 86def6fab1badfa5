/*
 * Keeps the map's TatukGIS layers in step with the application's layer list _layers. When a
 * download finishes, the matching layer is created or rebuilt in GIS, and the panel and
 * settings-form handlers carry deletes, activation, reordering, export and property edits over to
 * GIS. Layers are matched by name, and most GIS edits are bracketed by GIS.Lock and GIS.Unlock.
 * Z-orders are changed in _layers first and then copied to the GIS layer. _gisPropertiesLoaded
 * holds the name of the layer whose GIS properties dialog is open, so a finished download does not
 * rebuild that layer under the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using BrameRo.Net;
using BrameRo.Forms;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Controls
{
    public partial class Map : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raster-operation code passed to BitBlt in ControlToImage; it is the GDI SRCCOPY value,
        /// which copies source pixels straight to the destination.
        /// </summary>
        private const uint SRCCOPY = 0x00CC0020;

        /// <summary>
        /// Runs when a resource download finishes. Multi-layer archives go to AttachZipLayer;
        /// otherwise the active LayerBase with the resource's name is looked up, and unknown or
        /// inactive layers are ignored. If GIS has no layer of that name, one is created from the
        /// file with caption, comments and z-order taken from lb. If GIS has one, a replacement is
        /// built, given the old parameter list and z-order, and swapped in. A new vector layer is
        /// then scanned for perimeters when lb.CanAlert is set.
        /// </summary>
        private void DLM_UpdateComplete(Resource resource)
        {
            ErrorUtility.LogMessage("Resource '" + resource.Name + "' downloaded.");

            TatukGIS_DK.IXGIS_LayerAbstract lyr = null;
            TatukGIS_DK.IXGIS_LayerAbstract newLayer = null;

            // The wait has no time limit and ends only when both capture flags are false, so a
            // layer is never swapped while a capture is running.
            while (BrameRo.Utilities.IOUtility.AnimationFrameCaptureInProgress || BrameRo.Utilities.IOUtility.ScreenCaptureInProgress)
            {
                ErrorUtility.LogMessage("Update complete, waiting for capture to complete...");
                Thread.Sleep(1000);
            }

            // An archive holding several layers is attached as a whole, and none of the
            // single-layer steps below run for it.
            if (resource.IsMultipleLayerArchive)
            {
                this.AttachZipLayer(resource);
                return;
            }

            // The resource name ties the download to a LayerBase in _layers and, further down, to
            // the GIS layer of the same name.
            BrameRo.Utilities.Classes.Layers.LayerBase lb = _layers.GetLayer(resource.Name);

            if (lb == null)
                return;

            if (!lb.Active)
                return;

            // An empty FilePath marks a placeholder created before any resource existed. Its swap
            // for resource._layer is handed to SyncBeginInvoke as a delegate, while lb itself is
            // still used by the steps below.
            if (lb.FilePath.Length == 0)
                this.SyncBeginInvoke(delegate()
                {
                    // add resource._layer to _layers here
                    _layers.ReplaceLayer(lb, resource._layer);

                    if (this.LayerStateChanged != null)
                        this.LayerStateChanged(resource._layer);

                    if (RefreshLayers != null)
                        this.RefreshLayers(_layers);
                });

            // Only LayerDynamic carries LastUpdate, so other layer kinds skip this.
            if (lb is LayerDynamic)
            {
                (lb as LayerDynamic).LastUpdate = resource.LastUpdate;
            }

            if (lb.FilePath.Length == 0)
            {
                // lb was created when forms were loaded and there were no resources
                // so assume we downloaded the first file and attach to it
                lb.FilePath = resource.OutputFolderFile;          // assign output file to LayerBase since it has no filepath
            }
            try
            {
                // see if we have a layer by this name already in GIS
                lyr = GIS.Get(lb.Name);

                // Unlock sits after the outer catch, so it runs whether or not an exception was
                // caught in any branch below.
                GIS.Lock();

                if (lyr == null)
                {
                    //layer was deleted, create a new layer by the same name
                    try
                    {
                        newLayer = this.GisUtils.GisCreateLayer(lb.Name, lb.FilePath);

                        // GisCreateLayer returns null for a file it cannot read. Throwing here
                        // sends that case to the catch, which sets LoadError and a user-facing
                        // ErrorMessage on lb.
                        if (newLayer == null)
                            throw new Exception("Format of GIS file incorrect or not supported.");

                        // Assign Caption and comments from LayerDynamic (so settings aren't lost after deleted layer)
                        if (newLayer.Caption == "")
                            newLayer.Caption = lb.Caption;

                        newLayer.Comments = lb.Comments;
                        newLayer.StoreParamsInProject = lb.UseProjectParams;

                        GIS.Add(newLayer);

                        newLayer.ZOrder = lb.ZOrder;
                        lb.Active = true;
                    }
                    catch (Exception e)
                    {
                        // The z-order appears in the message only if the layer was created;
                        // otherwise that part is empty.
                        ErrorUtility.LogError(new Exception("Error while attaching new layer: " + lb.Name + " at " + lb.FilePath + " Z:" + (newLayer != null ? newLayer.ZOrder.ToString() : ""), e));

                        if (lb != null)
                        {
                            lb.LoadError = true;
                            lb.ErrorMessage = "Error while attaching new layer '" + lb.Caption + "'\r\nDetails:\r\n" + e.Message;
                        }
                    }
                }
                else
                {
                    // While the GIS properties dialog is open on this layer, the existing GIS
                    // layer stays in place and only an error is logged.
                    if (_gisPropertiesLoaded != null && _gisPropertiesLoaded == lyr.Name)
                    {
                        // Do not try to delete and replace the layer (reloading it) because the properties are open....weirdness ensues
                        ErrorUtility.LogError(new Exception("Cannot attach layer: GIS Properties Window is currently open."));
                    }
                    else
                    {
                        try
                        {
                            // create new layer, copy parameter list, delete old layer
                            newLayer = this.GisUtils.GisCreateLayer(lb.Name, lb.FilePath);

                            // The old layer's parameters are copied before it is deleted. Its
                            // z-order is read below for the same reason, since lyr is no longer
                            // part of GIS after Delete.
                            newLayer.ParamsList.Assign_(lyr.ParamsList);

                            newLayer.StoreParamsInProject = lb.UseProjectParams;

                            int z = lyr.ZOrder;

                            // Delete comes before Add, so only one layer carrying lb.Name is in
                            // GIS at any moment.
                            GIS.Delete(lyr.Name);

                            GIS.Add(newLayer);
                            newLayer.Active = true;
                            newLayer.ZOrder = z;
                        }
                        catch (Exception e)
                        {
                            if (lb != null)
                                ErrorUtility.LogError(new Exception("Error while replacing old layer with new: " + lb.Name + " at " + lb.FilePath, e));
                            else
                                ErrorUtility.LogError(new Exception("Error while replacing old layer with new: old layer reference does not exist!", e));
                        }
                    }
                }

                // The "attached" message is skipped only in the case above, where the properties
                // dialog is open on this existing layer.
                if (_gisPropertiesLoaded == null || lyr == null || _gisPropertiesLoaded != lyr.Name)
                    ErrorUtility.LogMessage("Layer '" + lb.Caption + "' attached.");

                // check if new shapefile is vector shapefile and process
                if (newLayer != null && newLayer is TatukGIS_DK.IXGIS_LayerVector)
                {

                    try
                    {
                        // scan perimeter, if enabled
                        if (lb.CanAlert)
                        {
                            // Perimeter scanning has its own catch, so a scan failure is logged
                            // without undoing the attach.
                            ScanPerimeters((TatukGIS_DK.IXGIS_LayerVector)newLayer);
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorUtility.LogError(new Exception("Error while scanning perimeter on '" + lb.Caption + "'.", e));
                    }
                }

            }
            catch (Exception e)
            {
                // Errors that escape the inner handlers, for example from GIS.Get, are logged and
                // swallowed, so the callback always returns normally.
                ErrorUtility.LogError(new Exception("General Exception in DLM_UpdateComplete():", e));
            }

            GIS.Unlock();
        }

        /// <summary>
        /// Puts the layer converted in the settings form into _layers in place of the old one, then
        /// raises LayerStateChanged and RefreshLayers so listeners see the new object.
        /// </summary>
        public void Layers_LayerConverted(LayerBase oldLayer, LayerBase newLayer)
        {
            _layers.ReplaceLayer(oldLayer, newLayer);
            this.LayerStateChanged(newLayer);

            if (RefreshLayers != null)
                this.RefreshLayers(_layers);
        }

        /// <summary>
        /// Copies the panel's Active flag to the GIS layer of the same name and invalidates its
        /// extent so that area is redrawn. A layer not yet in GIS is skipped, but the event is
        /// still passed on.
        /// </summary>
        public void Layers_LayerStateChanged(LayerBase layer)
        {
            LayerBase l = layer;

            TatukGIS_DK.IXGIS_LayerAbstract layer2 = GIS.Get(l.Name);
            if (layer2 != null)
            {
                try
                {
                    layer2.Active = l.Active;
                    GIS.InvalidateExtent(layer2.Extent);
                }
                catch (Exception ex)
                {
                    ErrorUtility.LogError(ex);
                }
            }

            // needed to fire layer state change to parent (i.e. save to project)
            LayerStateChanged(layer);
        }

        /// <summary>
        /// Deletes the GIS layer, invalidates its area and saves the GIS project. Removal from
        /// _layers and both events happen even when GIS had no such layer.
        /// </summary>
        public void Layers_LayerDeleted(LayerBase layer)
        {
            TatukGIS_DK.IXGIS_LayerAbstract layer2 = GIS.Get(layer.Name);
            if (layer2 != null)
            {
                GIS.Delete(layer.Name);
                GIS.InvalidateExtent(layer2.Extent);
                GIS.SaveProject(false);
            }

            _layers.RemoveLayer(layer.Name);

            if (RefreshLayers != null)
                this.RefreshLayers(_layers);
            LayerDeleted(layer);
        }

        /// <summary>
        /// Exports a vector layer: an empty layer of the chosen format is pointed at the chosen
        /// file and filled with the shapes of glyr within its full extent. The case numbers follow
        /// the 1-based FilterIndex, so they must match the order of formats in the filter string
        /// built by FormatUtility.
        /// </summary>
        public void Layers_ExportLayer(LayerBase layer)
        {
            TatukGIS_DK.IXGIS_LayerAbstract glyr = GIS.Get(layer.Name);

            if (glyr != null)
            {
                // Only vector layers can be exported. Image and other layer types get a message,
                // and a layer not yet in GIS is ignored without any message.
                if (glyr is TatukGIS_DK.IXGIS_LayerVector)
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = BrameRo.Utilities.FormatUtility.GetSupportedGISExportFormatsAsDialogFilter();

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            switch (saveFileDialog.FilterIndex)
                            {
                                // shapefile
                                case 1:
                                    TatukGIS_DK.IXGIS_LayerSHP shp = new TatukGIS_DK.XGIS_LayerSHPClass();
                                    shp.Path = saveFileDialog.FileName;
                                    // Of all the cases, only the CSV case below passes a specific
                                    // shape type, gisShapeTypePoint; the rest pass
                                    // gisShapeTypeUnknown.
                                    shp.ImportLayer(glyr as TatukGIS_DK.IXGIS_LayerVector, glyr.Extent,
                                        TatukGIS_DK.XGIS_ShapeType.gisShapeTypeUnknown, "", false);
                                    shp = null;
                                    break;
                                // dxf
                                case 2:
                                    TatukGIS_DK.IXGIS_LayerDXF dxf = new TatukGIS_DK.XGIS_LayerDXFClass();
                                    dxf.Path = saveFileDialog.FileName;
                                    dxf.ImportLayer(glyr as TatukGIS_DK.IXGIS_LayerVector, glyr.Extent,
                                        TatukGIS_DK.XGIS_ShapeType.gisShapeTypeUnknown, "", false);
                                    dxf = null;
                                    break;
                                // gml
                                case 3:
                                    TatukGIS_DK.IXGIS_LayerGML gml = new TatukGIS_DK.XGIS_LayerGMLClass();
                                    gml.Path = saveFileDialog.FileName;
                                    gml.ImportLayer(glyr as TatukGIS_DK.IXGIS_LayerVector, glyr.Extent,
                                        TatukGIS_DK.XGIS_ShapeType.gisShapeTypeUnknown, "", false);
                                    gml = null;
                                    break;
                                // kml
                                case 4:
                                    TatukGIS_DK.IXGIS_LayerKML kml = new TatukGIS_DK.XGIS_LayerKMLClass();
                                    kml.Path = saveFileDialog.FileName;
                                    kml.ImportLayer(glyr as TatukGIS_DK.IXGIS_LayerVector, glyr.Extent,
                                        TatukGIS_DK.XGIS_ShapeType.gisShapeTypeUnknown, "", false);
                                    kml = null;
                                    break;

                                // mapinfo
                                case 5:
                                    TatukGIS_DK.IXGIS_LayerMIF mif = new TatukGIS_DK.XGIS_LayerMIFClass();
                                    mif.Path = saveFileDialog.FileName;
                                    mif.ImportLayer(glyr as TatukGIS_DK.IXGIS_LayerVector, glyr.Extent,
                                        TatukGIS_DK.XGIS_ShapeType.gisShapeTypeUnknown, "", false);
                                    mif = null;
                                    break;

                                // gpx
                                case 6:
                                    TatukGIS_DK.IXGIS_LayerGPX gpx = new TatukGIS_DK.XGIS_LayerGPXClass();
                                    gpx.Path = saveFileDialog.FileName;
                                    gpx.ImportLayer(glyr as TatukGIS_DK.IXGIS_LayerVector, glyr.Extent,
                                        TatukGIS_DK.XGIS_ShapeType.gisShapeTypeUnknown, "", false);
                                    gpx = null;
                                    break;

                                // csv
                                case 7:
                                    TatukGIS_DK.IXGIS_LayerCSV csv = new TatukGIS_DK.XGIS_LayerCSVClass();
                                    csv.Path = saveFileDialog.FileName;
                                    csv.ImportLayer(glyr as TatukGIS_DK.IXGIS_LayerVector, glyr.Extent,
                                        TatukGIS_DK.XGIS_ShapeType.gisShapeTypePoint, "", false);
                                    csv = null;
                                    break;
                            }

                            // set the layer's config file to the new path, write, then save
                            glyr.StoreParamsInProject = false;
                            // ConfigName takes the full export file name, extension included;
                            // layerSettingsForm_ExportIni strips ".ini" before setting it.
                            glyr.ConfigName = saveFileDialog.FileName;
                            glyr.WriteConfig();
                            glyr.SaveAll();
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show("Error while exporting layer:\n" + e.Message);
                        }
                    }
                }
                else if (glyr is TatukGIS_DK.XGIS_LayerIMG)
                {
                    MessageBox.Show("Exporting is not supported for image layers at this time.");
                }
                else
                {
                    MessageBox.Show("Exporting is not supported for this layer format.");
                }
            }
        }

        /// <summary>
        /// Sets the visible map area to the layer's full extent; a layer not yet in GIS leaves the
        /// view unchanged.
        /// </summary>
        public void Layers_LayerCenterOnMap(LayerBase layer)
        {
            TatukGIS_DK.IXGIS_LayerAbstract layerInGIS = GIS.Get(layer.Name);
            if (layerInGIS != null)
            {
                GIS.VisibleExtent = layerInGIS.Extent;
            }
        }

        /// <summary>
        /// Opens the GIS properties dialog for one layer. While it is open, _gisPropertiesLoaded
        /// holds the layer's name so DLM_UpdateComplete will not replace the layer. A result of 2
        /// returns with nothing copied. Any other result copies Active, Caption and Comments back
        /// into the LayerBase, makes both sides store parameters in the project, and saves the
        /// project.
        /// </summary>
        public void Layers_GISPropertiesLoaded(LayerBase layer)
        {
            TatukGIS_DK.IXGIS_LayerAbstract glyr = GIS.Get(layer.Name);

            if (glyr != null)
            {
                _gisPropertiesLoaded = layer.Name;
                int result = this.GisUtils.GisShowLayerProperties(glyr, null);

                if (result == 2)    // clicked cancel button
                {
                    _gisPropertiesLoaded = null;
                    return;
                }
            }
            else
            {
                MessageBox.Show("Please wait for the layer to finish downloading before editing layer settings.", "Layer Alert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // pull new params from GIS into layer
            layer.Active = glyr.Active;
            layer.Caption = glyr.Caption;
            layer.Comments = glyr.Comments;

            // The chained assignment first sets layer.UseProjectParams to true and then copies
            // that to the GIS layer, so later rebuilds in DLM_UpdateComplete keep storing
            // parameters in the project.
            glyr.StoreParamsInProject = layer.UseProjectParams = true;

            GIS.SaveProject(false);

            _gisPropertiesLoaded = null;
        }

        /// <summary>
        /// Moves a layer after or before another layer, or into a group, then copies its new
        /// z-order from _layers to its GIS layer. dragAfterLayer is checked first, then
        /// dragBeforeLayer, then dragIntoGroup; if none is set, an exception is thrown.
        /// </summary>
        public void Layers_LayerOrderChanged(LayerBase sourceLayer, LayerBase dragBeforeLayer, LayerBase dragAfterLayer, LayerGroup dragIntoGroup)
        {
            TatukGIS_DK.IXGIS_LayerAbstract lyrSource = GIS.Get(sourceLayer.Name);
            TatukGIS_DK.IXGIS_LayerAbstract lyrTarget;

            if (dragAfterLayer != null)
                lyrTarget = GIS.Get(dragAfterLayer.Name);
            else if (dragBeforeLayer != null)
                lyrTarget = GIS.Get(dragBeforeLayer.Name);
            else if (dragIntoGroup != null)
            {
                GIS.Lock();

                // Removing and then adding moves the layer out of whatever group held it.
                // ReorderLayers then gives it the new ZOrder that is copied below.
                _layers.RemoveLayer(sourceLayer.Name);

                dragIntoGroup.Add(sourceLayer);

                _layers.ReorderLayers();

                // ReorderLayers runs first, so sourceLayer.ZOrder already holds its new value when
                // it is copied. A layer not downloaded yet has no GIS layer to copy it to.
                if (lyrSource != null)
                    lyrSource.ZOrder = sourceLayer.ZOrder;

                GIS.Unlock();
                GIS.Update();

                if (RefreshLayers != null)
                    this.RefreshLayers(_layers);
                return;
            }
            else
                throw new Exception("drag target undefined!");

            // For a before or after drop, nothing changes in _layers or in GIS unless both layers
            // are already in GIS.
            if (lyrSource != null && lyrTarget != null)
            {
                GIS.Lock();
                if (dragAfterLayer != null)
                {
                    // false places sourceLayer after dragAfterLayer, and true places it before
                    // dragBeforeLayer, matching the two drop positions.
                    _layers.MoveLayer(sourceLayer, dragAfterLayer, false);
                }
                else
                {
                    _layers.MoveLayer(sourceLayer, dragBeforeLayer, true);
                }

                // Only the moved layer's GIS z-order is rewritten here, whereas
                // Layers_GroupOrderChanged rewrites the z-order of every layer.
                lyrSource.ZOrder = sourceLayer.ZOrder;

                GIS.Unlock();
                GIS.Update();

                if (RefreshLayers != null)
                    this.RefreshLayers(_layers);
            }
        }

        /// <summary>
        /// Moves a group after DragAfterGroup, or before DragBeforeGroup when no after-target is
        /// set. It then copies every layer's z-order from _layers to GIS, because moving a group
        /// changes the positions of all layers in the list. Layers not yet in GIS are skipped.
        /// </summary>
        public void Layers_GroupOrderChanged(LayerPanel panel)
        {
            LayerPanel node = (LayerPanel)panel;

            if (node.DragAfterGroup != null)
                _layers.MoveGroup(node.Group, node.DragAfterGroup, false);
            else
                _layers.MoveGroup(node.Group, node.DragBeforeGroup, true);

            // adjust GIS Z-orders

            GIS.Lock();
            foreach (LayerGroup lg in _layers)
            {
                foreach (LayerBase l in lg)
                {
                    TatukGIS_DK.IXGIS_LayerAbstract gl = GIS.Get(l.Name);
                    if (gl != null)
                        gl.ZOrder = l.ZOrder;
                }
            }
            GIS.Unlock();
            GIS.Update();

            if (RefreshLayers != null)
                this.RefreshLayers(_layers);
        }

        /// <summary>
        /// Opens the settings form for one layer, owned by the main form and shown without
        /// blocking, and wires its events to handlers in this class. glayer is null when the layer
        /// has not been downloaded yet, and the form receives it as is.
        /// </summary>
        public void Layers_LayerPropertiesLoaded(LayerBase layer)
        {
            ErrorUtility.LogMessage("Properties loaded for layer '" + layer.Name + "'.");

            TatukGIS_DK.IXGIS_LayerAbstract glayer = GIS.Get(layer.Name);

            LayerSettingsForm settings = new LayerSettingsForm(layer, glayer);

            settings.ApplyChanges += new EventHandler(layerSettingsForm_ApplyChanges);
            settings.ExportIni += new BrameRo.Utilities.Classes.Layers.LayerEventHandler(layerSettingsForm_ExportIni);
            settings.LoadGISProperties += new BrameRo.Utilities.Classes.Layers.LayerEventHandler(Layers_GISPropertiesLoaded);
            settings.LayerConverted += new BrameRo.Utilities.Classes.Layers.LayerConversionEventHandler(Layers_LayerConverted);

            settings.Show(_mainForm);
            _mainForm.Activate();
        }

        /// <summary>
        /// Each member is deleted from GIS before the group is removed from _layers. LayerDeleted is raised
        /// for every member, whether or not it was in GIS.
        /// </summary>
        public void Layers_RemoveGroup(LayerGroup layerGroup)
        {
            GIS.Lock();

            foreach (LayerBase layer in layerGroup)
            {
                TatukGIS_DK.IXGIS_LayerAbstract gl = GIS.Get(layer.Name);
                if (gl != null)
                {
                    GIS.Delete(layer.Name);
                    GIS.InvalidateExtent(gl.Extent);
                }

                LayerDeleted(layer);
            }

            GIS.Unlock();

            // The group leaves _layers only after its members are gone from GIS. Unlike
            // Layers_LayerDeleted, this does not save the project.
            _layers.Remove(layerGroup);
            if (RefreshLayers != null)
                this.RefreshLayers(_layers);
        }

        /// <summary>
        /// Writes a layer's display settings to an .ini file the user picks. StoreParamsInProject
        /// is cleared before the dialog opens, so it stays cleared even if the user cancels.
        /// </summary>
        private void layerSettingsForm_ExportIni(LayerBase layer)
        {
            TatukGIS_DK.IXGIS_LayerAbstract layerToExport = GIS.Get(layer.Name);
            if (layerToExport != null)
            {
                layerToExport.StoreParamsInProject = false;

                saveFileDialog1.FileName = layerToExport.Path + ".ini";
                saveFileDialog1.Filter = "Display Settings (*.ini)|*.ini|All files|*.*";
                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ErrorUtility.LogMessage("Exporting display file (.ini) for layer '" + layerToExport.Name + "'...");

                    string path = saveFileDialog1.FileName;
                    // The ending check is case-insensitive through ToUpper. For example,
                    // "roads.INI" becomes "roads"; a name with any other ending is kept whole.
                    if (path.ToUpper().EndsWith(".INI"))
                        path = path.Substring(0, path.Length - 4);

                    layerToExport.ConfigName = path;

                    layerToExport.WriteConfig();
                    layerToExport.SaveAll();
                }
            }
        }

        /// <summary>
        /// This function will find a layer already in the GIS control given
        /// a file path.
        /// </summary>
        /// <param name="path">The file path to the layer to be searched.</param>
        /// <returns>A TatukGIS_DK.IXGIS_LayerAbstract pointing to the layer
        /// in the GIS control, or null if not found.</returns>
        private TatukGIS_DK.IXGIS_LayerAbstract FindLayerByFilePath(string path)
        {
            TatukGIS_DK.IXGIS_LayerAbstract lyr = null;

            for (int i = 0; i < GIS.Items.Count; i++)
            {
                lyr = (TatukGIS_DK.IXGIS_LayerAbstract)GIS.Items[i];

                // Each layer's path is made absolute before the comparison, so a match needs path
                // to be absolute already. The string comparison is exact and case-sensitive.
                if (lyr != null && lyr.Path != null && System.IO.Path.GetFullPath(lyr.Path) == path)
                {
                    break;
                }

                // lyr is reset on every miss, so when nothing matches the method returns null
                // rather than the last layer checked.
                lyr = null;
            }

            return lyr;
        }

        /// <summary>
        /// Applies settings from the form that raised the event. With Reset set, the GIS layer is
        /// deleted and rebuilt from its file at the same z-order. With ProcessEffect set, a source
        /// file is chosen or regenerated, the GIS layer is swapped for one built from that file,
        /// and layer.FilePath is pointed at it. Both can run in one call, with Reset first.
        /// </summary>
        private void layerSettingsForm_ApplyChanges(object sender, EventArgs e)
        {
            LayerSettingsForm settings = (LayerSettingsForm)sender;
            LayerBase layer = settings.Layer;

            ErrorUtility.LogMessage("Applying settings made to layer '" + layer.Name + "'...");

            // if the reset flag is set, recreate the layer
            if (settings.Reset)
            {
                ErrorUtility.LogMessage("Resetting defaults to layer '" + layer.Name + "'...");

                TatukGIS_DK.IXGIS_LayerAbstract origLayer = GIS.Get(settings.Layer.Name);
                // When the layer is not in GIS, z falls back to the LayerBase's own ZOrder, so the
                // rebuilt layer still lands at its panel position.
                int z = origLayer != null ? origLayer.ZOrder : settings.Layer.ZOrder;

                GIS.Lock();
                if (origLayer != null)
                {
                    GIS.Delete(origLayer.Name);
                }
                GIS.SaveProject(false);

                TatukGIS_DK.IXGIS_LayerAbstract newLayer = this.GisUtils.GisCreateLayer(settings.Layer.Name, settings.Layer.FilePath);

                if (newLayer != null)
                {
                    // The reset path always sets StoreParamsInProject to false, whereas the effect
                    // path below copies layer.UseProjectParams.
                    newLayer.StoreParamsInProject = false;

                    GIS.Add(newLayer);
                    newLayer.Active = true;
                    newLayer.ZOrder = z;
                }

                settings.Layer.IsDirty = true;
                GIS.Unlock();
            }

            // if processing template (and the template wasnt just built)
            if (settings.ProcessEffect)
            {
                ErrorUtility.LogMessage("Processing effects on layer '" + layer.Name + "'...");

                TatukGIS_DK.IXGIS_LayerAbstract origLayer = GIS.Get(layer.Name);
                // The GIS layer's z-order and name are read inside the try. When there is no GIS
                // layer or it cannot be deleted, the error is shown and the map keeps its layers.
                int z = layer.ZOrder;
                string layerName = "";
                string shpFile = "";

                GIS.Lock();

                // Without effect settings, the source depends on the layer type. A radar layer
                // regenerates its shapefile ini when the shapefile is already the layer's file,
                // and otherwise regenerates the shapefile itself. Other layers use OriginalFile if
                // it exists; if it does not, the method returns without the final log or
                // LayerStateChanged.
                if (layer.EffectSettings == null)
                {
                    if (layer is LayerRadar)
                    {
                        if ((layer as LayerRadar).ShapeFile == layer.FilePath)
                        {
                            // write variables to ini
                            layer.Palette = new ContourPalette(layer.PalettePath);
                            (layer as LayerRadar).GenerateRadarShapefileIni(layer.FilePath + ".ini");
                        }
                        else
                        {
                            (layer as LayerRadar).GenerateRadarShapefile();
                        }

                        shpFile = (layer as LayerRadar).ShapeFile;
                    }
                    else if (File.Exists(layer.OriginalFile))
                        shpFile = layer.OriginalFile;
                    else
                    {
                        GIS.Unlock();
                        return;
                    }
                }
                else
                {
                    // With effect settings, the contour output file becomes the new source.
                    shpFile = layer.ProcessContourOutputFile;
                }

                try
                {
                    z = origLayer.ZOrder;
                    layerName = origLayer.Name;
                    GIS.Delete(origLayer.Name);
                    layer.FilePath = shpFile;
                }
                catch (Exception ex)
                {
                    ErrorUtility.LogError(new Exception("Error while processing effect:", ex));
                    MessageBox.Show("Error while processing effect.", "Effect Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    GIS.Unlock();
                    return;
                }

                // layer.IsDirty is set below whether or not creation returned a layer.
                TatukGIS_DK.IXGIS_LayerAbstract newLayer = this.GisUtils.GisCreateLayer(layerName, shpFile);

                layer.IsDirty = true;
                if (newLayer != null)
                {
                    newLayer.StoreParamsInProject = layer.UseProjectParams;
                    GIS.Add(newLayer);
                    newLayer.Active = true;
                    newLayer.ZOrder = z;
                }

                GIS.Unlock();


            }

            ErrorUtility.LogMessage("Settings applied to layer '" + layer.Name + "'.");

            if (LayerStateChanged != null)
                this.LayerStateChanged(settings.Layer);
        }

        /// <summary>
        /// Returns basename if GIS has no layer by that name; otherwise returns the first free name
        /// from "basename 2" to "basename 98". For example, with "Radar" and "Radar 2" taken, it
        /// returns "Radar 3". If all are taken, the loop ends on "basename 98", and that name is
        /// returned.
        /// </summary>
        private string GetFreeLayerName(string basename)
        {
            string name = basename;

            if (GIS.Get(basename) != null)
            {
                for (int i = 2; i < 99; i++)
                {
                    name = String.Format("{0} {1}", basename, i);

                    if (GIS.Get(name) == null)
                        break;
                }
            }

            return name;
        }

        /// <summary>
        /// Same search as GetFreeLayerName, but checked against the group names in _layers instead
        /// of GIS layers.
        /// </summary>
        private string GetFreeGroupName(string basename)
        {
            string name = basename;

            if (_layers.Get(basename) != null)
            {
                for (int i = 2; i < 99; i++)
                {
                    name = basename + " " + i.ToString();
                    if (_layers.Get(name) == null)
                        break;
                }
            }

            return name;
        }

        /// <summary>
        /// Copies the on-screen pixels of ctl inside rcCopy into a new bitmap using GDI BitBlt.
        /// rcCopy is measured from the window's top-left, the origin of the DC that GetWindowDC
        /// returns. The bitmap's DC is taken from Graphics and returned with ReleaseHdc before the
        /// Graphics is disposed. The caller owns the returned bitmap.
        /// </summary>
        private Bitmap ControlToImage(Control ctl, Rectangle rcCopy)
        {
            Bitmap bmp = new Bitmap(rcCopy.Width, rcCopy.Height);
            Graphics g = Graphics.FromImage(bmp);

            IntPtr hMemoryDC = g.GetHdc();
            IntPtr hMapControlDC = InteropUtility.GetWindowDC(ctl.Handle);

            InteropUtility.BitBlt(
                hMemoryDC,
                0, 0,
                rcCopy.Width, rcCopy.Height,
                hMapControlDC,
                rcCopy.Left, rcCopy.Top,
                SRCCOPY);
            g.ReleaseHdc(hMemoryDC);
            InteropUtility.ReleaseDC(ctl.Handle, hMapControlDC);
            InteropUtility.DeleteObject(hMemoryDC);
            g.Dispose();

            return bmp;
        }

        /// <summary>
        /// Rebuilds the overlay icons. Perimeter layers get perimeter icons, and vector layers with
        /// any of the WD fields get pop-up icons. The animation timer runs only if an icon is
        /// animated and the user setting allows it. During a drag, zoom or animation capture, the
        /// method returns with the icons cleared and the timer left as it was.
        /// </summary>
        public void PopulateSelectables()
        {
            transparentControl1.Icons.Clear();
            startIconAnimator = false;

            if (_dragging || _zooming || IOUtility.AnimationFrameCaptureInProgress)
                return;

            TatukGIS_DK.IXGIS_LayerAbstract layer;
            TatukGIS_DK.IXGIS_LayerVector lv;

            for (int i = 0; i < GIS.Items.Count; i++)
            {
                layer = (TatukGIS_DK.XGIS_LayerAbstract)GIS.Items[i];
                if (layer.Active && layer is TatukGIS_DK.XGIS_LayerVector)
                {
                    lv = layer as TatukGIS_DK.XGIS_LayerVector;

                    // The name check comes first, so the reserved _AlertPerimeters layer needs no
                    // entry in _layers; every other active vector layer is looked up there.
                    if (lv.Name == "_AlertPerimeters" || _layers.GetLayer(lv.Name).IsPerimeter)
                    {
                        RenderAlertPerimeterIcons(lv);
                    }
                    else if (lv.FindField("WDToolTip") > 0 || lv.FindField("WDDetails") > 0 || lv.FindField("WDIcon") > 0 || lv.FindField("WDPath") > 0)
                    {
                        RenderPopUpIcons(lv);
                    }
                }
            }

            if (_selectedPath != null)
            {
                SetupPathGeometry();
            }

            if (startIconAnimator && Properties.Settings.Default.ShowAnimatedIcons)
                transparentControl1.AnimationTimer.Start();
            else
                transparentControl1.AnimationTimer.Stop();
        }

        /// <summary>
        /// Places one icon for each shape FindFirst returns for the visible extent, centred on the
        /// shape's screen centroid. For example, a 32x32 icon at centroid (200, 150) gets Location
        /// (184, 134). Each icon's background is a grab of the map pixels beneath it.
        /// </summary>
        private void RenderAlertPerimeterIcons(TatukGIS_DK.IXGIS_LayerVector lv)
        {
            System.Drawing.Point pt;

            TatukGIS_DK.IXGIS_Shape shp = lv.FindFirst(GIS.VisibleExtent, "", null, null, true);
            while (shp != null && !lv.Eof())
            {
                SmartIcon icon = new SmartIcon(
                    GisUtility.GetField(shp, "Name", "(Unnamed)"),
                    "",
                    "Perimeter"
                );

                icon.Title = lv.Caption;
                icon.ShapeUid = shp.Uid;

                TatukGIS_DK.XPoint screenCentroid = GIS.MapToScreen(shp.Centroid());

                pt = new System.Drawing.Point(screenCentroid.X - (icon.Width / 2), screenCentroid.Y - (icon.Height / 2));
                icon.Location = pt;

                icon.BackgroundImage = ControlToImage(GIS, icon.Bounds);

                // An animated image sets startIconAnimator, which PopulateSelectables reads after
                // all layers are done to decide whether to start the timer.
                if (ImageAnimator.CanAnimate(icon.Icon))
                {
                    icon.AnimatedIcon = new BrameRo.Utilities.Classes.AnimatedImage(icon.Icon);
                    startIconAnimator = true;
                }         

                icon.Source = lv.Name;
                icon.IsPerimeter = true;
                transparentControl1.Icons.Add(icon);
                transparentControl1.Invalidate(icon.Bounds);

                // A failure while advancing ends the loop for this layer only; icons already added
                // are kept.
                try
                {
                    shp = lv.FindNext();
                }
                catch (Exception ex)
                {
                    ErrorUtility.LogError(new Exception("Error while rendering perimeter icons:", ex));
                    shp = null;
                }
            }
        }
    }
}
