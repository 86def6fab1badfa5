/*
 * Hosts a LegendDialog in a fading DialogForm and keeps it in step with the map and the download
 * manager. When the base form raises its Map or DLM reference-changed events, the handlers here
 * subscribe to that object's events. Map events refresh the legend on the raising thread, while
 * download events are posted to the form's thread. Every refresh path then calls SetHeight, which
 * sizes the form to the legend's canvas. Focus and mouse enter or leave are passed on to the
 * legend, and Dispose removes the subscriptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrameRo.Net;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Forms
{
    /// <summary>
    /// Fading legend form that refreshes its legend and recomputes its height when map layers
    /// change or downloads report back.
    /// </summary>
    public class LegendDialogForm : DialogForm
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Anchored on all four sides, so every height SetHeight sets resizes this control too and
        /// raises its Resize handler.
        /// </summary>
        private BrameRo.Controls.LegendDialog legendDialog1;

        // Methods
        public LegendDialogForm()
        {
            // This creates legendDialog1 and hooks the reference-changed events before anything
            // else in the form runs.
            this.InitializeComponent();
            this.SetChildControlEvents();
        }

        private void DLM_UpdateComplete(Resource resource)
        {
            // Hidden legends skip the work, and the check happens on the calling thread before
            // anything is posted.
            if (!(this.legendDialog1.Visible))
            {
                return;
            }
            // Only dynamic layers that appear in the legend cause a redraw.
            if (((resource._layer is LayerDynamic) && resource._layer.ShowInLegend))
            {
                // Download events post their work through SyncBeginInvoke, unlike the Map
                // handlers, which touch the legend directly.
                ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(delegate
                {
                    // Refresh runs before SetHeight, so the height is read after the legend has
                    // redrawn.
                    this.legendDialog1.Refresh();
                    this.SetHeight();
                }));
            }
        }

        private void LegendDialogForm_Map_ReferenceChanged()
        {
            // Subscriptions are added each time a Map reference is assigned.
            this.Map.LayerStateChanged += new LayerEventHandler(this.Map_LayerStateChanged);
            this.Map.RefreshLayers += new ProjectEventHandler(this.Map_RefreshLayers);
        }

        private void LegendDialogForm_DLM_ReferenceChanged()
        {
            // Both download events are hooked each time a DLM reference is assigned.
            this.DLM.UpdateComplete += new DownloadManager.ResourceEventHandler(this.DLM_UpdateComplete);
            this.DLM.ReportStatus += new DownloadManager.ReportStatusHandler(this.DLM_ReportStatus);
        }

        private void DLM_ReportStatus(Resource resource, string status)
        {
            // Only the "not updated" status, in any letter case, refreshes; a null status would
            // throw here.
            if (status.ToLower() == "not updated")
            {
                ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(delegate {
                    this.legendDialog1.Refresh();
                    this.SetHeight();
                }));
            }
        }

        private void Map_LayerStateChanged(LayerBase layer)
        {
            // No marshalling is done here, so this runs on whatever thread the Map raises the
            // event on.
            this.legendDialog1.Refresh();
            this.SetHeight();
        }

        private void Map_RefreshLayers(LayerList layers)
        {            
            // The new list is set before Refresh, so the redraw and the new height use it.
            this.legendDialog1.Layers = layers;
            this.legendDialog1.Refresh();
            this.SetHeight();
        }

        private void SetHeight()
        {
            // Height is the legend's top inset plus canvas plus bottom inset, plus 4. Example: top
            // 20, canvas 50, legend bottom 137 with area bottom 130 gives 4 + 20 + 50 + 7 = 81.
            this.Height = (4 + this.legendDialog1.ChildControlsRect.Top) + this.legendDialog1.CanvasHeight + (this.legendDialog1.Bottom - this.legendDialog1.ChildControlsRect.Bottom);
            // Queues a repaint of the legend at its new size.
            this.legendDialog1.Invalidate();
        }

        private void LegendDialogForm_VisibleChanged(object sender, EventArgs e)
        {
            // The fade starts only when the form becomes visible, not when it hides.
            if (this.Visible)
            {
                this.legendDialog1.ShowFade();
            }
        }

        private void LegendDialogForm_Enter(object sender, EventArgs e)
        {
            // Focus entry and mouse entry both call ControlEnter, and leaving either calls
            // ControlLeave.
            this.legendDialog1.ControlEnter();
        }

        private void LegendDialogForm_Leave(object sender, EventArgs e)
        {
            this.legendDialog1.ControlLeave();
        }

        /// <summary>
        /// Hooked in InitializeComponent but does no work.
        /// </summary>
        private void LegendDialogForm_Load(object sender, EventArgs e)
        {
        }


        private void legendDialog1_Resize(object sender, EventArgs e)
        {
            // Passing true also repaints the legend's child controls after its anchored size
            // follows the form.
            this.legendDialog1.Invalidate(true);
        }

        private void LegendDialogForm_MouseEnter(object sender, EventArgs e)
        {
            this.legendDialog1.ControlEnter();
        }

        private void LegendDialogForm_MouseLeave(object sender, EventArgs e)
        {
            this.legendDialog1.ControlLeave();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
            // Handlers added in the reference-changed callbacks are removed so the Map and DLM
            // stop calling into this form.
            base.Map_ReferenceChanged -= new EmptyEventHandler(this.LegendDialogForm_Map_ReferenceChanged);
            // The checks are needed because the form can be disposed before a Map or DLM has been
            // assigned.
            if (this.Map != null)
            {
                this.Map.LayerStateChanged -= new LayerEventHandler(this.Map_LayerStateChanged);
                this.Map.RefreshLayers -= new ProjectEventHandler(this.Map_RefreshLayers);
            }
            if (this.DLM != null)
            {
                this.DLM.UpdateComplete -= new DownloadManager.ResourceEventHandler(this.DLM_UpdateComplete);
            }
        }

        /// <summary>
        /// The legend sits at (2,2) and is 207×135 in a 211×139 client area: 2 + 207 + 2 = 211 and
        /// 2 + 135 + 2 = 139. This gives a 2-pixel margin that the four-way anchor keeps. Opacity
        /// starts at the 0.4 minimum.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LegendDialogForm));
            this.legendDialog1 = new BrameRo.Controls.LegendDialog();
            this.SuspendLayout();
            // 
            // legendDialog1
            // 
            this.legendDialog1.AllowDrop = true;
            this.legendDialog1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.legendDialog1.BorderOpacityBonus = 0;
            this.legendDialog1.CanvasHeight = 50;
            this.legendDialog1.CBCloseEnabled = true;
            this.legendDialog1.CBCollapseDirection = BrameRo.Utilities.Classes.Layers.StateDirection.Down;
            this.legendDialog1.CBCollapseEnabled = false;
            this.legendDialog1.CBPopOutEnabled = false;
            this.legendDialog1.CBShrinkDirection = BrameRo.Utilities.Classes.Layers.StateDirection.None;
            this.legendDialog1.CBShrinkEnabled = false;
            this.legendDialog1.CloseOpacityF = 0F;
            this.legendDialog1.CollapsingRectangle = ((System.Drawing.RectangleF)(resources.GetObject("legendDialog1.CollapsingRectangle")));
            this.legendDialog1.CollapsingRectangleMin = new System.Drawing.Rectangle(0, 0, 50, 134);
            this.legendDialog1.HoverOpacityMax = 255;
            this.legendDialog1.HoverOpacityMin = 191;
            this.legendDialog1.HoverOpacityStep = 25;
            this.legendDialog1.InsetBottom = 0;
            this.legendDialog1.InsetLeft = 0;
            this.legendDialog1.InsetRight = 0;
            this.legendDialog1.InsetTop = 0;
            this.legendDialog1.IsClosing = false;
            this.legendDialog1.KeepVisible = false;
            this.legendDialog1.Layers = null;
            this.legendDialog1.Location = new System.Drawing.Point(2, 2);
            this.legendDialog1.Name = "legendDialog1";
            this.legendDialog1.PaintNothing = false;
            this.legendDialog1.ShrinkingRectangleMin = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.legendDialog1.Size = new System.Drawing.Size(207, 135);
            this.legendDialog1.State = BrameRo.Utilities.Classes.Layers.BaseState.Normal;
            this.legendDialog1.TabIndex = 0;
            this.legendDialog1.TitleText = "Legend";
            this.legendDialog1.Resize += new System.EventHandler(this.legendDialog1_Resize);
            // 
            // LegendDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(211, 139);
            this.Controls.Add(this.legendDialog1);
            this.MaxOpacity = 0.9;
            this.MinOpacity = 0.4;
            this.Name = "LegendDialogForm";
            this.Opacity = 0.4;
            this.DLM_ReferenceChanged += new BrameRo.Utilities.EmptyEventHandler(this.LegendDialogForm_DLM_ReferenceChanged);
            this.Load += new System.EventHandler(this.LegendDialogForm_Load);
            this.MouseEnter += new System.EventHandler(this.LegendDialogForm_MouseEnter);
            this.Enter += new System.EventHandler(this.LegendDialogForm_Enter);
            this.VisibleChanged += new System.EventHandler(this.LegendDialogForm_VisibleChanged);
            this.Map_ReferenceChanged += new BrameRo.Utilities.EmptyEventHandler(this.LegendDialogForm_Map_ReferenceChanged);
            this.MouseLeave += new System.EventHandler(this.LegendDialogForm_MouseLeave);
            this.Leave += new System.EventHandler(this.LegendDialogForm_Leave);
            this.ResumeLayout(false);

        }
    }
}
