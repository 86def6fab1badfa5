/*
 * Keeps a running bounding box that subclasses widen point by point, and declares the two members
 * each element supplies: its record content written to a binary stream, and that content's size in
 * bytes.
 */
using System;
using System.IO;

namespace BrameRo.RadarDecoding.ShapeFileFormatters.Elements
{
    public abstract class BaseElement
    {

        /// <summary>
        /// Starts inverted (min at MaxValue, max at MinValue), so the first point given to
        /// UpdateBounds becomes both corners.
        /// </summary>
        protected Point3D min = new Point3D(Double.MaxValue, Double.MaxValue, Double.MaxValue);
        protected Point3D max = new Point3D(Double.MinValue, Double.MinValue, Double.MinValue);

        protected void UpdateBounds(Point3D p)
        {
            min = new Point3D(Math.Min(p.X, min.X), Math.Min(p.Y, min.Y), Math.Min(p.Z, min.Z));
            max = new Point3D(Math.Max(p.X, max.X), Math.Max(p.Y, max.Y), Math.Max(p.Z, max.Z)); 
        }

        public abstract void Save(BinaryWriter writer);

        public abstract int SizeInBytes { get; }
    }
}
