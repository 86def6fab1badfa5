// Stand-in for the TatukGIS Developer Kernel (TatukGIS_DK): the utility and topology objects.
namespace TatukGIS_DK
{
    using System;

    public class IXGIS_Utils
    {
        public XGIS_Point GisPoint(double x, double y)
        {
            return XGIS_PointClass.Make(x, y);
        }

        public XGIS_Extent GisExtent(double xmin, double ymin, double xmax, double ymax)
        {
            return IXGIS_Extent.Make(xmin, ymin, xmax, ymax);
        }

        public XGIS_Extent GisWholeWorld()
        {
            return IXGIS_Extent.Make(-double.MaxValue, -double.MaxValue, double.MaxValue, double.MaxValue);
        }

        public bool GisIsPointInsideExtent(XGIS_Point ptg, XGIS_Extent extent)
        {
            return extent.Contains(ptg.X, ptg.Y);
        }

        /// <summary>The straight distance between two points in map units.</summary>
        public double GisLineLength(XGIS_Point a, XGIS_Point b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        public XPoint Point(int x, int y)
        {
            XPoint p = new XPointClass();
            p.X = x;
            p.Y = y;
            return p;
        }

        /// <summary>Creates a layer of the type its file's extension names; null for other files.</summary>
        public IXGIS_LayerAbstract GisCreateLayer(string name, string path)
        {
            IXGIS_LayerAbstract layer;
            switch (System.IO.Path.GetExtension(path ?? "").ToLowerInvariant())
            {
                case ".shp":
                    layer = new XGIS_LayerSHPClass();
                    break;
                case ".gml":
                    layer = new XGIS_LayerGMLClass();
                    break;
                case ".csv":
                    layer = new XGIS_LayerCSVClass();
                    break;
                default:
                    return null;
            }
            layer.Name = name;
            layer.Path = path;
            layer.Open();
            return layer;
        }

        /// <summary>The layer properties dialog is not offered: answers 2 (cancelled), nothing changes.</summary>
        public int GisShowLayerProperties(IXGIS_LayerAbstract layer, object parent)
        {
            return 2;
        }
    }

    public class XGIS_Utils : IXGIS_Utils
    {
    }

    public class XGIS_UtilsClass : XGIS_Utils
    {
    }

    public class IXGIS_Topology
    {
        /// <summary>The intersection of two shapes (polygon clipping; lines and points inside a polygon).</summary>
        public IXGIS_Shape Combine(IXGIS_Shape a, IXGIS_Shape b, XGIS_TopologyCombineType combineType, bool fixShape)
        {
            return Geometry.Intersection(a, b);
        }

        /// <summary>A polygon around a shape at a distance (map units), arcs of the given segments.</summary>
        public IXGIS_Shape MakeBuffer(IXGIS_Shape shape, double distance, int segments, bool fixShape)
        {
            return Geometry.Buffer(shape, distance, segments);
        }
    }

    public class XGIS_Topology : IXGIS_Topology
    {
    }

    public class XGIS_TopologyClass : XGIS_Topology
    {
    }
}
