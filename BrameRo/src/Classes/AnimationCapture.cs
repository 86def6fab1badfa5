using System;
using System.Drawing;
using System.IO;
using TatukGIS_DK;
using BrameRo.AviEncoder;
using BrameRo.Controls;
using BrameRo.Utilities;

namespace BrameRo.Classes
{
    /// <summary>
    /// Records one frame of the map's visible extent, with its popup icons, at the end of the
    /// map's animation file (Map.AnimationCaptureFile); the first frame starts the file and sets
    /// the frame size, later frames of another size are scaled to it.
    /// </summary>
    public class AnimationCapture
    {
        private const double FrameRate = 2.0;

        private Map _map;
        private DateTime _startCapture;

        public event EventHandler CaptureComplete;

        public AnimationCapture(Map map)
        {
            _map = map;
        }

        public DateTime StartCapture
        {
            get { return _startCapture; }
        }

        /// <summary>
        /// The object parameter matches WaitCallback, so this can be queued on the thread pool.
        /// CaptureComplete is raised on this thread, whether or not a frame was written.
        /// </summary>
        public void PerformCapture(object threadContext)
        {
            _startCapture = DateTime.Now;
            string tempBase = Path.GetTempFileName();
            string tempFilename = tempBase + ".PNG";

            IOUtility.AnimationFrameCaptureInProgress = true;
            try
            {
                string file = _map.AnimationCaptureFile;
                int width = Math.Max(16, _map.GISEngine.Width);
                int height = Math.Max(16, _map.GISEngine.Height);
                IXGIS_Extent extent = _map.GISEngine.VisibleExtent;

                try
                {
                    _map.GISEngine.Lock();
                    _map.GISEngine.ExportToImage(tempFilename, extent, width, height, 95, 1, 96);
                }
                finally
                {
                    _map.GISEngine.Unlock();
                }

                using (Image image = Image.FromFile(tempFilename))
                using (Bitmap frame = new Bitmap(image))
                {
                    PaintPopUpIcons(frame, extent, width, height);

                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    AviManager avi;
                    if (File.Exists(file) && new FileInfo(file).Length > 0)
                    {
                        avi = new AviManager(file, true);
                        avi.GetVideoStream().AddFrame(frame);
                    }
                    else
                    {
                        avi = new AviManager(file, false);
                        avi.AddVideoStream(false, FrameRate, frame);
                    }
                    avi.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error while capturing an animation frame:", ex));
            }
            finally
            {
                IOUtility.AnimationFrameCaptureInProgress = false;
                File.Delete(tempFilename);
                File.Delete(tempBase);
            }

            if (CaptureComplete != null)
                CaptureComplete(this, EventArgs.Empty);
        }

        /// <summary>
        /// Draws the popup icons of the active vector layers that carry a WDIcon field, as a
        /// screen capture does.
        /// </summary>
        private void PaintPopUpIcons(Bitmap frame, IXGIS_Extent extent, int width, int height)
        {
            ScreenCapture icons = new ScreenCapture(_map);
            using (Graphics g = Graphics.FromImage(frame))
            {
                for (int i = 0; i < _map.GISEngine.Items.Count; i++)
                {
                    IXGIS_LayerVector lv = _map.GISEngine.Items[i] as IXGIS_LayerVector;
                    if (lv != null && lv.Active && lv.FindField("WDIcon") > 0)
                        icons.PaintPopUpIcons(lv, g, extent, width, height);
                }
            }
        }
    }
}
