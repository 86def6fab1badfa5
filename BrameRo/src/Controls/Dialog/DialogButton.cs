using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using BrameRo.Properties;
using BrameRo.Utilities;

namespace BrameRo.Controls.Dialog
{
	public class DialogButton : DialogChildBase
	{
		#region Enumerations
		#endregion

		#region Constants and Variables

		/// <summary>
		/// When true, each MouseClick flips _checked and repaints the parent, so the button acts as
		/// a toggle.
		/// </summary>
		private bool _autoCheck = true;

		private bool _checked = false;

		private int _cornerSize = 4;
		/// <summary>
		/// Added to DialogHoverOpacity when drawing the checked look, and the sum is capped at 255.
		/// </summary>
		private int _checkedOpacityMin = 0;
		private bool _mousedown;
		private bool _click = false;

		/// <summary>
		/// Current alpha of the click flash. ButtonClick resets it to _clickOpacityMax, and each
		/// timer tick lowers it by _clickOpacityStep until it reaches 0.
		/// </summary>
		private int _clickOpacity = 0;
		private int _clickOpacityMin = 0;
		private int _clickOpacityMax = 0;
		private int _clickOpacityStep = 0;

		private int _defaultOpacity = 0;
		private int _checkedOpacity = 0;

		private AnimationEvent _animEvent;
		private int _animStep = 0;

		/// <summary>
		/// Vertical shift added to the top of the unchecked, hover and checked rectangles; the
		/// clicked and mouse-down looks ignore it.
		/// </summary>
		private int _buttonAnimationOffset = 0;
		private System.ComponentModel.IContainer components;
		private Timer timerAnim;

		#endregion

		#region Properties

		/// <summary>
		/// With max 255 and step 25, the fade reaches 0 on the 11th tick (255 - 25*10 = 5, then -20
		/// is clamped to 0). At the 33 ms timer interval that is about 363 ms.
		/// </summary>
		public DialogButton()
		{
			InitializeComponent();

			_click = false;
			_clickOpacityMin = 0;
			_clickOpacityMax = 255;
			_clickOpacityStep = 25;
			_clickOpacity = _clickOpacityMax;
			_animStep = 0;
			_animEvent = AnimationEvent.kNone;
		}

		#endregion

		#region Event Handlers


		public void DialogButton_Load(object sender, EventArgs e)
		{
		}

		public bool AutoCheckOnClick
		{
			get { return _autoCheck; }
			set
			{
				_autoCheck = value;
			}
		}

		public int CornerSize
		{
			get { return _cornerSize; }
			set { _cornerSize = value; }
		}

		public int ButtonAnimationOffset
		{
			get { return _buttonAnimationOffset; }
			set { _buttonAnimationOffset = value; }
		}

		public int DefaultOpacity
		{
			get { return _defaultOpacity;}
			set { _defaultOpacity = value;}
		}

		public int CheckedOpacity
		{
			get { return _checkedOpacity; }
			set { _checkedOpacity = value; }
		}

		public bool Checked
		{
			get { return _checked; }
			set { _checked = value; }
		}

		public int CheckedOpacityMin
		{
			get { return _checkedOpacityMin; }
			set { _checkedOpacityMin = value; }
		}

		public bool IsMouseDown
		{
			get { return _mousedown; }
			set { _mousedown = value; }
		}

		public bool IsClicking
		{
			get { return _click; }
			set { _click = value; }
		}

		public int ClickOpacity
		{
			get {return _clickOpacity;}
		}

		public int ClickOpacityMax
		{
			get {return _clickOpacityMax;}
			set {_clickOpacityMax = value;}
		}

		public int ClickOpacityMin
		{
			get {return _clickOpacityMin;}
			set {_clickOpacityMin = value;}
		}

		public int ClickOpacityStep
		{
			get {return _clickOpacityStep;}
			set {_clickOpacityStep = value;}
		}

		public float ClickFrames
		{
			// The default values give (255 - 0) / 25 = 10.2 frames. The result is a float, so
			// partial frames are kept.
			get{ return (float)(_clickOpacityMax - _clickOpacityMin) / (float)_clickOpacityStep; }
		}


		#endregion

		#region Overridden Methods

		/// <summary>
		/// Mouse-down wins over every other state and is drawn even while the dialog collapses,
		/// shrinks or closes. Otherwise nothing is drawn during collapse or shrink, and the order
		/// is click, then hover, then checked, then unchecked. During closing, each opacity is
		/// scaled by DialogCloseOpacityF; for example, 200 at 0.5 becomes 100.
		/// </summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);

			if (_mousedown)
			{
				DrawMouseDownButton(g, HoverOpacity);
				return;
			}

			if (!IsDialogCollapsing && !IsDialogShrinking)
			{
				if (_click)
				{
					int opacity = _clickOpacity;
					if (IsDialogClosing == true)
						opacity = (int)((float)opacity * (DialogCloseOpacityF));
					DrawClickedButton(g,	opacity);
				}
				else if (IsHovering)
				{
					int opacity = HoverOpacity;
					if (IsDialogClosing == true)
						opacity = (int)((float)opacity * (DialogCloseOpacityF));
					DrawGlassButton(g,		opacity);
				}
				
				else if (_checked)
				{
					// For example, a DialogHoverOpacity of 200 plus a minimum of 80 gives 280,
					// which is capped to 255.
					int opacity=  Math.Min(255, DialogHoverOpacity + _checkedOpacityMin);
					if (IsDialogClosing == true)
						opacity = (int)((float)opacity * (DialogCloseOpacityF));
					DrawCheckedButton(g,	opacity);
				}
				else
				{
					// The unchecked look uses the DefaultOpacity setting.
					int opacity = _defaultOpacity;
					if (IsDialogClosing == true)
						opacity = (int)((float)opacity * (DialogCloseOpacityF));
					DrawUncheckedButton(g, opacity);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Draw layers unchecked button
		/// </summary>
		private void DrawUncheckedButton(Graphics g, int opacity)
		{
			Rectangle rect = HoverBorderRect;
			Rectangle b = new Rectangle(rect.Left, HoverBorderRect.Top + _buttonAnimationOffset, HoverBorderRect.Width, HoverBorderRect.Height);
			// The cap only limits the top end; a negative opacity would pass through unchanged.
			int opacityFinal = Math.Min(255, opacity);

			GraphicsUtility.DrawLayerButton_Unchecked(g, b, opacityFinal);

		}



		/// <summary>
		/// Draws the layered button glow looking button.
		/// </summary>
		private void DrawGlassButton(Graphics g, int opacity)
		{
			Rectangle rect = HoverBorderRect;
			Rectangle b = new Rectangle(rect.Left, HoverBorderRect.Top + _buttonAnimationOffset, HoverBorderRect.Width, HoverBorderRect.Height);
			int opacityFinal = Math.Min(255, opacity);

			GraphicsUtility.DrawLayerButton_Hover(g, b, opacityFinal);
		}

		private void DrawCheckedButton(Graphics g, int opacity)
		{
			Rectangle rect = HoverBorderRect;
			Rectangle b = new Rectangle(rect.Left, HoverBorderRect.Top + _buttonAnimationOffset, HoverBorderRect.Width, HoverBorderRect.Height);
			int opacityFinal = Math.Min(255, opacity);

			GraphicsUtility.DrawLayerButton_Checked(g, b, opacityFinal);
		}

		private void DrawClickedButton(Graphics g, int opacity)
		{
			int opacityFinal = Math.Min(255, opacity);
			// Fill and border share the accent colour at the same alpha. Color.FromArgb throws for
			// an alpha outside 0 to 255, and the Math.Min above only guards the upper bound.
			GraphicsUtility.DrawFilledRoundedRectangle(g, HoverBorderRect,
				Color.FromArgb(opacityFinal, Settings.Default.DialogButtonAccentColor),
				4,
				Color.FromArgb(opacityFinal, Settings.Default.DialogButtonAccentColor),
				_cornerSize);
		}

		private void DrawMouseDownButton(Graphics g, int opacity)
		{
			Rectangle rect = HoverBorderRect;
			// Copies the hover rectangle unchanged, so the pressed look does not move with
			// ButtonAnimationOffset.
			Rectangle b = new Rectangle(rect.X, HoverBorderRect.Y, HoverBorderRect.Width, HoverBorderRect.Height);
			int opacityFinal = Math.Min(255, opacity);

			GraphicsUtility.DrawLayerButton_Click(g, b, opacityFinal);
		}
		#endregion

		#region Event Handlers

		private void DialogButton_MouseUp(object sender, MouseEventArgs e)
		{
			// Acts only when a MouseDown on this button came first.
			if (_mousedown == true)
			{
				_mousedown = false;
				_click = true;

				// At high quality the click flash fades in through the timer. Otherwise _click is
				// cleared at once and the repaint shows no flash.
				if (Settings.Default.GraphicsQuality == GraphicsQuality.kHigh)
				{
					ButtonClick();
				}
				else
				{
					_click = false;
					_Parent.Invalidate(true);
				}
			}
		}

		private void DialogButton_MouseClick(object sender, MouseEventArgs e)
		{
			if (_autoCheck == true)
			{
				_checked = !_checked;
				if (_Parent != null)
				{
					_Parent.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// The parent is invalidated with its children so that Draw runs again and paints the
		/// pressed look.
		/// </summary>
		private void DialogButton_MouseDown(object sender, MouseEventArgs e)
		{
			_mousedown = true;
			_Parent.Invalidate(true);
		}

		/// <summary>
		/// Restarts the fade from full opacity even if a fade is already running. Setting
		/// _animEvent is what makes timerAnim_Tick step the fade.
		/// </summary>
		public void ButtonClick()
		{
			_animStep = 0;
			_animEvent = AnimationEvent.kButtonClick;
			_clickOpacity = _clickOpacityMax;
			timerAnim.Start();
		}

		#endregion

		private void timerAnim_Tick(object sender, EventArgs e)
		{
			switch (_animEvent)
			{
				case AnimationEvent.kButtonClick:
					{
						_clickOpacity -= _clickOpacityStep;
						// Ending the click also clears IsHovering, so the next Draw falls through
						// to the checked or unchecked look. The timer stops here.
						if (_clickOpacity <= 0)
						{
							_clickOpacity = 0;
							_click = false;
							IsHovering = false;
							timerAnim.Stop();
						}
						break;
					}

			}

			// The parent is repainted on every tick, including the last one, so the final state is
			// drawn after the timer stops.
			_animStep++;
			if (_Parent != null)
			{
				_Parent.Invalidate(true);
			}
		}

		/// <summary>
		/// The timer belongs to the components container, which Dispose releases. An interval of 33
		/// ms gives about 30 ticks per second.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerAnim = new Timer(this.components);
			this.SuspendLayout();
			// 
			// timerAnim
			// 
			this.timerAnim.Interval = 33;
			this.timerAnim.Tick += new EventHandler(this.timerAnim_Tick);
			// 
			// DialogButton
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.Cursor = Cursors.Hand;
			this.Name = "DialogButton";
			this.Load += new EventHandler(this.DialogButton_Load);
			this.MouseDown += new MouseEventHandler(this.DialogButton_MouseDown);
			this.MouseClick += new MouseEventHandler(this.DialogButton_MouseClick);
			this.MouseUp += new MouseEventHandler(this.DialogButton_MouseUp);
			this.ResumeLayout(false);
		}
	}
}
