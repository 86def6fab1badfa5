using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrameRo.Controls.Dialog;
using BrameRo.Properties;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo
{
    /// <summary>
    /// Height change of a LayerPanel: the step of one animation frame while the panel is
    /// collapsing or expanding, the whole change otherwise. It sits in namespace BrameRo, with
    /// LayerDialog, so LayerDialog finds it before the usings it imports.
    /// </summary>
    public class PanelEventArgs : EventArgs
    {
        private int _resizeHeight;

        public PanelEventArgs(int resizeHeight)
        {
            this._resizeHeight = resizeHeight;
        }

        public int ResizeHeight
        {
            get { return this._resizeHeight; }
        }
    }
}

namespace BrameRo.Controls
{
    public delegate void LayerButtonEventHandler(LayerButton layerButton);

    /// <summary>
    /// One layer group in the layer dialog: a 20 pixel title strip (collapse icon, group name,
    /// group behaviour and select-all icons) over one LayerButton per layer, 46 pixels apart.
    /// The panel passes its buttons' events on, keeps the group's behaviour (single select,
    /// all or none), collapses with a 7 frame animation and can be dragged by its title to
    /// move the whole group.
    /// </summary>
    public class LayerPanel : DialogChildBase
    {
        public delegate void PanelEventHandler(object sender, PanelEventArgs e);

        public event LayerEventHandler LayerStateChanged;
        public event LayerEventHandler LayerDeleted;
        public event LayerButtonEventHandler LayerMenu;
        public event LayerOrderEventHandler LayerOrderChanged;
        public event EventHandler GroupOrderChanged;
        public event PanelEventHandler PanelSizeChanged;
        public event ToolTipEventHandler ShowToolTip;
        public event EmptyEventHandler HideToolTip;
        public event LayerGroupEventHandler RemoveGroup;

        public const int TitleHeight = 20;
        public const int ButtonTop = 22;
        public const int ButtonPitch = 46;
        public const int ButtonHeight = 44;

        /// <summary>
        /// Expanded and collapsed bounds in dialog coordinates, set by the dialog that stacks the
        /// panels.
        /// </summary>
        public Rectangle _collapsingRectMax;
        public Rectangle _collapsingRectMin;

        private System.ComponentModel.IContainer components;
        private Timer timerAnim;
        private ContextMenuStrip menuGroup;
        private ToolStripMenuItem menuRemoveGroup;

        private LayerGroup _group;
        private string _titleText;
        private BaseState _panelState;
        private int _controlBoxOpacity;
        private int _panelAnimationOffset;

        private bool _collapsing;
        private int _animStep;
        private int _animFromHeight;
        private int _animToHeight;

        private Rectangle _titleRect;
        private Rectangle _collapseIconRect;
        private Rectangle _selectIconRect;
        private Rectangle _behaviorIconRect;
        private bool _collapseIconHover;
        private bool _collapseIconClick;
        private bool _selectIconHover;
        private bool _selectIconClick;

        private bool _mouseDown;
        private bool _drag;
        private bool _dragLocked;
        private Point _dragStart;
        private Point _originalLocation;
        private LayerGroup _dragBeforeGroup;
        private LayerGroup _dragAfterGroup;
        private Rectangle _dropMarkRect;

        #region Dispose, InitializeComponent

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerAnim = new System.Windows.Forms.Timer(this.components);
            this.menuGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuRemoveGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // timerAnim
            // 
            this.timerAnim.Interval = 33;
            this.timerAnim.Tick += new System.EventHandler(this.timerAnim_Tick);
            // 
            // menuGroup
            // 
            this.menuGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuRemoveGroup});
            this.menuGroup.Name = "menuGroup";
            this.menuGroup.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.menuGroup_Closed);
            // 
            // menuRemoveGroup
            // 
            this.menuRemoveGroup.Image = global::BrameRo.Properties.Resources.Delete;
            this.menuRemoveGroup.Name = "menuRemoveGroup";
            this.menuRemoveGroup.Text = "Remove Group";
            this.menuRemoveGroup.Click += new System.EventHandler(this.menuRemoveGroup_Click);
            // 
            // LayerPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.HoverOpacityStep = 60;
            this.Name = "LayerPanel";
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Builds one LayerButton per layer of the group, checked when the layer is active.
        /// </summary>
        public LayerPanel(LayerGroup group)
        {
            InitializeComponent();

            this._group = group;
            this._titleText = group.Name;
            this._controlBoxOpacity = 255;
            this._panelState = (group.GroupState == BaseState.Collapsed) ? BaseState.Collapsed : BaseState.Expanded;

            this.SuspendLayout();
            foreach (LayerBase layer in group)
            {
                if (layer == null)
                    continue;

                LayerButton button = new LayerButton(layer);
                button.Name = "layerButton" + this.Controls.Count;
                button.Checked = layer.Active;
                // Active layers show at full strength over a faint glass; the others at the
                // button's DefaultOpacity.
                button.CheckedOpacity = 255;
                button.CheckedOpacityMin = 40;
                button.Height = ButtonHeight;
                button.LayerStateChanged += new LayerEventHandler(Button_LayerStateChanged);
                button.LayerDeleted += new LayerEventHandler(Button_LayerDeleted);
                button.LayerMenu += new LayerButtonEventHandler(Button_LayerMenu);
                button.LayerOrderChanged += new LayerOrderEventHandler(Button_LayerOrderChanged);
                button.MouseHover += new EventHandler(Button_MouseHover);
                button.MouseLeave += new EventHandler(Button_MouseLeave);
                button.MouseDown += new MouseEventHandler(Button_MouseDown);
                this.Controls.Add(button);
            }
            this.ResumeLayout(false);
        }

        #region Properties

        public LayerGroup Group
        {
            get { return this._group; }
        }

        public string TitleText
        {
            get { return this._titleText; }
            set { this._titleText = value; }
        }

        /// <summary>
        /// Expanded (Normal) or Collapsed; stays at the old state while the animation runs.
        /// </summary>
        public BaseState PanelState
        {
            get { return this._panelState; }
        }

        public bool IsCollapsing
        {
            get { return this._collapsing; }
        }

        /// <summary>
        /// Opacity added to the hover opacity for the title and icons.
        /// </summary>
        public int ControlBoxOpacity
        {
            get { return this._controlBoxOpacity; }
            set { this._controlBoxOpacity = value; }
        }

        /// <summary>
        /// How far the panel is drawn below its real position while a panel above it collapses
        /// or expands. The dialog clears it once that animation ends.
        /// </summary>
        public int PanelAnimationOffset
        {
            get { return this._panelAnimationOffset; }
            set { this._panelAnimationOffset = value; }
        }

        /// <summary>
        /// Target of the last group drag: the group to move this one before.
        /// </summary>
        public LayerGroup DragBeforeGroup
        {
            get { return this._dragBeforeGroup; }
        }

        /// <summary>
        /// Target of the last group drag: the group to move this one after.
        /// </summary>
        public LayerGroup DragAfterGroup
        {
            get { return this._dragAfterGroup; }
        }

        /// <summary>
        /// Height with all buttons shown: title, 2 pixels, 46 per layer.
        /// </summary>
        private int ExpandedHeight
        {
            get { return ButtonTop + this.Controls.Count * ButtonPitch; }
        }

        #endregion

        #region Layout

        public void SetSize(Size size)
        {
            this.Size = size;
        }

        /// <summary>
        /// Places the title strip and its icons in dialog coordinates, including the animation
        /// offset.
        /// </summary>
        public void SetRectangleSizes()
        {
            this.LocationOffset = new Point(0, this._panelAnimationOffset);
            this.SetRectangles();

            Rectangle rc = this.ControlRect;
            this._titleRect = new Rectangle(rc.Left, rc.Top, rc.Width - 1, TitleHeight);
            this._collapseIconRect = new Rectangle(rc.Left + 2, rc.Top + 2, 16, 16);
            this._selectIconRect = new Rectangle(rc.Right - 20, rc.Top + 2, 16, 16);
            this._behaviorIconRect = new Rectangle(rc.Right - 38, rc.Top + 2, 16, 16);
        }

        /// <summary>
        /// Stacks the buttons under the title and gives each the panel's position (plus the
        /// animation offset) as its LocationOffset, so their ControlRects are in dialog
        /// coordinates.
        /// </summary>
        public void SetChildRectangleSizes()
        {
            int i = 0;
            foreach (Control c in this.Controls)
            {
                LayerButton button = c as LayerButton;
                if (button == null)
                    continue;

                button.Location = new Point(2, ButtonTop + i * ButtonPitch);
                button.Size = new Size(Math.Max(0, this.Width - 5), ButtonHeight);
                button.LocationOffset = new Point(this.Left, this.Top + this._panelAnimationOffset);
                button.SetRectangles();
                i++;
            }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            SetRectangleSizes();
            SetChildRectangleSizes();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetRectangleSizes();
        }

        #endregion

        #region Drawing

        public override void Draw(Graphics g)
        {
            base.Draw(g);

            if (this.IsDialogCollapsing)
                return;

            Rectangle rc = this.ControlRect;
            int fill = Math.Min(255, this.IsHovering ? this.HoverOpacity : this.HoverOpacityMin);
            int text = Math.Min(255, this.DialogHoverOpacity + this._controlBoxOpacity);

            if (this._collapsing)
            {
                GraphicsUtility.DrawRoundedRectangle(g, new Rectangle(rc.Left, rc.Top, rc.Width - 1, this.Height - 1),
                    Color.FromArgb(Math.Min(255, fill + 40), Settings.Default.DialogButtonBorderColor), 1, 4);
            }

            GraphicsUtility.FillRoundedRectangle(g, this._titleRect,
                Color.FromArgb(fill, Settings.Default.DialogButtonFillColor),
                Color.FromArgb(fill, Settings.Default.DialogButtonBorderColor), 90, 4, CornerAdjust.All);

            // The collapse icon points the way a click will go.
            Image collapseIcon;
            if (this._panelState == BaseState.Collapsed)
                collapseIcon = this._collapseIconClick ? Resources.Layers_GroupExpandIcon_Click :
                    (this._collapseIconHover ? Resources.Layers_GroupExpandIcon_Hover : Resources.Layers_GroupExpandIcon);
            else
                collapseIcon = this._collapseIconClick ? Resources.Layers_GroupCollapseIcon_Click :
                    (this._collapseIconHover ? Resources.Layers_GroupCollapseIcon_Hover : Resources.Layers_GroupCollapseIcon);
            GraphicsUtility.DrawTransparentImage(g, collapseIcon, this._collapseIconRect, text);

            if (this.DialogState == BaseState.Expanded)
            {
                Rectangle titleTextRect = new Rectangle(rc.Left + 20, rc.Top + 3, Math.Max(0, rc.Width - 62), Settings.Default.DialogFont.Height);
                GraphicsUtility.DrawShadowedString(g, Settings.Default.DialogFont, titleTextRect, this._titleText,
                    Color.FromArgb(text, Color.Black), Color.FromArgb(text, Settings.Default.LayerButtonFontColor));

                Image behaviorIcon;
                switch (this._group.Behavior)
                {
                    case GroupBehavior.SingleSelect:
                        behaviorIcon = Resources.Dialog_SingleSelect_Icon;
                        break;
                    case GroupBehavior.AllNoneSelect:
                        behaviorIcon = Resources.Dialog_AllNoneSelect_Icon;
                        break;
                    default:
                        behaviorIcon = Resources.Dialog_MultiSelect_Icon;
                        break;
                }
                GraphicsUtility.DrawTransparentImage(g, behaviorIcon, this._behaviorIconRect, text / 2);

                if (this._group.Behavior != GroupBehavior.SingleSelect && this.Controls.Count > 0)
                {
                    int active = CountActive();
                    Image selectIcon;
                    if (this._selectIconClick)
                        selectIcon = Resources.Layers_GroupSelectIcon_Click;
                    else if (this._selectIconHover)
                        selectIcon = Resources.Layers_GroupSelectIcon_Hover;
                    else if (active > 0 && active < this.Controls.Count)
                        selectIcon = Resources.Layers_GroupSelectPartialIcon;
                    else
                        selectIcon = Resources.Layers_GroupSelectIcon;
                    // A group with nothing active shows the select icon faintly.
                    GraphicsUtility.DrawTransparentImage(g, selectIcon, this._selectIconRect, active == 0 ? text / 3 : text);
                }
            }

            if (this._panelState != BaseState.Collapsed && !this._collapsing)
            {
                // Controls order: a dragged button was sent to the back, so it comes last and
                // is drawn over the others.
                foreach (Control c in this.Controls)
                {
                    if (c is LayerButton && c.Visible)
                        (c as LayerButton).DrawButton(g, (c as LayerButton).ControlRect.Location);
                }
            }

            if (this._drag && (this._dragBeforeGroup != null || this._dragAfterGroup != null))
            {
                SolidBrush brush = new SolidBrush(Settings.Default.DialogDropColor);
                g.FillRectangle(brush, this._dropMarkRect);
                brush.Dispose();
            }
        }

        private int CountActive()
        {
            int active = 0;
            foreach (Control c in this.Controls)
                if (c is LayerButton && (c as LayerButton).Layer.Active)
                    active++;
            return active;
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Passes the change on, then applies the group's behaviour: in a single-select group
        /// turning one layer on turns the others off; in an all-or-none group the others follow.
        /// Each layer changed that way is passed on too.
        /// </summary>
        private void Button_LayerStateChanged(LayerBase layer)
        {
            OnLayerStateChanged(layer);

            foreach (Control c in this.Controls)
            {
                LayerButton button = c as LayerButton;
                if (button == null || button.Layer == layer)
                    continue;

                bool state = button.Layer.Active;
                if (this._group.Behavior == GroupBehavior.SingleSelect && layer.Active)
                    state = false;
                else if (this._group.Behavior == GroupBehavior.AllNoneSelect)
                    state = layer.Active;

                if (state != button.Layer.Active)
                {
                    button.SetActive(state);
                    OnLayerStateChanged(button.Layer);
                }
            }
            if (_Parent != null)
                _Parent.Invalidate(true);
        }

        private void OnLayerStateChanged(LayerBase layer)
        {
            if (LayerStateChanged != null)
                LayerStateChanged(layer);
        }

        private void Button_LayerDeleted(LayerBase layer)
        {
            if (LayerDeleted != null)
                LayerDeleted(layer);
        }

        private void Button_LayerMenu(LayerButton layerButton)
        {
            if (HideToolTip != null)
                HideToolTip();
            if (LayerMenu != null)
                LayerMenu(layerButton);
        }

        private void Button_LayerOrderChanged(LayerBase sourceLayer, LayerBase dragBeforeLayer, LayerBase dragAfterLayer, LayerGroup dragIntoGroup)
        {
            if (LayerOrderChanged != null)
                LayerOrderChanged(sourceLayer, dragBeforeLayer, dragAfterLayer, dragIntoGroup);
        }

        /// <summary>
        /// Shows the button's tooltip (its layer's comments) under it, or above it when it would
        /// leave the dialog; not while a button is pressed.
        /// </summary>
        private void Button_MouseHover(object sender, EventArgs e)
        {
            LayerButton button = sender as LayerButton;
            string text = button.ToolTipText == null ? "" : button.ToolTipText.Trim();
            if (ShowToolTip == null || _Parent == null || text.Length == 0 || Control.MouseButtons != MouseButtons.None ||
                this.DialogState != BaseState.Expanded)
                return;

            int width = Math.Max(120, _Parent.ChildControlsRect.Width - 20);
            Size textSize = TextRenderer.MeasureText(text, Settings.Default.ToolTipTextFont, new Size(width - 8, 0), TextFormatFlags.WordBreak);
            int height = 20 + textSize.Height + 8;

            Rectangle rc = button.ControlRect;
            int top = rc.Bottom - 4;
            if (top + height > _Parent.HoverBorderRect.Bottom - 2)
                top = Math.Max(_Parent.HoverBorderRect.Top + 2, rc.Top + 4 - height);

            ShowToolTip(new Rectangle(_Parent.ChildControlsRect.Left + 10, top, width, height), button.ToolTipTitle, text);
        }

        private void Button_MouseLeave(object sender, EventArgs e)
        {
            if (HideToolTip != null)
                HideToolTip();
        }

        private void Button_MouseDown(object sender, MouseEventArgs e)
        {
            if (HideToolTip != null)
                HideToolTip();
        }

        #endregion

        #region Collapse and expand

        /// <summary>
        /// Collapses an expanded panel to its title or expands a collapsed one. With high
        /// graphics quality the height moves in 7 frames and each frame is reported with
        /// IsCollapsing set, so the dialog can move the panels below; the last report comes with
        /// IsCollapsing cleared and the new PanelState.
        /// </summary>
        private void ToggleCollapse()
        {
            if (this._collapsing)
                return;

            if (HideToolTip != null)
                HideToolTip();

            this._animFromHeight = this.Height;
            this._animToHeight = (this._panelState == BaseState.Collapsed) ? this.ExpandedHeight : TitleHeight;

            if (Settings.Default.GraphicsQuality == GraphicsQuality.High)
            {
                this._collapsing = true;
                this._animStep = 0;
                this.timerAnim.Start();
            }
            else
            {
                int oldHeight = this.Height;
                SetPanelState(this._panelState == BaseState.Collapsed ? BaseState.Expanded : BaseState.Collapsed);
                this.Height = this._animToHeight;
                OnPanelSizeChanged(this.Height - oldHeight);
            }
        }

        private void timerAnim_Tick(object sender, EventArgs e)
        {
            this._animStep++;
            int height = this._animFromHeight + (this._animToHeight - this._animFromHeight) * this._animStep / 7;
            int step = height - this.Height;
            this.Height = height;

            if (this._animStep >= 7)
            {
                this.timerAnim.Stop();
                this._collapsing = false;
                SetPanelState(this._panelState == BaseState.Collapsed ? BaseState.Expanded : BaseState.Collapsed);
                SetChildRectangleSizes();
            }
            OnPanelSizeChanged(step);

            if (_Parent != null)
            {
                _Parent.Invalidate(true);
                _Parent.Update();
            }
        }

        private void SetPanelState(BaseState state)
        {
            this._panelState = state;
            // The group remembers it, so the project saves it.
            this._group.GroupState = state;
        }

        private void OnPanelSizeChanged(int resizeHeight)
        {
            if (PanelSizeChanged != null)
                PanelSizeChanged(this, new PanelEventArgs(resizeHeight));
        }

        #endregion

        #region Select all

        /// <summary>
        /// Turns every layer on, or every layer off when all are already on.
        /// </summary>
        private void ToggleSelectAll()
        {
            bool state = CountActive() < this.Controls.Count;

            if (Settings.Default.SoundEffects)
            {
                if (state)
                    SoundUtility.ButtonChecked();
                else
                    SoundUtility.ButtonUnchecked();
            }

            foreach (Control c in this.Controls)
            {
                LayerButton button = c as LayerButton;
                if (button != null && button.Layer.Active != state)
                {
                    button.SetActive(state);
                    OnLayerStateChanged(button.Layer);
                }
            }
            if (_Parent != null)
                _Parent.Invalidate(true);
        }

        #endregion

        #region Mouse

        private Point ToDialog(Point p)
        {
            return new Point(this.ControlRect.Left + p.X, this.ControlRect.Top + p.Y);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Point p = ToDialog(e.Location);
            bool collapseHover = this._collapseIconRect.Contains(p);
            bool selectHover = this._selectIconRect.Contains(p) && this._group.Behavior != GroupBehavior.SingleSelect;
            if (collapseHover != this._collapseIconHover || selectHover != this._selectIconHover)
            {
                this._collapseIconHover = collapseHover;
                this._selectIconHover = selectHover;
                if (_Parent != null)
                    _Parent.Invalidate(this._titleRect, true);
            }

            if (this._drag)
            {
                this.Top += e.Y - this._dragStart.Y;
                FindDropGroup();
                if (_Parent != null)
                    _Parent.Invalidate(true);
                return;
            }

            this.Cursor = (collapseHover || selectHover) ? Cursors.Hand : Cursors.Default;

            // A drag starts after more than 5 pixels of vertical movement with the button down;
            // on a locked map it only marks the attempt, explained on release.
            if (this._mouseDown && !collapseHover && !selectHover && Math.Abs(e.Y - this._dragStart.Y) > 5)
            {
                if (_Parent != null && _Parent.Locked)
                {
                    this._dragLocked = true;
                    this.Cursor = Cursors.No;
                }
                else
                {
                    this._drag = true;
                    this.Cursor = Cursors.SizeAll;
                    this.SendToBack();
                    if (HideToolTip != null)
                        HideToolTip();
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Right)
            {
                this.menuRemoveGroup.Enabled = !(_Parent != null && _Parent.Locked);
                this.menuRemoveGroup.Text = this.menuRemoveGroup.Enabled ? "Remove Group" : "Remove Group (Locked)";
                if (_Parent != null)
                    _Parent.KeepVisible = true;
                this.menuGroup.Show(this, e.Location);
                return;
            }

            if (this._collapseIconHover)
            {
                this._collapseIconClick = true;
            }
            else if (this._selectIconHover)
            {
                this._selectIconClick = true;
            }
            else
            {
                this._mouseDown = true;
                this._dragStart = e.Location;
                this._originalLocation = this.Location;
                this._dragBeforeGroup = null;
                this._dragAfterGroup = null;
            }
            if (_Parent != null)
                _Parent.Invalidate(this._titleRect, true);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            this._mouseDown = false;

            if (this._collapseIconClick)
            {
                this._collapseIconClick = false;
                if (Settings.Default.SoundEffects)
                    SoundUtility.ButtonClicked();
                ToggleCollapse();
            }
            else if (this._selectIconClick)
            {
                this._selectIconClick = false;
                ToggleSelectAll();
            }
            else if (this._drag)
            {
                this._drag = false;
                this.Cursor = Cursors.Default;
                if (this._dragBeforeGroup == null && this._dragAfterGroup == null)
                {
                    // Dropped on no other group: back where it was.
                    this.Location = this._originalLocation;
                }
                else if (GroupOrderChanged != null)
                {
                    GroupOrderChanged(this, EventArgs.Empty);
                }
            }
            else if (this._dragLocked)
            {
                this._dragLocked = false;
                this.Cursor = Cursors.Default;
                MessageBox.Show("This map is locked and cannot be customized.\nPlease unlock before attempting to re-arrange layers.", "Map Locked");
            }

            if (_Parent != null)
                _Parent.Invalidate(true);
        }

        /// <summary>
        /// Hit-tests the dragged title against the other panels of the dialog and remembers the
        /// group to drop before or after.
        /// </summary>
        private void FindDropGroup()
        {
            this._dragBeforeGroup = null;
            this._dragAfterGroup = null;
            if (this.Parent == null)
                return;

            List<LayerPanel> panels = new List<LayerPanel>();
            List<Rectangle> bounds = new List<Rectangle>();
            foreach (Control c in this.Parent.Controls)
            {
                if (c is LayerPanel && c != this)
                {
                    panels.Add(c as LayerPanel);
                    bounds.Add(c.Bounds);
                }
            }

            Rectangle strip = new Rectangle(this.Left, this.Top + TitleHeight / 2 - 4, this.Width, 8);
            bool after;
            int target = FindDropTarget(strip, bounds.ToArray(), out after);
            if (target < 0)
                return;

            Rectangle rc = bounds[target];
            if (after)
            {
                this._dragAfterGroup = panels[target].Group;
                this._dropMarkRect = new Rectangle(rc.Left, rc.Bottom + 1, rc.Width - 1, 2);
            }
            else
            {
                this._dragBeforeGroup = panels[target].Group;
                this._dropMarkRect = new Rectangle(rc.Left, rc.Top - 3, rc.Width - 1, 2);
            }
        }

        /// <summary>
        /// The panel a dragged title strip lands on: the first one whose upper half it touches
        /// (drop before that group) or whose lower half it touches (drop after it, with after
        /// set). -1 when it touches none.
        /// </summary>
        public static int FindDropTarget(Rectangle strip, Rectangle[] panels, out bool after)
        {
            after = false;
            for (int i = 0; i < panels.Length; i++)
            {
                Rectangle upper = new Rectangle(panels[i].Left, panels[i].Top, panels[i].Width, panels[i].Height / 2);
                Rectangle lower = new Rectangle(panels[i].Left, panels[i].Top + panels[i].Height / 2, panels[i].Width, panels[i].Height - panels[i].Height / 2);
                if (upper.IntersectsWith(strip))
                    return i;
                if (lower.IntersectsWith(strip))
                {
                    after = true;
                    return i;
                }
            }
            return -1;
        }

        private void menuGroup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (_Parent != null)
                _Parent.KeepVisible = false;
        }

        private void menuRemoveGroup_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Remove the group '" + this._group.Name + "' and all of its layers from the map?", "Remove Group",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (RemoveGroup != null)
                    RemoveGroup(this._group);
            }
        }

        #endregion
    }
}
