/*
 * Handles the map viewer's paint, mouse, wheel and keyboard events, and applies download status
 * reports to the layers it shows. After each paint, the active tool's overlay is drawn straight
 * onto the viewer window from fields that the mouse handlers fill in. The tool overlays are the
 * measure line, the alert perimeter, the drawn line and the range rings. Mouse down records which
 * button is held, and either cancels a tool mode on a right press or records a start point. Mouse
 * up then completes the action for the active mode. Download reports add layers, or replace them
 * while keeping each one's parameters and z-order; archives are attached file by file through
 * AttachZipLayer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TatukGIS_DK;

using BrameRo.Net;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using System.IO;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using AxTatukGIS_DK;

namespace BrameRo.Controls
{
    public partial class Map : UserControl
    {
        /// <summary>
        /// Runs after the viewer has painted, so anything drawn here lands on top of the map. The
        /// first matching mode flag picks a single overlay. The measure, perimeter and draw-line
        /// branches return early, so PopulateSelectables at the end runs only for range rings or
        /// when no tool mode is active.
        /// </summary>
        private void GIS_OnAfterPaint(object sender, IXGIS_ViewerWndEvents_OnAfterPaintEvent e)
        {
            // This is a distance measurement tool.
            // Displays a line between two points on the map
            // and displays the distance between the two points.
            if (_GISModeMeasure == true)
            {
                System.Drawing.Graphics G;

                // The Graphics is taken from the viewer's window handle rather than from a paint
                // argument, so each branch disposes it at the end, together with its own pens,
                // brushes and font.
                G = System.Drawing.Graphics.FromHwnd((System.IntPtr)GIS.HWnd);

                GraphicsUtility.SetGraphicsQuality(G, Properties.Settings.Default.GraphicsQuality);

                // The 4-pixel black pen is drawn first and the 2-pixel white pen on top, so the
                // white line shows a black border one pixel wide on each side.
                System.Drawing.Pen Pn = new System.Drawing.Pen(Color.Black, 4);
                System.Drawing.Pen Pn2 = new System.Drawing.Pen(Color.White, 2);

                //draw line
                G.DrawLine(Pn, _lineStart, _lineEnd);
                G.DrawLine(Pn2, _lineStart, _lineEnd);

                //draw start circle
                SolidBrush b = new SolidBrush(Color.White);
                Pen p = new Pen(Color.Black, 2);

                // The 6 by 6 box is shifted by 3 in each direction so the circle is centred on the
                // point; a start of (100, 50) gives a box from (97, 47) to (103, 53).
                G.DrawEllipse(p, _lineStart.X - 3, _lineStart.Y - 3, 6, 6);
                G.FillEllipse(b, _lineStart.X - 3, _lineStart.Y - 3, 6, 6);

                //draw end circle
                G.DrawEllipse(p, _lineEnd.X - 3, _lineEnd.Y - 3, 6, 6);
                G.FillEllipse(b, _lineEnd.X - 3, _lineEnd.Y - 3, 6, 6);

                //draw distance
                Point pt = new Point(_lineEnd.X, _lineEnd.Y - 18);

                Font f = new Font("Arial", 11, FontStyle.Bold);
                GraphicsUtility.DrawShadowedString(G, f, pt, string.Format("{0}mi", _measureDistance), Color.Black, Color.White);
                f.Dispose();
                p.Dispose();
                b.Dispose();
                Pn.Dispose();
                Pn2.Dispose();
                G.Dispose();
                return;
            }
            else if (_GISModeAlertPerimeter == true)
            {
                // Mouse down resets _perimeterRadius to 0 when a new centre is placed, so nothing
                // is drawn until the radius becomes non-zero.
                if (_perimeterRadius == 0) 
                {
                    return;
                }

                System.Drawing.Graphics G;

                G = System.Drawing.Graphics.FromHwnd((System.IntPtr)GIS.HWnd);

                GraphicsUtility.SetGraphicsQuality(G, Properties.Settings.Default.GraphicsQuality);

                System.Drawing.Pen Pn = new System.Drawing.Pen(Color.Black, 4);
                System.Drawing.Pen Pn2 = new System.Drawing.Pen(Color.Lime, 2);

                // The box spans the radius on every side of _lineStart, so the circle is centred
                // on the start point; a radius of 40 at (200, 200) gives an 80-pixel box starting
                // at (160, 160).
                G.DrawEllipse(Pn, _lineStart.X - _perimeterRadius, _lineStart.Y - _perimeterRadius, _perimeterRadius * 2, _perimeterRadius * 2);
                G.DrawEllipse(Pn2, _lineStart.X - _perimeterRadius, _lineStart.Y - _perimeterRadius, _perimeterRadius * 2, _perimeterRadius * 2);

                //draw line
                G.DrawLine(Pn, _lineStart, _lineEnd);
                G.DrawLine(Pn2, _lineStart, _lineEnd);

                //draw start circle
                SolidBrush b2 = new SolidBrush(Color.Lime);
                Pen p = new Pen(Color.Black, 2);

                G.DrawEllipse(p, _lineStart.X - 3, _lineStart.Y - 3, 6, 6);
                G.FillEllipse(b2, _lineStart.X - 3, _lineStart.Y - 3, 6, 6);

                //draw end circle
                G.DrawEllipse(p, _lineEnd.X - 3, _lineEnd.Y - 3, 6, 6);
                G.FillEllipse(b2, _lineEnd.X - 3, _lineEnd.Y - 3, 6, 6);

                Point pt;
                // For radii under 50 the label goes 18 pixels above the end point. Otherwise it
                // goes near the line's midpoint, moved 20 left and 18 up: a start of (100, 100)
                // and an end of (200, 160) give a midpoint of (150, 130) and a label point of
                // (130, 112).
                if (_perimeterRadius < 50)
                {
                    //draw distance
                    pt = new Point(_lineEnd.X, _lineEnd.Y - 18);
                }
                else
                {
                    //draw distance
                    pt = new Point(_lineStart.X + ((_lineEnd.X - _lineStart.X) / 2) - 20, _lineStart.Y + ((_lineEnd.Y - _lineStart.Y) / 2) - 18);
                }

                Font f = new Font("Arial", 11, FontStyle.Bold);
                GraphicsUtility.DrawShadowedString(G, f, pt, string.Format("{0} mi", _measureDistance), Color.Black, Color.Lime);
                f.Dispose();
                p.Dispose();
                b2.Dispose();
                Pn.Dispose();
                Pn2.Dispose();
                G.Dispose();
                return;
            }
            else if (_GISModeDrawLine == true)
            {
                System.Drawing.Graphics G;

                G = System.Drawing.Graphics.FromHwnd((System.IntPtr)GIS.HWnd);

                GraphicsUtility.SetGraphicsQuality(G, Properties.Settings.Default.GraphicsQuality);

                // A 3-pixel black pen under a 1-pixel yellow one gives a yellow line with a
                // one-pixel black border; this mode draws no end markers or label.
                System.Drawing.Pen Pn = new System.Drawing.Pen(Color.Black, 3);
                System.Drawing.Pen Pn2 = new System.Drawing.Pen(Color.Yellow, 1);

                G.DrawLine(Pn, _lineStart, _lineEnd);
                G.DrawLine(Pn2, _lineStart, _lineEnd);

                Pn.Dispose();
                Pn2.Dispose();
                G.Dispose();
                return;
            }
            else if (_drawRangeRings == true)
            {
                System.Drawing.Graphics G;
                G = System.Drawing.Graphics.FromHwnd((System.IntPtr)GIS.HWnd);

                GraphicsUtility.SetGraphicsQuality(G, Properties.Settings.Default.GraphicsQuality);

                Pen Pn = new Pen(Color.White, 2);
                Pn.DashStyle = DashStyle.Dash;

                Pen Pn2 = new Pen(Color.White, 2);

                // Four rings are drawn, at 25, 50, 75 and 100 miles. Each value is a sum of whole
                // numbers, so the exact double comparisons with 25 and 75 below hold.
                for (double radar = 25; radar <= 100; radar += 25)
                {
                    // The centre is held in screen pixels and converted to map coordinates on each
                    // pass, so the rings are computed against the current view.
                    XGIS_Point pt = GIS.ScreenToMap(_rangeCenterPoint);
                    // Miles per degree is scaled by the cosine of the centre's latitude. At
                    // latitude 60 the cosine is 0.5, so a degree counts half of
                    // GisUtility.MilesPerDegree and a ring spans twice as many degrees as at the
                    // equator.
                    double miles = GisUtility.MilesPerDegree * Math.Cos(GisUtility.DegreeToRadian(pt.Y));
                    XGIS_Point ptx = new XGIS_PointClass();
                    // Subtracting from X and adding to Y gives the ring's upper-left corner in map
                    // units. MapToScreen then turns that corner into the pixel corner of the
                    // ellipse box.
                    ptx.X = pt.X - (radar / miles);
                    ptx.Y = pt.Y + (radar / miles);
                    XPoint ptpix = GIS.MapToScreen(ptx);
                    // The pixel gap between the centre and the corner's X is the ring radius, so
                    // the box is twice that wide and high; a centre at X 400 with a corner at X
                    // 340 gives a 120-pixel circle.
                    int ptPerm = _rangeCenterPoint.X - ptpix.X;
                    // The 25 and 75 mile rings use the dashed pen and the 50 and 100 mile rings
                    // the solid one, so the styles alternate outward.
                    if ((radar == 25) || (radar == 75))
                    {
                        G.DrawEllipse(Pn, ptpix.X, ptpix.Y, ptPerm * 2, ptPerm * 2);
                    }
                    else
                    {
                        G.DrawEllipse(Pn2, ptpix.X, ptpix.Y, ptPerm * 2, ptPerm * 2);
                    }

                    // Labels are drawn only above a zoom of 75. Each label sits at the ring's left
                    // edge, on the same row as the centre.
                    if (GIS.Zoom > 75)
                    {
                        Font f = new Font("Arial", 9, FontStyle.Bold);
                        Point ptb = new Point(ptpix.X, _rangeCenterPoint.Y);

                        GraphicsUtility.DrawOutlinedString(G, f, ptb, string.Format("{0} mi", radar), Color.Black, Color.White, StringAlignment.Center, true);
                        f.Dispose();
                    }
                }
                Pn.Dispose();
                Pn2.Dispose();
                G.Dispose();
            }

            PopulateSelectables();
        }
        private void GIS_OnMouseWheel(object sender, IXGIS_ViewerWndEvents_OnMouseWheelEvent e)
        {
            // A negative wheel delta zooms by 0.65 and any other value by 1.5, around the mouse
            // position after the main form's client offsets are subtracted.
            if (e.wheelDelta < 0)
            {
                GIS.ZoomBy(0.65, e.mousePos.X - _mainForm.ClientLeft, e.mousePos.Y - _mainForm.ClientTop);
            }
            else
            {
                GIS.ZoomBy(1.5, e.mousePos.X - _mainForm.ClientLeft, e.mousePos.Y - _mainForm.ClientTop);
            }
        }
        private void GIS_OnMouseDown(object sender, IXGIS_ViewerWndEvents_OnMouseDownEvent e)
        {
            // Each press starts with _dragging false, and the mouse-up handler reads it to choose
            // between click and drag actions.
            _dragging = false;
            if (e.button == XMouseButton.mbLeft)
            {
                // _mouseLb and _mouseRb stay set until the matching button is released, so a press
                // of one while the other is held sees both.
                _mouseLb = true;
            }
            else if (e.button == XMouseButton.mbRight)
            {
                _mouseRb = true;
            }

            //plot position
            if (_mouseRb == true && _GISModeAddPosition == true)
            {
                _GISModeAddPosition = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);
            }

            //plot marker
            else if (_mouseRb == true && _GISModeAddMarker == true)
            {
                _GISModeAddMarker = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);
            }

            //set forecast
            else if (_mouseRb == true && _GISModeForecast == true)
            {
                _GISModeForecast = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);
            }

            //set alert perimeter
            else if (_mouseRb == true && _GISModeAlertPerimeter == true)
            {
                _GISModeAlertPerimeter = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);
            }

            //measure distance
            else if (_mouseRb == true && _GISModeMeasure == true)
            {
                // Measure and draw line are cleared through their properties rather than the
                // fields. Invalidate then forces a repaint, so with the flag now false the overlay
                // is no longer drawn.
                GISModeMeasure = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);
                GIS.Invalidate();
            }

            //draw line
            else if (_mouseRb == true && _GISModeDrawLine == true)
            {
                GISModeDrawLine = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);
                GIS.Invalidate();
            }

            //add point
            else if (_mouseRb == true && _GISModeAddPoint == true)
            {
                _GISModeAddPoint = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);
            }

            //erase
            else if (_mouseRb == true && _GISModeEraser == true)
            {
                _GISModeEraser = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);
            }

            //zoom in
            else if (_mouseRb == true && GIS.Mode == XGIS_ViewerMode.gisDrag)
            {
                // The current mode is saved in _prevMode and the viewer is switched to edit mode
                // on the right button. The mouse-up handler's edit-mode branch restores _prevMode
                // and the left button.
                _prevMode = GIS.Mode;
                _zooming = true;
                _dragging = false;
                GIS.ModeMouseButton = XMouseButton.mbRight;
                GIS.Mode = XGIS_ViewerMode.gisEdit;
            }

            //drag map
            else if (_mouseLb == true && GIS.Mode == XGIS_ViewerMode.gisDrag)
            {
                // Paired with OpenHandCursor, set back on left release.
                GIS.CursorForDrag = 2049;
            }

            //zoom in
            else if (_mouseLb == true && GIS.Mode == XGIS_ViewerMode.gisZoom)
            {
                // In zoom mode the press only marks _zooming; the zoom itself happens on release.
                _zooming = true;
            }

            //set perimeter position
            else if (_mouseLb == true && _GISModeAlertPerimeter == true && _perimeterSettingsOption == false)
            {
                // The left-button tool branches are reached only when the viewer mode is neither
                // drag nor zoom, because those checks come first. A new perimeter centre resets
                // the radius to 0, which stops the previous circle from being painted.
                _perimeterPos = GisUtils.Point(e.x, e.y);
                _perimeterRadius = 0;
                _lineStart = new Point(e.x, e.y);
                e.translated = true;
            }

            //measure distance
            else if (_mouseLb == true && _GISModeMeasure == true)
            {
                // Only the start point is recorded on press; the paint handler draws from it to
                // _lineEnd.
                _lineStart = new Point(e.x, e.y);
            }

            //draw line
            else if (_mouseLb == true && _GISModeDrawLine == true)
            {
                _lineStart = new Point(e.x, e.y);
            }
        }

        private void GIS_OnMouseUp(object sender, IXGIS_ViewerWndEvents_OnMouseUpEvent e)
        {
            if (e.button == XMouseButton.mbLeft)
            {
                _mouseLb = false;
            }
            else if (e.button == XMouseButton.mbRight)
            {
                _mouseRb = false;
            }

            //deselect previous selected image
            if (_dragging == false && _selectedPath != null)
            {
                // A release that was not a drag clears any selected path the same way a double
                // click does, restoring _prevMode and the left mode button.
                _selectedPath = null;
                transparentControl1.SelectedPath = null;
                _zooming = false;
                GIS.Mode = _prevMode;
                GIS.ModeMouseButton = XMouseButton.mbLeft;
                GIS.Invalidate();
            }

            //allow image/region selection
            if (e.button == XMouseButton.mbLeft)
            {
                // Every left release is passed to transparentControl1, whatever mode is active,
                // before the mode branches run.
                transparentControl1.SetMouseClick();
            }

            //drag map
            if (e.button == XMouseButton.mbLeft && GIS.Mode == XGIS_ViewerMode.gisDrag)
            {
                GIS.CursorForDrag = OpenHandCursor;
            }

            //zoom in
            else if (e.button == XMouseButton.mbLeft && GIS.Mode == XGIS_ViewerMode.gisZoom && _dragging == false)
            {
                // A release without a drag in zoom mode zooms around the cursor, by 2 for the left
                // button and by 0.5 for the right. A left release after a drag falls through to
                // the next branch, which only clears state and calls PopulateSelectables.
                GIS.ZoomBy(2, e.x, e.y);
                _zooming = false;
            }

            //zoom out
            else if (e.button == XMouseButton.mbRight && GIS.Mode == XGIS_ViewerMode.gisZoom && _dragging == false)
            {
                GIS.ZoomBy(0.5, e.x, e.y);
                _zooming = false;
            }

            //deselect & deactivate any zoom rect
            else if (e.button == XMouseButton.mbLeft && GIS.Mode == XGIS_ViewerMode.gisZoom)
            {
                _zooming = false;
                _dragging = false;
                PopulateSelectables();
            }

            //restore the last viewer mode
            else if (GIS.Mode == XGIS_ViewerMode.gisEdit)
            {
                _zooming = false;
                // Ends the right-button zoom begun on mouse down by restoring the saved mode and
                // the left mode button.
                GIS.Mode = _prevMode;
                GIS.ModeMouseButton = XMouseButton.mbLeft;
            }

            //plot position
            else if (e.button == XMouseButton.mbLeft && _GISModeAddPosition == true)
            {
                // Position, marker, forecast and perimeter are one-shot modes: the mode goes back
                // to drag and GisModeChanged is raised before the action runs. Draw line, add
                // point and erase stay active for further clicks until a right press cancels them.
                _GISModeAddPosition = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);

                //update home position
                SetHomePosition(e);
            }

            //plot marker
            else if (e.button == XMouseButton.mbLeft && _GISModeAddMarker == true)
            {
                _GISModeAddMarker = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);

                //display marker element
                AddMarker(e);
            }

            //set forecast
            else if (e.button == XMouseButton.mbLeft && _GISModeForecast == true)
            {
                _GISModeForecast = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);

                //get lat/lon for the forecast
                GetForecast(e);
            }

            //set alert perimeter
            else if (e.button == XMouseButton.mbLeft && _GISModeAlertPerimeter == true)
            {
                _GISModeAlertPerimeter = false;
                // _perimeterSettingsOption is reset here too, so the next perimeter placement
                // again takes its centre from a left press.
                _perimeterSettingsOption = false;
                GIS.Mode = XGIS_ViewerMode.gisDrag;
                if (GisModeChanged != null) GisModeChanged(GIS);

                //add the alert perimeter
                AddAlertPerimeter(e);
            }

            //draw line
            else if (e.button == XMouseButton.mbLeft && _GISModeDrawLine == true)
            {
                DrawLine();
            }

            //add point
            else if (e.button == XMouseButton.mbLeft && _GISModeAddPoint == true)
            {
                AddPoint(e);
            }

            //erase
            else if (e.button == XMouseButton.mbLeft && _GISModeEraser == true)
            {
                Erase(e);
            }

            // Cleared again after every release, so no drag state carries into the next gesture.
            _dragging = false;
        }

        private void Erase(IXGIS_ViewerWndEvents_OnMouseUpEvent e)
        {
            // The drawing layer is locked while the shape is found and deleted. It is unlocked
            // before SaveAll writes the change and Update repaints the viewer.
            IXGIS_LayerGML layer = GetDrawingLayer(); 
            layer.Lock();
            XGIS_Point ptTop = GIS.ScreenToMap(GisUtils.Point(e.x, e.y)); 

            // The tolerance is 10 pixels divided by the zoom, so at a zoom of 5 any shape within 2
            // map units matches. Only the one shape Locate returns is deleted, and a miss changes
            // nothing.
            IXGIS_Shape shp = layer.Locate(ptTop, 10 / GIS.Zoom, true);
            if (shp != null)
            {
                shp.Delete();
            }

            layer.Unlock();
            layer.SaveAll();

            GIS.Update();
        }

        private void GIS_OnKeyDown(object sender, IXGIS_ViewerWndEvents_OnKeyDownEvent e)
        {
            switch (e.key)
            {
                case 187: //zoom in ('=' / '+' key)
                    {
                        // Both keys zoom around the map centre converted to screen pixels, so the
                        // view's centre stays in place.
                        GIS.ZoomBy(2, GIS.MapToScreen(GIS.Center).X, GIS.MapToScreen(GIS.Center).Y);
                    }
                    break;
                case 189: //zoom out ('-' key)
                    {
                        GIS.ZoomBy(0.5, GIS.MapToScreen(GIS.Center).X, GIS.MapToScreen(GIS.Center).Y);
                    }
                    break;
                default:
                    {
                        break;
                    }
            }
        }

        private void GIS_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                    {
                        // Up and Down shift by +150 and -150 on Y, and Left and Right by -150 and
                        // +150 on X. Setting IsInputKey makes the control receive the arrow keys
                        // as input instead of having them used for focus navigation.
                        MoveBy(0, 150);
                        e.IsInputKey = true;
                    }
                    break;
                case Keys.Down:
                    {
                        MoveBy(0, -150);
                        e.IsInputKey = true;
                    }
                    break;
                case Keys.Left:
                    {
                        MoveBy(-150, 0);
                        e.IsInputKey = true;
                    }
                    break;
                case Keys.Right:
                    {
                        MoveBy(150, 0);
                        e.IsInputKey = true;
                    }
                    break;
                default:
                    {
                    }
                    break;
            }
        }

        private void MoveBy(double x, double y)
        {
            // Each offset is divided by the zoom and added to both edges of the extent, which pans
            // without resizing; at a zoom of 2, a step of 150 moves the extent by 75 map units.
            // Writing the extent back and calling Update applies the move.
            XGIS_Extent ext = GIS.VisibleExtent;
            ext.XMax += x / GIS.Zoom;
            ext.XMin += x / GIS.Zoom;
            ext.YMax += y / GIS.Zoom;
            ext.YMin += y / GIS.Zoom;
            GIS.VisibleExtent = ext;
            GIS.Update();
        }

        public void ResetVisibleExtent()
        {
            // The default extent is stored as a string in the application settings and parsed by
            // GisUtility.GetExtentFromString.
            GIS.VisibleExtent = GisUtility.GetExtentFromString(Properties.Settings.Default.DefaultExtent);
        }

        private void GIS_OnZoomChange(object sender, IXGIS_ViewerWndEvents_OnZoomChangeEvent e)
        {
            // Range rings are turned off on any zoom change, because their centre is a screen
            // point and would map to a different location after the zoom.
            _drawRangeRings = false;

            //event for info window update
            if (ZoomLevelChanged != null) ZoomLevelChanged(GIS.Zoom);
        }

        private void GIS_OnDblClick(object sender, IXGIS_ViewerWndEvents_OnDblClickEvent e)
        {
            if (_selectedPath != null)
            {
                //deselect previous selected path and stop zooming
                _selectedPath = null;
                transparentControl1.SelectedPath = null;
                _zooming = false;
                GIS.Mode = _prevMode;
                GIS.ModeMouseButton = XMouseButton.mbLeft;
                GIS.Invalidate();
            }

        }

        private void DLM_ReportStatus(Resource resource, string status)
        {
            // ogis is the layer the viewer shows under the resource's name, or null when it is not
            // shown; obj is the matching entry in _layers. Status is compared in lower case, so
            // any casing of the two status texts matches.
            IXGIS_LayerAbstract ogis = GIS.Get(resource.Name), ngis = null;
            LayerBase obj = _layers.GetLayer(resource.Name);

            if (status.ToLower() == "redirected")
            {
                try
                {
                    // The new layer is built from the output file and takes over the old layer's
                    // ParamsList. It is then put back at the old z-order, which is read before
                    // Delete removes the old layer.
                    ngis = GisUtils.GisCreateLayer(obj.Name, resource.OutputFolderFile);
                    ngis.ParamsList.Assign_(ogis.ParamsList);
                    ngis.StoreParamsInProject = obj.UseProjectParams;

                    int z = ogis.ZOrder;
                    GIS.Delete(ogis.Name);
                    GIS.Add(ngis);
                    ngis.Active = true;
                    ngis.ZOrder = z;
                }
                catch (Exception ex)
                {
                    ErrorUtility.LogError(new Exception("ReportStatus():Error attaching redirected layer.", ex));
                }
            }

            if (status.ToLower() == "not updated")
            {
                try
                {
                    // Only dynamic layers carry LastUpdate, so the resource's time is copied to
                    // the _layers entry just for them.
                    if (resource._layer is LayerDynamic)
                    {
                        (_layers.GetLayer(resource.Name) as LayerDynamic).LastUpdate = resource.LastUpdate;
                    }

                    // The viewer is locked around all the layer changes below and unlocked at the
                    // end; the COM catch unlocks as well.
                    GIS.Lock();
                    #region Not Updated | Layer not displayed

                    if (ogis == null) //if layer isn't displayed try to display it
                    {
                        // A multi-layer archive is attached file by file. Otherwise the output
                        // file is added directly when it is a supported GIS format, or through its
                        // companion .shp when it is a radar file.
                        if (resource.IsMultipleLayerArchive == true)
                        {
                            AttachZipLayer(resource);
                        }
                        else
                        {
                            if (FormatUtility.IsSupportedGISFormat(resource.OutputFolderFile) == true)
                            {
                                GIS.Lock();
                                try
                                {
                                    ngis = GisUtils.GisCreateLayer(obj.Name, resource.OutputFolderFile);
                                    ngis.Caption = obj.Caption; 
                                    ngis.Comments = obj.Comments;
                                    ngis.StoreParamsInProject = resource._layer.UseProjectParams;
                                    GIS.Add(ngis);
                                    GIS.Unlock();
                                }
                                catch (Exception ex)
                                {
                                    ErrorUtility.LogError(ex);
                                    GIS.Unlock();
                                }
                            }
                            else if (RadarUtility.IsRadarFile(resource.OutputFolderFile) == true)
                            {
                                // A radar file is attached only when a file with the same name
                                // plus .shp exists beside it; otherwise nothing is added. The
                                // header is loaded first so the LayerRadar entry gets its header,
                                // lightning contour effects and icon before the viewer layer is
                                // created from the .shp.
                                if (File.Exists(resource.OutputFolderFile + ".shp") == true)
                                {
                                    try
                                    {
                                        RadarProcessor rp = new RadarProcessor(resource.OutputFolderFile, "Radar");
                                        rp.LoadHeader();

                                        LayerRadar l = _layers.GetLayer(resource.Name) as LayerRadar;
                                        l.Header = rp.Header;
                                        l.EffectSettings = new EffectsSettings(ContourMode.Lightning);
                                        l.IconPath = IOUtility.GetIconsFolderRoot() + "Radar.png";
                                        l.LoadIcon();

                                        ngis = GisUtils.GisCreateLayer(l.Name, resource.OutputFolderFile + ".shp");
                                        ngis.Caption = l.Caption;
                                        ngis.Comments = l.Comments;

                                        ngis.StoreParamsInProject = resource._layer.UseProjectParams;

                                        GIS.Add(ngis);
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorUtility.LogError(ex);
                                        GIS.Unlock();
                                    }
                                }
                            }
                        }
                    }
                    #endregion Not Updated | Layer not displayed
                    #region Not Updated | Layer displayed | Sequential = Different Content

                    else if (_gisPropertiesLoaded != null && _gisPropertiesLoaded == ogis.Name) //if the gis properties window is open for this layer notify the user
                    {
                        // While the properties window is open for this layer, the displayed layer
                        // is left in place and an error is logged instead.
                        ErrorUtility.LogError(new Exception("Cannot attach layer: GIS Properties Window is currently open."));
                    }
                    else
                    {
                        try
                        {
                            // This is the same swap as for a redirected download. The catch names
                            // the layer and the file when the _layers entry exists, and logs a
                            // generic message otherwise.
                            ngis = GisUtils.GisCreateLayer(obj.Name, resource.OutputFolderFile);
                            ngis.ParamsList.Assign_(ogis.ParamsList);
                            ngis.StoreParamsInProject = obj.UseProjectParams;

                            int z = ogis.ZOrder;
                            GIS.Delete(ogis.Name);
                            GIS.Add(ngis);
                            ngis.Active = true;
                            ngis.ZOrder = z;
                        }
                        catch (Exception ex)
                        {
                            if (obj != null)
                            {
                                ErrorUtility.LogError(new Exception("ReportStatus():Error while replacing old layer with new: " + obj.Name + " at " + resource.OutputFolderFile, ex));
                            }
                            else
                            {
                                ErrorUtility.LogError(new Exception("ReportStatus():Error while replacing old layer with new: old layer reference does not exist!", ex));
                            }
                        }
                    }
                    #endregion Not Updated | Layer displayed | Sequential = Different Content

                    GIS.Unlock();
                }
                catch (COMException ex)
                {
                    ErrorUtility.LogError(ex);
                    GIS.Unlock();
                }
            }
        }

        private void AttachZipLayer(Resource resource)
        {
            // The viewer stays locked for the whole loop, so every file is added or replaced
            // before the single unlock at the end.
            GIS.Lock();

            int addedCount = 0;
            string name;
            string groupName;
            IXGIS_LayerAbstract ogis, ngis;
            LayerGroup subGroup;
            foreach (string file in resource.ArchiveFiles)
            {
                if (FormatUtility.IsSupportedGISFormat(file))
                {
                    //if the layer has already been rendered, just replace the data source
                    name = file.Substring(file.LastIndexOf("\\") + 1);
                    ogis = GIS.Get(name);
                    if (ogis == null)
                    {
                        groupName = "";
                        // A file whose name belongs to a group in _layers is added under that
                        // group's name, otherwise under the archive name. Either way it gets the
                        // archive layer's caption and comments.
                        subGroup = _layers.GetGroupFromLayer(name);
                        if (subGroup != null)
                        {
                            groupName = subGroup.Name;
                        }

                        if (groupName == "")
                        {
                            addedCount += AddSingleLayer(file, resource.ArchiveName, 
                                resource._layer.Caption, resource._layer.Comments);
                        }
                        else
                        {
                            addedCount += AddSingleLayer(file, groupName,
                                resource._layer.Caption, resource._layer.Comments);
                        }
                    }
                    else
                    {
                        try
                        {
                            // An existing layer keeps its ParamsList and z-order while its data
                            // source is replaced. A failure is logged and the loop goes on to the
                            // next file.
                            ngis = GisUtils.GisCreateLayer(name, file);
                            ngis.ParamsList.Assign_(ogis.ParamsList);

                            int z = ogis.ZOrder;
                            GIS.Delete(ogis.Name);
                            GIS.Add(ngis);
                            ngis.Active = true;
                            ngis.ZOrder = z;
                        }
                        catch (Exception ex)
                        {
                            ErrorUtility.LogError(ex);
                        }
                    }
                }
            }

            GIS.Unlock();

            // The archive's own entry is dropped from _layers once its files are attached. RefreshLayers is
            // then handed the updated collection through SyncBeginInvoke on this control.
            _layers.RemoveLayer(resource.Name);
            ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(delegate()
            {
                if (RefreshLayers != null) RefreshLayers(_layers);
            }));
        }
    }
}
