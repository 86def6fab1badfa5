// Stand-in for GeoFramework (GPS.NET): the value types, event arguments and licence store the
// project uses. Angles are decimal degrees; speeds are kilometres per hour; distances are metres.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GeoFramework
{
    public struct Angle
    {
        private readonly double _degrees;

        public Angle(int degrees)
        {
            _degrees = degrees;
        }

        public double DecimalDegrees
        {
            get { return _degrees; }
        }
    }

    /// <summary>
    /// A direction in degrees clockwise from true north.
    /// </summary>
    public struct Azimuth
    {
        private readonly double _degrees;

        public Azimuth(double degrees)
        {
            _degrees = degrees;
        }

        public double DecimalDegrees
        {
            get { return _degrees; }
        }
    }

    public enum LatitudeHemisphere
    {
        North,
        South
    }

    public enum LongitudeHemisphere
    {
        East,
        West
    }

    public struct Latitude
    {
        private readonly double _degrees;

        public Latitude(double degrees)
        {
            _degrees = degrees;
        }

        public double DecimalDegrees { get { return _degrees; } }

        /// <summary>Whole degrees, with the sign of the value.</summary>
        public int Hours { get { return Sexagesimal.Hours(_degrees); } }

        /// <summary>Whole minutes of the absolute value.</summary>
        public int Minutes { get { return Sexagesimal.Minutes(_degrees); } }

        /// <summary>Seconds of the absolute value.</summary>
        public double Seconds { get { return Sexagesimal.Seconds(_degrees); } }

        public LatitudeHemisphere Hemisphere
        {
            get { return _degrees < 0 ? LatitudeHemisphere.South : LatitudeHemisphere.North; }
        }
    }

    public struct Longitude
    {
        private readonly double _degrees;

        public Longitude(double degrees)
        {
            _degrees = degrees;
        }

        public double DecimalDegrees { get { return _degrees; } }

        /// <summary>Whole degrees, with the sign of the value.</summary>
        public int Hours { get { return Sexagesimal.Hours(_degrees); } }

        /// <summary>Whole minutes of the absolute value.</summary>
        public int Minutes { get { return Sexagesimal.Minutes(_degrees); } }

        /// <summary>Seconds of the absolute value.</summary>
        public double Seconds { get { return Sexagesimal.Seconds(_degrees); } }

        public LongitudeHemisphere Hemisphere
        {
            get { return _degrees < 0 ? LongitudeHemisphere.West : LongitudeHemisphere.East; }
        }
    }

    /// <summary>
    /// Splits decimal degrees into degrees, minutes and seconds. The value is first rounded to a
    /// millionth of a second, so 10.1 gives 10° 6' 0" and not 10° 5' 59.999…".
    /// </summary>
    internal static class Sexagesimal
    {
        private static double TotalSeconds(double degrees)
        {
            return Math.Round(Math.Abs(degrees) * 3600.0, 6);
        }

        public static int Hours(double degrees)
        {
            int hours = (int)(TotalSeconds(degrees) / 3600.0);
            return degrees < 0 ? -hours : hours;
        }

        public static int Minutes(double degrees)
        {
            return (int)((TotalSeconds(degrees) % 3600.0) / 60.0);
        }

        public static double Seconds(double degrees)
        {
            return TotalSeconds(degrees) % 60.0;
        }
    }

    public struct Position
    {
        private readonly Latitude _latitude;
        private readonly Longitude _longitude;

        public Position(Latitude latitude, Longitude longitude)
        {
            _latitude = latitude;
            _longitude = longitude;
        }

        /// <summary>
        /// Parses latitude and longitude written as decimal degrees in the given culture.
        /// </summary>
        public Position(string latitude, string longitude, CultureInfo culture)
        {
            _latitude = new Latitude(double.Parse(latitude.Trim(), NumberStyles.Float, culture));
            _longitude = new Longitude(double.Parse(longitude.Trim(), NumberStyles.Float, culture));
        }

        public Latitude Latitude { get { return _latitude; } }

        public Longitude Longitude { get { return _longitude; } }
    }

    /// <summary>
    /// Only kilometres per hour are needed here.
    /// </summary>
    public enum SpeedUnit
    {
        KilometersPerHour
    }

    public struct Speed
    {
        private readonly double _value;

        public Speed(double value, SpeedUnit units)
        {
            _value = value;
        }

        /// <summary>The speed in kilometres per hour.</summary>
        public double Value { get { return _value; } }
    }

    /// <summary>
    /// A distance (here: altitude above mean sea level) in metres.
    /// </summary>
    public struct Distance
    {
        private readonly double _meters;

        public Distance(double meters)
        {
            _meters = meters;
        }

        public double Value { get { return _meters; } }
    }

    public class PositionEventArgs : EventArgs
    {
        private readonly DateTime _timeStamp;

        public PositionEventArgs(DateTime timeStamp)
        {
            _timeStamp = timeStamp;
        }

        /// <summary>The receiver's time of the fix, in local time.</summary>
        public DateTime PositionTimeStamp { get { return _timeStamp; } }
    }

    public delegate void PositionEventHandler(object sender, PositionEventArgs e);

    public class CancelableEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public delegate void CancelableEventHandler(object sender, CancelableEventArgs e);

    public class ExceptionEventArgs : EventArgs
    {
        private readonly Exception _exception;

        public ExceptionEventArgs(Exception exception)
        {
            _exception = exception;
        }

        public Exception Exception { get { return _exception; } }
    }

    public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);
}

namespace GeoFramework.Licensing
{
    /// <summary>
    /// Licence keys are only stored; nothing is checked.
    /// </summary>
    public static class GeoFrameworksLicenseProvider
    {
        private static readonly List<string> _keys = new List<string>();

        public static void AddLicense(string key)
        {
            lock (_keys)
                _keys.Add(key);
        }
    }
}
