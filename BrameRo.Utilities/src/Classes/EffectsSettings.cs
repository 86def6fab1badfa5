using System;
using System.Drawing;
namespace BrameRo.Utilities.Classes
{
    /// <summary>
    /// Contains information for contour generation process
    /// </summary>
    public class EffectsSettings
    {
        private ContourMode _mode;
        private Size _grid;
        private int _contourCount;
        private int _splines;
        /// <summary>
        /// The defaults leave contours unbounded until MinimumValue and MaximumValue are set.
        /// </summary>
        private double _minValue = Double.MinValue;
        private double _maxValue = Double.MaxValue;
        private double _minDistance;
        private int _minLineLength;
        private string _field;
        private SymbolMarker _symbolSettings = new SymbolMarker();
        private ShapefileType _shapefileType;
        private Font _labelFont = new Font("Arial", 8.0f);
        private Color _labelColor = Color.White;
        private bool _showLabels;
        private bool _labelShadow;
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public EffectsSettings()
        {
            _field = "";
            _mode = ContourMode.Low;

            _grid = new Size(60, 60);
            _splines = 0;
            _minDistance = -1;
            _minLineLength = 5;
            _contourCount = 30;
            _shapefileType = ShapefileType.Polygon;
        }
        /// <summary>
        /// Creates a new EffectsSettings instance
        /// </summary>
        /// <param name="mode">string value that can be Low, MediumLow, Medium, MediumHigh or High. Otherwise, Custom is used.</param>
        public EffectsSettings(string mode)
            : this()
        {


            // Matching ignores case, and any unrecognised name becomes Custom. A null mode throws
            // before any preset is applied.
            switch (mode.ToLower())
            {
                case "low":
                    Init(ContourMode.Low);
                    break;
                case "mediumlow":
                    Init(ContourMode.MediumLow);
                    break;
                case "medium":
                    Init(ContourMode.Medium);
                    break;
                case "mediumhigh":
                    Init(ContourMode.MediumHigh);
                    break;
                case "high":
                    Init(ContourMode.High);
                    break;
                default:
                    // Init has no Custom branch, so Custom keeps the grid, line length, splines
                    // and count set by the default constructor.
                    Init(ContourMode.Custom);
                    break;
            }
        }
        /// <summary>
        /// Creates a new EffectsSettings instance.
        /// </summary>
        /// <param name="mode">ContourMode for predefined values.</param>
        public EffectsSettings(ContourMode mode)
            : this()
        {
            Init(mode);
        }
        #endregion

        #region Private support methods
        private void Init(ContourMode mode)
        {
            // Only mode, grid, line length, splines and contour count come from a preset; the
            // distance filter, value bounds, field and label settings keep their defaults.
            _mode = mode;
            switch (mode)
            {
                case ContourMode.Low:
                    _grid = new Size(50, 50);
                    _minLineLength = 3;
                    _splines = 0;
                    _contourCount = 10;
                    break;
                case ContourMode.MediumLow:
                    _grid = new Size(80, 80);
                    _minLineLength = 3;
                    _splines = 0;
                    _contourCount = 20;
                    break;
                case ContourMode.Medium:
                    _grid = new Size(120, 120);
                    _minLineLength = 3;
                    _splines = 2;
                    _contourCount = 50;
                    break;
                case ContourMode.MediumHigh:
                    _grid = new Size(200, 200);
                    _minLineLength = 3;
                    _splines = 3;
                    _contourCount = 80;
                    break;
                case ContourMode.High:
                    _grid = new Size(300, 300);
                    _minLineLength = 3;
                    _splines = 3;
                    _contourCount = 120;
                    break;
            }
        }
        #endregion

        #region Public members

        public Color LabelColor
        {
            get { return _labelColor; }
            set { _labelColor = value; }
        }

        public SymbolMarker SymbolSettings
        {
            get { return _symbolSettings; }
            set { _symbolSettings = value; }
        }

        public bool ShowLabels
        {
            get { return _showLabels; }
            set { _showLabels = value; }
        }

        public Font LabelFont
        {
            get { return _labelFont; }
            set { _labelFont = value; }
        }

        public bool LabelShadow
        {
            get { return _labelShadow; }
            set { _labelShadow = value; }
        }

        /// <summary>
        /// Gets or sets min. contour value. Contour must be >= to this value.
        /// </summary>
        public double MinimumValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }
        /// <summary>
        /// Gets or sets max. contour value. Contour must be &lt;= to this value.
        /// </summary>
        public double MaximumValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        /// <summary>
        /// Gets or sets the field name.
        /// </summary>
        public string Field
        {
            get { return _field; }
            set { _field = value; }
        }
        /// <summary>
        /// LINE or POLYGON
        /// </summary>
        public ShapefileType ShapefileType
        {
            get { return _shapefileType; }
            set { _shapefileType = value; }
        }
        /// <summary>
        /// Contour mode.
        /// </summary>
        public ContourMode Mode
        {
            get { return _mode; }
            // Setting Mode only stores the value; it does not apply that mode's preset values. Use
            // the ContourMode constructor for that.
            set { _mode = value; }
        }
        /// <summary>
        /// Grid dimensions. Set to Custom mode.
        /// </summary>
        public Size GridDimensions
        {
            get { return _grid; }
            set
            {
                _grid = value;
                // Changing any tuning value switches the mode to Custom, so Mode never reports a
                // preset name after its values have been altered.
                _mode = ContourMode.Custom;
            }
        }
        /// <summary>
        /// Number of spline cycles. Set to Custom mode.
        /// </summary>
        public int Splines
        {
            get { return _splines; }
            set
            {
                _splines = value;
                _mode = ContourMode.Custom;
            }
        }
        /// <summary>
        /// Minimum distance between nodes that form a line located within a grid cell
        /// </summary>
        public double MinimumDistanceFilter
        {
            get { return _minDistance; }
            set
            {
                _minDistance = value;
                // This setter also switches the mode to Custom, even though no preset sets this
                // filter.
                _mode = ContourMode.Custom;
            }
        }
        /// <summary>
        /// Contour count. Set to Custom mode.
        /// </summary>
        public int ContourCount
        {
            get { return _contourCount; }
            set
            {
                _contourCount = value;
                _mode = ContourMode.Custom;
            }
        }
        /// <summary>
        /// Minimum line length threshold -- lines shorter than this are culled
        /// </summary>
        public int MinimumLineLengthFilter
        {
            get { return _minLineLength; }
            set
            {
                _minLineLength = value;
                _mode = ContourMode.Custom;
            }
        }
        #endregion
    }
}
