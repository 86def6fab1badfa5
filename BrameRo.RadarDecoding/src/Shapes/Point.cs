namespace BrameRo.RadarDecoding.Shapes
{
    /// <summary>
    /// A value type, so assignment copies both coordinates.
    /// </summary>
    public struct Point
    {
        public float X;
        public float Y;
    }
}
