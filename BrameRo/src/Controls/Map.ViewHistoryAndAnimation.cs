/*
 * Handles back/forward stepping through a stored array of map extents, timed capture of animation
 * frames, and mouse movement over the GIS viewer. The Next and Last handlers move
 * _viewHistoryIndex, apply the stored extent with _viewMove raised, and then call
 * SetMapViewChanged, which raises MapViewChanged with the toolbar state that fits the new index.
 * Each capture-timer tick queues an AnimationCapture on the thread pool, and its completion
 * handler passes PopulateSelectables to ThreadUtility.SyncBeginInvoke. Mouse moves update the drag
 * cursor, the perimeter radius and measured distance, or the dragging flags, depending on the
 * active mode, and then restart timerCoordinates so coordinates are reported once the mouse rests.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using TatukGIS_DK;
using BrameRo.Classes;
using BrameRo.Net;
using BrameRo.Properties;
using BrameRo.Utilities;

namespace BrameRo.Controls
{
    public partial class Map : UserControl
    {
        /// <summary>
        /// Drag cursor while hovering a selectable icon (details.cur)
        /// </summary>
        private const short DetailsCursor = 2057;

        /// <summary>
        /// Default drag cursor (openhand.cur)
        /// </summary>
        private const short OpenHandCursor = 2048;

        #region Main Form Events

        /// <summary>
        /// Next View
        /// </summary>
        private void _mainForm_MapViewNext()
        {
            // The index moves forward before the lookup, so an empty slot leaves the view
            // unchanged but still advances the position.
            _viewHistoryIndex++;

            if (_viewHistory[_viewHistoryIndex] != null)
            {
                // The flag is set before VisibleExtent is assigned, so it is already true when the
                // viewer applies the stored extent.
                _viewMove = true;
                GIS.VisibleExtent = _viewHistory[_viewHistoryIndex];
            }

            SetMapViewChanged();
        }

        /// <summary>
        /// Last View
        /// </summary>
        private void _mainForm_MapViewLast()
        {
            // Stepping back from index 0 gives -1, which is put back to 0, and the method returns
            // without touching the view or the toolbar.
            _viewHistoryIndex--;
            if (_viewHistoryIndex < 0)
            {
                _viewHistoryIndex = 0;
                return;
            }

            if (_viewHistory[_viewHistoryIndex] != null)
            {
                _viewMove = true;
                GIS.VisibleExtent = _viewHistory[_viewHistoryIndex];
            }

            SetMapViewChanged();
        }

        /// <summary>
        /// Update map view icons
        /// </summary>
        private void SetMapViewChanged()
        {
            // Length - 2 is the last index that still allows Next. With a length of 10, index 3
            // enables both buttons, index 8 enables only Last, and index 0 enables only Next. Only
            // a length of 2 or less at index 0 reaches the disable branch.
            if (_viewHistoryIndex > 0 && _viewHistoryIndex < (_viewHistory.Length - 2))
            {
                MapViewChanged(ToolBarItems.btn_MapViewNextLast_Enable);
            }
            else if (_viewHistoryIndex > 0)
            {
                MapViewChanged(ToolBarItems.btn_MapViewLast_Enable);
            }
            else if (_viewHistoryIndex < (_viewHistory.Length - 2))
            {
                MapViewChanged(ToolBarItems.btn_MapViewNext_Enable);
            }
            else if (MapViewChanged != null)
            {
                MapViewChanged(ToolBarItems.btn_MapViewLast_Disable);
            }
        }

        /// <summary>
        /// Rest Map animation
        /// </summary>
        private void _mainForm_AnimationReset()
        {
            // The timer is stopped first so that no tick can start a capture while the capture
            // file is being deleted.
            timerAnimCapture.Stop();

            if (File.Exists(_animCaptureFile))
            {
                // A failed delete is ignored and leaves the old file in place.
                try
                {
                    File.Delete(_animCaptureFile);
                }
                catch
                {
                } ;
            }

            // The timer restarts only when animations are enabled, so a reset also acts as a
            // restart of the capture cycle.
            if (Settings.Default.AnimationsEnabled)
            {
                timerAnimCapture.Start();
            }
        }

        /// <summary>
        /// Capture Animation interval changed
        /// </summary>
        /// <param name="i"></param>
        private void _mainForm_AnimationTimerChanged(int i)
        {
            // The argument is in seconds and the timer counts milliseconds, so 5 becomes 5000.
            int newValue = i*1000;
            // An unchanged interval leaves the timer running, so its next tick is not pushed back
            // by a needless restart.
            if (timerAnimCapture.Interval != newValue)
            {
                timerAnimCapture.Stop();

                timerAnimCapture.Interval = newValue;
                if (Settings.Default.AnimationsEnabled)
                {
                    timerAnimCapture.Start();
                }
            }
        }

        #endregion

        #region Timers

        /// <summary>
        /// Every Capture Interval Create
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerAnimCapture_Tick(object sender, EventArgs e)
        {
            //Wait longer after download
            if (timerAnimCapture.Interval == 10*1000)
            {
                // A 10-second interval marks the wait that follows a download. The tick is skipped
                // while the Seconds part of the time since DLM.LastDownloadTime is under 30. After
                // that, the interval goes back to the configured capture interval.
                TimeSpan ts = DateTime.Now - DLM.LastDownloadTime;
                if (ts.Seconds < 30) return;

                timerAnimCapture.Interval = Settings.Default.CaptureAnimInterval*1000;
            }

            // While an earlier frame is still being captured, the tick is skipped so that captures
            // never overlap.
            if (IOUtility.AnimationFrameCaptureInProgress)
            {
                return;
            }

            var ac = new AnimationCapture(this);
            // The handler is attached before the work item is queued, so a fast capture cannot
            // finish unobserved.
            ac.CaptureComplete += new EventHandler(AnimationCapture_CaptureComplete);
            ErrorUtility.LogMessage("Capturing animation frame...", true);
            ThreadPool.QueueUserWorkItem(ac.PerformCapture);
        }

        /// <summary>
        /// Animation Capture Completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AnimationCapture_CaptureComplete(object sender, EventArgs e)
        {
            var ac = sender as AnimationCapture;
            // Detaching here releases the finished capture object's hold on this control, because
            // each tick creates a new AnimationCapture.
            ac.CaptureComplete -= new EventHandler(AnimationCapture_CaptureComplete);

            TimeSpan ts = DateTime.Now - ac.StartCapture;
            ErrorUtility.LogMessage(string.Format("Animation frame captured ({0} sec).", ts.Seconds), true);

            // The handler runs on whatever thread raises CaptureComplete, so PopulateSelectables
            // is passed to ThreadUtility.SyncBeginInvoke with this control instead of being called
            // directly.
            ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(PopulateSelectables));
        }

        #endregion

        #region Map Events

        /// <summary>
        /// On Mouse move, for mouse pan and zoom and pointing, and measurment and more
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GIS_OnMouseMove(object sender, AxTatukGIS_DK.IXGIS_ViewerWndEvents_OnMouseMoveEvent e)
        {
            // The cursor is only reconsidered when the position actually changed since the last
            // event.
            if (e.x != mouseX || e.y != mouseY)
            {
                if (!_GISModeAddMarker &&
                    !_GISModeAddPosition &&
                    !_GISModeAlertPerimeter &&
                    !_GISModeForecast &&
                    !_GISModeMeasure &&
                    !_GISModeDrawLine &&
                    !_GISModeEraser)
                {
                    // No cursor change happens while the left button is held in identify mode, nor
                    // during a zoom.
                    if (!_mouseLb || GIS.Mode != XGIS_ViewerMode.gvmIdentify)
                    {
                        if (!_zooming)
                        {
                            // The transparent overlay is given the screen position to find the
                            // icon under the mouse. A selectable icon gets the details cursor, and
                            // anything else gets the open hand.
                            transparentControl1.SetMousePosition(Cursor.Position);
                            if (transparentControl1.HoveringIcon != null && transparentControl1.HoveringIcon.Selectable)
                            {
                                GIS.CursorForDrag = DetailsCursor;
                            }
                            else
                            {
                                GIS.CursorForDrag = OpenHandCursor;
                            }
                        }
                    }
                }
            }

            // && binds looser than |, so this reads as perimeter mode AND (left button OR the
            // settings option).
            if (_GISModeAlertPerimeter && _mouseLb | _perimeterSettingsOption)
            {
                // The radius is the pixel distance from _perimeterPos to the mouse. For example,
                // an offset of (3, 4) gives a radius of 5.
                _perimeterRadius =
                    Convert.ToInt32(
                        Math.Sqrt(
                            (_perimeterPos.X - e.x)*(_perimeterPos.X - e.x) + (_perimeterPos.Y - e.y)*(_perimeterPos.Y - e.y)));
                _lineEnd = new Point(e.x, e.y);

                XPoint p1 = new XPointClass();
                p1.X = _lineStart.X;
                p1.Y = _lineStart.Y;

                XPoint p2 = new XPointClass();
                p2.X = _lineEnd.X;
                p2.Y = _lineEnd.Y;

                // Miles per degree is scaled by the cosine of the end point's latitude, then
                // multiplied by the map-space line length and rounded to a whole number.
                double mile = GisUtility.MilesPerDegree * Math.Cos(GisUtility.DegreeToRadian(GIS.ScreenToMap(p2).Y));
                _measureDistance = Math.Round(mile*GisUtils.GisLineLength(GIS.ScreenToMap(p1), GIS.ScreenToMap(p2)), 0);
                GIS.Invalidate();
                e.translated = true;
            }
            else if (_mouseLb && _GISModeMeasure)
            {
                // Measure mode repeats the perimeter distance math without a radius. It runs only
                // while the left button is held.
                _lineEnd = new Point(e.x, e.y);

                XPoint p1 = new XPointClass();
                p1.X = _lineStart.X;
                p1.Y = _lineStart.Y;

                XPoint p2 = new XPointClass();
                p2.X = _lineEnd.X;
                p2.Y = _lineEnd.Y;

                double mile = GisUtility.MilesPerDegree * Math.Cos(GisUtility.DegreeToRadian(GIS.ScreenToMap(p2).Y));
                _measureDistance = Math.Round(mile*GisUtils.GisLineLength(GIS.ScreenToMap(p1), GIS.ScreenToMap(p2)), 0);
                GIS.Invalidate();
            }
            else if (_mouseLb && _GISModeDrawLine)
            {
                _lineEnd = new Point(e.x, e.y);
                GIS.Invalidate();
            }
            else
            {
                // Handle Panning and zoom
                if (!_GISModeEraser)
                {
                    // Any button held in pan, zoom or identify mode counts as a drag. Range rings
                    // are switched off and MapDragging is raised on every such move.
                    if (_mouseLb || _mouseRb)
                    {
                        if (GIS.Mode == XGIS_ViewerMode.gvmPan ||
                            GIS.Mode == XGIS_ViewerMode.gvmZoom ||
                            GIS.Mode == XGIS_ViewerMode.gvmIdentify)
                        {
                            _dragging = true;
                            _drawRangeRings = false;
                            if (MapDragging != null)
                            {
                                MapDragging();
                            }
                        }
                    }
                }
            }

            // Restarting the timer on each move postpones the coordinate report until the mouse
            // rests for one full interval.
            timerCoordinates.Stop();
            mouseX = e.x;
            mouseY = e.y;
            timerCoordinates.Start();
        }

        /// <summary>
        /// Delayed Coordinates
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerCoordinates_Tick(object sender, EventArgs e)
        {
            if (DisplayCoordinates != null)
            {
                var p = new XPointClass();
                p.Y = mouseY;
                p.X = mouseX;

                try
                {
                    // The last stored screen position is converted to map coordinates. A failed
                    // conversion is logged, and DisplayCoordinates is not called.
                    XGIS_Point point = GIS.ScreenToMap(p);
                    DisplayCoordinates(point);
                }
                catch (Exception err)
                {
                    ErrorUtility.LogError(new Exception("Error setting mouse coordinates.", err));
                }
            }

            // The timer stops itself, so each pause in mouse movement produces one coordinate
            // report.
            timerCoordinates.Stop();
        }

        #endregion

        private static object _threadLock = new object();
    }
}
