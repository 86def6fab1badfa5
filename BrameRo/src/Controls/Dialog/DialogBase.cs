/*
 * Draws a rounded, fading dialog frame with a title and a row of control-box icons (close,
 * collapse, shrink, pop-out, lock), and animates its own shrink, grow, collapse, expand, show and
 * close transitions. Mouse handlers track which icon rectangle is under the pointer, turn a press
 * into a click flag, and act on release, either by starting a transition or by raising an event
 * for the owner. Two timers drive behaviour over time: timerAnim steps whichever AnimationEvent is
 * active every 33 ms and repaints, and timerBorderHide fades the frame out 500 ms after the
 * pointer leaves. SetRectangleSizes derives every layout rectangle from the size, insets, state
 * and enabled icons, and must run again whenever any of those change, as the resize,
 * location-change and animation-end paths do. Painting reads the shared opacity fields and state
 * flags, and DialogChildBase children are drawn and resized by calls from this control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes.Layers;
using BrameRo.Forms;

namespace BrameRo.Controls.Dialog
{
    /// <summary>
    /// BaseState records the settled layout, while the _shrinking and _collapsing flags mark a
    /// transition in progress and take precedence over the state when painting. Hover, click and
    /// enabled flags are kept per icon. An icon's hit rectangle is only meaningful after
    /// SetRectangleSizes has run for the current state and the current set of enabled icons.
    /// </summary>
    public class DialogBase : UserControl
    {
        private const int WS_EX_NOACTIVATE = 0x08000000;
        /// <summary>
        /// Added to the extended window style in CreateParams. With this style, Windows paints
        /// sibling windows that lie beneath this control before painting the control itself.
        /// </summary>
        private const int WS_EX_TRANSPARENT = 0x20;
        private const int WS_EX_TOOLWINDOW = 0x00000080;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Animation clock, ticking every 33 ms as set in InitializeComponent. Each transition
        /// method starts it, and the matching end condition in timerAnim_Tick stops it.
        /// </summary>
        private System.Windows.Forms.Timer timerAnim;
        /// <summary>
        /// Hover-out delay: started when the pointer leaves, stopped on any re-entry, and after 500
        /// ms its tick calls FadeOut. It is protected so subclasses can start or stop it
        /// themselves.
        /// </summary>
        protected System.Windows.Forms.Timer timerBorderHide;

        /// <summary>
        /// delegate for hiding dialog
        /// </summary>
        public event EmptyEventHandler CloseButtonClicked;

        /// <summary>
        /// delegate for popping out dialog to its own window
        /// </summary>
        public event EventHandler PopOutDialog;

        /// <summary>
        /// Delegate for setting the parent form's opacity
        /// </summary>
        public delegate void OpacityEventHandler(int opacity);
        /// <summary>
        /// Raised with the current hover opacity, but only when the parent is a DialogForm. It
        /// fires after an instant fade in FadeIn or FadeOut and after every animation tick.
        /// </summary>
        public event OpacityEventHandler SetFormOpacity;

        /// <summary>
        /// Delegate to notify dialog the lock button was clicked
        /// </summary>
        public event EmptyEventHandler LockClicked;

        /// <summary>
        /// Raised at the very start of FadeIn, before its early return. Listeners therefore hear
        /// about every FadeIn call, even when the opacity is already at its maximum and nothing
        /// animates.
        /// </summary>
        public event EmptyEventHandler HoverIn;
        /// <summary>
        /// Raised at the start of every FadeOut call, whether the fade is animated or instant.
        /// </summary>
        public event EmptyEventHandler HoverOut;

        /// <summary>
        /// Shared process-wide buffering context. Its MaximumBuffer is reset to one pixel more than
        /// the control size before every allocation.
        /// </summary>
        private BufferedGraphicsContext context;      
        /// <summary>
        /// Off-screen buffer matching the client size. It is reallocated on each non-empty resize
        /// and handed to subclasses through BackBuffer.
        /// </summary>
        private BufferedGraphics backbuffer;  

        /// <summary>
        /// Bounds in the parent's coordinates, refreshed only while the state is ExpandedNormal.
        /// After a shrink or collapse it therefore still holds the full-size bounds that GrowDialog
        /// and ExpandDialog restore.
        /// </summary>
        private Rectangle _controlRect;
        /// <summary>
        /// Client area minus the four insets, with one more pixel taken off the width and height.
        /// This is the frame drawn in the expanded and collapsed states.
        /// </summary>
        private Rectangle _hoverRect;
        /// <summary>
        /// Area for child content, starting just below the title and inset a few pixels from the
        /// frame.
        /// </summary>
        private Rectangle _childControlsRect;
        /// <summary>
        /// Title area at the top left of the frame. Its width shrinks by 16 pixels for each enabled
        /// icon in the expanded layout.
        /// </summary>
        private Rectangle _titleRect;

        /// <summary>
        /// Defaults to the control's Name in the constructor, and is painted only in the
        /// ExpandedNormal state.
        /// </summary>
        private string _titleText;
        private bool _hover;
        private int _insetLeft;
        private int _insetRight;
        private int _insetTop;
        private int _insetBottom;
        /// <summary>
        /// Settled layout. Painting, icon layout and the MouseUp actions all branch on it.
        /// </summary>
        private BaseState _state;

        private bool _closeIconEnabled;
        private bool _closeIconHover;
        private bool _closeIconClick;
        private Rectangle _closeIconRect;
        private bool _closing;          //dialog is closing
        /// <summary>
        /// Fade factor between 0 and 1 used by the control-box show and close fades. ShowFade
        /// counts it up from 0 and scales the saved opacities by it; CloseFade counts it down from
        /// 1 and closes at 0.
        /// </summary>
        private float _closingOpacityF;

        private bool _shrinkIconEnabled;
        private bool _shrinkIconHover;
        private bool _shrinkIconClick;
        private Rectangle _shrinkIconRect;
        /// <summary>
        /// Only StateDirection.Up has a case in the shrink drawing and in the Shrink and Grow
        /// animation steps.
        /// </summary>
        private StateDirection _shrinkDirection;
        private bool _shrinking;
        /// <summary>
        /// Float rectangle so the one-seventh steps taken each animation tick can accumulate
        /// fractional pixels. Rectangle.Round converts it only for drawing.
        /// </summary>
        private RectangleF _shrinkingRect;
        /// <summary>
        /// Full-size frame, refreshed from the insets while expanded. The shrink animation starts
        /// here and the grow animation ends here.
        /// </summary>
        private Rectangle _shrinkingRectMax;
        /// <summary>
        /// Caller-supplied target of the shrink. Its size becomes the control size once shrunken,
        /// and the shrunken icons are stacked along its right edge.
        /// </summary>
        private Rectangle _shrinkingRectMin;

        private bool _collapseIconEnabled;
        private bool _collapseIconHover;
        private bool _collapseIconClick;
        private Rectangle _collapseIconRect;
        /// <summary>
        /// Right keeps the dialog's right edge in place while it narrows. Every other value places
        /// the strip at the left edge in SetRectangleSizes.
        /// </summary>
        private StateDirection _collapseDirection;
        private bool _collapsing;
        /// <summary>
        /// Float rectangle animated between the max and min collapse rectangles in one-seventh
        /// steps.
        /// </summary>
        private RectangleF _collapsingRect;
        /// <summary>
        /// Only the width supplied by the caller is kept; SetRectangleSizes rebuilds its position
        /// and height from the max rectangle while the dialog is expanded.
        /// </summary>
        private Rectangle _collapsingRectMin;
        /// <summary>
        /// Full-size frame used as the start of a collapse and the end of an expand.
        /// </summary>
        private Rectangle _collapsingRectMax;

        private bool _lockIconEnabled;
        private bool _lockIconHover;
        private bool _lockIconClick;
        private Rectangle _lockIconRect;
        /// <summary>
        /// Selects between the locked and unlocked lock images. A click on the lock icon does not
        /// change it; the click only raises LockClicked.
        /// </summary>
        private bool _locked;

        private bool _popOutIconEnabled;
        private bool _popOutIconHover;
        private bool _popOutIconClick;
        private Rectangle _popOutIconRect;

        /// <summary>
        /// Transition that timerAnim is currently stepping. Starting another transition overwrites
        /// it, so only one runs at a time.
        /// </summary>
        private AnimationEvent _animEvent;
        /// <summary>
        /// Reset when a transition starts and incremented on every tick.
        /// </summary>
        private int _animStep;
        /// <summary>
        /// Alpha of the frame border, and, together with _controlBoxOpacity, of the icons and
        /// title. Fades move it between _hoverOpacityMin and _hoverOpacityMax by _hoverOpacityStep
        /// per tick.
        /// </summary>
        private int _hoverOpacity;
        private int _hoverOpacityMax;
        private int _hoverOpacityMin;
        private int _hoverOpacityStep;

        /// <summary>
        /// Set to 255 minus HoverOpacityMax. Added to the hover opacity, it makes the control box
        /// fully opaque exactly when the hover opacity reaches its maximum.
        /// </summary>
        private int _controlBoxOpacity;
        private int _borderOpacityBonus;

        /// <summary>
        /// Snapshots taken by ShowFade. They are the targets that the control-box fade-in scales up
        /// to and restores at its end.
        /// </summary>
        private int _fadeInHoverOpacity;
        private int _fadeInBorderOpacityBonus;
        private int _fadeInControlBoxOpacity;

        /// <summary>
        /// When true, Draw returns at once. ShowFade clears it.
        /// </summary>
        private bool _paintNothing;
        /// <summary>
        /// When true, leaving the dialog or a hooked child does not start the hide timer, so the
        /// frame stays faded in.
        /// </summary>
        private bool _keepVisible;

        #region Dispose, InitializeComponent

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container owns both timers, so disposing it releases them along with
            // the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Creates both timers inside the components container and wires the mouse, resize and
        /// location handlers to this control. The constructor must call it first, because the
        /// buffer allocation that follows reads the Width and Height it sets (229 by 390).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerBorderHide = new System.Windows.Forms.Timer(this.components);
            this.timerAnim = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerBorderHide
            // 
            this.timerBorderHide.Interval = 500;
            this.timerBorderHide.Tick += new System.EventHandler(this.timerBorderHide_Tick);
            // 
            // timerAnim
            // 
            this.timerAnim.Interval = 33;
            this.timerAnim.Tick += new System.EventHandler(this.timerAnim_Tick);
            // 
            // DialogBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "DialogBase";
            this.Size = new System.Drawing.Size(229, 390);
            this.Load += new System.EventHandler(this.DialogBase_Load);
            this.LocationChanged += new System.EventHandler(this.DialogBase_LocationChanged);
            this.MouseLeave += new System.EventHandler(this.DialogBase_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DialogBase_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DialogBase_MouseDown);
            this.Resize += new System.EventHandler(this.DialogBase_Resize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DialogBase_MouseUp);
            this.MouseEnter += new System.EventHandler(this.DialogBase_MouseEnter);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public DialogBase()
        {
            InitializeComponent();

            // Sets the buffer maximum one pixel larger than the control before allocating a buffer
            // of exactly Width by Height. DialogBase_Resize repeats the same steps on every size
            // change.
            context = BufferedGraphicsManager.Current;
            context.MaximumBuffer = new Size((this.Width) + 1, (this.Height) + 1);
            this.backbuffer = context.Allocate(this.CreateGraphics(), new Rectangle(0, 0, this.Width, this.Height));

            this._paintNothing = false;
                
            // InitializeComponent has just set Name, so a dialog shows its control name until
            // TitleText is assigned.
            this._titleText = this.Name;
                
            // Only the close icon is enabled by default; subclasses or owners turn the others on
            // through the CB*Enabled properties.
            this._closeIconEnabled = true;
            this._shrinkIconEnabled = false;
            this._collapseIconEnabled = false;
            this._popOutIconEnabled = false;
            this._lockIconEnabled = false;
            this._state = BaseState.ExpandedNormal;

            this._hover = false;
            this._closeIconHover = false;
            this._closeIconClick = false;
            this._shrinkIconHover = false;
            this._shrinkIconClick = false;
            this._collapseIconHover = false;
            this._collapseIconClick = false;
            this._popOutIconHover = false;
            this._popOutIconClick = false;
            this._lockIconHover = false;
            this._lockIconClick = false;

            this._animStep = 0;
            this._animEvent = AnimationEvent.None;
            // At this point _hoverOpacityMin still has its default of 0, so the dialog starts
            // fully faded. Setting HoverOpacityMin later does not move the current opacity.
            this._hoverOpacity = this._hoverOpacityMin;

            // Runs with all insets still zero. Setting the Inset properties afterwards does not
            // relayout by itself; the next resize or location change does.
            SetRectangleSizes();

            // The base class has added no controls of its own at this point. A subclass must call
            // this again after adding its children for their events to be forwarded.
            SetChildControlEvents();
        }

        private void DialogBase_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Forwards MouseEnter and MouseLeave from every DialogChildBase child, and from that
        /// child's direct children, to this dialog's handlers. Moving the pointer onto child
        /// content fires a leave, which starts the hide timer, then an enter, which stops it, so
        /// the dialog stays shown. Each call adds the handlers again, so calling it twice makes
        /// every enter and leave run twice.
        /// </summary>
        protected void SetChildControlEvents()
        {
            foreach (Control c in this.Controls)
            {
                if (c is DialogChildBase)
                {
                    c.MouseEnter += new EventHandler(DialogBase_MouseEnter);
                    c.MouseLeave += new EventHandler(DialogBase_MouseLeave);

                    // Every child of a DialogChildBase is hooked, whatever its control type.
                    foreach (Control cc in c.Controls)
                    {
                        cc.MouseEnter += new EventHandler(DialogBase_MouseEnter);
                        cc.MouseLeave += new EventHandler(DialogBase_MouseLeave);
                    }
                }
            }
        }

        #region Layout Properties

        /// <summary>
        /// Rebuilds the layout rectangles from the size, insets, state and enabled icons. Example
        /// with the default 229 by 390 size, zero insets and only the close icon: _hoverRect is
        /// (0,0,228,389), and iconRight is 228 - 18 = 210, so close sits at (210,4,16,16).
        /// titleRight is 228 - 5 - 16 = 207, making the title (5,5,203,font height).
        /// </summary>
        private void SetRectangleSizes()
        {
            this._hoverRect = new Rectangle(this._insetLeft, this._insetTop, this.Width - this._insetLeft - this._insetRight - 1, this.Height - this._insetTop - this._insetBottom - 1);

            // The full-size bounds and max rectangles are captured only in the expanded state.
            // This keeps them intact while the control is shrunken or collapsed and its size no
            // longer reflects the full dialog.
            if (this._state == BaseState.ExpandedNormal)
            {
                this._controlRect = new Rectangle(this.Location, this.Size);

                this._shrinkingRectMax = new Rectangle(this._insetLeft, this._insetTop, this.Width - this._insetLeft - this._insetRight - 1,
                    this.Height - this._insetTop - this._insetBottom - 1);

                this._collapsingRectMax = new Rectangle(this._insetLeft, this._insetTop, this.Width - this._insetLeft - this._insetRight - 1,
                    this.Height - this._insetTop - this._insetBottom - 1);

                // For Right, the strip hugs the right edge: with Max.Right 228 and a minimum width
                // of 30, it starts at 228 + 2 - 30 = 200. For any other direction it shares the
                // left edge of the max rectangle.
                if (this._collapseDirection == StateDirection.Right)
                    this._collapsingRectMin = new Rectangle(this._collapsingRectMax.Right + 2 - this._collapsingRectMin.Width, this._collapsingRectMax.Top,
                        this._collapsingRectMin.Width, this._collapsingRectMax.Height);
                else
                    this._collapsingRectMin = new Rectangle(this._collapsingRectMax.Left,
                        this._collapsingRectMax.Top, this._collapsingRectMin.Width, this._collapsingRectMax.Height);

            }

            // Starts 5 pixels in from the frame width, and loses 16 pixels for each icon placed in
            // the expanded layout.
            int titleRight = this._hoverRect.Width - 5;
            int iconRight;

            switch (this._state)
            {
                case BaseState.ExpandedNormal:
                    // Icons are laid out right to left in the fixed order close, collapse, shrink,
                    // pop-out, lock, each 16 pixels left of the previous one and 4 pixels below
                    // the frame top. A disabled icon keeps its old rectangle, but only enabled
                    // icons are hit-tested or drawn.
                    iconRight = this._hoverRect.Width - 18;
                    
                    if (this._closeIconEnabled)
                    {
                        titleRight = titleRight - 16;
                        this._closeIconRect = new Rectangle(iconRight, this._hoverRect.Top + 4, 16, 16);
                        iconRight = iconRight - 16;
                    }
                    if (this._collapseIconEnabled)
                    {
                        titleRight = titleRight - 16;
                        this._collapseIconRect = new Rectangle(iconRight, this._hoverRect.Top + 4, 16, 16);
                        iconRight = iconRight - 16;
                    }
                    if (this._shrinkIconEnabled)
                    {
                        titleRight = titleRight - 16;
                        this._shrinkIconRect = new Rectangle(iconRight, this._hoverRect.Top + 4, 16, 16);
                        iconRight = iconRight - 16;
                    }
                    if (this._popOutIconEnabled)
                    {
                        titleRight = titleRight - 16;
                        this._popOutIconRect = new Rectangle(iconRight, this._hoverRect.Top + 4, 16, 16);
                        iconRight = iconRight - 16;
                    }
                    if (this._lockIconEnabled)
                    {
                        titleRight = titleRight - 16;
                        this._lockIconRect = new Rectangle(iconRight, this._hoverRect.Top + 4, 16, 16);
                        iconRight = iconRight - 16;
                    }

                    break;

                // In the shrunken layout, the icons are stacked vertically near the right edge of
                // the minimum rectangle, with close on top and shrink 16 pixels below it.
                case BaseState.Shrunken:
                    iconRight = this._shrinkingRectMin.Right - 18;
                    int top = this._shrinkingRectMin.Top + 7;

                    if (this._closeIconEnabled)
                    {
                        this._closeIconRect = new Rectangle(iconRight, top, 16, 16);
                        top += 16;
                    }
                    if (this._shrinkIconEnabled)
                    {
                        this._shrinkIconRect = new Rectangle(iconRight, top, 16, 16);
                    }

                    break;

                // The collapsed layout places only the collapse icon, near the top-left corner of
                // the frame.
                case BaseState.Collapsed:
                    if (this._collapseIconEnabled)
                    {
                        this._collapseIconRect = new Rectangle(this._hoverRect.Left + 6, this._hoverRect.Top + 4, 16, 16);
                    }

                    break;
            }

             // The title height follows the configured dialog font. The child area starts 4 pixels
             // under the title and leaves 6 pixels on each side of the frame.
             this._titleRect = new Rectangle(this._hoverRect.Left + 5, this._hoverRect.Top + 5, titleRight - 4, Properties.Settings.Default.DialogFont.Height);
             this._childControlsRect = new Rectangle(this._titleRect.Left + 1, this._titleRect.Bottom + 4, this._hoverRect.Width - 12, this._hoverRect.Height - this._titleRect.Bottom - 10);
        }

        /// <summary>
        /// Dialog's full size location on screen (for animating control boxes when activated
        /// </summary>
        public Rectangle ControlRect
        {
            get { return this._controlRect; }
        }

        /// <summary>
        /// Opacity for rendering the background content (fade transition)
        /// </summary>
        public int HoverOpacity
        {
            get { return this._hoverOpacity; }
        }

        /// <summary>
        /// Opacity for rendering the control boxes
        /// </summary>
        public int ControlBoxOpacity
        {
            get { return this._controlBoxOpacity; }
        }

        /// <summary>
        /// The maximum opacity value for rendering the background content
        /// </summary>
        public int HoverOpacityMax
        {
            // Also fixes the control-box opacity at 255 minus the maximum. Example: a maximum of
            // 200 gives 55, so icons drawn at hover opacity 50 get alpha 105, and at 200 they get
            // exactly 255.
            get { return this._hoverOpacityMax; }
            set
            {
                this._hoverOpacityMax = value;
                this._controlBoxOpacity = 255 - this._hoverOpacityMax;
            }
        }

        /// <summary>
        /// The minimum opacity value for rendering the background content
        /// </summary>
        public int HoverOpacityMin
        {
            get { return this._hoverOpacityMin; }
            set { this._hoverOpacityMin = value; }
        }

        /// <summary>
        /// Bonus opacity value added to Hover Border
        /// </summary>
        public int BorderOpacityBonus
        {
            get { return this._borderOpacityBonus; }
            set
            {
                if ((this._borderOpacityBonus + this._hoverOpacityMax) < 256)
                    this._borderOpacityBonus = value;
            }
        }

        /// <summary>
        /// Number of HoverFrames (transition) - Calculated by:
        /// (HoverOpacityMax - HoverOpacityMin) / HoverOpacityStep
        /// </summary>
        public int HoverFrames
        {
            // Integer division truncates. Example: max 200, min 50 and step 30 give 150 / 30 = 5.
            // A step of 0 throws DivideByZeroException.
            get { return (this._hoverOpacityMax - this._hoverOpacityMin) / this._hoverOpacityStep; }
        }

        /// <summary>
        /// The rate at which the transition occurs from HoverOpacityMin -> HoverOpacityMax
        /// </summary>
        public int HoverOpacityStep
        {
            // Amount added or removed on each 33 ms fade tick. It must be positive for the fade-in
            // and fade-out ticks ever to reach their limits and stop the timer.
            get { return this._hoverOpacityStep; }
            set { this._hoverOpacityStep = value; }
        }

        public bool IsHovering
        {
            get { return this._hover; }
        }

        /// <summary>
        /// Indicates wheter or not the Dialog is closing
        /// </summary>
        public bool IsClosing
        {
            get { return this._closing; }
            set { this._closing = value; }
        }

        /// <summary>
        /// used in CloseFade()
        /// </summary>
        public float CloseOpacityF
        {
            get { return this._closingOpacityF; }
            set { this._closingOpacityF = value; }
        }

        #region DialogBase Settings

        /// <summary>
        /// Title of the dialog displayed in the control box on the left
        /// </summary>
        public string TitleText
        {
            // Setting the text does not invalidate, so the new title appears at the next repaint.
            get { return this._titleText; }
            set { this._titleText = value; }
        }

        /// <summary>
        /// Whether or not the Control box Close button is enabled
        /// </summary>
        public bool CBCloseEnabled
        {
            // None of the CB*Enabled setters relayout. Icon rectangles are recomputed only by
            // SetRectangleSizes, which runs on resize, on location change and at the end of a grow
            // or expand.
            get { return this._closeIconEnabled; }
            set { this._closeIconEnabled = value; }
        }

        /// <summary>
        /// Whether or not the Control box Shrink button is enabled
        /// </summary>
        public bool CBShrinkEnabled
        {
            get { return this._shrinkIconEnabled; }
            set { this._shrinkIconEnabled = value; }
        }

        /// <summary>
        /// The direction that the Dialog should shrink
        /// </summary>
        public StateDirection CBShrinkDirection
        {
            get { return this._shrinkDirection; }
            set { this._shrinkDirection = value; }
        }

        /// <summary>
        /// Whether or not the Control box Collapse button is enabled
        /// </summary>
        public bool CBCollapseEnabled
        {
            get { return this._collapseIconEnabled; }
            set { this._collapseIconEnabled = value; }
        }

        /// <summary>
        /// The direction that the dialog should collapse to 
        /// </summary>
        public StateDirection CBCollapseDirection
        {
            // The collapse and expand animation steps only handle Left and Right.
            get { return this._collapseDirection; }
            set { this._collapseDirection = value; }
        }
        

        /// <summary>
        /// Whether or not the Control box PopOut button is enabled
        /// </summary>
        public bool CBPopOutEnabled
        {
            get { return this._popOutIconEnabled; }
            set { this._popOutIconEnabled = value; }
        }

        /// <summary>
        /// Whether or not the Control box Lock button is enabled
        /// </summary>
        public bool CBLockEnabled
        {
            get { return this._lockIconEnabled; }
            set { this._lockIconEnabled = value; }
        }
        
        /// <summary>
        /// Indicates whether or not the Dialog is locked
        /// </summary>
        public bool Locked
        {
            // Changes only which lock image DrawControlBox picks, and does not repaint.
            get { return this._locked; }
            set { this._locked = value; }
        }

        /// <summary>
        /// The current state of the dialog - the layout displayed
        /// </summary>
        public BaseState State
        {
            // Setting the state directly neither relayouts nor repaints the control.
            get { return this._state; }
            set { this._state = value; }
        }

        /// <summary>
        /// The current state subdirection. ie: State is Shrunken, then direction will show
        /// the direction that the dialog shrunk (opposite when growing) The same goes for
        /// the Collapsed state.
        /// </summary>
        public StateDirection Direction
        {
            // Returns the direction of the transition that produced the current state; Up is
            // returned for every other state.
            get
            {
                switch (this._state)
                {
                    case BaseState.Shrunken:
                        return this._shrinkDirection;
                    case BaseState.Collapsed:
                        return this._collapseDirection;
                }
                return StateDirection.Up;
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Buffer reallocated on each resize, so a subclass should read it again rather than keep a
        /// reference across size changes.
        /// </summary>
        protected BufferedGraphics BackBuffer
        {
            get { return this.backbuffer; }
        }
        /// <summary>
        /// Virtual so subclasses can report a different content area than the one SetRectangleSizes
        /// computes.
        /// </summary>
        public virtual System.Drawing.Rectangle ChildControlsRect
        {
            get { return this._childControlsRect; }
        }
        public Rectangle HoverBorderRect
        {
            get { return this._hoverRect; }
        }
        protected Rectangle ControlBoxRect
        {
            get { return this._titleRect; }
        }
        /// <summary>
        /// Read by SetRectangleSizes and by the collapsed-width calculation. Setting an inset does
        /// not relayout by itself.
        /// </summary>
        public int InsetTop
        {
            get { return this._insetTop; }
            set { this._insetTop = value; }
        }
        public int InsetBottom
        {
            get { return this._insetBottom;  }
            set { this._insetBottom = value; }
        }
        public int InsetLeft
        {
            get { return this._insetLeft; }
            set { this._insetLeft = value; }
        }
        public int InsetRight
        {
            get { return this._insetRight; }
            set { this._insetRight = value; }
        }
        public bool IsShrinking
        {
            get { return this._shrinking; }
        }
        /// <summary>
        /// Client-coordinate target of the shrink. After shrinking, the control takes its size and
        /// moves to (0,0) in its parent.
        /// </summary>
        public Rectangle ShrinkingRectangleMin
        {
            get { return this._shrinkingRectMin; }
            set { this._shrinkingRectMin = value; }
        }
        /// <summary>
        /// Only the width matters; SetRectangleSizes repositions the rectangle against the max
        /// rectangle while the dialog is expanded.
        /// </summary>
        public Rectangle CollapsingRectangleMin
        {
            get { return this._collapsingRectMin;  }
            set { this._collapsingRectMin = value; }
        }
        public RectangleF CollapsingRectangle
        {
            get { return this._collapsingRect; }
            set { this._collapsingRect = value; }
        }

        public bool IsCollapsing
        {
            get { return this._collapsing; }
        }

        /// <summary>
        /// When true, Draw draws nothing at all; OnPaint still clears the surface with the
        /// container colour.
        /// </summary>
        public bool PaintNothing
        {
            get { return this._paintNothing; }
            set { this._paintNothing = value; }
        }

        /// <summary>
        /// WinForms reads this when the window handle is created, so the transparent extended style
        /// applies from creation onward.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams baseParams = base.CreateParams;
                baseParams.ExStyle |= WS_EX_TRANSPARENT;
                return baseParams;
            }
        }

        #region Paint

        /// <summary>
        /// Left empty so no default background erase happens; OnPaint clears the whole surface
        /// itself before drawing.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            
        }

        /// <summary>
        /// Hidden controls skip painting. Otherwise the quality settings are applied and the
        /// surface is cleared with the container colour, so each frame is drawn from scratch.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!this.Visible)
                return;

            Graphics g = e.Graphics;
            GraphicsUtility.SetGraphicsQuality(g, Properties.Settings.Default.GraphicsQuality);

            g.Clear(Properties.Settings.Default.DialogContainerColor);

            Draw(g);
        }
        
        /// <summary>
        /// Virtual entry point for all dialog drawing. Precedence is: PaintNothing, then a running
        /// shrink, then a running collapse, then the settled frame when hover opacity is above 0,
        /// and otherwise children only.
        /// </summary>
        protected virtual void Draw(Graphics g)
        {
            if (this._paintNothing)
                return;

            // In the designer the hover opacity is forced to its maximum. Outlines of the frame,
            // the title (cyan) and the child area (yellow) are drawn with the icons, and normal
            // drawing then continues on top.
            if (this.DesignMode)
            {
                this._hoverOpacity = this._hoverOpacityMax;

                GraphicsUtility.DrawRoundedRectangle(g, this._hoverRect, Color.White, 1, 5);
                g.DrawRectangle(new Pen(Color.Cyan), this._titleRect);
                g.DrawRectangle(new Pen(Color.Yellow), this._childControlsRect);
                DrawControlBox(g);
            }

            // During a shrink or collapse only the animated frame is drawn; children, icons and
            // title are left out until the transition ends.
            if (this._shrinking)
            {
                this.DrawDialog(g, Rectangle.Round(this._shrinkingRect));
            }
            else if (this._collapsing)
            {
                this.DrawDialog(g, Rectangle.Round(this._collapsingRect));
            }
            else if (this._hoverOpacity > 0)
            {
                // Settled and at least partly visible: the frame for the current state, then the
                // children, with the control box drawn last so it stays on top. At opacity 0 the
                // frame is skipped and only the children are drawn.
                Rectangle rc = this.GetBaseStateRect();

                this.DrawDialog(g, rc);
                this.DrawChildControls(g);
                this.DrawControlBox(g);
            }
            else
                this.DrawChildControls(g);
        }

        private bool DrawBackground(Graphics g)
        {
            g.Clear(Properties.Settings.Default.DialogContainerColor);
            return false;
        }
        
        /// <summary>
        /// The shrunken state uses the caller's minimum rectangle. The expanded and collapsed
        /// states, and any other value, use the inset frame.
        /// </summary>
        protected Rectangle GetBaseStateRect()
        {
            switch (this._state)
            {
                case BaseState.ExpandedNormal:
                    return this._hoverRect;
                case BaseState.Shrunken:
                    return this._shrinkingRectMin;
                case BaseState.Collapsed:
                    return this._hoverRect;
            }
            return this._hoverRect;
        }

        /// <summary>
        /// While a transition runs, every corner gets the same treatment. Settled collapsed and
        /// shrunken states pass their own CornerAdjust value to both the fill and the border.
        /// </summary>
        protected void DrawDialog(Graphics g, Rectangle rc)
        {
            if (this._collapsing || _shrinking)
            {
                DrawDialogFill(g, rc, CornerAdjust.All);
                DrawDialogBorder(g, rc, CornerAdjust.All);
                return;
            }

            if (this._state == BaseState.Collapsed)
            {
                DrawDialogFill(g, rc, CornerAdjust.RightAndBottom);
                DrawDialogBorder(g, rc, CornerAdjust.RightAndBottom);
            }
            else if (this._state == BaseState.Shrunken)
            {
                DrawDialogFill(g, rc, CornerAdjust.LeftAndBottom);
                DrawDialogBorder(g, rc, CornerAdjust.LeftAndBottom);
            }
            else
            {
                DrawDialogFill(g, rc, CornerAdjust.All);
                DrawDialogBorder(g, rc, CornerAdjust.All);
            }
        }

        /// <summary>
        /// Convenience overload: fills the frame for the current state using CornerAdjust.All.
        /// </summary>
        protected void DrawDialogFill(Graphics g)
        {
            Rectangle rc = this.GetBaseStateRect();
            DrawDialogFill(g, rc, CornerAdjust.All);
        }
        /// <summary>
        /// Gradient fill from the configured colours and angle, with corner radius 5. The outline
        /// colours are transparent and have zero width, so only the fill shows.
        /// </summary>
        protected void DrawDialogFill(Graphics g, Rectangle rc, CornerAdjust cornerType)
        {
            GraphicsUtility.DrawFilledRoundedRectangle(g, rc,
                Color.Transparent, Color.Transparent, 0.0F, 0,
                Properties.Settings.Default.DialogFillColor, Properties.Settings.Default.DialogGradientColor, Properties.Settings.Default.DialogGradientAngle, 5, cornerType);
        }
        /// <summary>
        /// The border alpha is the hover opacity plus the bonus, capped at 255. Example: hover 200
        /// with bonus 80 gives 280, which is capped to 255.
        /// </summary>
        protected void DrawDialogBorder(Graphics g, Rectangle rc, CornerAdjust cornerType)
        {
            GraphicsUtility.DrawRoundedRectangle(g, rc, Color.FromArgb(Math.Min(255, this._hoverOpacity + this._borderOpacityBonus), Properties.Settings.Default.DialogBorderColor), 1, 5);
        }

        /// <summary>
        /// Every icon uses alpha min(255, hover + control-box opacity). For each icon, the click
        /// image wins over the hover image, which wins over the plain image. Click images are
        /// tinted with the click colour, the others with the border colour.
        /// </summary>
        protected void DrawControlBox(Graphics g)
        {
            // The close icon is drawn only in the expanded layout, even though the shrunken layout
            // also places a close rectangle.
            if (this._state == BaseState.ExpandedNormal && this._closeIconEnabled)
            {
                if (this._closeIconClick)
                    GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CloseIcon_Click, this._closeIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogClickColor);
                else if (this._closeIconHover)
                    GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CloseIcon_Hover, this._closeIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                else
                    GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CloseIcon, this._closeIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
            }
            if (this._collapseIconEnabled)
            {
                // While expanded, the image matches the collapse direction. Once collapsed, the
                // opposite arrow is used. In any other state no collapse image is drawn.
                if (this._collapseIconClick)
                    switch (this._collapseDirection)
                    {
                        case StateDirection.Left:
                            if (this._state == BaseState.ExpandedNormal)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseLeftIcon_Click, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogClickColor);
                            else if (this._state == BaseState.Collapsed)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseRightIcon_Click, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogClickColor);
                            break;
                        case StateDirection.Right:
                            if (this._state == BaseState.ExpandedNormal)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseRightIcon_Click, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogClickColor);
                            else if (this._state == BaseState.Collapsed)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseLeftIcon_Click, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogClickColor);
                            break;
                    }
                else if (this._collapseIconHover)
                    switch (this._collapseDirection)
                    {
                        case StateDirection.Left:
                            if (this._state == BaseState.ExpandedNormal)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseLeftIcon_Hover, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                            else if (this._state == BaseState.Collapsed)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseRightIcon_Hover, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                            break;
                        case StateDirection.Right:
                            if (this._state == BaseState.ExpandedNormal)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseRightIcon_Hover, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                            else if (this._state == BaseState.Collapsed)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseLeftIcon_Hover, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                            break;
                    }
                else
                    switch (this._collapseDirection)
                    {
                        case StateDirection.Left:
                            if (this._state == BaseState.ExpandedNormal)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseLeftIcon, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), BrameRo.Properties.Settings.Default.DialogBorderColor);
                            else if (this._state == BaseState.Collapsed)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseRightIcon, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), BrameRo.Properties.Settings.Default.DialogBorderColor);
                            break;
                        case StateDirection.Right:
                            if (this._state == BaseState.ExpandedNormal)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseRightIcon, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), BrameRo.Properties.Settings.Default.DialogBorderColor);
                            else if (this._state == BaseState.Collapsed)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_CollapseLeftIcon, this._collapseIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), BrameRo.Properties.Settings.Default.DialogBorderColor);
                            break;
                    }
            }
            if (this._shrinkIconEnabled)
            {
                // Only the Up direction has images. Click and hover images are shown only while
                // expanded or shrunken, but the plain Grow image is used for every state other
                // than expanded.
                if (this._shrinkIconClick)
                    switch (this._shrinkDirection)
                    {
                        case StateDirection.Up:
                            if (this._state == BaseState.ExpandedNormal)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_ShrinkUpperLeftIcon_Click, this._shrinkIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogClickColor);
                            else if (this._state == BaseState.Shrunken)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_GrowUpperLeftIcon_Click, this._shrinkIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogClickColor);
                            break;
                    }
                else if (this._shrinkIconHover)
                    switch (this._shrinkDirection)
                    {
                        case StateDirection.Up:
                            if (this._state == BaseState.ExpandedNormal)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_ShrinkUpperLeftIcon_Hover, this._shrinkIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                            else if (this._state == BaseState.Shrunken)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_GrowUpperLeftIcon_Hover, this._shrinkIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                            break;
                    }
                else
                    switch (this._shrinkDirection)
                    {
                        case StateDirection.Up:
                            if (this._state == BaseState.ExpandedNormal)
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_ShrinkUpperLeftIcon, this._shrinkIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                            else
                                GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_GrowUpperLeftIcon, this._shrinkIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                            break;
                    }
            }
            if (this._popOutIconEnabled)
            {
                if (this._popOutIconClick)
                    GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_PopOutIcon_Click, this._popOutIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogClickColor);
                else if (this._popOutIconHover)
                    GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_PopOutIcon_Hover, this._popOutIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                else
                    GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_PopOutIcon, this._popOutIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
            }
            if (this._lockIconEnabled)
            {
                // The locked flag chooses between two image sets, and within a set the click,
                // hover and plain images are chosen in the usual order.
                if (this._locked)
                {
                    if (this._lockIconClick)
                        GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_LockIcon_Locked_Click, this._lockIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogClickColor);
                    else if (this._lockIconHover)
                        GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_LockIcon_Locked_Hover, this._lockIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                    else
                        GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_LockIcon_Locked, this._lockIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                }
                else
                {
                    if (this._lockIconClick)
                        GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_LockIcon_Unlocked_Click, this._lockIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogClickColor);
                    else if (this._lockIconHover)
                        GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_LockIcon_Unlocked_Hover, this._lockIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                    else
                        GraphicsUtility.DrawTransparentImage(g, Properties.Resources.Dialog_LockIcon_Unlocked, this._lockIconRect, Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor);
                }
            
            }

            // The title is painted only while expanded, as an outlined string with a black fill
            // and the border colour. It uses the same alpha as the icons.
            if (this._state == BaseState.ExpandedNormal)
            {
                SolidBrush drawBrush = new SolidBrush(Color.FromArgb(Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor));
                StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
                sf.Trimming = StringTrimming.EllipsisCharacter;
                
                GraphicsUtility.DrawOutlinedString(g, Properties.Settings.Default.DialogFont,
                    this.ControlBoxRect, this._titleText,
                    Color.FromArgb(Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Color.Black),
                    Color.FromArgb(Math.Min(255, this._hoverOpacity + this._controlBoxOpacity), Properties.Settings.Default.DialogBorderColor));

                sf.Dispose();
                drawBrush.Dispose();
            }
        }

        /// <summary>
        /// Each DialogChildBase draws itself onto this control's Graphics, in the order the
        /// children appear in Controls. Other control types are not drawn here.
        /// </summary>
        protected virtual void DrawChildControls(Graphics g)
        {
            foreach (Control c in this.Controls)
                if (c is DialogChildBase)
                    (c as DialogChildBase).Draw(g);
        }
        
        #endregion

        #region Form Events

        /// <summary>
        /// Rebuilds the buffer and layout for the new size. Errors are logged rather than thrown,
        /// so the control stays alive with whatever steps completed.
        /// </summary>
        private void DialogBase_Resize(object sender, EventArgs e)
        {
            // Breadcrumb naming the current step, so the logged error says which step failed.
            string test = "[msg]";

            try
            {
                test = "checking height";
                // A zero dimension leaves the previous buffer and rectangles untouched.
                if (this.Height == 0 || this.Width == 0)
                    return;

                {
                    if (this.backbuffer != null)
                    {
                        test = "disposing backbuffer";
                        this.backbuffer.Dispose();
                        this.backbuffer = null;
                    }

                    test = "setting max buffer";
                    // The maximum is raised to the new size plus one before allocating, so the
                    // Width by Height request fits within it.
                    this.context.MaximumBuffer = new Size((this.Width) + 1, (this.Height) + 1);
                    test = "allocating new backbuffer";
                    this.backbuffer = this.context.Allocate(this.CreateGraphics(), new Rectangle(0, 0, this.Width, this.Height));

                    test = "SetRectangleSizes()";
                    // Rectangles are recomputed before the children are resized, so children that
                    // read the dialog's layout see the new values.
                    this.SetRectangleSizes();
                    test = "ResizeChildControls()";
                    this.ResizeChildControls();
                }

            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error Creating BackBuffer for " + this.Name + " [" + test + "]", ex));
            }
        }

        /// <summary>
        /// _controlRect records the control's Location. The transition methods set the state to
        /// Shrunken or Collapsed before moving the control, so a move in those states does not
        /// overwrite the saved full-size bounds.
        /// </summary>
        private void DialogBase_LocationChanged(object sender, EventArgs e)
        {
            SetRectangleSizes();
        }
        #endregion
        
        /// <summary>
        /// Hover's dialog - fading in if transitions are turned off
        /// </summary>
        public virtual void DisplayDialog()
        {
            // Cancels a pending hide and clears any stale icon highlight. It then shows the
            // control if it is hidden and fades in, or just repaints when already hovering.
            this.timerBorderHide.Stop();
            this._popOutIconHover = false;
            this._lockIconHover = false;
            this._closeIconHover = false;
            this._collapseIconHover = false;
            this._shrinkIconHover = false;

            if (!this.Visible)
                this.Show();
            if (!this._hover)
            {
                this._hover = true;
                this.FadeIn();
            }
            else
                this.Invalidate(true);
        }

        /// <summary>
        /// Same as the mouse-enter handler, except that icon hover flags are left as they are.
        /// </summary>
        public void ControlEnter()
        {
            this.timerBorderHide.Stop();

            if (!this._hover)
            {
                this._hover = true;
                this.FadeIn();
            }
        }

        /// <summary>
        /// Starts the 500 ms hide delay unless KeepVisible is set.
        /// </summary>
        public void ControlLeave()
        {
            if (!this._keepVisible)
                this.timerBorderHide.Start();
        }

        /// <summary>
        /// Public so SetChildControlEvents can attach it to child controls. Each entry cancels a
        /// pending hide, clears the icon hover flags and fades in if not already hovering.
        /// </summary>
        public void DialogBase_MouseEnter(object sender, EventArgs e)
        {
            this.timerBorderHide.Stop();

            this._popOutIconHover = false;
            this._lockIconHover = false;
            this._closeIconHover = false;
            this._collapseIconHover = false;
            this._shrinkIconHover = false;

            if (!this._hover)
            {
                this._hover = true;
                this.FadeIn();
            }
        }

        public bool KeepVisible
        {
            get { return this._keepVisible; }
            set { this._keepVisible = value; }
        }

        /// <summary>
        /// Starting an already running timer is harmless, so repeated leaves from child controls
        /// still end in a single delayed FadeOut.
        /// </summary>
        public void DialogBase_MouseLeave(object sender, EventArgs e)
        {
            if (!this._keepVisible)
                this.timerBorderHide.Start();
        }

        /// <summary>
        /// The cursor is reset to the default on every move and set back to the hand over any
        /// enabled icon. Entering an icon invalidates only that icon's rectangle, and leaving it
        /// invalidates the rectangle once when the flag is cleared.
        /// </summary>
        private void DialogBase_MouseMove(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;

            if (this._closeIconEnabled && !(this._state == BaseState.Shrunken))
            {
                if (this._closeIconRect.Contains(e.Location))
                {
                    this._closeIconHover = true;
                    this.Cursor = Cursors.Hand;
                    this.Invalidate(this._closeIconRect);
                }
                else
                {
                    if (this._closeIconHover)
                    {
                        this._closeIconHover = false;
                        this.Invalidate(this._closeIconRect);
                    }
                }
            }
            if (this._collapseIconEnabled)
            {
                if (this._collapseIconRect.Contains(e.Location))
                {
                    this._collapseIconHover = true;
                    this.Cursor = Cursors.Hand;
                    this.Invalidate(this._collapseIconRect);
                }
                else
                {
                    if (this._collapseIconHover)
                    {
                        this._collapseIconHover = false;
                        this.Invalidate(this._collapseIconRect);
                    }
                }
            }
            if (this._shrinkIconEnabled)
            {
                if (this._shrinkIconRect.Contains(e.Location))
                {
                    this._shrinkIconHover = true;
                    this.Cursor = Cursors.Hand;
                    this.Invalidate(this._shrinkIconRect);
                }
                else
                {
                    if (this._shrinkIconHover)
                    {
                        this._shrinkIconHover = false;
                        this.Invalidate(this._shrinkIconRect);
                    }
                }
            }
            if (this._popOutIconEnabled)
            {
                if (this._popOutIconRect.Contains(e.Location))
                {
                    this._popOutIconHover = true;
                    this.Cursor = Cursors.Hand;
                    this.Invalidate(this._popOutIconRect);
                }
                else
                {
                    if (this._popOutIconHover)
                    {
                        this._popOutIconHover = false;
                        this.Invalidate(this._popOutIconRect);
                    }
                }
            }
            if (this._lockIconEnabled)
            {
                if (this._lockIconRect.Contains(e.Location))
                {
                    this._lockIconHover = true;
                    this.Cursor = Cursors.Hand;
                    this.Invalidate(this._lockIconRect);
                }
                else
                {
                    if (this._lockIconHover)
                    {
                        this._lockIconHover = false;
                        this.Invalidate(this._lockIconRect);
                    }
                }
            }
        }

        /// <summary>
        /// Only the first hovered icon, in the order close, collapse, shrink, pop-out, lock, gets
        /// its click flag. Nothing acts until MouseUp.
        /// </summary>
        private void DialogBase_MouseDown(object sender, MouseEventArgs e)
        {
            if (this._closeIconHover)
            {
                this._closeIconClick = true;
                this.Invalidate(this._closeIconRect);
                return;
            }
            if (this._collapseIconHover)
            {
                this._collapseIconClick = true;
                this.Invalidate(this._collapseIconRect);
                return;
            }
            if (this._shrinkIconHover)
            {
                this._shrinkIconClick = true;
                this.Invalidate(this._shrinkIconRect);
                return;
            }
            if (this._popOutIconHover)
            {
                this._popOutIconClick = true;
                this.Invalidate(this._popOutIconRect);
                return;
            }
            if (this._lockIconHover)
            {
                this._lockIconClick = true;
                this.Invalidate(this._lockIconRect);
            }
        }

        /// <summary>
        /// Acts on whichever click flag MouseDown set, playing the button sound when enabled and
        /// clearing the flag before acting. The action runs on release even if the pointer has left
        /// the icon, because only the flag is checked.
        /// </summary>
        private void DialogBase_MouseUp(object sender, MouseEventArgs e)
        {
            if (this._closeIconClick)
            {
                if (Properties.Settings.Default.SoundEffects)
                    SoundUtility.ButtonClicked();

                this._closeIconClick = false;
                // Starts the animated or instant close; either way it ends by raising
                // CloseButtonClicked.
                this.CloseFade();
            }

            if (this._collapseIconClick)
            {
                if (Properties.Settings.Default.SoundEffects)
                    SoundUtility.ButtonClicked();

                this._collapseIconClick = false;

                // Collapsing toggles between expanded and collapsed. A collapse click while
                // shrunken changes nothing.
                switch (this._state)
                {
                    case BaseState.ExpandedNormal:
                        this.CollapseDialog();
                        break;
                    case BaseState.Collapsed:
                        this.ExpandDialog();
                        break;
                }
            }
            if (this._shrinkIconClick)
            {
                if (Properties.Settings.Default.SoundEffects)
                    SoundUtility.ButtonClicked();

                this._shrinkIconClick = false;

                // Shrinking toggles between expanded and shrunken. A shrink click while collapsed
                // changes nothing.
                switch (this._state)
                {
                    case BaseState.ExpandedNormal:
                        this.ShrinkDialog();
                        break;

                    case BaseState.Shrunken:
                        this.GrowDialog();
                        break;
                }
            }
            if (this._popOutIconClick)
            {
                if (Properties.Settings.Default.SoundEffects)
                    SoundUtility.ButtonClicked();

                this._popOutIconClick = false;

                // Pop-out and lock do no work here; they only raise their events for the owner.
                if (this.PopOutDialog != null)
                    this.PopOutDialog(this, EventArgs.Empty);
            }
            if (this._lockIconClick)
            {
                if (Properties.Settings.Default.SoundEffects)
                    SoundUtility.ButtonClicked();

                this._lockIconClick = false;

                if (this.LockClicked != null)
                    this.LockClicked();
            }
        }
        
        /// <summary>
        /// Passes the settled state and its direction to every DialogChildBase so each child can
        /// lay itself out.
        /// </summary>
        protected virtual void ResizeChildControls()
        {
            foreach (Control c in this.Controls)
                if (c is DialogChildBase)
                    (c as DialogChildBase).ResizeChildControls(this._state, this.Direction);
        }

        /// <summary>
        /// Makes the dialog visible, cancels any closing and resets to the expanded state. At high
        /// quality, it fades the frame and control box up from zero to their current values over
        /// successive ticks.
        /// </summary>
        public void ShowFade()
        {
            this.Visible = true;

            this._paintNothing = false;
            
            this._closing = false;
            this._state = BaseState.ExpandedNormal;

            if (Properties.Settings.Default.GraphicsQuality == GraphicsQuality.High)
            {
                this._animEvent = AnimationEvent.ControlBoxFadeIn;
                this._animStep = 0;
                this._closingOpacityF = 0;
                // The current opacities are saved as the fade-in targets, because the ticks
                // overwrite the live fields with scaled copies.
                this._fadeInHoverOpacity = this._hoverOpacity;
                this._fadeInBorderOpacityBonus = this._borderOpacityBonus;
                this._fadeInControlBoxOpacity = this._controlBoxOpacity;
                this.timerAnim.Start();
            }
            else
            {
                // At lower quality no animation runs: the factor jumps to 1 and the opacities stay
                // as they are.
                this._closingOpacityF = 1;
            }
        }
        
        public void CloseFade()
        {
            this.CloseFade(true);
        }
        /// <summary>
        /// At high quality, the fade factor counts down from 1 and the tick sets Closed and raises
        /// CloseButtonClicked at 0. At lower quality this happens immediately. Visibility is not
        /// changed here.
        /// </summary>
        public void CloseFade(bool close)
        {
            if (Properties.Settings.Default.GraphicsQuality == GraphicsQuality.High)
            {
                this._animEvent = AnimationEvent.ControlBoxFadeOut;
                this._animStep = 0;
                this._closingOpacityF = 1;

                this._closing = true;

                this.timerAnim.Start();
            }
            else
            {
                this._closing = false;
                this._state = BaseState.Closed;
                this._closingOpacityF = 0;

                if (this.CloseButtonClicked != null)
                    this.CloseButtonClicked();
            }
        }
        
        /// <summary>
        /// Brings hover opacity to its maximum. At high quality, and when no close is running, the
        /// fade restarts from the minimum and climbs by HoverOpacityStep per tick. Otherwise the
        /// opacity jumps straight to the maximum and the parent form is told at once.
        /// </summary>
        public void FadeIn()
        {
            if (this.HoverIn != null)
                this.HoverIn();

            if (this._hoverOpacity == this._hoverOpacityMax)
                return;

            if (Properties.Settings.Default.GraphicsQuality == GraphicsQuality.High && !this._closing)
            {
                this._animEvent = AnimationEvent.DialogFadeIn;
                this._animStep = 0;

                this._hoverOpacity = this._hoverOpacityMin;

                this.timerAnim.Start();
            }
            else
            {
                this._hoverOpacity = this._hoverOpacityMax;

                if (this.Parent is DialogForm)
                    if (this.SetFormOpacity != null)
                        this.SetFormOpacity(this._hoverOpacity);

                this.Invalidate(true);
            }
        }

        /// <summary>
        /// At high quality, the fade starts from the maximum whatever the current value, and _hover
        /// stays true until the tick reaches the minimum. At lower quality both change immediately.
        /// </summary>
        public void FadeOut()
        {
            if (this.HoverOut != null)
                this.HoverOut();

            if (Properties.Settings.Default.GraphicsQuality == GraphicsQuality.High)
            {
                this._animEvent = AnimationEvent.DialogFadeOut;
                this._animStep = 0;

                this._hoverOpacity = this._hoverOpacityMax;

                this.timerAnim.Start();
            }
            else
            {
                this._hover = false;
                this._hoverOpacity = this._hoverOpacityMin;

                if (this.Parent is DialogForm)
                    if (this.SetFormOpacity != null)
                        this.SetFormOpacity(this._hoverOpacity);
                this.Invalidate(true);
            }
        }
        
        /// <summary>
        /// At high quality, animates from the max rectangle to the min rectangle. Otherwise it
        /// jumps straight to the shrunken layout. In both cases the dialog ends faded to its
        /// minimum opacity, moved to (0,0) and sized to ShrinkingRectangleMin.
        /// </summary>
        private void ShrinkDialog()
        {
            if (Properties.Settings.Default.GraphicsQuality == GraphicsQuality.High)
            {
                this._animEvent = AnimationEvent.Shrink;
                this._animStep = 0;

                this._shrinking = true;
                this._shrinkingRect = this._shrinkingRectMax;
                this.timerAnim.Start();
            }
            else
            {
                this._shrinking = false;
                this._state = BaseState.Shrunken;
                this._hover = false;
                this._hoverOpacity = this._hoverOpacityMin;
                
                this.Location = new Point(0, 0);
                this.Size = this._shrinkingRectMin.Size;
                this.Invalidate(true);

                this.ResizeChildControls();
            }
        }

        /// <summary>
        /// The full-size bounds are restored before animating, so the growing frame has the whole
        /// area to be drawn in.
        /// </summary>
        private void GrowDialog()
        {
            this.Location = this._controlRect.Location;
            this.Size = this._controlRect.Size;

            if (Properties.Settings.Default.GraphicsQuality == GraphicsQuality.High)
            {
                this._animEvent = AnimationEvent.Grow;
                this._animStep = 0;

                this._shrinking = true;
                this._shrinkingRect = this._shrinkingRectMin;
                this.timerAnim.Start();
            }
            else
            {
                this._shrinking = false;
                this._state = BaseState.ExpandedNormal;
                this.Invalidate(true);

                this.ResizeChildControls();
            }
        }

        /// <summary>
        /// At high quality, animates the frame from the max rectangle to the min rectangle.
        /// Otherwise it narrows immediately. Either way the collapsed strip ends at maximum hover
        /// opacity, so it stays fully drawn while not hovered.
        /// </summary>
        private void CollapseDialog()
        {
            if (Properties.Settings.Default.GraphicsQuality == GraphicsQuality.High)
            {
                this._animEvent = AnimationEvent.Collapse;
                this._animStep = 1;

                this._collapsing = true;
                this._collapsingRect = this._collapsingRectMax;
                this.timerAnim.Start();
            }
            else
            {
                this._collapsing = false;
                this._state = BaseState.Collapsed;
                this._hover = false;
                this._hoverOpacity = this._hoverOpacityMax;

                // The new width is the strip width plus the left and right insets. For Right, the
                // control also shifts by the strip's offset. Example: Left 100 and strip Left 200
                // give a new Left of 300.
                this.Width = this._collapsingRectMin.Width + this._insetLeft + this._insetRight;

                if (this._collapseDirection == StateDirection.Right)
                    this.Left += this._collapsingRectMin.Left;

                this.ResizeChildControls();
            }
        }

        /// <summary>
        /// The full-size width and left edge are restored first, so the expanding frame can be
        /// drawn across the whole area.
        /// </summary>
        private void ExpandDialog()
        {
            this.Width = this._controlRect.Width;
            this.Left = this._controlRect.Left;

            if (Properties.Settings.Default.GraphicsQuality == GraphicsQuality.High)
            {
                this._animEvent = AnimationEvent.Expand;
                this._animStep = 0;

                this._collapsing = true;
                this._collapsingRect = this._collapsingRectMin;
                this.timerAnim.Start();
            }
            else
            {
                this._collapsing = false;
                this._state = BaseState.ExpandedNormal;
                this.SetRectangleSizes();

                this.ResizeChildControls();
            }
        }

        /// <summary>
        /// Runs one step of the active transition, and stops the timer when that transition reaches
        /// its end.
        /// </summary>
        private void timerAnim_Tick(object sender, EventArgs e)
        {
            switch (this._animEvent)
            {
                case AnimationEvent.DialogFadeIn:
                    // Climbs by one step per tick and clamps at the maximum. Example: from 50 with
                    // step 30 to 200, it reaches 200 on the fifth tick.
                    this._hoverOpacity += this._hoverOpacityStep;
                    if (this._hoverOpacity >= this._hoverOpacityMax)
                    {
                        this._hoverOpacity = this._hoverOpacityMax;
                        this.timerAnim.Stop();
                    }
                    break;
                case AnimationEvent.DialogFadeOut:
                    // Falls by one step per tick. At the minimum it clamps, clears _hover and
                    // stops the timer.
                    this._hoverOpacity -= this._hoverOpacityStep;
                    if (this._hoverOpacity <= this._hoverOpacityMin)
                    {
                        this._hoverOpacity = this._hoverOpacityMin;
                        this._hover = false;
                        this.timerAnim.Stop();
                    }
                    break;
                case AnimationEvent.Shrink:
                    switch (this._shrinkDirection)
                    {
                        case StateDirection.Up:
                            // Each tick moves the frame and reduces its size by one seventh of the
                            // max-to-min difference, so a shrink takes about seven 33 ms ticks.
                            // Example: widths 228 to 40 shrink by about 26.9 pixels per tick.
                            this._shrinkingRect.Offset(-(float)(this._shrinkingRectMax.Left - this._shrinkingRectMin.Left) / 7F,
                                -(float)(this._shrinkingRectMax.Top - this._shrinkingRectMin.Top) / 7F);

                            this._shrinkingRect.Width = this._shrinkingRect.Width - ((this._shrinkingRectMax.Width - this._shrinkingRectMin.Width) / 7F);
                            this._shrinkingRect.Height = this._shrinkingRect.Height - ((this._shrinkingRectMax.Height - this._shrinkingRectMin.Height) / 7F);
                            this._hoverOpacity = this._hoverOpacity - ((this._hoverOpacityMax - this._hoverOpacityMin) / 7);

                            // Ends only when both width and height have reached the minimum. It
                            // then snaps the opacity to the minimum, the control to the min size
                            // at (0,0), and the children to the shrunken layout.
                            if (this._shrinkingRect.Width <= this._shrinkingRectMin.Width &&
                                this._shrinkingRect.Height <= this._shrinkingRectMin.Height)
                            {
                                this._shrinking = false;
                                this._state = BaseState.Shrunken;

                                this._hoverOpacity = this._hoverOpacityMin;
                                this._hover = false;

                                this.Size = this._shrinkingRectMin.Size;
                                this.Location = new Point(0, 0);
                                this.timerAnim.Stop();

                                this.ResizeChildControls();
                            }
                            break;
                    }
                    break;
                case AnimationEvent.Grow:
                    switch (this._shrinkDirection)
                    {
                        case StateDirection.Up:
                            this._shrinkingRect.Offset((this._shrinkingRectMax.Left - this._shrinkingRectMin.Left) / 7F,
                                (this._shrinkingRectMax.Top - this._shrinkingRectMin.Top) / 7F);

                            this._shrinkingRect.Width = this._shrinkingRect.Width + ((this._shrinkingRectMax.Width - this._shrinkingRectMin.Width) / 7F);
                            this._shrinkingRect.Height = this._shrinkingRect.Height + ((this._shrinkingRectMax.Height - this._shrinkingRectMin.Height) / 7F);

                            // Ends as soon as either dimension reaches the maximum.
                            // SetRectangleSizes then rebuilds every rectangle from the restored
                            // full size.
                            if (this._shrinkingRect.Width >= this._shrinkingRectMax.Width ||
                                this._shrinkingRect.Height >= this._shrinkingRectMax.Height)
                            {
                                this._shrinking = false;
                                this._state = BaseState.ExpandedNormal;

                                this.SetRectangleSizes();

                                this.timerAnim.Stop();

                                this.ResizeChildControls();
                            }
                            break;
                    }
                    break;
                case AnimationEvent.Collapse:
                    switch (this._collapseDirection)
                    {
                        case StateDirection.Right:
                            // Moves the left edge toward the strip's left by one seventh of the
                            // distance while reducing the width by one seventh of the difference,
                            // so the right edge stays roughly in place. Example: moving 200 pixels
                            // and losing 198 pixels shifts the right edge by about 0.3 pixels per
                            // tick.
                            this._collapsingRect.Offset(((float)this._collapsingRectMin.Left - (float)(this._collapsingRectMax.Left)) / 7, 0);

                            this._collapsingRect.Width = this._collapsingRect.Width - (((float)this._collapsingRectMax.Width - (float)this._collapsingRectMin.Width) / 7);
                            this._hoverOpacity = this._hoverOpacity - ((this._hoverOpacityMax - this._hoverOpacityMin) / 7);
                            
                            // If the fade drops below zero, the opacity is reset to the minimum
                            // rather than kept negative.
                            if (this._hoverOpacity < 0)
                                this._hoverOpacity = this._hoverOpacityMin;

                            if (this._collapsingRect.Width <= this._collapsingRectMin.Width)
                            {
                                this._collapsing = false;
                                this._state = BaseState.Collapsed;

                                this._hoverOpacity = this._hoverOpacityMax;

                                this.Width = this._collapsingRectMin.Width + this._insetLeft + this._insetRight;
                                // Shifts the control right by the strip's offset, so the narrowed
                                // control keeps the position of the original right edge.
                                this.Left += this._collapsingRectMin.Left;

                                this.timerAnim.Stop();

                                this.ResizeChildControls();
                            }

                            break;
                        case StateDirection.Left:
                            // A left collapse keeps the left edge fixed and only reduces the
                            // width.
                            this._collapsingRect.Width = this._collapsingRect.Width - (((float)this._collapsingRectMax.Width - (float)this._collapsingRectMin.Width) / 7);
                            if (this._hoverOpacity < 0)
                                this._hoverOpacity = this._hoverOpacityMin;

                            if (this._collapsingRect.Width <= this._collapsingRectMin.Width)
                            {
                                this._collapsing = false;
                                this._state = BaseState.Collapsed;

                                this._hoverOpacity = this._hoverOpacityMax;

                                this.Width = this._collapsingRectMin.Width + this._insetLeft + this._insetRight;

                                this.timerAnim.Stop();

                                this.ResizeChildControls();
                            }

                            break;
                    }
                    break;
                case AnimationEvent.Expand:
                    switch (this._collapseDirection)
                    {
                        case StateDirection.Right:
                            // Mirror of the right collapse: the left edge moves back out while the
                            // width grows, until the full width is reached.
                            this._collapsingRect.Offset(-(((float)this._collapsingRectMin.Left - (float)(this._collapsingRectMax.Left))) / 7, 0);

                            this._collapsingRect.Width = this._collapsingRect.Width + (((float)this._collapsingRectMax.Width - (float)this._collapsingRectMin.Width) / 7);
                            if (this._collapsingRect.Width >= this._collapsingRectMax.Width)
                            {
                                this._collapsing = false;
                                this._state = BaseState.ExpandedNormal;

                                this.SetRectangleSizes();

                                this.timerAnim.Stop();

                                this.ResizeChildControls();
                            }

                            break;
                        case StateDirection.Left:
                            this._collapsingRect.Width = this._collapsingRect.Width + (((float)this._collapsingRectMax.Width - (float)this._collapsingRectMin.Width) / 7);
                            if (this._collapsingRect.Width >= this._collapsingRectMax.Width)
                            {
                                this._collapsing = false;
                                this._state = BaseState.ExpandedNormal;

                                this.SetRectangleSizes();

                                this.timerAnim.Stop();

                                this.ResizeChildControls();
                            }
                            break;
                    }
                    break;
                case AnimationEvent.ControlBoxFadeOut:
                    // Counts the close factor down by 0.2 per tick. At 0 the state becomes Closed,
                    // the timer stops and CloseButtonClicked is raised.
                    this._closingOpacityF = this._closingOpacityF - 0.2F;
                    if (this._closingOpacityF <= 0)
                    {
                        this._closingOpacityF = 0F;
                        this._state = BaseState.Closed;
                        this._closing = false;
                        this.timerAnim.Stop();

                        if (this.CloseButtonClicked != null)
                            this.CloseButtonClicked();
                    }
                    break;
                case AnimationEvent.ControlBoxFadeIn:
                    // Counts the factor up by 0.2 per tick and scales the saved opacities by it.
                    // Example: a saved hover opacity of 200 becomes 40 on the first tick and 80 on
                    // the second.
                    this._closingOpacityF = this._closingOpacityF + 0.2F;

                    this._hoverOpacity = (int)(this._fadeInHoverOpacity * this._closingOpacityF);
                    this._borderOpacityBonus = (int)(this._fadeInBorderOpacityBonus * this._closingOpacityF);
                    this._controlBoxOpacity = (int)(this._fadeInControlBoxOpacity * this._closingOpacityF);

                    // At the end, the exact saved values are restored so that truncation from the
                    // int casts leaves no drift.
                    if (this._closingOpacityF >= 1)
                    {
                        this._closingOpacityF = 1F;
                        this._hoverOpacity = this._fadeInHoverOpacity;
                        this._borderOpacityBonus = this._fadeInBorderOpacityBonus;
                        this._controlBoxOpacity = this._fadeInControlBoxOpacity;
                        this.timerAnim.Stop();
                    }
                    break;
            }

            // After every step the whole control and its children are invalidated, and Update
            // paints them immediately so each frame appears before the next tick. Afterwards a
            // DialogForm parent receives the current hover opacity.
            this._animStep++;
            this.Invalidate(true);
            this.Update();

            if (this.Parent is DialogForm && this.SetFormOpacity != null)
                this.SetFormOpacity(this._hoverOpacity);
        }

        /// <summary>
        /// While a shrink or collapse is running, the timer keeps going and tries again every 500
        /// ms. Once neither is running, it stops and fades out.
        /// </summary>
        private void timerBorderHide_Tick(object sender, EventArgs e)
        {
            if (!this._shrinking && !this._collapsing)
            {
                this.timerBorderHide.Stop();
                this.FadeOut();
            }
        }
    }
}
