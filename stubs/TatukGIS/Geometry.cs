// Stand-in for the TatukGIS Developer Kernel (TatukGIS_DK): plane geometry in map units
// (centroids, intersection tests, distances, clipping of shapes by shapes, buffers).
namespace TatukGIS_DK
{
    using System;
    using System.Collections.Generic;

    internal static class Geometry
    {
        private const double Eps = 1e-12;

        private static bool IsArea(IXGIS_Shape s)
        {
            return s.Type == XGIS_ShapeType.gisShapeTypePolygon;
        }

        private static bool IsLine(IXGIS_Shape s)
        {
            return s.Type == XGIS_ShapeType.gisShapeTypeArc;
        }

        /// <summary>The edges of a shape: ring edges of a polygon (closed), segments of a line.</summary>
        private static List<double[]> Segments(IXGIS_Shape s)
        {
            List<double[]> segments = new List<double[]>();
            if (!IsArea(s) && !IsLine(s))
            {
                return segments;
            }
            foreach (List<XGIS_Point> part in s.Parts)
            {
                int n = part.Count;
                int count = IsArea(s) ? n : n - 1;
                for (int i = 0; i < count && n > 1; i++)
                {
                    XGIS_Point a = part[i];
                    XGIS_Point b = part[(i + 1) % n];
                    if (a.X != b.X || a.Y != b.Y)
                    {
                        segments.Add(new double[] { a.X, a.Y, b.X, b.Y });
                    }
                }
            }
            return segments;
        }

        /// <summary>Even-odd test of a point against all rings of a polygon.</summary>
        internal static bool Inside(IXGIS_Shape polygon, double x, double y)
        {
            bool inside = false;
            foreach (List<XGIS_Point> ring in polygon.Parts)
            {
                for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                {
                    XGIS_Point a = ring[i];
                    XGIS_Point b = ring[j];
                    if ((a.Y > y) != (b.Y > y) && x < (b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        /// <summary>The parameter along segment s where it crosses segment t, or NaN.</summary>
        private static double Cross(double[] s, double[] t, out double u)
        {
            double rx = s[2] - s[0], ry = s[3] - s[1];
            double qx = t[2] - t[0], qy = t[3] - t[1];
            double d = rx * qy - ry * qx;
            u = double.NaN;
            if (Math.Abs(d) < Eps)
            {
                return double.NaN;
            }
            double wx = t[0] - s[0], wy = t[1] - s[1];
            double p = (wx * qy - wy * qx) / d;
            u = (wx * ry - wy * rx) / d;
            if (p < -Eps || p > 1 + Eps || u < -Eps || u > 1 + Eps)
            {
                return double.NaN;
            }
            return p;
        }

        private static double SegmentDistance(double[] s, double x, double y)
        {
            double dx = s[2] - s[0], dy = s[3] - s[1];
            double len = dx * dx + dy * dy;
            double t = len > 0 ? Math.Max(0, Math.Min(1, ((x - s[0]) * dx + (y - s[1]) * dy) / len)) : 0;
            double px = s[0] + t * dx - x, py = s[1] + t * dy - y;
            return Math.Sqrt(px * px + py * py);
        }

        private static IEnumerable<XGIS_Point> Points(IXGIS_Shape s)
        {
            foreach (List<XGIS_Point> part in s.Parts)
            {
                foreach (XGIS_Point p in part)
                {
                    yield return p;
                }
            }
        }

        /// <summary>The area centroid of a polygon, the length centroid of a line, the mean of points.</summary>
        internal static XGIS_Point Centroid(IXGIS_Shape shape)
        {
            double sx = 0, sy = 0, w = 0;
            if (IsArea(shape))
            {
                foreach (List<XGIS_Point> ring in shape.Parts)
                {
                    for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                    {
                        double c = ring[j].X * ring[i].Y - ring[i].X * ring[j].Y;
                        sx += (ring[j].X + ring[i].X) * c;
                        sy += (ring[j].Y + ring[i].Y) * c;
                        w += 3 * c;
                    }
                }
            }
            else if (IsLine(shape))
            {
                foreach (double[] s in Segments(shape))
                {
                    double len = Math.Sqrt((s[2] - s[0]) * (s[2] - s[0]) + (s[3] - s[1]) * (s[3] - s[1]));
                    sx += (s[0] + s[2]) / 2 * len;
                    sy += (s[1] + s[3]) / 2 * len;
                    w += len;
                }
            }
            if (Math.Abs(w) < Eps)
            {
                sx = sy = w = 0;
                foreach (XGIS_Point p in Points(shape))
                {
                    sx += p.X;
                    sy += p.Y;
                    w++;
                }
            }
            return w == 0 ? XGIS_PointClass.Make(0, 0) : XGIS_PointClass.Make(sx / w, sy / w);
        }

        /// <summary>True when two shapes share at least one point.</summary>
        internal static bool Intersects(IXGIS_Shape a, IXGIS_Shape b)
        {
            if (!a.Extent.Intersects(b.Extent))
            {
                return false;
            }
            List<double[]> sa = Segments(a);
            List<double[]> sb = Segments(b);
            double u;
            foreach (double[] s in sa)
            {
                foreach (double[] t in sb)
                {
                    if (!double.IsNaN(Cross(s, t, out u)))
                    {
                        return true;
                    }
                }
            }
            return Touches(a, b, sb) || Touches(b, a, sa);
        }

        /// <summary>True when a vertex of one shape lies inside, on or at the other.</summary>
        private static bool Touches(IXGIS_Shape a, IXGIS_Shape b, List<double[]> segmentsOfB)
        {
            foreach (XGIS_Point p in Points(a))
            {
                if (IsArea(b) && Inside(b, p.X, p.Y))
                {
                    return true;
                }
                if (segmentsOfB.Count > 0 ? Distance(segmentsOfB, p.X, p.Y) < Eps : Distance(b, p.X, p.Y) < Eps)
                {
                    return true;
                }
            }
            return false;
        }

        private static double Distance(List<double[]> segments, double x, double y)
        {
            double best = double.MaxValue;
            foreach (double[] s in segments)
            {
                best = Math.Min(best, SegmentDistance(s, x, y));
            }
            return best;
        }

        /// <summary>The distance from a point to a shape (0 inside a polygon).</summary>
        internal static double Distance(IXGIS_Shape shape, double x, double y)
        {
            if (IsArea(shape) && Inside(shape, x, y))
            {
                return 0;
            }
            List<double[]> segments = Segments(shape);
            if (segments.Count > 0)
            {
                return Distance(segments, x, y);
            }
            double best = double.MaxValue;
            foreach (XGIS_Point p in Points(shape))
            {
                best = Math.Min(best, Math.Sqrt((p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y)));
            }
            return best;
        }

        /// <summary>
        /// The common part of two shapes. Polygons: the boundary pieces of each that lie inside the
        /// other, joined into rings. Lines: their pieces inside the polygon. Points: those inside.
        /// </summary>
        internal static IXGIS_Shape Intersection(IXGIS_Shape a, IXGIS_Shape b)
        {
            if (!IsArea(a) && IsArea(b))
            {
                IXGIS_Shape swap = a;
                a = b;
                b = swap;
            }
            XGIS_ShapeType type = IsArea(a) ? b.Type : a.Type;
            IXGIS_Shape result = IXGIS_Shape.Create(type);
            if (!IsArea(a))
            {
                return result;
            }
            if (!IsArea(b) && !IsLine(b))
            {
                result.AddPart();
                foreach (XGIS_Point p in Points(b))
                {
                    if (Inside(a, p.X, p.Y))
                    {
                        result.AddPoint(p);
                    }
                }
                return result;
            }
            List<double[]> pieces = Pieces(Segments(b), a);
            if (IsArea(b))
            {
                pieces.AddRange(Pieces(Segments(a), b));
            }
            foreach (List<double[]> chain in Chains(pieces))
            {
                result.AddPart();
                result.AddPoint(XGIS_PointClass.Make(chain[0][0], chain[0][1]));
                foreach (double[] s in chain)
                {
                    result.AddPoint(XGIS_PointClass.Make(s[2], s[3]));
                }
                if (IsArea(b))
                {
                    List<XGIS_Point> ring = result.Parts[result.Parts.Count - 1];
                    ring.RemoveAt(ring.Count - 1);
                }
            }
            return result;
        }

        /// <summary>The sub-segments of segments, split where they cross the polygon, that lie inside it.</summary>
        private static List<double[]> Pieces(List<double[]> segments, IXGIS_Shape polygon)
        {
            List<double[]> edges = Segments(polygon);
            List<double[]> pieces = new List<double[]>();
            foreach (double[] s in segments)
            {
                List<double> cuts = new List<double> { 0, 1 };
                foreach (double[] t in edges)
                {
                    double u;
                    double p = Cross(s, t, out u);
                    if (!double.IsNaN(p))
                    {
                        cuts.Add(Math.Max(0, Math.Min(1, p)));
                    }
                }
                cuts.Sort();
                for (int i = 0; i + 1 < cuts.Count; i++)
                {
                    if (cuts[i + 1] - cuts[i] < Eps)
                    {
                        continue;
                    }
                    double m = (cuts[i] + cuts[i + 1]) / 2;
                    if (Inside(polygon, s[0] + m * (s[2] - s[0]), s[1] + m * (s[3] - s[1])))
                    {
                        pieces.Add(new double[]
                        {
                            s[0] + cuts[i] * (s[2] - s[0]), s[1] + cuts[i] * (s[3] - s[1]),
                            s[0] + cuts[i + 1] * (s[2] - s[0]), s[1] + cuts[i + 1] * (s[3] - s[1])
                        });
                    }
                }
            }
            return pieces;
        }

        /// <summary>Joins pieces end to end (either way round) into chains.</summary>
        private static List<List<double[]>> Chains(List<double[]> pieces)
        {
            List<List<double[]>> chains = new List<List<double[]>>();
            bool[] used = new bool[pieces.Count];
            double tolerance = 1e-9;
            for (int start = 0; start < pieces.Count; start++)
            {
                if (used[start])
                {
                    continue;
                }
                used[start] = true;
                List<double[]> chain = new List<double[]> { pieces[start] };
                bool grown = true;
                while (grown)
                {
                    grown = false;
                    double[] last = chain[chain.Count - 1];
                    if (Math.Abs(last[2] - chain[0][0]) < tolerance && Math.Abs(last[3] - chain[0][1]) < tolerance && chain.Count > 1)
                    {
                        break;
                    }
                    for (int i = 0; i < pieces.Count; i++)
                    {
                        if (used[i])
                        {
                            continue;
                        }
                        double[] p = pieces[i];
                        if (Math.Abs(p[0] - last[2]) < tolerance && Math.Abs(p[1] - last[3]) < tolerance)
                        {
                            chain.Add(p);
                        }
                        else if (Math.Abs(p[2] - last[2]) < tolerance && Math.Abs(p[3] - last[3]) < tolerance)
                        {
                            chain.Add(new double[] { p[2], p[3], p[0], p[1] });
                        }
                        else
                        {
                            continue;
                        }
                        used[i] = true;
                        grown = true;
                        break;
                    }
                }
                chains.Add(chain);
            }
            return chains;
        }

        /// <summary>
        /// A polygon at a distance around a shape: a circle of 4 × segments points around a point;
        /// around other shapes the convex hull of such circles at every vertex.
        /// </summary>
        internal static IXGIS_Shape Buffer(IXGIS_Shape shape, double distance, int segments)
        {
            // Each vertex gets a circle, and only the convex hull of all those circles is kept, so
            // a concave shape comes out with its hollows filled in. The TatukGIS buffer follows
            // the outline, concave parts included.
            int n = Math.Max(8, 4 * segments);
            List<double[]> points = new List<double[]>();
            foreach (XGIS_Point p in Points(shape))
            {
                for (int i = 0; i < n; i++)
                {
                    double angle = 2 * Math.PI * i / n;
                    points.Add(new double[] { p.X + distance * Math.Cos(angle), p.Y + distance * Math.Sin(angle) });
                }
            }
            IXGIS_Shape result = IXGIS_Shape.Create(XGIS_ShapeType.gisShapeTypePolygon);
            result.AddPart();
            foreach (double[] p in Hull(points))
            {
                result.AddPoint(XGIS_PointClass.Make(p[0], p[1]));
            }
            return result;
        }

        /// <summary>The convex hull (monotone chain), counter-clockwise.</summary>
        private static List<double[]> Hull(List<double[]> points)
        {
            points.Sort((p, q) => p[0] != q[0] ? p[0].CompareTo(q[0]) : p[1].CompareTo(q[1]));
            List<double[]> hull = new List<double[]>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                for (int k = 0; k < points.Count; k++)
                {
                    double[] p = points[pass == 0 ? k : points.Count - 1 - k];
                    while (hull.Count >= start + 2)
                    {
                        double[] o = hull[hull.Count - 2];
                        double[] a = hull[hull.Count - 1];
                        if ((a[0] - o[0]) * (p[1] - o[1]) - (a[1] - o[1]) * (p[0] - o[0]) > 0)
                        {
                            break;
                        }
                        hull.RemoveAt(hull.Count - 1);
                    }
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
            }
            return hull;
        }
    }
}
