using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Controls.Dialog
{
    /// <summary>
    /// Base of the controls that live inside a DialogBase (buttons, text entry, chat log, layer
    /// panels). The dialog draws them in its own paint through Draw, in dialog coordinates
    /// (ControlRect); the child window itself only shows the dialog's picture of its area, so a
    /// child is "self-drawn" by its dialog but still gets its own mouse and keyboard events. Each
    /// child has its own hover fade (HoverOpacityMin to HoverOpacityMax by HoverOpacityStep on a
    /// 33 ms timer) and mirrors the state of the dialog it belongs to.
    /// </summary>
    public class DialogChildBase : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Timer timerHover;

        /// <summary>
        /// The nearest DialogBase above this control, kept after the control is taken out of it
        /// so that late download or timer callbacks still have something to invalidate.
        /// </summary>
        private DialogBase _dialog;
        private DialogBase _invalidatedDialog;

        private Rectangle _controlRect;
        private RectangleF _controlRectF;
        private Rectangle _controlCanvas;
        private Rectangle _hoverRect;
        private Point _locationOffset;

        private AnimationEvent _animEvent;
        private bool _hover;
        private bool _keepVisible;
        private int _hoverOpacity;
        private int _hoverOpacityMin;
        private int _hoverOpacityMax;
        private int _hoverOpacityStep;

        private string _toolTipText;
        private string _toolTipTitle;

        #region Dispose, InitializeComponent

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (this._invalidatedDialog != null)
            {
                this._invalidatedDialog.Invalidated -= new InvalidateEventHandler(Dialog_Invalidated);
                this._invalidatedDialog = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerHover = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerHover
            // 
            this.timerHover.Interval = 33;
            this.timerHover.Tick += new System.EventHandler(this.timerHover_Tick);
            // 
            // DialogChildBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.DoubleBuffered = true;
            this.Name = "DialogChildBase";
            this.ResumeLayout(false);
        }

        #endregion

        public DialogChildBase()
        {
            InitializeComponent();

            this._hoverOpacityMin = 0;
            this._hoverOpacityMax = 255;
            this._hoverOpacityStep = 25;
            this._hoverOpacity = this._hoverOpacityMin;
            this._animEvent = AnimationEvent.None;
            this._locationOffset = Point.Empty;

            SetRectangles();
        }

        #region Parent dialog and its state

        /// <summary>
        /// The DialogBase this control belongs to: the first DialogBase among its parents, so a
        /// LayerButton inside a LayerPanel reaches the LayerDialog.
        /// </summary>
        protected DialogBase _Parent
        {
            get
            {
                for (Control c = this.Parent; c != null; c = c.Parent)
                {
                    if (c is DialogBase)
                    {
                        this._dialog = c as DialogBase;
                        break;
                    }
                }
                return this._dialog;
            }
        }

        public bool IsDialogClosing
        {
            get { return _Parent != null && _Parent.IsClosing; }
        }

        public bool IsDialogCollapsing
        {
            get { return _Parent != null && _Parent.IsCollapsing; }
        }

        public bool IsDialogShrinking
        {
            get { return _Parent != null && _Parent.IsShrinking; }
        }

        public bool IsDialogHovering
        {
            get { return _Parent != null && _Parent.IsHovering; }
        }

        /// <summary>
        /// Fade factor of a closing dialog, 1 at the start of the close and 0 at its end.
        /// </summary>
        public float DialogCloseOpacityF
        {
            get { return _Parent != null ? _Parent.CloseOpacityF : 1F; }
        }

        public int DialogHoverOpacity
        {
            get { return _Parent != null ? _Parent.HoverOpacity : 255; }
        }

        public int DialogControlBoxOpacity
        {
            get { return _Parent != null ? _Parent.ControlBoxOpacity : 0; }
        }

        public BaseState DialogState
        {
            get { return _Parent != null ? _Parent.State : BaseState.ExpandedNormal; }
        }

        #endregion

        #region Geometry

        /// <summary>
        /// Offset added to Location to get dialog coordinates: the position of the container
        /// this control sits in (a LayerPanel for its buttons), or (0, 0) for direct children of
        /// the dialog.
        /// </summary>
        public Point LocationOffset
        {
            get { return this._locationOffset; }
            set { this._locationOffset = value; }
        }

        /// <summary>
        /// Bounds of this control in the coordinates of its dialog, where Draw paints it.
        /// </summary>
        public Rectangle ControlRect
        {
            get { return this._controlRect; }
        }

        public RectangleF ControlRectF
        {
            get { return this._controlRectF; }
        }

        /// <summary>
        /// ControlRect less a 2 pixel margin on every side: where images and text go.
        /// </summary>
        public Rectangle ControlCanvas
        {
            get { return this._controlCanvas; }
        }

        /// <summary>
        /// ControlRect one pixel narrower and lower, so a 1 pixel border drawn on it stays inside
        /// the control.
        /// </summary>
        public Rectangle HoverBorderRect
        {
            get { return this._hoverRect; }
        }

        /// <summary>
        /// Recomputes the dialog-coordinate rectangles from Location, Size and LocationOffset.
        /// Runs on every move and resize; containers call it after changing LocationOffset.
        /// </summary>
        public void SetRectangles()
        {
            this._controlRect = new Rectangle(this.Left + this._locationOffset.X, this.Top + this._locationOffset.Y, this.Width, this.Height);
            this._controlRectF = new RectangleF(this._controlRect.X, this._controlRect.Y, this._controlRect.Width, this._controlRect.Height);
            this._controlCanvas = new Rectangle(this._controlRect.X + 2, this._controlRect.Y + 2, Math.Max(0, this.Width - 4), Math.Max(0, this.Height - 4));
            this._hoverRect = new Rectangle(this._controlRect.X, this._controlRect.Y, Math.Max(0, this.Width - 1), Math.Max(0, this.Height - 1));
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            SetRectangles();
            base.OnLocationChanged(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            SetRectangles();
            base.OnSizeChanged(e);
        }

        #endregion

        #region Hover and tooltip

        public int HoverOpacity
        {
            get { return this._hoverOpacity; }
            set { this._hoverOpacity = value; }
        }

        public int HoverOpacityMin
        {
            get { return this._hoverOpacityMin; }
            set { this._hoverOpacityMin = value; }
        }

        public int HoverOpacityMax
        {
            get { return this._hoverOpacityMax; }
            set { this._hoverOpacityMax = value; }
        }

        public int HoverOpacityStep
        {
            get { return this._hoverOpacityStep; }
            set { this._hoverOpacityStep = value; }
        }

        public bool IsHovering
        {
            get { return this._hover; }
            set { this._hover = value; }
        }

        /// <summary>
        /// While set, leaving the control does not end its hover (used while its menu is open).
        /// </summary>
        public bool KeepVisible
        {
            get { return this._keepVisible; }
            set { this._keepVisible = value; }
        }

        public string ToolTipText
        {
            get { return this._toolTipText; }
            set { this._toolTipText = value; }
        }

        public string ToolTipTitle
        {
            get { return this._toolTipTitle; }
            set { this._toolTipTitle = value; }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            this._hover = true;
            if (Properties.Settings.Default.GraphicsQuality == GraphicsQuality.High)
            {
                this._animEvent = AnimationEvent.FadeIn;
                this.timerHover.Start();
            }
            else
            {
                this._hoverOpacity = this._hoverOpacityMax;
            }
            InvalidateDialog();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (!this._keepVisible)
                HoverOut();
        }

        /// <summary>
        /// Ends the hover: fades back to HoverOpacityMin, and IsHovering turns false once the
        /// fade is done.
        /// </summary>
        public void HoverOut()
        {
            if (Properties.Settings.Default.GraphicsQuality == GraphicsQuality.High && this._hover)
            {
                this._animEvent = AnimationEvent.FadeOut;
                this.timerHover.Start();
            }
            else
            {
                this.timerHover.Stop();
                this._hover = false;
                this._hoverOpacity = this._hoverOpacityMin;
                InvalidateDialog();
            }
        }

        private void timerHover_Tick(object sender, EventArgs e)
        {
            switch (this._animEvent)
            {
                case AnimationEvent.FadeIn:
                    this._hoverOpacity = Math.Max(this._hoverOpacity, this._hoverOpacityMin) + this._hoverOpacityStep;
                    if (this._hoverOpacity >= this._hoverOpacityMax || this._hoverOpacityStep <= 0)
                    {
                        this._hoverOpacity = this._hoverOpacityMax;
                        this.timerHover.Stop();
                    }
                    break;
                case AnimationEvent.FadeOut:
                    this._hoverOpacity -= this._hoverOpacityStep;
                    if (this._hoverOpacity <= this._hoverOpacityMin || this._hoverOpacityStep <= 0)
                    {
                        this._hoverOpacity = this._hoverOpacityMin;
                        this._hover = false;
                        this.timerHover.Stop();
                    }
                    break;
                default:
                    this.timerHover.Stop();
                    break;
            }
            InvalidateDialog();
        }

        private void InvalidateDialog()
        {
            if (_Parent != null)
                _Parent.Invalidate(true);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Paints this control onto its dialog's Graphics, in dialog coordinates. Derived
        /// controls draw their look after calling this.
        /// </summary>
        public virtual void Draw(Graphics g)
        {
            if (this.DesignMode)
            {
                Pen pen = new Pen(Color.Cyan);
                g.DrawRectangle(pen, this._hoverRect);
                pen.Dispose();
            }
        }

        /// <summary>
        /// Called by the dialog after it changed state (expanded, shrunk, collapsed), so a child
        /// can take the size that state needs.
        /// </summary>
        public virtual void ResizeChildControls(BaseState state, StateDirection direction)
        {
        }

        /// <summary>
        /// The child window shows the dialog's own painting of the area it covers: the dialog
        /// paints into this control's Graphics, moved so that the dialog's coordinates line up.
        /// Colours of this control (BackColor) are therefore never seen.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            DialogBase dialog = FindDialog();
            if (dialog == null)
            {
                base.OnPaintBackground(e);
                return;
            }

            Point p = Point.Empty;
            for (Control c = this; c != null && c != dialog; c = c.Parent)
                p.Offset(c.Left, c.Top);

            GraphicsState state = e.Graphics.Save();
            e.Graphics.TranslateTransform(-p.X, -p.Y);
            Rectangle clip = new Rectangle(e.ClipRectangle.X + p.X, e.ClipRectangle.Y + p.Y, e.ClipRectangle.Width, e.ClipRectangle.Height);
            PaintEventArgs dialogArgs = new PaintEventArgs(e.Graphics, clip);
            InvokePaint(dialog, dialogArgs);
            e.Graphics.Restore(state);
        }

        /// <summary>
        /// Only the dialog that currently contains this control, unlike _Parent.
        /// </summary>
        private DialogBase FindDialog()
        {
            for (Control c = this.Parent; c != null; c = c.Parent)
                if (c is DialogBase)
                    return c as DialogBase;
            return null;
        }

        /// <summary>
        /// Follows the dialog's invalidations, because the dialog repaints in its own window and
        /// most callers invalidate only the dialog (_Parent.Invalidate()).
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            DialogBase dialog = FindDialog();
            if (dialog != this._invalidatedDialog)
            {
                if (this._invalidatedDialog != null)
                    this._invalidatedDialog.Invalidated -= new InvalidateEventHandler(Dialog_Invalidated);
                this._invalidatedDialog = dialog;
                if (dialog != null)
                    dialog.Invalidated += new InvalidateEventHandler(Dialog_Invalidated);
            }
        }

        private void Dialog_Invalidated(object sender, InvalidateEventArgs e)
        {
            if (this.IsDisposed || !this.IsHandleCreated || FindDialog() != sender)
                return;

            Point p = Point.Empty;
            for (Control c = this; c != null && c != sender; c = c.Parent)
                p.Offset(c.Left, c.Top);

            Rectangle area = new Rectangle(p, this.Size);
            if (e.InvalidRect.IntersectsWith(area))
                base.Invalidate(new Rectangle(e.InvalidRect.X - p.X, e.InvalidRect.Y - p.Y, e.InvalidRect.Width, e.InvalidRect.Height), false);
        }

        #endregion
    }
}
