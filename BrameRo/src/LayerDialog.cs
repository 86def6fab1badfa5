/*
 * Shows map layers as a vertical stack of collapsible LayerPanel groups, each holding
 * LayerButtons, and passes panel and context-menu actions on as its own events. Assigning Layers
 * rebuilds the panels from a LayerList, wires their events and stacks them top to bottom with a
 * 4-pixel gap. When a panel collapses or expands, the panels after it in _layerGroups are moved to
 * keep that gap. The Navigate methods scroll the stack by moving panel tops. A right-click stores
 * the button in _menuedLayerButton, and each menu click raises the matching event for its layer
 * and then clears that field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;


using BrameRo.Controls;
using BrameRo.Controls.Dialog;

using BrameRo.Utilities;
using BrameRo.Utilities.Classes.Layers;
using BrameRo.Properties;

namespace BrameRo
{
	public class LayerDialog : DialogBase
	{
		private IContainer components;
		public event EmptyEventHandler LayerAdded;
		public event LayerConversionEventHandler LayerConverted;
		public event LayerEventHandler LayerStateChanged;
		public event LayerEventHandler LayerDeleted;
		public event LayerOrderEventHandler LayerOrderChanged;
		public event LayerEventHandler LayerCenterOnMap;
		public event LayerEventHandler LayerShowDataTable;
		public event LayerEventHandler LayerRefreshNow;
		public event LayerEventHandler LayerPropertiesLoaded;
		public event LayerEventHandler LayerExport;
		public event EventHandler GroupOrderChanged;
		public event EventHandler PanelSizeChanged;
		public event EmptyEventHandler AddGroupClicked;
		public event EmptyEventHandler AddLayerClicked;
		public event LayerGroupEventHandler RemoveGroup;

		private ContextMenuBar contextMenuBar;
		private ButtonItem menuLayer;
		private ButtonItem menuRemoveButton;
		private ButtonItem menuRefreshButton;
		private ButtonItem menuDataButton;
		private ButtonItem menuCenterButton;
		private ButtonItem menuExportButton;
		private ButtonItem menuRadarOptionsButton;
		private ButtonItem menuPropertiesButton;
		private DevComponents.DotNetBar.Command AppCommandButtonClick;
		private Timer timerPopUpHide;
		/// <summary>
		/// Panels in the order the LayerList enumerated its groups; LayerDialog_PanelSizeChanged
		/// walks this order to find the panels below a resized one, so it must match the on-screen
		/// stacking order.
		/// </summary>
		private LayerPanel[] _layerGroups;
		/// <summary>
		/// Button whose context menu is open; set by LayerDialog_LayerMenu and set back to null
		/// after each menu click.
		/// </summary>
		private LayerButton _menuedLayerButton;
		/// <summary>
		/// Value reported when the drag point is over no panel; SetDragOverGroup resets to it
		/// before searching.
		/// </summary>
		private string _dragOverGroupName = "Ungrouped";
		/// <summary>
		/// Tool-tip state set by the panels' ShowToolTip and HideToolTip events and read in
		/// DrawChildControls.
		/// </summary>
		private bool _toolTip;
		private Rectangle _toolTipRect;
		private string _toolTipTitle;
		private string _toolTipText;

		/// <summary>
		/// After base disposal, removes the nine handlers that the Layers setter attached to each
		/// LayerPanel child, then empties Controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);

			if (this.Controls.Count > 0)
			{
				foreach (Control c in this.Controls)
				{
					if (c is LayerPanel)
					{
						LayerPanel layerGroup = c as LayerPanel;
						layerGroup.LayerStateChanged -= OnLayerStateChanged;
						layerGroup.PanelSizeChanged -= LayerDialog_PanelSizeChanged;
						layerGroup.LayerDeleted -= LayerDialog_LayerDeleted;
						layerGroup.LayerMenu -= LayerDialog_LayerMenu;
						layerGroup.LayerOrderChanged -= LayerDialog_LayerOrderChanged;
						layerGroup.GroupOrderChanged -= OnGroupOrderChanged;
						layerGroup.ShowToolTip -= new ToolTipEventHandler(LayerDialog_ShowToolTip);
						layerGroup.HideToolTip -= new EmptyEventHandler(LayerDialog_HideToolTip);
						layerGroup.RemoveGroup -= new LayerGroupEventHandler(LayerDialog_RemoveGroup);
					}
				}
				this.Controls.Clear();
			}
		}

		/// <summary>
		/// Every menu item shares AppCommandButtonClick, so each click also runs its Executed sound
		/// handler; Refresh starts disabled until LayerDialog_LayerMenu enables it, and Data Window
		/// is hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuBar = new DevComponents.DotNetBar.ContextMenuBar();
			this.menuLayer = new DevComponents.DotNetBar.ButtonItem();
			this.menuRefreshButton = new DevComponents.DotNetBar.ButtonItem();
			this.AppCommandButtonClick = new DevComponents.DotNetBar.Command();
			this.menuCenterButton = new DevComponents.DotNetBar.ButtonItem();
			this.menuDataButton = new DevComponents.DotNetBar.ButtonItem();
			this.menuExportButton = new DevComponents.DotNetBar.ButtonItem();
			this.menuRemoveButton = new DevComponents.DotNetBar.ButtonItem();
			this.menuPropertiesButton = new DevComponents.DotNetBar.ButtonItem();
			this.menuRadarOptionsButton = new DevComponents.DotNetBar.ButtonItem();
			this.timerPopUpHide = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.contextMenuBar)).BeginInit();
			this.SuspendLayout();
			// 
			// contextMenuBar
			// 
			this.contextMenuBar.AntiAlias = true;
			this.contextMenuBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.menuLayer});
			this.contextMenuBar.Location = new System.Drawing.Point(112, 259);
			this.contextMenuBar.Name = "contextMenuBar";
			this.contextMenuBar.Size = new System.Drawing.Size(79, 25);
			this.contextMenuBar.Stretch = true;
			this.contextMenuBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.contextMenuBar.TabIndex = 13;
			this.contextMenuBar.TabStop = false;
			this.contextMenuBar.Text = "contextMenuBar1";
			// 
			// menuLayer
			// 
			this.menuLayer.AutoExpandOnClick = true;
			this.menuLayer.ImagePaddingHorizontal = 8;
			this.menuLayer.Name = "menuLayer";
			this.menuLayer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.menuRefreshButton,
            this.menuCenterButton,
            this.menuDataButton,
            this.menuExportButton,
            this.menuRemoveButton,
            this.menuPropertiesButton});
			this.menuLayer.Text = "menuLayer";
			this.menuLayer.PopupClose += new System.EventHandler(this.menuLayer_PopupClose);
			this.menuLayer.MouseEnter += new System.EventHandler(this.menuLayer_MouseEnter);
			this.menuLayer.PopupOpen += new DevComponents.DotNetBar.DotNetBarManager.PopupOpenEventHandler(this.menuLayer_PopupOpen);
			// 
			// menuRefreshButton
			// 
			this.menuRefreshButton.BeginGroup = true;
			this.menuRefreshButton.Command = this.AppCommandButtonClick;
			this.menuRefreshButton.Enabled = false;
			this.menuRefreshButton.Image = global::BrameRo.Properties.Resources.Refresh;
			this.menuRefreshButton.ImagePaddingHorizontal = 8;
			this.menuRefreshButton.Name = "menuRefreshButton";
			this.menuRefreshButton.Text = "Refresh Now";
			this.menuRefreshButton.Click += new System.EventHandler(this.menuRefreshButton_Click);
			// 
			// AppCommandButtonClick
			// 
			this.AppCommandButtonClick.Executed += new System.EventHandler(this.AppCommandButtonClick_Executed);
			// 
			// menuCenterButton
			// 
			this.menuCenterButton.Command = this.AppCommandButtonClick;
			this.menuCenterButton.Image = global::BrameRo.Properties.Resources.Fit_to_Size;
			this.menuCenterButton.ImagePaddingHorizontal = 8;
			this.menuCenterButton.Name = "menuCenterButton";
			this.menuCenterButton.Text = "Center on Map ";
			this.menuCenterButton.Click += new System.EventHandler(this.menuCenterButton_Click);
			// 
			// menuDataButton
			// 
			this.menuDataButton.Command = this.AppCommandButtonClick;
			this.menuDataButton.Image = global::BrameRo.Properties.Resources.Window_View_Details;
			this.menuDataButton.ImagePaddingHorizontal = 8;
			this.menuDataButton.Name = "menuDataButton";
			this.menuDataButton.Text = "Data Window";
			this.menuDataButton.Visible = false;
			this.menuDataButton.Click += new System.EventHandler(this.menuDataButton_Click);
			// 
			// menuExportButton
			// 
			this.menuExportButton.Command = this.AppCommandButtonClick;
			this.menuExportButton.Image = global::BrameRo.Properties.Resources.Save_As;
			this.menuExportButton.ImagePaddingHorizontal = 8;
			this.menuExportButton.Name = "menuExportButton";
			this.menuExportButton.Text = "Export";
			this.menuExportButton.Click += new System.EventHandler(this.menuExportButton_Click);
			// 
			// menuRemoveButton
			// 
			this.menuRemoveButton.Command = this.AppCommandButtonClick;
			this.menuRemoveButton.Image = global::BrameRo.Properties.Resources.Delete;
			this.menuRemoveButton.ImagePaddingHorizontal = 8;
			this.menuRemoveButton.Name = "menuRemoveButton";
			this.menuRemoveButton.Text = "Remove";
			this.menuRemoveButton.Click += new System.EventHandler(this.menuRemoveButton_Click);
			// 
			// menuPropertiesButton
			// 
			this.menuPropertiesButton.BeginGroup = true;
			this.menuPropertiesButton.Command = this.AppCommandButtonClick;
			this.menuPropertiesButton.Image = global::BrameRo.Properties.Resources.Configuration_Tools;
			this.menuPropertiesButton.ImagePaddingHorizontal = 8;
			this.menuPropertiesButton.Name = "menuPropertiesButton";
			this.menuPropertiesButton.Text = "Properties";
			this.menuPropertiesButton.Click += new System.EventHandler(this.menuPropertiesButton_Click);
			// 
			// menuRadarOptionsButton
			// 
			this.menuRadarOptionsButton.ImagePaddingHorizontal = 8;
			this.menuRadarOptionsButton.Name = "menuRadarOptionsButton";
			// 
			// timerPopUpHide
			// 
			this.timerPopUpHide.Interval = 500;
			this.timerPopUpHide.Tick += new System.EventHandler(this.timerPopUpHide_Tick);
			// 
			// LayerDialog
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderOpacityBonus = 30;
			this.CBCollapseDirection = BrameRo.Utilities.Classes.Layers.StateDirection.Left;
			this.CBCollapseEnabled = true;
			this.CollapsingRectangleMin = new System.Drawing.Rectangle(148, 0, 50, 291);
			this.Controls.Add(this.contextMenuBar);
			this.Name = "LayerDialog";
			this.Size = new System.Drawing.Size(197, 292);
			this.TitleText = "Map Layers";
			((System.ComponentModel.ISupportInitialize)(this.contextMenuBar)).EndInit();
			this.ResumeLayout(false);

		}

		public LayerDialog()
		{
			InitializeComponent();
			menuLayer.MouseEnter += new EventHandler(menuLayer_MouseEnter);
			
			this.SuspendLayout();
			// An empty array lets SetDragOverGroup and LayerDialog_PanelSizeChanged iterate safely
			// before Layers is first set.
			_layerGroups = new LayerPanel[0];
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Stops the inherited timerBorderHide while the pointer is on the menu.
		/// </summary>
		private void menuLayer_MouseEnter(object sender, EventArgs e)
		{
			timerBorderHide.Stop();
		}

		protected override void ResizeChildControls()
		{
			base.ResizeChildControls();

			// Reserves 18 pixels for a scrollbar when the panels span more than the child area;
			// e.g. panels from 30 to 400 (370) in a 250-high area give 120 > 0, so each child is
			// 18 narrower.
			int vscrollW = 0;
			if (ControlsBottom - ControlsTop - ChildControlsRect.Height > 0)
			{
				vscrollW = 18;
			}
			foreach (Control c in this.Controls)
			{
				c.Left = ChildControlsRect.Left;
				c.Width = ChildControlsRect.Width - vscrollW;
                if (c is LayerPanel)
                {
                    (c as LayerPanel).SetRectangleSizes();
                    (c as LayerPanel).SetChildRectangleSizes();
                }
				foreach (Control lb in c.Controls)
				{
					if (lb is LayerButton)
					{
						// Layer buttons are kept 5 pixels narrower than their panel.
						lb.Width = c.Width - 5;
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds all panels. The enumeration must yield exactly GroupCount groups, because the
		/// array is sized from GroupCount and filled by index j.
		/// </summary>
		public LayerList Layers
		{
			set
			{
				
				int i = 0;
				int j = 0;
				int top = ChildControlsRect.Top;
				int vscrollW = 0;
				// Computed from the controls present before Controls.Clear below, so it reflects
				// the previous layout.
				if (ControlsBottom - ControlsTop - ChildControlsRect.Height > 0)
				{
					vscrollW = 18;
				}
				this.Controls.Clear();
				_layerGroups = new LayerPanel[value.GroupCount];
				this.SuspendLayout();
				
				foreach (LayerGroup group in value)
				{
					_layerGroups[j] = new LayerPanel(group);
					_layerGroups[j].BackColor = System.Drawing.SystemColors.Control;
					_layerGroups[j].BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
					_layerGroups[j].Name = "layerGroup" + i;
					_layerGroups[j].Location = new System.Drawing.Point(ChildControlsRect.Left, top);
					// The expanded height is ButtonTop plus one ButtonPitch per layer; e.g. with
					// ButtonTop 20, ButtonPitch 24 and 3 layers, the height is 92.
					_layerGroups[j]._collapsingRectMax = new Rectangle(ChildControlsRect.Left, top, ChildControlsRect.Width-25, LayerPanel.ButtonTop + group.Count * LayerPanel.ButtonPitch);
					_layerGroups[j]._collapsingRectMin = new Rectangle(ChildControlsRect.Left, top, ChildControlsRect.Width - 25, LayerPanel.TitleHeight);
					// Collapsed groups get only the title height, so the next panel starts just
					// below the title.
					if (group.GroupState == BaseState.Collapsed)
					{
						_layerGroups[j].SetSize(new Size(ChildControlsRect.Width - vscrollW, LayerPanel.TitleHeight));
					}
					else
					{
						_layerGroups[j].SetSize(new Size(ChildControlsRect.Width - vscrollW, LayerPanel.ButtonTop + group.Count * LayerPanel.ButtonPitch));
					}
					_layerGroups[j].TabIndex = 0;
					_layerGroups[j].TitleText = group.Name;
					_layerGroups[j].ControlBoxOpacity = 255;
					_layerGroups[j].HoverOpacityMin = 60;
					_layerGroups[j].HoverOpacityMax = 240;
					// The next panel starts 4 pixels below this one; NavigateLayersReset,
					// NavigateLayersTo and LayerDialog_PanelSizeChanged use the same gap.
					top = top + _layerGroups[j].Height + 4;

					// Dispose removes these same subscriptions, so the two lists must stay in
					// step.
					_layerGroups[j].LayerStateChanged += new LayerEventHandler(OnLayerStateChanged);
					_layerGroups[j].PanelSizeChanged += new LayerPanel.PanelEventHandler(LayerDialog_PanelSizeChanged);
					_layerGroups[j].LayerDeleted += new LayerEventHandler(LayerDialog_LayerDeleted);
					_layerGroups[j].LayerMenu += new LayerButtonEventHandler(LayerDialog_LayerMenu);
					_layerGroups[j].LayerOrderChanged += new LayerOrderEventHandler(LayerDialog_LayerOrderChanged);
					_layerGroups[j].GroupOrderChanged += new EventHandler(OnGroupOrderChanged);
					_layerGroups[j].ShowToolTip += new ToolTipEventHandler(LayerDialog_ShowToolTip);
					_layerGroups[j].HideToolTip += new EmptyEventHandler(LayerDialog_HideToolTip);
					_layerGroups[j].RemoveGroup += new LayerGroupEventHandler(LayerDialog_RemoveGroup);

					this.Controls.Add(_layerGroups[j]);
					_layerGroups[j].SetChildRectangleSizes();
					j++;
				}
				this.ResizeChildControls();
				this.ResumeLayout(false);
				this.SetChildControlEvents();

			}
		}

		private void LayerDialog_RemoveGroup(LayerGroup layerGroup)
		{
			if (RemoveGroup != null)
			{
				RemoveGroup(layerGroup);
			}
		}

		/// <summary>
		/// Invalidate(true) repaints the children as well, so the tip drawn in DrawChildControls
		/// disappears.
		/// </summary>
		private void LayerDialog_HideToolTip()
		{
			this._toolTip = false;
			this.Invalidate(true);
		}

		private void LayerDialog_ShowToolTip(Rectangle rect, string title, string text)
		{
			this._toolTip = true;
			this._toolTipRect = rect;
			this._toolTipTitle = title;
			this._toolTipText = text;
			this.Invalidate(true);
		}

		/// <summary>
		/// Meaningful only after SetDragOverGroup has run for the current drag point.
		/// </summary>
		public string DragOverGroupName
		{
			get { return _dragOverGroupName; }
		}

		protected override void DrawChildControls(Graphics g)
		{
			foreach (Control c in this.Controls)
			{
				if (c is DialogChildBase)
				{
					(c as DialogChildBase).Draw(g);
				}
			}
			// Drawn after the panels, so the tip sits on top of them.
			if (_toolTip)
			{
				GraphicsUtility.DrawToolTip(g, _toolTipRect, _toolTipTitle, _toolTipText, Settings.Default.ToolTipTitleFont, Settings.Default.ToolTipTextFont);
			}
		}

		/// <summary>
		/// The title band and the 4-pixel gradient that fades from the fill colour to transparent
		/// are painted after the children, so any part of a panel scrolled above
		/// ChildControlsRect.Top is covered and fades out; the bottom band does the same.
		/// </summary>
		protected override void Draw(Graphics g)
		{
			DrawDialogFill(g);
			DrawChildControls(g);

			#region childPane

			Rectangle rect = new Rectangle(HoverBorderRect.Left, HoverBorderRect.Top, HoverBorderRect.Width, 20);
			GraphicsUtility.FillRoundedRectangle(g, rect, Settings.Default.DialogFillColor, Settings.Default.DialogFillColor,
				0, 5, CornerAdjust.TopLeft);
            
            rect = new Rectangle(HoverBorderRect.Left, ChildControlsRect.Top - 4, HoverBorderRect.Width + 2, 4);
            System.Drawing.Drawing2D.LinearGradientBrush lb2 = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
            Settings.Default.DialogFillColor, Color.FromArgb(0, Settings.Default.DialogFillColor), 90);

			lb2.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipX;
            g.FillRectangle(lb2, rect);
            lb2.Dispose();
			#endregion

			rect = new Rectangle(HoverBorderRect.Left, HoverBorderRect.Bottom - 10, HoverBorderRect.Width, 4);
			GraphicsUtility.FillRoundedRectangle(g, rect, Color.FromArgb(0, Settings.Default.DialogGradientColor), 
				Settings.Default.DialogGradientColor, 90, 5, CornerAdjust.BottomLeft);

			rect = new Rectangle(HoverBorderRect.Left, HoverBorderRect.Bottom - 7, HoverBorderRect.Width, 7);
            SolidBrush sb = new SolidBrush(Settings.Default.DialogGradientColor);
            g.FillRectangle(sb, rect);

			DrawControlBox(g);

			DrawDialogBorder(g, HoverBorderRect, CornerAdjust.TopRight | CornerAdjust.BottomLeft);
		}

		/// <summary>
		/// Returns 9999 when there is no panel. With ControlsBottom at 0, the span is then
		/// negative, so no scrollbar width is reserved.
		/// </summary>
		public int ControlsTop
		{
			get
			{
				int top = 9999;
				foreach (Control c in this.Controls)
				{
					if (c is LayerPanel && c.Top < top)
					{
						top = c.Top;
					}
				}
				return top;
			}
		}

		public int ControlsBottom
		{
			get
			{
				int bottom = 0;
				for (int i = this.Controls.Count - 1; i >= 0; i--)
				{
					if (this.Controls[i] is LayerPanel && this.Controls[i].Bottom > bottom)
					{
						bottom = this.Controls[i].Bottom;
					}
				}
				return bottom;
			}
		}

		/// <summary>
		/// Restacks panels from ChildControlsRect.Top with 4-pixel gaps and resets each button's
		/// LocationOffset to its panel's location, so the button rectangles follow the panel.
		/// </summary>
		public void NavigateLayersReset()
		{
			int top = ChildControlsRect.Top;
			foreach (Control c in this.Controls)
			{
				if (c is LayerPanel)
				{
					(c as LayerPanel).Top = top;
					(c as LayerPanel).SetRectangleSizes();
					foreach (Control lb in c.Controls)
					{
						if (lb is LayerButton)
						{
							(lb as LayerButton).LocationOffset = c.Location;
							(lb as LayerButton).SetRectangles();
						}
					}
					top = top + c.Height + 4;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Places the stack at an absolute offset from the child area; e.g. factor -60 puts the
		/// first panel 60 pixels above ChildControlsRect.Top, with heights and 4-pixel gaps rebuilt
		/// below it.
		/// </summary>
		public void NavigateLayersTo(int factor)
		{
			if (this.Controls.Count == 0)
			{
				return;
			}
			int top = ChildControlsRect.Top + factor;
			foreach (Control c in this.Controls)
			{
				if (c is LayerPanel)
				{
					(c as LayerPanel).Top = top;
					(c as LayerPanel).SetRectangleSizes();
					foreach (Control lb in c.Controls)
					{
						if (lb is LayerButton)
						{
							(lb as LayerButton).LocationOffset = c.Location;
							(lb as LayerButton).SetRectangles();
						}
					}
					top = top + c.Height + 4;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Shifts every panel by factor relative to its current top, keeping the existing gaps
		/// instead of restacking.
		/// </summary>
		public void NavigateLayersBy(int factor)
		{
			if (this.Controls.Count == 0)
			{
				return;
			}
			foreach (Control c in this.Controls)
			{
				if (c is LayerPanel)
				{
					(c as LayerPanel).Top += factor;
					(c as LayerPanel).SetRectangleSizes();
					foreach (Control lb in c.Controls)
					{
						if (lb is LayerButton)
						{
							(lb as LayerButton).LocationOffset = c.Location;
							(lb as LayerButton).SetRectangles();
						}
					}
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Passes the drag reorder on unchanged; this method does not move panels itself.
		/// </summary>
		private void LayerDialog_LayerOrderChanged(LayerBase sourceLayer, LayerBase dragBeforeLayer, LayerBase dragAfterLayer, LayerGroup dragIntoGroup)
		{
			if (LayerOrderChanged != null)
			{
				LayerOrderChanged(sourceLayer, dragBeforeLayer, dragAfterLayer, dragIntoGroup);
			}
		}

		private void OnGroupOrderChanged(object sender, EventArgs e)
		{
			if (GroupOrderChanged != null)
			{
				GroupOrderChanged(sender, e);
			}
		}

		protected void OnLayerStateChanged(LayerBase layer)
		{
			if (LayerStateChanged != null)
			{
				LayerStateChanged(layer);
			}
		}

		private void LayerDialog_LayerDeleted(LayerBase layer)
		{
			if (LayerDeleted != null)
			{
				LayerDeleted(layer);
			}
		}

		/// <summary>
		/// The sender is found in _layerGroups by TitleText, so with duplicate titles the first
		/// match counts. Only panels after it are changed.
		/// </summary>
		private void LayerDialog_PanelSizeChanged(object sender, PanelEventArgs e)
		{
			LayerPanel lp = sender as LayerPanel;
			bool flag = false;
			
			// During the animation, ResizeHeight is added to each following panel's
			// PanelAnimationOffset, and the method returns without raising PanelSizeChanged.
			if (lp.IsCollapsing)
			{
				foreach (LayerPanel oClp1 in _layerGroups)
				{
					if (flag)
					{
						oClp1.PanelAnimationOffset += e.ResizeHeight;
						oClp1.SetRectangleSizes();
						oClp1.SetChildRectangleSizes();
						lp = oClp1;
					}
					else if (oClp1.TitleText == lp.TitleText)
					{
						flag = true;
					}
				}
				return;
			}

			// Once the panel is settled, each following panel is placed 4 below its predecessor
			// with its offset cleared; e.g. a predecessor bottom of 120 gives a top of 124. lp
			// ends as the last panel and is passed as the sender.
			if (lp.PanelState == BaseState.Collapsed)
			{
				foreach (LayerPanel oClp2 in _layerGroups)
				{
					if (flag)
					{
						oClp2.Top = lp.Bottom + 4;
						oClp2.PanelAnimationOffset = 0;
						oClp2.SetRectangleSizes();
						oClp2.SetChildRectangleSizes();
						lp = oClp2;
					}
					else if (oClp2.TitleText == lp.TitleText)
					{
						flag = true;
					}
				}
				// ResizeChildControls runs only when PanelSizeChanged has a subscriber.
				if (PanelSizeChanged != null)
				{
					ResizeChildControls();
					PanelSizeChanged(lp, EventArgs.Empty);
				}
			}
			else if (lp.PanelState == BaseState.Expanded)
			{
				foreach (LayerPanel oClp3 in _layerGroups)
				{
					if (flag)
					{						
						oClp3.Top = lp.Bottom + 4;
						oClp3.PanelAnimationOffset = 0;
						oClp3.SetRectangleSizes();
						oClp3.SetChildRectangleSizes();
						lp = oClp3;
					}
					else if (oClp3.TitleText == lp.TitleText)
					{
						flag = true;
					}
				}
				if (PanelSizeChanged != null)
				{
					ResizeChildControls();
					PanelSizeChanged(lp, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Enables Refresh only for LayerDynamic layers, and disables Remove and Properties, with a
		/// "(Locked)" label, while the dialog is Locked, before showing the menu at the mouse.
		/// </summary>
		private void LayerDialog_LayerMenu(LayerButton layerButton)
		{
			_menuedLayerButton = layerButton;

			if (layerButton.Layer is LayerDynamic)
			{
				menuRefreshButton.Enabled = true;
			}
			else
			{
				menuRefreshButton.Enabled = false;
			}
			if (_menuedLayerButton.Layer is LayerRadar)
			{
				menuRadarOptionsButton.Enabled = true;
			}
			else
			{
				menuRadarOptionsButton.Enabled = false;
			}
			if (this.Locked)
			{
				menuRemoveButton.Enabled = false;
				menuRemoveButton.Text = "Remove (Locked)";
				menuPropertiesButton.Enabled = false;
				menuPropertiesButton.Text = "Properties (Locked)";
			}
			else
			{
				menuRemoveButton.Enabled = true;
				menuRemoveButton.Text = "Remove";
				menuPropertiesButton.Enabled = true;
				menuPropertiesButton.Text = "Properties";
			}
			menuLayer.Popup(Control.MousePosition);
			// Leaving the popup starts the 500 ms timerPopUpHide, and re-entering stops it, so the
			// menu closes once the pointer stays away.
			menuLayer.PopupControl.MouseEnter += new EventHandler(PopupControl_MouseEnter);
			menuLayer.PopupControl.MouseLeave += new EventHandler(PopupControl_MouseLeave);
		}

		void PopupControl_MouseLeave(object sender, EventArgs e)
		{
			timerPopUpHide.Start();
		}

		void PopupControl_MouseEnter(object sender, EventArgs e)
		{
			timerPopUpHide.Stop();
		}

		/// <summary>
		/// Each menu click reads _menuedLayerButton.Layer, so the menu must have been opened
		/// through LayerDialog_LayerMenu. With a handler attached and no stored button, the read
		/// throws NullReferenceException.
		/// </summary>
		private void menuCenterButton_Click(object sender, EventArgs e)
		{
			if (LayerCenterOnMap != null)
			{
				LayerCenterOnMap(_menuedLayerButton.Layer);
			}
			_menuedLayerButton = null;
		}

		private void menuRefreshButton_Click(object sender, EventArgs e)
		{
			if (LayerRefreshNow != null)
			{
				LayerRefreshNow(_menuedLayerButton.Layer);
			}
			_menuedLayerButton = null;
		}

		/// <summary>
		/// Raises the same LayerDeleted event that panels raise through LayerDialog_LayerDeleted.
		/// </summary>
		private void menuRemoveButton_Click(object sender, EventArgs e)
		{
			if (LayerDeleted != null)
			{
				LayerDeleted(_menuedLayerButton.Layer);
			}
			_menuedLayerButton = null;
		}

		private void menuDataButton_Click(object sender, EventArgs e)
		{
			if (LayerShowDataTable != null)
			{
				LayerShowDataTable(_menuedLayerButton.Layer);
			}
			_menuedLayerButton = null;
		}

		private void menuExportButton_Click(object sender, EventArgs e)
		{
			if (LayerExport != null)
			{
				LayerExport(_menuedLayerButton.Layer);
			}
			_menuedLayerButton = null;
		}

		private void menuPropertiesButton_Click(object sender, EventArgs e)
		{
			if (LayerPropertiesLoaded != null)
			{
				LayerPropertiesLoaded(_menuedLayerButton.Layer);
			}
			_menuedLayerButton = null;
		}
		
		/// <summary>
		/// Keeps the dialog and the menued button visible while the menu is open.
		/// </summary>
		private void menuLayer_PopupOpen(object sender, DevComponents.DotNetBar.PopupOpenEventArgs e)
		{
			this.KeepVisible = true;
			if (_menuedLayerButton != null)
			{
				_menuedLayerButton.KeepVisible = true;
			}
		}

		/// <summary>
		/// Undoes the KeepVisible set on open, ends the button's hover if one is still stored, and
		/// fades the dialog.
		/// </summary>
		private void menuLayer_PopupClose(object sender, EventArgs e)
		{
			this.KeepVisible = false;
			if (_menuedLayerButton != null)
			{
				_menuedLayerButton.KeepVisible = false;
				_menuedLayerButton.HoverOut();
			}
			this.FadeOut();
		}

		/// <summary>
		/// p is in screen coordinates and is converted to dialog coordinates by subtracting the
		/// dialog's screen origin; e.g. an origin of (500,200) and p of (530,260) give (30,60). The
		/// first panel whose ControlRect contains the point wins.
		/// </summary>
		public void SetDragOverGroup(Point p)
		{
			_dragOverGroupName = "Ungrouped";
			Point dialog = this.PointToScreen(Point.Empty);
			Point dialogOffset = new Point(p.X - dialog.X, p.Y - dialog.Y);
            foreach (LayerPanel lp in _layerGroups)
			{
				if (lp.ControlRect.Contains(dialogOffset))
				{
					_dragOverGroupName = lp.Group.Name;
					return;
				}
			}
            return;
		}

		/// <summary>
		/// Plays the click sound for any menu item when SoundEffects is on.
		/// </summary>
		private void AppCommandButtonClick_Executed(object sender, EventArgs e)
		{
			if (Settings.Default.SoundEffects)
			{
				SoundUtility.ButtonClicked();
			}
		}

		/// <summary>
		/// Returns the first button whose layer name equals s, using an ordinal, case-sensitive
		/// comparison, or null if there is none.
		/// </summary>
		internal LayerButton FindLayerButton(string s)
		{
			foreach (Control c in this.Controls)
			{
				if (c is LayerPanel)
				{
					foreach (Control lb in c.Controls)
					{
						if ((lb is LayerButton) && ((lb as LayerButton).Layer.Name == s))
						{
							return lb as LayerButton;
						}
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Stops the timer after closing, so each pointer exit closes the menu once.
		/// </summary>
		private void timerPopUpHide_Tick(object sender, EventArgs e)
		{
			menuLayer.ClosePopup();
			timerPopUpHide.Stop();
		}
	}
}
