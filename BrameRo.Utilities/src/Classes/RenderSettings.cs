/*
 * Holds a value range together with start, end and default colors and sizes, as plain settable
 * properties with no range checks. Callers read the values back as given; nothing here links a
 * value to a color or a size.
 */
using System.Drawing;

namespace BrameRo.Utilities.Classes
{
    public class RenderSettings
    {
        private double _minValue;
        private double _maxValue;
        private Color _startColor;
        private Color _endColor;
        private Color _defaultColor;
        private int _startSize;
        private int _endSize;
        private int _defaultSize;

        /// <summary>
        /// Defaults are a range of 0 to 0, colors from green to yellow with blue as the default,
        /// and sizes from 1 to 8 with 4 as the default. A new instance therefore has an empty range
        /// until MinValue and MaxValue are set.
        /// </summary>
        public RenderSettings()
        {
            _minValue = 0.0d;
            _maxValue = 0.0d;
            _startColor = Color.Green;
            _endColor = Color.Yellow;
            _defaultColor = Color.Blue;
            _startSize = 1;
            _endSize = 8;
            _defaultSize = 4;
        }

        public int DefaultSize
        {
            get { return _defaultSize; }
            set { _defaultSize = value; }
        }

        public int EndSize
        {
            get { return _endSize; }
            set { _endSize = value; }
        }

        public int StartSize
        {
            get { return _startSize; }
            set { _startSize = value; }
        }

        public Color DefaultColor
        {
            get { return _defaultColor; }
            set { _defaultColor = value; }
        }

        public Color EndColor
        {
            get { return _endColor; }
            set { _endColor = value; }
        }

        public Color StartColor
        {
            get { return _startColor; }
            set { _startColor = value; }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        public double MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }
    }
}
