/*
 * Defines plain 2D and 3D coordinate structs and a single-point element that writes its record
 * content as a type code followed by X and Y. A 2D point converts implicitly to 3D with Z set to
 * 0, which lets it be passed straight to UpdateBounds.
 */
using System;
using System.IO;


namespace BrameRo.RadarDecoding.ShapeFileFormatters.Elements
{
    public struct Point2D
    {
        public double X;
        public double Y;

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Z is always 0, so bounds built from 2D points keep a zero Z extent.
        /// </summary>
        public static implicit operator Point3D(Point2D p)
        {
            return new Point3D(p.X, p.Y, 0);
        }
    }

    public struct Point3D
    {
        public Double X;
        public Double Y;
        public Double Z;

        public Point3D(Double x, Double y, Double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class PointElement : BaseElement
    {
        private Point2D _Point;
        public Point2D Point
        {
            get { return _Point; }
            set { _Point = value; }
        }

        public override int SizeInBytes
        {
            // 20 bytes: a 4-byte type int plus two 8-byte doubles.
            get { return 5 * 4; }
        }

        public override void Save(BinaryWriter writer)
        {
            // Writes little-endian like the coordinates, as record contents require; only the
            // record header is big-endian.
            writer.Write(1);   //Point Type

            writer.Write(Point.X);
            writer.Write(Point.Y);
        }
    }
}
