/*
 * A one-line text box that its parent dialog draws. It keeps its own text and caret index, edits
 * them from key and mouse events, and calls _Parent.Invalidate so Draw repaints it. While focused,
 * a one-second timer blinks the caret. Enter raises Submit and then clears the text, and
 * Left/Right move the caret through OnPreviewKeyDown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrameRo.Controls.Dialog;
using BrameRo.Utilities;
using BrameRo.Properties;

namespace BrameRo.Controls
{
	public class TextEntry : DialogChildBase
	{
		public event EmptyEventHandler Submit;

		private System.ComponentModel.IContainer components;

		private string _text = null;
		private Timer _timerCaret = null;
		private bool _caret = false;
		/// <summary>
		/// Index of the caret in _text: 0 is before the first character and _text.Length is after
		/// the last.
		/// </summary>
		private int _caretPos;
		private RectangleF _caretRect;

		#region Standard Component Methods
		protected override void Dispose(bool disposing)
		{
			// The timer is stopped before disposal so no further ticks invalidate the parent.
			_timerCaret.Stop();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TextEntry
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.ImeMode = System.Windows.Forms.ImeMode.On;
			this.Name = "TextEntry";
			this.Size = new Size(111, 22);
			this.Load += new System.EventHandler(this.TextEntry_Load);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TextEntry_MouseDown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextEntry_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextEntry_KeyDown);
			this.ResumeLayout(false);
		}
		
		public TextEntry()
		{
			InitializeComponent();

			_text = "";
			_timerCaret = new Timer();
			// The caret is shown for one second and hidden for one second.
			_timerCaret.Interval = 1000;
			_timerCaret.Tick += new System.EventHandler(_timerCaret_Tick);
		}

		private void _timerCaret_Tick(object sender, EventArgs e)
		{
			_caret = !_caret;
			// Drawing is done by the parent, so the parent is invalidated rather than this
			// control.
			_Parent.Invalidate();
		}

		public int CaretPosition { get { return _caretPos; } set { _caretPos = value; } }
		/// <summary>
		/// Setting Text leaves CaretPosition unchanged.
		/// </summary>
		public override string Text { get { return _text; } set { _text = value; _Parent.Invalidate(); } }

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			_caret = true;
			_timerCaret.Start();
			_Parent.Invalidate();
		}
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			_timerCaret.Stop();
			_caret = false;
			_Parent.Invalidate();
		}

		public override void Draw(Graphics g)
		{
			SolidBrush sb = new SolidBrush(Color.Black);
			Pen p = new Pen(ForeColor);

			base.Draw (g);

			try
			{
				GraphicsUtility.DrawFilledRoundedRectangle(g, ControlRect, Color.FromArgb(80, Color.Black), 1, Color.FromArgb(80, Color.Black), 2);

				// Create the text rectangle
				StringFormat format = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
				// The text is centered vertically. For example, Height 22 and Font.Height 13 give
				// (22-13)/2 = 4 in integer math, so the text sits 6 pixels below the top.
				PointF location = new PointF(ControlRect.Left + 3, ControlRect.Top + 2 + (Height - Font.Height)/2);
				RectangleF textRect = new RectangleF(location, g.MeasureString(_text, Font, location, format));
				// The caret's x is the text's left plus the measured width of the characters
				// before the caret. A failed measurement is logged and the previous caret
				// rectangle is kept.
				try
				{
					// Create the caret rectangle
					_caretRect = new RectangleF(textRect.Left + g.MeasureString(_text.Substring(0, _caretPos), Font, textRect.Location, format).Width, textRect.Top, 0, Font.Height);
				}
				catch (Exception ex)
				{
					ErrorUtility.LogError(new Exception("Error placing cursor.", ex));
				}
				
				// Keep it in bounds
				if (textRect.Right > ControlRect.Right - 6 && _caretPos == _text.Length)
				{
					// When the caret is at the end and the text passes 6 pixels short of the right
					// edge, the text is shifted left. For example, a right edge of 111 and text
					// ending at 120 shift it by 15, and the caret follows the text's end.
					textRect.X = textRect.Left - (textRect.Right - ControlRect.Right + 6);
					_caretRect.X = textRect.Right;
				}

				// Fill inside if focused
				if (Focused)
				{
					GraphicsUtility.DrawFilledRoundedRectangle(g, ControlRect, ForeColor, 1, Color.FromArgb(140, Color.Black), 2);
				}

				// Draw the text
				Brush fontBrush = new SolidBrush(Color.White);
				g.DrawString(_text, Font, fontBrush, textRect, format);
				fontBrush.Dispose();

				// Draw a caret
				if (_caret)
				{
					// The caret is a vertical line from 2 pixels above the text top to its bottom.
					g.DrawLine(p, _caretRect.Left, _caretRect.Top - 2, _caretRect.Left, _caretRect.Bottom);
				}
			
				// Clean up
				format.Dispose();
				
				sb.Dispose();
				p.Dispose();
			}
			catch (Exception ex)
			{
				ErrorUtility.LogError(new Exception("General error in Draw().", ex));
			}
		}

		private void TextEntry_Load(object sender, EventArgs e)
		{
			// On load the caret is placed after any existing text.
			if (_text != null)
				_caretPos = _text.Length;
			else
				_caretPos = 0;
		}

		private void TextEntry_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Back:
					// Backspace removes the character before the caret. SuppressKeyPress stops
					// KeyPress from also inserting the key's character.
					if (_caretPos > 0 && _caretPos <= _text.Length)
					{
						_text = _text.Remove(_caretPos - 1, 1);
						_caretPos--;
					}
					e.SuppressKeyPress = true;
					break;

				case Keys.Return:
					// The text is cleared only after Submit handlers have run, so they can still
					// read Text. Without a handler, Enter changes nothing.
					if (Submit != null)
					{
						Submit();
						_caretPos = 0;
						_text = "";
					}
					e.SuppressKeyPress = true;
					break;

				case Keys.Home:
					_caretPos = 0;
					e.SuppressKeyPress = true;
					break;

				case Keys.End:
					_caretPos = _text.Length;
					e.SuppressKeyPress = true;
					break;

				case Keys.Delete:
					// Delete removes the character after the caret and leaves the caret where it
					// is.
					if (_caretPos < _text.Length)
						_text = _text.Remove(_caretPos, 1);
					e.SuppressKeyPress = true;
					break;

				case Keys.V:
					// Pasted text is appended at the end whatever the caret position, and the
					// caret is not moved.
					if (e.Modifiers == Keys.Control)
					{
						_text += Clipboard.GetText();
						e.SuppressKeyPress = true;
					}
					break;
			}

			// SuppressKeyPress doubles as the signal that a handled key needs a repaint.
			if (e.SuppressKeyPress)
				_Parent.Invalidate();
		}

		private void TextEntry_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				// Each typed character goes in at the caret, which then advances by one even if
				// the insertion threw.
				if (_caretPos == _text.Length)
				{
					// Add to the end
					_text += e.KeyChar;
				}
				else
				{
					// Insert into the middle
					_text = _text.Insert(_caretPos, e.KeyChar.ToString());
				}
			}
			catch (Exception) {}
			_caretPos++;

			_Parent.Invalidate();
		}

		/// <summary>
		/// Marking Left/Right as input keys makes them reach this control. This is done only when
		/// the caret can move, so at either end the key keeps its default handling.
		/// </summary>
		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Left:
					if (_caretPos > 0)
					{
						_caretPos--;
						_Parent.Invalidate();
						e.IsInputKey = true;
					}
					break;

				case Keys.Right:
					if (_caretPos < _text.Length)
					{
						_caretPos++;
						_Parent.Invalidate();
						e.IsInputKey = true;
					}
					break;
			}
		}

		private void TextEntry_MouseDown(object sender, MouseEventArgs e)
		{
			Graphics g = CreateGraphics();

			StringFormat format = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
			// A click past the text's measured width puts the caret at the end. Otherwise the
			// caret advances while the next prefix still fits left of the click. For example, with
			// "abc" and prefix widths 7, 14 and 21, a click at x=10 stops after "a", at index 1.
			SizeF textRect = g.MeasureString(_text, Font, e.X, format);

			if (e.X > textRect.Width)
				_caretPos = _text.Length;
			else
			{
				_caretPos = 0;
				while (_caretPos < _text.Length && g.MeasureString(_text.Substring(0, _caretPos + 1), Font, PointF.Empty, format).Width <= e.X)
					_caretPos++;
			}

			format.Dispose();
			g.Dispose();
			_Parent.Invalidate();
		}
	}
}
