using System;
using System.Drawing;
namespace BrameRo.Utilities.Classes
{
    /// <summary>
    /// Combination of a double value and it's associated color.
    /// </summary>
    public class ValueColor : IComparable<ValueColor>
    {
        private double _value;
        private Color _color;
        #region Constructors
        public ValueColor()
        {
            _value = 0.0;
            _color = Color.Empty;
        }
        /// <summary>
        /// Creates a new value color instance
        /// </summary>
        /// <param name="value">Value as text,</param>
        /// <param name="htmlColor">HTML color value.</param>
        public ValueColor(string value, string htmlColor)
            : this()
        {
            // Parsed with a dot as the decimal mark, as SavePalette writes it; null or non-numeric
            // text throws.
            _value = Double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            // Accepts "#RRGGBB" style or named colours; an unrecognised string throws.
            _color = ColorTranslator.FromHtml(htmlColor);
        }
        /// <summary>
        /// Value - Color pair
        /// </summary>
        /// <param name="value">N-Value.</param>
        /// <param name="color">Associated color.</param>
        public ValueColor(double value, Color color)
        {
            _value = value;
            _color = color;
        }
        #endregion

        #region Public members

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }
        /// <summary>
        /// Compare method.
        /// </summary>
        /// <param name="other">Instance to compare</param>
        /// <returns>-1 if less than; 0 if same; 1 if greater than.</returns>
        public int CompareTo(ValueColor other)
        {
            // Ordering uses only Value, so two pairs with equal values but different colours
            // compare as 0, and a sort keeps them in no guaranteed order.
            if (this.Value > other.Value)
                return 1;
            else if (this.Value < other.Value)
                return -1;
            else
                return 0;
        }
        #endregion
    }
}
