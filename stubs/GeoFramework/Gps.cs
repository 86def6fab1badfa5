// Stand-in for GPS.NET's NMEA interpreter: the receiver is a file or named pipe of NMEA 0183
// sentences, named by the environment variable BRAMERO_GPS_NMEA; GGA, RMC, GSA and GSV are parsed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace GeoFramework.Gps
{
    /// <summary>
    /// The GGA fix quality indicator; Unknown until a GGA sentence has been read.
    /// </summary>
    public enum FixQuality
    {
        Unknown = -1,
        NoFix = 0,
        GpsFix = 1,
        DifferentialGpsFix = 2,
        PulsePerSecond = 3,
        FixedRealTimeKinematic = 4,
        FloatRealTimeKinematic = 5,
        Estimated = 6,
        ManualInput = 7,
        Simulated = 8
    }

    public class Satellite
    {
        public Satellite(int pseudorandomNumber, double elevation, double azimuth, int signalToNoiseRatio)
        {
            PseudorandomNumber = pseudorandomNumber;
            Elevation = elevation;
            Azimuth = azimuth;
            SignalToNoiseRatio = signalToNoiseRatio;
        }

        public int PseudorandomNumber { get; private set; }

        /// <summary>Degrees above the horizon.</summary>
        public double Elevation { get; private set; }

        /// <summary>Degrees clockwise from true north.</summary>
        public double Azimuth { get; private set; }

        /// <summary>dB-Hz, 0 when the satellite is not tracked.</summary>
        public int SignalToNoiseRatio { get; private set; }

        /// <summary>True when the last GSA sentences list it as used in the fix.</summary>
        public bool IsFixed { get; internal set; }
    }

    /// <summary>
    /// The satellites in view (GSV), and those used in the fix (GSA) even when no GSV named them.
    /// </summary>
    public class SatelliteCollection : List<Satellite>
    {
        public List<Satellite> FixedSatellites
        {
            get { return FindAll(s => s.IsFixed); }
        }
    }
}

namespace GeoFramework.Gps.Nmea
{
    /// <summary>
    /// Start() raises Connecting, then a background thread opens the source and reads it line by
    /// line. When Start() runs on a thread with a message loop (the UI thread), every
    /// sentence is parsed and every event raised on that thread. The end of the stream raises
    /// Disconnected; a source that cannot be opened raises ExceptionOccurred. Values keep the last
    /// ones read, also after Stop().
    /// </summary>
    public class NmeaInterpreter : Component
    {
        private const string SourceVariable = "BRAMERO_GPS_NMEA";

        /// <summary>
        /// Raised after each sentence parsed by any interpreter; the gauges follow it.
        /// </summary>
        internal static event EventHandler Updated;

        private readonly object _lock = new object();
        private volatile int _session;
        private System.Windows.Forms.Control _invoker;
        private Stream _stream;
        private bool _connected;

        private Position _position;
        private Azimuth _bearing;
        private Speed _speed;
        private Distance _altitude;
        private FixQuality _fixQuality = FixQuality.Unknown;
        private SatelliteCollection _satellites = new SatelliteCollection();
        private DateTime _date = DateTime.UtcNow.Date;
        private readonly Dictionary<string, List<Satellite>> _inView = new Dictionary<string, List<Satellite>>();
        private readonly Dictionary<string, List<Satellite>> _gsvParts = new Dictionary<string, List<Satellite>>();
        private readonly List<int> _fixedPrns = new List<int>();
        private readonly Queue<Action> _pending = new Queue<Action>();
        private string _lastType;

        public event CancelableEventHandler Connecting;
        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event ExceptionEventHandler ExceptionOccurred;
        public event PositionEventHandler PositionChanged;

        /// <summary>When true, GGA and RMC sentences that report no fix are ignored.</summary>
        public bool IsFixRequired { get; set; }

        // A file or pipe needs neither reconnection nor timeouts: these are only stored.
        public int MaximumReconnectionAttempts { get; set; }
        public TimeSpan ReadTimeout { get; set; }
        public TimeSpan WriteTimeout { get; set; }

        public Position Position { get { return _position; } }
        public Azimuth Bearing { get { return _bearing; } }
        public Speed Speed { get { return _speed; } }
        public Distance Altitude { get { return _altitude; } }
        public FixQuality FixQuality { get { return _fixQuality; } }
        public SatelliteCollection Satellites { get { return _satellites; } }

        public void Start()
        {
            Stop();

            CancelableEventArgs args = new CancelableEventArgs();
            if (Connecting != null)
                Connecting(this, args);
            if (args.Cancel)
                return;

            // Mono's WindowsFormsSynchronizationContext posts to the first UI thread only.
            if (_invoker == null && System.Windows.Forms.Application.MessageLoop)
            {
                _invoker = new System.Windows.Forms.Control();
                _invoker.CreateControl();
            }
            int session = _session;
            string path = Environment.GetEnvironmentVariable(SourceVariable);
            if (String.IsNullOrEmpty(path) || !File.Exists(path))
                throw new IOException("No GPS device: set " + SourceVariable + " to a file or pipe of NMEA sentences.");
            Thread reader = new Thread(() => Read(path, session));
            reader.IsBackground = true;
            reader.Name = "NMEA reader";
            reader.Start();
        }

        /// <summary>
        /// Closes the source. Sentences and events still queued from it are dropped.
        /// </summary>
        public void Stop()
        {
            lock (_lock)
            {
                _session++;
                if (_stream != null)
                    _stream.Close();
                _stream = null;
            }

            if (_connected)
            {
                _connected = false;
                if (Disconnected != null)
                    Disconnected(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Stop();
            base.Dispose(disposing);
        }

        private void Read(string path, int session)
        {
            Stream stream;
            try
            {
                if (String.IsNullOrEmpty(path))
                    throw new IOException("No GPS source: the environment variable " + SourceVariable + " names no NMEA file or pipe.");
                // Opening a named pipe waits here until a writer opens it.
                stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            }
            catch (Exception ex)
            {
                Dispatch(session, () => OnExceptionOccurred(ex));
                return;
            }

            lock (_lock)
            {
                if (session != _session)
                {
                    stream.Close();
                    return;
                }
                _stream = stream;
            }

            Dispatch(session, () =>
            {
                _connected = true;
                if (Connected != null)
                    Connected(this, EventArgs.Empty);
            });

            try
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string sentence = line;
                    Dispatch(session, () => Parse(sentence));
                }
            }
            catch (Exception ex)
            {
                // After Stop() the session has changed and this is dropped.
                Dispatch(session, () => OnExceptionOccurred(ex));
            }

            lock (_lock)
            {
                if (_stream == stream)
                {
                    stream.Close();
                    _stream = null;
                }
            }

            Dispatch(session, () =>
            {
                if (!_connected)
                    return;
                _connected = false;
                if (Disconnected != null)
                    Disconnected(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Runs the action on Start()'s thread, in the order dispatched: Mono does not keep the
        /// order of posts, so each post runs the oldest action queued. Posts after the window's
        /// thread has gone are dropped.
        /// </summary>
        private void Dispatch(int session, Action action)
        {
            Action run = delegate
            {
                if (session == _session)
                    action();
            };

            if (_invoker == null)
            {
                run();
                return;
            }
            lock (_pending)
                _pending.Enqueue(run);
            try
            {
                _invoker.BeginInvoke((Action)delegate
                {
                    Action next;
                    lock (_pending)
                        next = _pending.Dequeue();
                    next();
                });
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void OnExceptionOccurred(Exception ex)
        {
            if (ExceptionOccurred != null)
                ExceptionOccurred(this, new ExceptionEventArgs(ex));
        }

        /// <summary>
        /// Checks the checksum when the sentence has one ("*hh": XOR of the characters between
        /// '$' and '*'), then parses GGA, RMC, GSA and GSV from any talker; others are skipped.
        /// </summary>
        private void Parse(string line)
        {
            string sentence = line.Trim();
            if (sentence.Length < 6 || sentence[0] != '$')
                return;

            int star = sentence.IndexOf('*');
            string body = star < 0 ? sentence.Substring(1) : sentence.Substring(1, star - 1);
            if (star >= 0)
            {
                int sum = 0;
                foreach (char c in body)
                    sum ^= c;
                int expected;
                if (!int.TryParse(sentence.Substring(star + 1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out expected)
                    || expected != sum)
                    return;
            }

            string[] f = body.Split(',');
            if (f[0].Length != 5)
                return;
            string talker = f[0].Substring(0, 2);
            string type = f[0].Substring(2);

            switch (type)
            {
                case "GGA":
                    ParseGga(f);
                    break;
                case "RMC":
                    ParseRmc(f);
                    break;
                case "GSA":
                    ParseGsa(f);
                    break;
                case "GSV":
                    ParseGsv(talker, f);
                    break;
                default:
                    return;
            }
            _lastType = type;

            if (Updated != null)
                Updated(this, EventArgs.Empty);
        }

        // $--GGA,hhmmss.ss,llll.ll,a,yyyyy.yy,a,q,nn,h.h,a.a,M,g.g,M,t.t,iiii
        private void ParseGga(string[] f)
        {
            int quality;
            if (!Int(f, 6, out quality))
                return;
            _fixQuality = (FixQuality)quality;
            if (quality == 0 && IsFixRequired)
                return;

            double altitude;
            if (Number(f, 9, out altitude))
                _altitude = new Distance(altitude);
            SetPosition(f, 2, f[1]);
        }

        // $--RMC,hhmmss.ss,A,llll.ll,a,yyyyy.yy,a,x.x,x.x,ddmmyy,x.x,a
        private void ParseRmc(string[] f)
        {
            if (f.Length < 10 || (f[2] != "A" && IsFixRequired))
                return;

            double value;
            if (Number(f, 7, out value))
                _speed = new Speed(value * 1.852, SpeedUnit.KilometersPerHour);
            if (Number(f, 8, out value))
                _bearing = new Azimuth(value);

            DateTime date;
            if (DateTime.TryParseExact(f[9], "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                _date = date;
            SetPosition(f, 3, f[1]);
        }

        // $--GSA,a,x,p1,...,p12,p.p,h.h,v.v: the PRNs used in the fix. A run of GSA sentences
        // (one per constellation) is taken together.
        private void ParseGsa(string[] f)
        {
            if (_lastType != "GSA")
                _fixedPrns.Clear();
            for (int i = 3; i <= 14; i++)
            {
                int prn;
                if (Int(f, i, out prn))
                    _fixedPrns.Add(prn);
            }
            UpdateSatellites();
        }

        // $--GSV,t,n,s,{prn,elevation,azimuth,snr}...: the satellites in view, in t parts,
        // kept per talker.
        private void ParseGsv(string talker, string[] f)
        {
            int total, number;
            if (!Int(f, 1, out total) || !Int(f, 2, out number))
                return;

            List<Satellite> part;
            if (number == 1 || !_gsvParts.TryGetValue(talker, out part))
            {
                part = new List<Satellite>();
                _gsvParts[talker] = part;
            }

            for (int i = 4; i + 2 < f.Length; i += 4)
            {
                int prn, snr;
                double elevation, azimuth;
                if (!Int(f, i, out prn))
                    continue;
                Number(f, i + 1, out elevation);
                Number(f, i + 2, out azimuth);
                Int(f, i + 3, out snr);
                part.Add(new Satellite(prn, elevation, azimuth, snr));
            }

            if (number >= total)
            {
                _inView[talker] = part;
                _gsvParts.Remove(talker);
                UpdateSatellites();
            }
        }

        private void UpdateSatellites()
        {
            SatelliteCollection satellites = new SatelliteCollection();
            foreach (List<Satellite> list in _inView.Values)
                satellites.AddRange(list);
            foreach (Satellite satellite in satellites)
                satellite.IsFixed = _fixedPrns.Contains(satellite.PseudorandomNumber);
            foreach (int prn in _fixedPrns)
            {
                if (!satellites.Exists(s => s.PseudorandomNumber == prn))
                    satellites.Add(new Satellite(prn, 0, 0, 0) { IsFixed = true });
            }
            _satellites = satellites;
        }

        private void SetPosition(string[] f, int index, string time)
        {
            double latitude, longitude;
            if (!Coordinate(f, index, 'S', out latitude) || !Coordinate(f, index + 2, 'W', out longitude))
                return;
            if (latitude == _position.Latitude.DecimalDegrees && longitude == _position.Longitude.DecimalDegrees)
                return;

            _position = new Position(new Latitude(latitude), new Longitude(longitude));

            // hhmmss.ss in UTC, on the date of the last RMC sentence.
            DateTime stamp = DateTime.Now;
            DateTime utc;
            if (DateTime.TryParseExact(time.Split('.')[0], "HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out utc))
            {
                double fraction;
                Double.TryParse("0" + time.Substring(6), NumberStyles.Float, CultureInfo.InvariantCulture, out fraction);
                stamp = DateTime.SpecifyKind(_date + utc.TimeOfDay, DateTimeKind.Utc).AddSeconds(fraction).ToLocalTime();
            }

            if (PositionChanged != null)
                PositionChanged(this, new PositionEventArgs(stamp));
        }

        /// <summary>
        /// Reads (d)ddmm.mmmm and its hemisphere letter into signed decimal degrees.
        /// </summary>
        private static bool Coordinate(string[] f, int index, char negative, out double degrees)
        {
            degrees = 0;
            if (index + 1 >= f.Length)
                return false;

            string text = f[index];
            int dot = text.IndexOf('.');
            int split = (dot < 0 ? text.Length : dot) - 2;
            double whole, minutes;
            if (split < 1
                || !Double.TryParse(text.Substring(0, split), NumberStyles.None, CultureInfo.InvariantCulture, out whole)
                || !Double.TryParse(text.Substring(split), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out minutes)
                || minutes >= 60)
                return false;

            degrees = whole + minutes / 60.0;
            if (f[index + 1] == negative.ToString())
                degrees = -degrees;
            return true;
        }

        private static bool Number(string[] f, int index, out double value)
        {
            value = 0;
            return index < f.Length && Double.TryParse(f[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static bool Int(string[] f, int index, out int value)
        {
            value = 0;
            return index < f.Length && Int32.TryParse(f[index], NumberStyles.None, CultureInfo.InvariantCulture, out value);
        }
    }
}
