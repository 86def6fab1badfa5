/*
 * Stores a shape as an ordered list of points, exposed only as an enumerable sequence.
 */
using System.Collections.Generic;

namespace BrameRo.RadarDecoding.Shapes
{
    public class Polygon : Shape
    {
        private List<Point> points;
        public IEnumerable<Point> Points => points;

        private Polygon(List<Point> points)
        {
            this.points = points;
        }
        /// <summary>
        /// Copying the array into a new list keeps later changes to the caller's array out of the
        /// polygon.
        /// </summary>
        public Polygon(params Point[] points) : this(new List<Point>(points)) { }
    }
}
