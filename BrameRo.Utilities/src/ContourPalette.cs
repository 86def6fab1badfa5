/*
 * Holds a list of value–color stops plus contour line, outline, transparency and label settings,
 * and reads and writes them in a line-based text palette file. The file constructor lowercases
 * each line, turns lines with exactly two comma fields into stops and recognised key=value lines
 * into settings, builds the label font after the loop, then sorts the stops. SavePalette writes
 * the stops back, then only the settings that differ from their defaults, using keys that the
 * constructor recognises. MinimumValue, MaximumValue, GetPercent, GetValueFromPercent and
 * ParseColor all treat the first and last stops as the ends of the range, so they depend on
 * ColorArray being kept in its sorted order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using BrameRo.Utilities.Classes;


namespace BrameRo.Utilities
{
    public class ContourPalette
    {
        /// <summary>
        /// This array is guaranteed sorted
        /// </summary>
        public List<ValueColor> ColorArray;
        public EffectsSettings Smoothing;
        /// <summary>
        /// double.MinValue marks the filter as unset, and SavePalette writes a Filter line only
        /// when the value is above it.
        /// </summary>
        public double Filter = double.MinValue;
        /// <summary>
        /// SavePalette writes LineWidth only when it is above this default of 1.
        /// </summary>
        private int _lineWidth = 1;
        /// <summary>
        /// Zero means no outline; SavePalette writes OutlineWidth and OutlineColor only when the
        /// width is above zero.
        /// </summary>
        private int _outlineWidth;
        private Color _outlineColor = Color.Black;
        /// <summary>
        /// SavePalette writes Transparency only when it is below this default of 100.
        /// </summary>
        private int _transparency = 100;
        private bool _showLabels;
        /// <summary>
        /// This default font stays in use unless the palette file gives both a family and a size
        /// above zero.
        /// </summary>
        private Font _labelFont = new Font("Arial", 8);
        private Color _labelColor = Color.White;
        private bool _labelShadow = true;
        /// <summary>
        /// A background left at Transparent is not written by SavePalette.
        /// </summary>
        private Color _labelBackgroundColor = Color.Transparent;
        private string _labelUnits = "";
        private int _labelDecimal = 0;
        private string _labelPosition = "";

        /// <summary>
        /// Empty until the file constructor or SavePalette(string) sets it; SavePalette() writes to
        /// this path.
        /// </summary>
        private string _paletteFile = "";
        public ContourPalette()
        {
            this.ColorArray = new List<ValueColor>();
        }

        public ContourPalette(string paletteFile)
        {
            this._paletteFile = paletteFile;
            this.ColorArray = new List<ValueColor>();
            StreamReader sr = new StreamReader(paletteFile);
            string family = "";
            float sizeF = 0;
            bool bold = false;
            bool italic = false;
            bool underline = false;
            while (!sr.EndOfStream)
            {
                // Lowercasing makes keys case-insensitive, but it also stores font family, units
                // and position text in lowercase.
                string line = sr.ReadLine().ToLower();
                // Lines starting with ';' are skipped, including the two header lines SavePalette
                // writes.
                if (line.StartsWith(";")) continue;
                string[] split = line.Split(',');
                // The two-field test runs before any key test, so a line with exactly one comma
                // becomes a stop even if it starts with a known key.
                if (split.Length == 2)
                {
                    ColorArray.Add(new ValueColor(split[0], split[1]));
                }
                else if (line.StartsWith("filter<"))
                {
                    // Each setting parse swallows its exception, so a malformed value leaves the
                    // default or any earlier value in place.
                    try
                    {
                        // Filter uses '<' rather than '=', and the number after the last '<' is
                        // parsed with the current culture.
                        Filter = double.Parse(line.Substring(line.LastIndexOf('<') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("transparency="))
                {
                    try
                    {
                        Transparency = int.Parse(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("linewidth="))
                {
                    try
                    {
                        LineWidth = int.Parse(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("outlinewidth="))
                {
                    try
                    {
                        OutlineWidth = int.Parse(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("outlinecolor="))
                {
                    try
                    {
                        OutlineColor = ColorTranslator.FromHtml(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("labelfont="))
                {
                    try
                    {
                        // The font parts are only gathered here and are combined into LabelFont
                        // after the whole file has been read.
                        family = line.Substring(line.LastIndexOf('=') + 1).Trim();
                    }
                    catch { }
                }
                else if (line.StartsWith("labelfontsize="))
                {
                    try
                    {
                        sizeF = float.Parse(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("labelfontbold="))
                {
                    try
                    {
                        bold = bool.Parse(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("labelfontitalic="))
                {
                    try
                    {
                        italic = bool.Parse(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("labelfontunderline="))
                {
                    try
                    {
                        underline = bool.Parse(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("labelcolor="))
                {
                    try
                    {
                        LabelColor = ColorTranslator.FromHtml(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("labelshadow="))
                {
                    try
                    {
                        LabelShadow = bool.Parse(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("labelbackgroundcolor="))
                {
                    try
                    {
                        LabelBackgroundColor = ColorTranslator.FromHtml(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("labelunits="))
                {
                    try
                    {
                        // Unlike the other settings, units are not trimmed, so a space after '='
                        // stays in the text.
                        _labelUnits = line.Substring(line.LastIndexOf('=') + 1);
                    }
                    catch { }
                }
                else if (line.StartsWith("labeldecimalplaces="))
                {
                    try
                    {
                        LabelDecimal = int.Parse(line.Substring(line.LastIndexOf('=') + 1).Trim());
                    }
                    catch { }
                }
                else if (line.StartsWith("labelposition="))
                {
                    try
                    {
                        LabelPosition = line.Substring(line.LastIndexOf('=') + 1).Trim();
                    }
                    catch { }
                }

            }

            // A font is built, and labels are switched on, only if the file names a family and a
            // size above zero. Without both, the bold, italic and underline lines have no effect.
            if (family != "" && sizeF > 0)
            {
                ShowLabels = true;
                FontStyle fs = FontStyle.Regular;
                if (bold)
                {
                    // Regular is the zero flag, so bold replaces it and italic and underline are
                    // OR'd on top. For example, bold and italic together give Bold|Italic.
                    fs = FontStyle.Bold;
                }

                if (italic)
                {
                    fs |= FontStyle.Italic;
                }

                if (underline)
                {
                    fs |= FontStyle.Underline;
                }

                LabelFont = new Font(family, sizeF, fs);
            }

            sr.Close();

            // Sorting after the loop puts the stops in order however they appear in the file.
            ColorArray.Sort();

        }

        public bool ShowLabels
        {
            get { return _showLabels; }
            set { _showLabels = value; }
        }

        public Color LabelColor
        {
            get { return _labelColor; }
            set { _labelColor = value; }
        }

        public bool LabelShadow
        {
            get { return _labelShadow; }
            set { _labelShadow = value; }
        }

        public Font LabelFont
        {
            get { return _labelFont; }
            set { _labelFont = value; }
        }

        public Color LabelBackgroundColor
        {
            get { return _labelBackgroundColor; }
            set { _labelBackgroundColor = value; }
        }

        public string LabelUnits
        {
            get { return _labelUnits; }
            set { _labelUnits = value; }
        }

        public int LabelDecimal
        {
            get { return _labelDecimal; }
            set { _labelDecimal = value; }
        }

        public string LabelPosition
        {
            get { return _labelPosition; }
            set { _labelPosition = value; }
        }

        public int LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }

        public int OutlineWidth
        {
            get { return _outlineWidth; }
            set { _outlineWidth = value; }
        }

        public Color OutlineColor
        {
            get { return _outlineColor; }
            set { _outlineColor = value; }
        }

        public int Transparency
        {
            get { return _transparency; }
            set { _transparency = value; }
        }

        public string PaletteFile
        {
            get { return _paletteFile; }
        }
        /// <summary>
        /// Return the min value in the Contour Colors of this Contour Palette
        /// </summary>
        public double MinimumValue
        {
            get
            {
                // An empty palette has no range, so both bounds return NaN.
                if (ColorArray.Count > 0)
                {
                    return ColorArray[0].Value;
                }
                else
                {
                    return double.NaN;
                }
            }
        }
        /// <summary>
        /// Return the max value in the Contour Colors of this Contour Palette
        /// </summary>
        public double MaximumValue
        {
            get
            {
                if (ColorArray.Count > 0)
                {
                    return ColorArray[ColorArray.Count - 1].Value;
                }
                else
                {
                    return double.NaN;
                }
            }
        }

        /// <summary>
        /// Gives the linear position of value between the first and last stops, without clamping.
        /// With stops 0 and 50, a value of 25 gives 0.5 and 75 gives 1.5. With a single stop, max -
        /// min is zero and the double division yields NaN or infinity instead of throwing.
        /// </summary>
        public double GetPercent(double value)
        {
            if (ColorArray.Count == 0) return 0;
            double min = ColorArray[0].Value;
            double max = ColorArray[ColorArray.Count - 1].Value;
            double percent = (value - min) / (max - min);
            return percent;


        }

        /// <summary>
        /// Inverse of GetPercent: with stops 0 and 50, a percent of 0.5 gives 25. An empty palette
        /// returns 0.
        /// </summary>
        public double GetValueFromPercent(double percent)
        {
            if (ColorArray.Count == 0) return 0;
            double min = ColorArray[0].Value;
            double max = ColorArray[ColorArray.Count - 1].Value;
            double value = (max - min) * percent + min;
            return value;


        }

        /// <summary>
        /// Sorting after each add keeps the first and last stops as the range ends.
        /// </summary>
        public void AddValueColor(ValueColor vc)
        {
            this.ColorArray.Add(vc);
            ColorArray.Sort();
        }

        public void SavePalette()
        {
            // The second argument false overwrites any existing file. An empty _paletteFile makes
            // the StreamWriter constructor throw.
            StreamWriter sw = new StreamWriter(_paletteFile, false);
            sw.WriteLine("; Color Palette");
            sw.WriteLine("; Last Modified: " + DateTime.Now.ToUniversalTime().ToLongDateString() + " UTC");
            foreach (ValueColor vc in this.ColorArray)
            {
                // Stop values use the invariant culture, so the decimal separator cannot be a
                // comma that would add a third field on reload.
                sw.WriteLine(vc.Value.ToString(CultureInfo.InvariantCulture) + "," + ColorTranslator.ToHtml(vc.Color));
            }
            if (Filter > double.MinValue)
            {
                sw.WriteLine("Filter<" + Filter.ToString());
            }
            if (Transparency < 100)
            {
                sw.WriteLine("Transparency=" + Transparency.ToString());
            }
            if (LineWidth > 1)
            {
                sw.WriteLine("LineWidth=" + _lineWidth.ToString());
            }
            if (OutlineWidth > 0)
            {
                sw.WriteLine("OutlineWidth=" + OutlineWidth.ToString());
                sw.WriteLine("OutlineColor=" + ColorTranslator.ToHtml(OutlineColor));

            }

            // Label settings are written only when labels are on, and the font lines written here
            // switch labels back on when the file is read again.
            if (ShowLabels)
            {
                sw.WriteLine("LabelFont=" + LabelFont.Name);
                // The size is rounded to a whole number, so a size of 8.25 saves as 8.
                sw.WriteLine("LabelFontSize=" + Math.Round(LabelFont.Size, 0).ToString());
                // The boolean is written as True or False, which bool.Parse accepts without regard
                // to case.
                sw.WriteLine("LabelFontBold=" + LabelFont.Bold);
                sw.WriteLine("LabelFontItalic=" + LabelFont.Italic);
                sw.WriteLine("LabelFontUnderline=" + LabelFont.Underline);
                sw.WriteLine("LabelColor=" + ColorTranslator.ToHtml(LabelColor));
                sw.WriteLine("LabelShadow=" + LabelShadow);
                if (LabelBackgroundColor != Color.Transparent)
                {
                    sw.WriteLine("LabelBackgroundColor=" + ColorTranslator.ToHtml(LabelBackgroundColor));
                }
                if (LabelUnits != "")
                {
                    sw.WriteLine("LabelUnits=" + LabelUnits);
                }

                // The decimal places line is written whenever labels are on, even when the value
                // is 0.
                sw.WriteLine("LabelDecimalPlaces=" + LabelDecimal.ToString());

                if (LabelPosition != "")
                {
                    sw.WriteLine("LabelPosition=" + LabelPosition);
                }

            }



            sw.Close();

        }

        /// <summary>
        /// Sets the path that later parameterless SavePalette calls write to, then saves there.
        /// </summary>
        public void SavePalette(string fileName)
        {
            _paletteFile = fileName;
            SavePalette();
        }

        /// <summary>
        /// Maps a value to a color. Below the first stop it returns Transparent. Between two stops
        /// it blends their RGB values linearly. At or above the last stop it returns the last
        /// stop's color.
        /// </summary>
        public System.Drawing.Color ParseColor(double value)
        {
            // An empty palette gives Black rather than Transparent.
            if (ColorArray.Count == 0) return System.Drawing.Color.Black;

            ValueColor pVc = null;
            ValueColor t0 = null;
            ValueColor t1 = null;
            foreach (ValueColor vc in this.ColorArray)
            {
                if (pVc != null)
                {
                    // The strict comparison lets a value equal to a stop move past it, so that
                    // stop becomes t0 with a weight of zero and its own color is returned.
                    if (vc.Value > value)
                    {
                        t0 = pVc;
                        t1 = vc;
                        break;
                    }
                }
                else
                {
                    // This test runs only on the first stop, because pVc is null only on the first
                    // pass.
                    if (value < vc.Value)
                    {
                        return Color.Transparent;
                    }
                }
                pVc = vc;
            }
            if (t1 != null)
            {
                // By this point t0.Value <= value < t1.Value, so the divisor is positive and
                // deltaUnit lies in [0, 1). With red at 0 and blue at 10, a value of 2.5 gives
                // 0.25, so red is 191.25 and blue is 63.75, which round to (191, 0, 64).
                double deltaUnit = (value - t0.Value) / (t1.Value - t0.Value);
                double r0 = (1 - deltaUnit) * t0.Color.R;
                double g0 = (1 - deltaUnit) * t0.Color.G;
                double b0 = (1 - deltaUnit) * t0.Color.B;
                double r1 = deltaUnit * t1.Color.R;
                double g1 = deltaUnit * t1.Color.G;
                double b1 = deltaUnit * t1.Color.B;
                // The three-argument FromArgb gives full opacity, so any alpha in the stop colors
                // is dropped.
                return Color.FromArgb((int)Math.Round(r0 + r1, 0), (int)Math.Round(g0 + g1), (int)Math.Round(b0 + b1));
            }
            else
            {
                // Reached when no stop is above the value, which means the value is at or beyond
                // the last stop. It is also reached for NaN, because every comparison with NaN is
                // false.
                return ColorArray[ColorArray.Count - 1].Color;
            }
        }
    }
}
