// Stand-in for the TatukGIS Developer Kernel (TatukGIS_DK): constants, points, extents and lists.
// Every spelling the callers use is here, one value per meaning.
namespace TatukGIS_DK
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Declares enums in which several names share one value (XgisDrag, gvmPan and Drag are all 1),
    /// plus screen and map point classes, a read-only indexed list over an IList, and map extents.
    /// An extent counts as empty when a minimum exceeds its maximum, so Empty() starts inverted and
    /// Include widens it from nothing. Intersects answers false whenever either extent is empty.
    /// </summary>
    public enum XGIS_ViewerMode
    {
        XgisSelect = 0, gvmIdentify = 0,
        gisDrag = 1, XgisDrag = 1, gvmPan = 1, Drag = 1,
        gisZoom = 2, XgisZoom = 2, gvmZoom = 2,
        gisEdit = 3,
        gisUserDefined = 4, gisMode_UserDefined = 4
    }

    public enum XGIS_FieldType
    {
        gisFieldTypeString = 0, String = 0,
        Number = 1,
        Float = 2,
        Boolean = 3,
        gisFieldTypeDate = 4, Date = 4
    }

    public enum XGIS_ShapeType
    {
        gisShapeTypeUnknown = 0,
        gisShapeTypePoint = 1,
        gisShapeTypeMultiPoint = 2, MultiPoint = 2,
        gisShapeTypeArc = 3,
        gisShapeTypePolygon = 4
    }

    public enum XGIS_Lock
    {
        gisLockExtent = 1, Extent = 1
    }

    public enum XGIS_LabelPositions
    {
        gisLabelPositionMiddleCenter = 0, XGIS_LabelCenter = 0
    }

    public enum XGIS_InsideType
    {
        gisInsideUnknown = 0
    }

    public enum XGIS_TopologyCombineType
    {
        Intersection = 0
    }

    public enum XMouseButton
    {
        mbLeft = 0, mbRight = 1, mbMiddle = 2
    }

    /// <summary>A screen point in pixels.</summary>
    public class XPoint
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    public class XPointClass : XPoint
    {
    }

    /// <summary>A map point (degrees of longitude and latitude for this project).</summary>
    public class IXGIS_Point
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class XGIS_Point : IXGIS_Point
    {
    }

    public class XGIS_PointClass : XGIS_Point
    {
        internal static XGIS_PointClass Make(double x, double y)
        {
            XGIS_PointClass p = new XGIS_PointClass();
            p.X = x;
            p.Y = y;
            return p;
        }
    }

    /// <summary>A map rectangle.</summary>
    public class IXGIS_Extent
    {
        public double XMin { get; set; }
        public double YMin { get; set; }
        public double XMax { get; set; }
        public double YMax { get; set; }

        internal bool IsEmpty
        {
            get { return XMin > XMax || YMin > YMax; }
        }

        internal bool Intersects(IXGIS_Extent e)
        {
            return !IsEmpty && !e.IsEmpty && XMin <= e.XMax && e.XMin <= XMax && YMin <= e.YMax && e.YMin <= YMax;
        }

        internal bool Contains(double x, double y)
        {
            return x >= XMin && x <= XMax && y >= YMin && y <= YMax;
        }

        internal XGIS_ExtentClass Copy()
        {
            return Make(XMin, YMin, XMax, YMax);
        }

        internal static XGIS_ExtentClass Make(double xmin, double ymin, double xmax, double ymax)
        {
            XGIS_ExtentClass e = new XGIS_ExtentClass();
            e.XMin = xmin;
            e.YMin = ymin;
            e.XMax = xmax;
            e.YMax = ymax;
            return e;
        }

        /// <summary>An extent that contains nothing; Include grows it.</summary>
        internal static XGIS_ExtentClass Empty()
        {
            return Make(double.MaxValue, double.MaxValue, -double.MaxValue, -double.MaxValue);
        }

        internal void Include(double x, double y)
        {
            XMin = Math.Min(XMin, x);
            YMin = Math.Min(YMin, y);
            XMax = Math.Max(XMax, x);
            YMax = Math.Max(YMax, y);
        }

        internal void Include(IXGIS_Extent e)
        {
            if (e != null && !e.IsEmpty)
            {
                Include(e.XMin, e.YMin);
                Include(e.XMax, e.YMax);
            }
        }
    }

    public class XGIS_Extent : IXGIS_Extent
    {
    }

    public class XGIS_ExtentClass : XGIS_Extent
    {
    }

    /// <summary>A read-only indexed list (layers of a viewer, shapes or fields of a layer).</summary>
    public class XList
    {
        private readonly IList _items;

        internal XList(IList items)
        {
            _items = items;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public object this[int index]
        {
            get { return _items[index]; }
        }
    }

    /// <summary>Kept for the type name only; the project keeps no projections.</summary>
    public class IXGIS_ProjectionAbstract
    {
    }
}

namespace TatukGIS_DK.Projections
{
    /// <summary>Keeps the namespace the callers import; the project uses no projections.</summary>
    internal static class Namespace
    {
    }
}
