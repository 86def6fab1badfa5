/*
 * Wraps one anchored info dialog control in a semi-transparent form. The title and HTML are passed
 * down to the control, and the control's visibility changes, width requests and close button drive
 * the form's hiding, resizing and closing.
 */
using System;
using BrameRo.Utilities.Classes.Layers;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BrameRo.Utilities;

namespace BrameRo.Forms
{
    public class InfoDialogForm : DialogForm
    {
        private System.ComponentModel.IContainer components;
        private BrameRo.Controls.InfoDialog infoDialog1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoDialogForm));
            this.infoDialog1 = new BrameRo.Controls.InfoDialog();
            this.SuspendLayout();
            // 
            // infoDialog1
            // 
            this.infoDialog1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.infoDialog1.BodyAttributes = "bgcolor=#000000";
            this.infoDialog1.BorderOpacityBonus = 0;
            this.infoDialog1.CBCloseEnabled = true;
            this.infoDialog1.CBCollapseDirection = ((BrameRo.Utilities.Classes.Layers.StateDirection)(0));
            this.infoDialog1.CBCollapseEnabled = false;
            this.infoDialog1.CBPopOutEnabled = false;
            this.infoDialog1.CBShrinkDirection = ((BrameRo.Utilities.Classes.Layers.StateDirection)(0));
            this.infoDialog1.CBShrinkEnabled = false;
            this.infoDialog1.CloseOpacityF = 0F;
            this.infoDialog1.CollapsingRectangle = ((System.Drawing.RectangleF)(resources.GetObject("infoDialog1.CollapsingRectangle")));
            this.infoDialog1.CollapsingRectangleMin = new System.Drawing.Rectangle(0, 0, 0, 255);
            this.infoDialog1.CssStyle = "color:White";
            this.infoDialog1.HoverOpacityMax = 229;
            this.infoDialog1.HoverOpacityMin = 191;
            this.infoDialog1.HoverOpacityStep = 50;
            this.infoDialog1.HTML = "";
            this.infoDialog1.InsetBottom = 0;
            this.infoDialog1.InsetLeft = 0;
            this.infoDialog1.InsetRight = 0;
            this.infoDialog1.InsetTop = 0;
            this.infoDialog1.IsClosing = false;
            this.infoDialog1.KeepVisible = false;
            this.infoDialog1.Location = new System.Drawing.Point(2, 2);
            this.infoDialog1.Name = "infoDialog1";
            this.infoDialog1.PaintNothing = false;
            this.infoDialog1.ShrinkingRectangleMin = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.infoDialog1.Size = new System.Drawing.Size(301, 256);
            this.infoDialog1.State = ((BrameRo.Utilities.Classes.Layers.BaseState)(0));
            this.infoDialog1.TabIndex = 0;
            this.infoDialog1.TitleText = "Info";
            this.infoDialog1.VisibleChanged += new System.EventHandler(this.infoDialog1_VisibleChanged);
            this.infoDialog1.CloseButtonClicked += new BrameRo.Utilities.EmptyEventHandler(this.infoDialog1_CloseButtonClicked);
            this.infoDialog1.ResizeWidth += new BrameRo.Utilities.intEventHandler(this.infoDialog1_ResizeWidth);
            // 
            // InfoDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(305, 260);
            this.Controls.Add(this.infoDialog1);
            this.MaxOpacity = 0.9F;
            this.MinOpacity = 0.4F;
            this.Name = "InfoDialogForm";
            this.Opacity = 0.5D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);

        }

        public InfoDialogForm()
        {
            InitializeComponent();
            SetChildControlEvents();
        }

        public InfoDialogForm(string title) : this()
        {
            // Line breaks in the title become spaces, so "A<br>B" shows as "A B".
            this.infoDialog1.TitleText = title.Replace("<br>", " ");
        }

        public void RenderHTML(string html)
        {
            this.infoDialog1.HTML = html;
            this.infoDialog1.RenderHTML();
        }
        
        private void infoDialog1_VisibleChanged(object sender, System.EventArgs e)
        {
            if (!this.infoDialog1.Visible)
            {
                this.Hide();
            }
            else
            {
                this.infoDialog1.FadeIn();
            }
        }

        private void infoDialog1_ResizeWidth(int resizeTo)
        {
            int growX;
            Rectangle ccr = this.infoDialog1.ChildControlsRect;
            // Target width is the requested content width plus the left inset on both sides; for
            // example, with Left 2, resizeTo 400 and Width 305, growX is 99.
            growX = ccr.Left * 2 + resizeTo - this.Width;
            // Height grows by the same amount as width, and both are capped by the screen's
            // working area.
            this.Size = new Size(Math.Min(Screen.GetWorkingArea(this).Width, this.Width + growX),
                                 Math.Min(Screen.GetWorkingArea(this).Height, this.Height + growX));

            {
                int rightEdge = Screen.GetWorkingArea(this).Right;
                int bottomEdge = Screen.GetWorkingArea(this).Bottom;
                // After growing, the form is moved back left or up so it stays inside the working
                // area.
                if (this.Right > rightEdge)
                    this.Left = rightEdge - this.Width;
                if (this.Bottom > bottomEdge)
                    this.Top = bottomEdge - this.Height;
            }
        }

        private void infoDialog1_CloseButtonClicked()
        {
            this.infoDialog1.Dispose();
            this.Close();
        }
    }
}
