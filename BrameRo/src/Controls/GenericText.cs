/*
 * Draws a text label inside a dialog. Setting Text stores null as "" and repaints the parent
 * dialog. Draw skips the text while the dialog collapses or shrinks; otherwise it draws the text
 * with a black shadow in ForeColor, wrapped or cut according to WrapText.
 */
using System;
using System.Drawing;
using BrameRo.Controls.Dialog;
using BrameRo.Utilities;

namespace BrameRo.Controls
{
    /// <summary>
    /// A label drawn by its dialog: shadowed text in the control's Font and ForeColor, wrapped
    /// at the control's width or cut with an ellipsis per line.
    /// </summary>
    public class GenericText : DialogChildBase
    {
        private string _text;
        private bool _wrapText;

        public GenericText()
        {
            this._text = "";
            this._wrapText = true;
            this.Name = "GenericText";
        }

        public override string Text
        {
            get { return this._text; }
            set
            {
                // Storing "" for null means Draw never receives a null string.
                this._text = value ?? "";
                if (_Parent != null)
                    _Parent.Invalidate(true);
            }
        }

        public bool WrapText
        {
            get { return this._wrapText; }
            // This setter does not repaint, so a change shows only on the next redraw.
            set { this._wrapText = value; }
        }

        public override void Draw(Graphics g)
        {
            base.Draw(g);

            // The base drawing still runs; only the text is left out during these animations.
            if (this.IsDialogCollapsing || this.IsDialogShrinking)
                return;

            StringFormat sf = new StringFormat();
            // A default StringFormat wraps at the rectangle's width; NoWrap with EllipsisCharacter
            // cuts each line instead.
            if (!this._wrapText)
            {
                sf.FormatFlags = StringFormatFlags.NoWrap;
                sf.Trimming = StringTrimming.EllipsisCharacter;
            }
            GraphicsUtility.DrawShadowedString(g, this.Font, this.ControlRectF, this._text, Color.Black, this.ForeColor, sf);
            sf.Dispose();
        }
    }
}
