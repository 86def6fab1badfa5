/*
 * Shape type codes; the writer casts one to int in both file headers.
 */
namespace BrameRo.RadarDecoding.ShapeFileFormatters
{
    public enum ShapeType
    {
        Point = 1,
        PolyLine = 3,
        Polygon = 5
    }
}
