using System;

namespace BrameRo.RadarDecoding.Shapes
{
    public class Shape
    {
    }

    public class PointShape : Shape
    {
        public Point Point
        {
            get { return _Point; }
            internal set { _Point = value; }
        }
        private Point _Point;

    }

}

namespace System
{
    /// <summary>
    /// Float versions of the Math functions: each computes in double and narrows the result to
    /// float.
    /// </summary>
    public static class MathF
    {
        public static float Sin(float a) { return (float)Math.Sin(a); }
        public static float Cos(float a) { return (float)Math.Cos(a); }
        public static float Tan(float a) { return (float)Math.Tan(a); }
        public static float Atan(float x) { return (float)Math.Atan(x); }
        public static float Sqrt(float p) { return (float)Math.Sqrt(p); }
    }
}

namespace BrameRo.RadarDecoding.Shapes
{
    /// <summary>
    /// One radial: StartAngle and DeltaAngle are in degrees, because RadarProduct converts them
    /// with Deg2Rad. Length is the number of Data entries that are decoded.
    /// </summary>
    public class Radial : Shape
    {
        public float StartAngle
        {
            get { return _StartAngle; }
            internal set { _StartAngle = value; }
        }
        private float _StartAngle;

        public float DeltaAngle
        {
            get { return _DeltaAngle; }
            internal set { _DeltaAngle = value; }
        }
        private float _DeltaAngle;

        public int Length
        {
            get { return _Length; }
            internal set { _Length = value; }
        }
        private int _Length;

        public int CoordinateI
        {
            get { return _CoordinateI; }
            internal set { _CoordinateI = value; }
        }
        private int _CoordinateI;

        public int CoordinateJ
        {
            get { return _CoordinateJ; }
            internal set { _CoordinateJ = value; }
        }
        private int _CoordinateJ;

        public struct Info
        {
            public Info(byte value)
            {
                Value = value;
            }

            /// <summary>
            /// High four bits, range 0–15. Example: 0x3A gives 3 here and 10 in LSNibble.
            /// </summary>
            public int MSNibble { get { return Value >> 4; } }

            public int LSNibble { get { return Value & 0xf; } }

            public byte Value;
        }

        /// <summary>
        /// One byte per entry. P19 decoding reads the byte as two nibbles, while P94 decoding uses
        /// the whole byte.
        /// </summary>
        public Info[] Data
        {
            get { return _Data; }
            internal set { _Data = value; }
        }
        private Info[] _Data;

    }

}
