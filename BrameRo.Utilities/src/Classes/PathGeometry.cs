/*
 * Holds two points and two colors as one mutable value: a center point, an end point, and a start
 * and an end color, each replaceable through its own property.
 */
namespace BrameRo.Utilities.Classes
{
    using System.Drawing;

    public class PathGeometry
    {
        private Point _centerPtg;
        private Point _endPtg;

        private Color _startColor;
        private Color _endColor;

        public Point CenterPtg
        {
            get { return this._centerPtg; }
            set { this._centerPtg = value; }
        }

        public Point EndPtg
        {
            get { return this._endPtg; }
            set { this._endPtg = value; }
        }

        public Color StartColor
        {
            get { return this._startColor; }
            set { this._startColor = value; }
        }

        public Color EndColor
        {
            get { return this._endColor; }
            set { this._endColor = value; }
        }

        /// <summary>
        /// Takes the four values in the order center, end, start color, end color; no value is
        /// checked or adjusted.
        /// </summary>
        public PathGeometry(Point centerPtg, Point endPtg, Color startColor, Color endColor)
        {
            this._centerPtg = centerPtg;
            this._endPtg = endPtg;
            this._startColor = startColor;
            this._endColor = endColor;
        }
    }
}
