/*
 * Provides two helpers for map display. AnimatedImage steps through the frames of a multi-frame
 * image: GetNextFrame adds to an elapsed count on each call and, once the current frame's duration
 * is used up, moves the index and calls GetFrame. GetFrame selects that frame on the shared image
 * and loads its duration. Position holds a reported location with heading, speed, signal and
 * status, and keeps the coordinates in a TatukGIS point object.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Forms;

using TatukGIS_DK;

namespace BrameRo.Utilities.Classes
{
    /// <summary>
    /// An animated image class that will support GIF animations.
    /// </summary>
    public class AnimatedImage
    {
        private Image _img;
        FrameDimension dimension;
        int frameCount, currentFrame, step = 1;
        bool reverse = false;

        int _elapsed, _currentFrameDuration;

        public AnimatedImage(Image img)
        {
            _img = img;
            dimension = new FrameDimension(_img.FrameDimensionsList[0]);
            frameCount = _img.GetFrameCount(dimension);
        }
        public bool ReverseAtEnd
        {
            get { return reverse; }
            set { reverse = value; }
        }
        public Image GetNextFrame()
        {
            // Each call adds 55. While the total stays below the current frame's duration, the
            // same frame is returned again. The duration starts at 0, so the first call moves
            // straight to frame 1.
            _elapsed += 55;
            if (_elapsed < _currentFrameDuration)
                return (Image)_img.Clone();

            _elapsed = 0;
            currentFrame += step;
            // With 4 frames, index 3 plus step 1 gives 4, which is out of range. Without reverse,
            // playback restarts at 0. With reverse, the step flips to -1 and is added back, which
            // gives 3 again.
            if (currentFrame >= frameCount || currentFrame < 1)
            {
                if (reverse)
                {
                    step *= -1;
                    currentFrame += step;
                }
                else
                    currentFrame = 0;
            }
            return GetFrame(currentFrame);
        }
        public Image GetFrame(int index)
        {

            _img.SelectActiveFrame(dimension, index);

            try
            {
                PropertyItem item = _img.GetPropertyItem(0x5100);
                // The first two bytes are read as a little-endian number and multiplied by 10, so
                // bytes 5 and 0 give 50.
                _currentFrameDuration = (item.Value[0] + item.Value[1] * 256) * 10;
            }
            catch
            {
                // If the image lacks this property, GetPropertyItem throws and a fixed duration of
                // 100 is used instead.
                _currentFrameDuration = 100;
            }
            return (Image)_img.Clone();
        }

    }

    public class Position
    {
        private string _name;
        private XGIS_Point _point;
        private double _direction;
        private DateTime _reportTime;
        private string _status;
        private double _speed;
        private double _signal;

        public Position(double latitude, double longitude)
        {
            _reportTime = DateTime.Now;
            // Latitude is stored in Y and longitude in X, so ToString writes longitude first.
            _point = new XGIS_PointClass();
            _point.Y = latitude;
            _point.X = longitude;
            _direction = 0;
            _speed = 0;
            _signal = 0.0;
            _status = "";
        }
        public override string ToString()
        {
            return _point.X + "," + _point.Y;
        }
        public string Status { get { return _status; } set { _status = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public double Latitude { get { return _point.Y; } set { _point.Y = value; } }
        public double Longitude { get { return _point.X; } set { _point.X = value; } }
        /// <summary>
        /// Replacing the point also changes what Latitude and Longitude read and write.
        /// </summary>
        public XGIS_Point GISPoint { get { return _point; } set { _point = value; } }
        public double Direction { get { return _direction; } set { _direction = value; } }
        public DateTime ReportTime { get { return _reportTime; } set { _reportTime = value; } }
        public double Speed { get { return _speed; } set { _speed = value; } }
        public double Signal { get { return _signal; } set { _signal = value; } }
    }


}
