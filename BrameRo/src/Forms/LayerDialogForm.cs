using System;
using System.Drawing;
using System.Windows.Forms;
using BrameRo.Controls;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Forms
{
    /// <summary>
    /// The "Map Layers" window: a fading DialogForm around the LayerDialog. It lists the groups
    /// and layers of the map it is given (again on every RefreshLayers of that map), hands the
    /// dialog's layer actions to the map's Layers_* handlers, follows the map's lock, scrolls
    /// the groups with the mouse wheel or its scroll bar, and offers "Add Layer" and "Add
    /// Group" on a right click.
    /// </summary>
    public class LayerDialogForm : DialogForm
    {
        public event EmptyEventHandler MapLockClicked;
        public event EmptyEventHandler AddGroupClicked;
        public event EmptyEventHandler AddLayerClicked;

        private System.ComponentModel.IContainer components;
        private LayerDialog layerDialog1;
        private VScrollBar scrollLayers;
        private ContextMenuStrip menuDialog;
        private ToolStripMenuItem menuAddLayer;
        private ToolStripMenuItem menuAddGroup;

        /// <summary>
        /// The map whose events this form is subscribed to.
        /// </summary>
        private Map _subscribedMap;

        /// <summary>
        /// SubscribeMap(null) after base.Dispose detaches from the map's events. Without it, the
        /// map keeps this form alive and keeps calling into it after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            SubscribeMap(null);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.layerDialog1 = new BrameRo.LayerDialog();
            this.scrollLayers = new System.Windows.Forms.VScrollBar();
            this.menuDialog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuAddLayer = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAddGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // layerDialog1
            // 
            this.layerDialog1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.layerDialog1.CBCloseEnabled = true;
            this.layerDialog1.CBLockEnabled = true;
            this.layerDialog1.HoverOpacityMax = 229;
            this.layerDialog1.HoverOpacityMin = 191;
            this.layerDialog1.HoverOpacityStep = 25;
            this.layerDialog1.Location = new System.Drawing.Point(2, 2);
            this.layerDialog1.Name = "layerDialog1";
            this.layerDialog1.Size = new System.Drawing.Size(207, 416);
            this.layerDialog1.TabIndex = 0;
            this.layerDialog1.TitleText = "Map Layers";
            this.layerDialog1.LayerStateChanged += new LayerEventHandler(this.layerDialog1_LayerStateChanged);
            this.layerDialog1.LayerDeleted += new LayerEventHandler(this.layerDialog1_LayerDeleted);
            this.layerDialog1.LayerOrderChanged += new LayerOrderEventHandler(this.layerDialog1_LayerOrderChanged);
            this.layerDialog1.LayerCenterOnMap += new LayerEventHandler(this.layerDialog1_LayerCenterOnMap);
            this.layerDialog1.LayerRefreshNow += new LayerEventHandler(this.layerDialog1_LayerRefreshNow);
            this.layerDialog1.LayerExport += new LayerEventHandler(this.layerDialog1_LayerExport);
            this.layerDialog1.LayerPropertiesLoaded += new LayerEventHandler(this.layerDialog1_LayerPropertiesLoaded);
            this.layerDialog1.GroupOrderChanged += new System.EventHandler(this.layerDialog1_GroupOrderChanged);
            this.layerDialog1.PanelSizeChanged += new System.EventHandler(this.layerDialog1_PanelSizeChanged);
            this.layerDialog1.RemoveGroup += new LayerGroupEventHandler(this.layerDialog1_RemoveGroup);
            this.layerDialog1.LockClicked += new EmptyEventHandler(this.layerDialog1_LockClicked);
            this.layerDialog1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.layerDialog1_MouseUp);
            this.layerDialog1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.layerDialog1_MouseWheel);
            this.layerDialog1.Resize += new System.EventHandler(this.layerDialog1_Resize);
            // 
            // scrollLayers
            // 
            this.scrollLayers.Name = "scrollLayers";
            this.scrollLayers.Visible = false;
            this.scrollLayers.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollLayers_Scroll);
            this.scrollLayers.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.layerDialog1_MouseWheel);
            // 
            // menuDialog
            // 
            this.menuDialog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAddLayer,
            this.menuAddGroup});
            this.menuDialog.Name = "menuDialog";
            this.menuDialog.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.menuDialog_Closed);
            // 
            // menuAddLayer
            // 
            this.menuAddLayer.Image = global::BrameRo.Properties.Resources.Dialog_AddLayerIcon;
            this.menuAddLayer.Name = "menuAddLayer";
            this.menuAddLayer.Text = "Add Layer...";
            this.menuAddLayer.Click += new System.EventHandler(this.menuAddLayer_Click);
            // 
            // menuAddGroup
            // 
            this.menuAddGroup.Image = global::BrameRo.Properties.Resources.Dialog_AddGroupIcon;
            this.menuAddGroup.Name = "menuAddGroup";
            this.menuAddGroup.Text = "Add Group...";
            this.menuAddGroup.Click += new System.EventHandler(this.menuAddGroup_Click);
            // 
            // LayerDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(211, 420);
            this.Controls.Add(this.scrollLayers);
            this.Controls.Add(this.layerDialog1);
            this.MaxOpacity = 0.9;
            this.MinOpacity = 0.4;
            this.Name = "LayerDialogForm";
            this.Opacity = 0.4;
            this.Map_ReferenceChanged += new EmptyEventHandler(this.LayerDialogForm_Map_ReferenceChanged);
            this.VisibleChanged += new System.EventHandler(this.LayerDialogForm_VisibleChanged);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.layerDialog1_MouseWheel);
            this.ResumeLayout(false);
        }

        public LayerDialogForm()
        {
            InitializeComponent();
            SetChildControlEvents();
            // The scroll bar overlaps the dialog's right edge (see UpdateScrollBar), so it must
            // sit above the dialog in z-order.
            this.scrollLayers.BringToFront();
        }

        #region Map

        private void LayerDialogForm_Map_ReferenceChanged()
        {
            // Subscribing first means a refresh raised by the new map is not missed while the list
            // is rebuilt.
            SubscribeMap(this.Map);
            ShowLayers(this.Map != null ? this.Map.Layers : null);
        }

        private void SubscribeMap(Map map)
        {
            if (this._subscribedMap != null)
            {
                // A new delegate removes the earlier one, because delegates compare equal on
                // target and method.
                this._subscribedMap.RefreshLayers -= new ProjectEventHandler(Map_RefreshLayers);
                this._subscribedMap.ActivateLayer -= new StringEventHandler(Map_ActivateLayer);
            }
            // At most one map is subscribed at a time. The previous map is detached first, so its
            // events can no longer rebuild this list.
            this._subscribedMap = map;
            if (map != null)
            {
                map.RefreshLayers += new ProjectEventHandler(Map_RefreshLayers);
                map.ActivateLayer += new StringEventHandler(Map_ActivateLayer);
            }
        }

        /// <summary>
        /// The map raises this from inside the dialog's own events (a drop, a removal), so the
        /// panels are rebuilt once that event has finished.
        /// </summary>
        private void Map_RefreshLayers(LayerList layers)
        {
            // Before the handle exists BeginInvoke would throw, so the panels are rebuilt
            // directly.
            if (this.IsHandleCreated)
                this.BeginInvoke(new MethodInvoker(delegate { ShowLayers(layers); }));
            else
                ShowLayers(layers);
        }

        /// <summary>
        /// Turns the named layer on through its button (as a click would) and flashes the
        /// button; a layer not shown here is ignored.
        /// </summary>
        public void Map_ActivateLayer(string layerName)
        {
            LayerButton button = this.layerDialog1.FindLayerButton(layerName);
            if (button != null)
                button.RaiseButtonClick();
        }

        /// <summary>
        /// Rebuilds the panels from the map's layers and puts them back at the top.
        /// </summary>
        public void Redraw()
        {
            ShowLayers(this.Map != null ? this.Map.Layers : null);
        }

        /// <summary>
        /// The dialog drops its old panels when given the layers; they are disposed here, which
        /// also ends their buttons' download subscriptions.
        /// </summary>
        private void ShowLayers(LayerList layers)
        {
            if (this.IsDisposed)
                return;

            // The old panels are copied out first because assigning Layers drops them from
            // Controls. After that they could no longer be found to be disposed.
            Control[] oldPanels = new Control[this.layerDialog1.Controls.Count];
            this.layerDialog1.Controls.CopyTo(oldPanels, 0);

            if (layers != null)
                this.layerDialog1.Layers = layers;
            else
                this.layerDialog1.Controls.Clear();

            // Only LayerPanels are disposed. Any other controls the dialog held are left as they
            // are.
            foreach (Control c in oldPanels)
                if (c is LayerPanel)
                    c.Dispose();

            // The wheel reaches the control under the pointer or with the focus: the panels and
            // buttons scroll the list too.
            foreach (Control c in this.layerDialog1.Controls)
            {
                // This covers two levels only: the panels and their direct children.
                c.MouseWheel += new MouseEventHandler(layerDialog1_MouseWheel);
                foreach (Control b in c.Controls)
                    b.MouseWheel += new MouseEventHandler(layerDialog1_MouseWheel);
            }

            // The lock state is re-applied after every rebuild. Without a map the dialog is
            // unlocked.
            this.layerDialog1.Locked = (this.Map != null && this.Map.Locked);
            // The scroll position is reset to the top together with NavigateLayersReset, so
            // UpdateScrollBar starts from zero.
            this.scrollLayers.Value = 0;
            this.layerDialog1.NavigateLayersReset();
            UpdateScrollBar();
            this.layerDialog1.Invalidate(true);
        }

        #endregion

        #region Layer dialog events

        private void layerDialog1_LayerStateChanged(LayerBase layer)
        {
            if (this.Map != null)
                this.Map.Layers_LayerStateChanged(layer);
        }

        private void layerDialog1_LayerDeleted(LayerBase layer)
        {
            if (this.Map != null)
                this.Map.Layers_LayerDeleted(layer);
        }

        private void layerDialog1_LayerOrderChanged(LayerBase sourceLayer, LayerBase dragBeforeLayer, LayerBase dragAfterLayer, LayerGroup dragIntoGroup)
        {
            if (this.Map != null)
                this.Map.Layers_LayerOrderChanged(sourceLayer, dragBeforeLayer, dragAfterLayer, dragIntoGroup);
        }

        private void layerDialog1_LayerCenterOnMap(LayerBase layer)
        {
            if (this.Map != null)
                this.Map.Layers_LayerCenterOnMap(layer);
        }

        private void layerDialog1_LayerRefreshNow(LayerBase layer)
        {
            // Refresh goes to DLM by layer name rather than to the map, so it works even when no
            // map is set.
            if (this.DLM != null)
                this.DLM.RefreshNow(layer.Name);
        }

        private void layerDialog1_LayerExport(LayerBase layer)
        {
            if (this.Map != null)
                this.Map.Layers_ExportLayer(layer);
        }

        private void layerDialog1_LayerPropertiesLoaded(LayerBase layer)
        {
            if (this.Map != null)
                this.Map.Layers_LayerPropertiesLoaded(layer);
        }

        private void layerDialog1_GroupOrderChanged(object sender, EventArgs e)
        {
            if (this.Map != null && sender is LayerPanel)
                this.Map.Layers_GroupOrderChanged(sender as LayerPanel);
        }

        private void layerDialog1_RemoveGroup(LayerGroup layerGroup)
        {
            if (this.Map != null)
                this.Map.Layers_RemoveGroup(layerGroup);
        }

        private void layerDialog1_PanelSizeChanged(object sender, EventArgs e)
        {
            UpdateScrollBar();
        }

        private void layerDialog1_LockClicked()
        {
            if (MapLockClicked != null)
                MapLockClicked();
        }

        private void layerDialog1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            // Keeps the dialog shown while the context menu is open. menuDialog_Closed clears it
            // again.
            this.layerDialog1.KeepVisible = true;
            this.menuDialog.Show(this.layerDialog1, e.Location);
        }

        private void menuDialog_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.layerDialog1.KeepVisible = false;
        }

        private void menuAddLayer_Click(object sender, EventArgs e)
        {
            if (AddLayerClicked != null)
                AddLayerClicked();
        }

        private void menuAddGroup_Click(object sender, EventArgs e)
        {
            if (AddGroupClicked != null)
                AddGroupClicked();
        }

        private void LayerDialogForm_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
                this.layerDialog1.ShowFade();
        }

        #endregion

        #region Scrolling

        /// <summary>
        /// Shows the scroll bar, over the right edge of the dialog's child area, only while the
        /// dialog is expanded and its panels are taller than that area.
        /// </summary>
        private void UpdateScrollBar()
        {
            Rectangle area = this.layerDialog1.ChildControlsRect;
            // Worked example: an area 300 px high with 500 px of panels gives an overflow of 200.
            int content = this.layerDialog1.ControlsBottom - this.layerDialog1.ControlsTop;
            int overflow = content - area.Height;

            bool show = overflow > 0 && this.layerDialog1.State == BaseState.Normal;
            // The bar covers the right 16 px of the child area. Its bounds are set even while
            // hidden, and its height is kept at least 1.
            this.scrollLayers.SetBounds(this.layerDialog1.Left + area.Right - 16, this.layerDialog1.Top + area.Top, 16, Math.Max(1, area.Height));
            this.scrollLayers.Visible = show;
            if (show)
            {
                // Half the visible area per page, e.g. 150 for an area 300 px high.
                this.scrollLayers.LargeChange = Math.Max(1, area.Height / 2);
                this.scrollLayers.SmallChange = LayerPanel.ButtonPitch;
                // The highest reachable Value is Maximum - LargeChange + 1 = overflow. For 200 +
                // 150 - 1 = 349, that reach is 200, so the last panel ends at the area's bottom.
                this.scrollLayers.Maximum = overflow + this.scrollLayers.LargeChange - 1;
                // When the content shrinks, the current position is clamped to the new overflow.
                this.scrollLayers.Value = Math.Min(this.scrollLayers.Value, overflow);
            }
            else
            {
                this.scrollLayers.Value = 0;
            }
            // Panels move by the negative of the value: a value of 40 shifts them 40 px up.
            this.layerDialog1.NavigateLayersTo(-this.scrollLayers.Value);
        }

        private void scrollLayers_Scroll(object sender, ScrollEventArgs e)
        {
            this.layerDialog1.NavigateLayersTo(-e.NewValue);
        }

        private void layerDialog1_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel does nothing while the panels fit and the bar is hidden.
            if (!this.scrollLayers.Visible)
                return;

            int max = this.scrollLayers.Maximum - this.scrollLayers.LargeChange + 1;
            // Each 120-unit notch moves one ButtonPitch, up for a positive Delta. Integer division
            // drops deltas below 120. The result is clamped to 0 through the same reachable
            // maximum as the scroll bar.
            this.scrollLayers.Value = Math.Max(0, Math.Min(max, this.scrollLayers.Value - e.Delta / 120 * LayerPanel.ButtonPitch));
            this.layerDialog1.NavigateLayersTo(-this.scrollLayers.Value);
        }

        private void layerDialog1_Resize(object sender, EventArgs e)
        {
            UpdateScrollBar();
            this.layerDialog1.Invalidate(true);
        }

        #endregion
    }
}
