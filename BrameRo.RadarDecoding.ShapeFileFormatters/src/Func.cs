using System;

namespace BrameRo.RadarDecoding.ShapeFileFormatters
{
    /// <summary>
    /// Declares the two-argument delegate that Aggregate uses, defined locally under .NET Framework
    /// 2.0.
    /// </summary>
    public delegate R Func<T1, T2, R>(T1 x, T2 y);
}
