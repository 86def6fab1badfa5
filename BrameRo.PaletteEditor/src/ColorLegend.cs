/*
 * Draws a palette as a vertical gradient bar with value ticks. SetPalette stores the palette and
 * repaints. The Paint handler then walks the palette's color entries from last to first, drawing
 * ticks, value labels and gradient bands on the right of the bar. It then marks the standard
 * values on the left, overlays the filter block, and outlines the bar last. GetVertical maps each
 * value to a y coordinate through the palette's GetPercent, so every tick and band uses the same
 * scale.
 */
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrameRo.PaletteEditor
{
    /// <summary>
    /// A vertical legend that shows a contour palette as a color gradient with value ticks.
    /// </summary>
    public partial class ColorLegend : UserControl
    {
        #region Private Variables

        /// <summary>
        /// Null until SetPalette is called; painting draws nothing while it is null.
        /// </summary>
        private ContourPalette _palette;
        /// <summary>
        /// Values marked on the left of the bar; any that fall outside the palette's minimum to
        /// maximum range are skipped when painting.
        /// </summary>
        private List<double> _standardValues;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the color legend
        /// </summary>
        public ColorLegend()
        {
            InitializeComponent();
            _palette = null;
            _standardValues = new List<double>();
        }

        public void SetPalette(ContourPalette palette)
        {
            _palette = palette;
            // Refresh repaints at once, so the legend shows the new palette without waiting for
            // another invalidation.
            Refresh();
        }

        /// <summary>
        /// Assigning a new list does not repaint; the values appear at the next paint.
        /// </summary>
        public List<double> StandardValues
        {
            get { return _standardValues; }
            set { _standardValues = value; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Draws the palette gradient, its value ticks, the standard values and the filter indicator.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">A PaintEventArgs relating to the control being drawn.</param>
        private void ColorLegend_Paint(object sender, PaintEventArgs e)
        {
            if (_palette == null) return;
            if (DesignMode) return;
            Graphics g = e.Graphics;

            var textPen = new Pen(ForeColor);
            var textBrush = new SolidBrush(ForeColor);
            var format = new StringFormat();
            format.Trimming = StringTrimming.EllipsisCharacter;

            // The bar is 40 pixels wide, centred horizontally, with a 5-pixel margin above and
            // below; GetVertical uses the same margins, so ticks line up with the bar's top and
            // bottom edges.
            var r = new Rectangle((Width - 40) / 2, 5, 40, Height - 10);
            if (_palette.ColorArray.Count == 0)
            {
                g.DrawString("No values specified.", Font, textBrush, r);
                return;
            }
            RectangleF upperRect = Rectangle.Empty;
            Color upperColor = Color.Transparent;
            double upperValue = double.MinValue;
            Rectangle previousShape = Rectangle.Empty;
            // Transparency is a percentage turned into an alpha byte, e.g. 50 gives 127.5, which
            // rounds to 128; this alpha is applied to every band color.
            int alpha = (int)Math.Round(_palette.Transparency / 100.0 * 255.0, 0);
            Brush lastBrush = null;
            var arrowPen = new Pen(new SolidBrush(Color.FromArgb(alpha, _palette.OutlineColor)), (float)_palette.OutlineWidth);
            // Each pass needs the previous entry's value, color and label rectangle, held in the
            // upper variables, so these are updated only at the end of the loop body.
            for (int i = _palette.ColorArray.Count - 1; i >= 0; i--)
            {
                ValueColor vc = _palette.ColorArray[i];

                // The Arrow + tickmarks
                PointF start = new PointF(r.Right, GetVertical(vc.Value));
                PointF end = new PointF(r.Right + 4, start.Y);
                g.DrawLine(textPen, start, end);
                // The label sits right of the tick, vertically centred on it, and spans to the
                // control's right edge.
                var textArea = new RectangleF(r.Right + 5, start.Y - Font.Height / 2, Width - (r.Right + 5), Font.Height);
                // A label that overlaps the previous entry's label is skipped, though its tick is
                // still drawn; upperRect is updated even for skipped labels, so each label is
                // compared only with the entry just before it.
                if (upperRect == Rectangle.Empty || !textArea.IntersectsWith(upperRect))
                {
                    g.DrawString(vc.Value.ToString(), Font, textBrush, textArea, format);    
                }

                // The background color
                if (previousShape != Rectangle.Empty)
                {
                    // The first pass only records a zero-height shape at the bar's top; from the
                    // second pass on, the band runs from one pixel below the previous entry's y
                    // down to this entry's y.
                    var newShape = new Rectangle(r.Left, (int)Math.Round(GetVertical(upperValue), 0) + 1, r.Width, (int)Math.Round(GetVertical(vc.Value) - GetVertical(upperValue), 0));
                    // A zero or negative height, when two entries map to the same row or run in
                    // the other order, leaves that band unfilled.
                    if (newShape.Height > 0)
                    {
                        // The brush rectangle extends one pixel past the band on each side so
                        // every filled row lies inside the gradient span; at 90 degrees the color
                        // runs from the previous entry's color at the top to this entry's at the
                        // bottom.
                        var lgRect = new Rectangle(newShape.Left, newShape.Top - 1, newShape.Width, newShape.Height + 2);
                        lastBrush = new LinearGradientBrush(lgRect, Color.FromArgb(alpha, upperColor), Color.FromArgb(alpha, vc.Color), 90);
                        g.FillRectangle(lastBrush, newShape);
                    }
                    previousShape = newShape;
                }
                else
                {
                    previousShape = new Rectangle(r.Left, r.Top, r.Width, 0);
                }
                upperRect = textArea;
                upperValue = vc.Value;
                upperColor = vc.Color;
            }

            // Standard Values
            upperRect = Rectangle.Empty;
            // Standard-value labels go left of the bar and are right-aligned so they end just
            // before their ticks.
            format.Alignment = StringAlignment.Far;
            for (int i = _standardValues.Count - 1; i >= 0; i--)
            {
                double standard = _standardValues[i];
                if (standard < _palette.MinimumValue || standard > _palette.MaximumValue) continue;
                PointF start = new PointF(r.Left, GetVertical(standard));
                PointF end = new PointF(r.Left - 4, start.Y);
                g.DrawLine(textPen, start, end);
                var textArea = new RectangleF(0, start.Y - Font.Height / 2, r.Left - 5, Font.Height);
                if (upperRect == Rectangle.Empty || !textArea.IntersectsWith(upperRect))
                {
                    g.DrawString(standard.ToString(), Font, textBrush, textArea, format);
                }
                upperRect = textArea;
            }

            // Filter Handicap indicator
            if (_palette.Filter > double.MinValue)
            {
                // A Filter equal to double.MinValue counts as unset; otherwise the area from the
                // filter's y down to the bar's bottom is filled with the text color and crossed
                // with white diagonals.
                int top = (int)Math.Round(GetVertical(_palette.Filter), 0);
                // Height - top - 6 puts the block's bottom one pixel above the bar outline, which
                // is drawn at Height - 5.
                var handicap = new Rectangle(r.Left + 1, top, r.Width - 1, Height - top - 6);
                g.FillRectangle(textBrush, handicap);
                var borderpen = new Pen(Color.White);
                var borderRect = new Rectangle(handicap.Left, handicap.Top + 1, handicap.Width - 1, handicap.Height - 1);
                g.DrawRectangle(borderpen, borderRect);
                g.DrawLine(borderpen, borderRect.Location, new Point(borderRect.Right, borderRect.Bottom));
                g.DrawLine(borderpen, new Point(borderRect.X, handicap.Bottom), new Point(borderRect.Right, borderRect.Top));
                borderpen.Dispose();
            }
            // Drawn after the fills so the outline stays visible over the gradient and the filter
            // block.
            g.DrawRectangle(textPen, r);
            if (lastBrush != null) lastBrush.Dispose();
            arrowPen.Dispose();
            format.Dispose();
            textPen.Dispose();
            textBrush.Dispose();
        }

        /// <summary>
        /// Maps a value to y: a GetPercent of 1 lands at 5, the bar's top, and 0 at Height - 5;
        /// e.g. with Height 280 and a percent of 0.5, 270 * 0.5 = 135, plus 5 gives 140.
        /// </summary>
        private float GetVertical(double value)
        {
            double height = Height - 10;
            double ypercent = 1 - _palette.GetPercent(value);
            return (float)(Math.Round(height * ypercent, 0) + 5);
        }

        #endregion
    }
}
