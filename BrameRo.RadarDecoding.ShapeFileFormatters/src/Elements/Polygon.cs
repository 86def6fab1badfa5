/*
 * Builds a polygon as a list of rings and writes it as polygon record content. Callers open a ring
 * with AddPart and then append points to the most recent ring, and each point also widens the
 * inherited bounding box. Save flattens the rings into one point array preceded by each ring's
 * starting index, and SizeInBytes predicts exactly the bytes Save emits.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace BrameRo.RadarDecoding.ShapeFileFormatters.Elements
{
    public class Polygon : BaseElement
    {
        /// <summary>
        /// Exposes the stored ring directly; an invalid ring index throws.
        /// </summary>
        public IEnumerable<Point2D> this[int ring]
        {
            get { return points[ring]; }
        }

        /// <summary>
        /// AddPart must come first: with no rings, Count - 1 is -1 and the indexer throws.
        /// </summary>
        public void Add(Point2D point)
        {
            points[points.Count - 1].Add(point);
            UpdateBounds(point);
        }

        public void AddPart()
        {
            points.Add(new List<Point2D>());
        }


        private List<List<Point2D>> points = new List<List<Point2D>>();

        public int NumberOfRings
        {
            get
            {
                return points.Count;
            }
        }

        public int GetLength(int ring)
        {
            return points[ring].Count;
        }

        public override int SizeInBytes
        {
            get
            {
                // 44 = 4 type + 32 box + 4 part count + 4 point count; then 4 per ring index and
                // 16 per point. One ring of 5 points: 44 + 4 + 80 = 128.
                return 44 + (4 * points.Count) + (16 * LinqExtensions.Aggregate(points, 0, (int a, List<Point2D> l) => a + l.Count));
            }
        }

        public override void Save(BinaryWriter writer)
        {
            writer.Write(5);   //Polygon Type

            // Only X and Y of the box are written, matching the 32 bytes counted in SizeInBytes.
            writer.Write(min.X);
            writer.Write(min.Y);
            writer.Write(max.X);
            writer.Write(max.Y);

            // Each ring's entry is the index of its first point in the flattened array; rings of 3
            // and 4 points give 0 and 3.
            int pos = 0;

            List<int> pointPositions = new List<int>();
            List<Point2D> outPoints = new List<Point2D>();

            foreach (var ring in points)
            {
                pointPositions.Add(pos);
                outPoints.AddRange(ring);
                pos += ring.Count;
            }

            writer.Write(pointPositions.Count);
            writer.Write(outPoints.Count);

            foreach (int pointPosition in pointPositions)
            {
                writer.Write(pointPosition);
            }
            foreach (Point2D p in outPoints)
            {
                writer.Write(p.X);
                writer.Write(p.Y);
            }
        }
    }
}
