using System;
using System.Windows.Forms;
using BrameRo.Controls;
using GeoFramework.Gps.Nmea;

namespace BrameRo.Forms
{
    /// <summary>
    /// The GPS window: a fading DialogForm around the GPSDialog gauges, fed by the receiver
    /// Main hands it. Named "GPSDialogForm", the name its saved layout goes by.
    /// </summary>
    public class GpsDialogForm : DialogForm
    {
        private System.ComponentModel.IContainer components;
        private GPSDialog gpsDialog1;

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
            this.gpsDialog1 = new BrameRo.Controls.GPSDialog();
            this.SuspendLayout();
            // 
            // gpsDialog1
            // 
            this.gpsDialog1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gpsDialog1.CBCloseEnabled = true;
            this.gpsDialog1.HoverOpacityMax = 229;
            this.gpsDialog1.HoverOpacityMin = 191;
            this.gpsDialog1.HoverOpacityStep = 25;
            this.gpsDialog1.Location = new System.Drawing.Point(2, 2);
            this.gpsDialog1.Name = "gpsDialog1";
            this.gpsDialog1.Size = new System.Drawing.Size(187, 257);
            this.gpsDialog1.TabIndex = 0;
            // 
            // GpsDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(191, 261);
            this.Controls.Add(this.gpsDialog1);
            this.MaxOpacity = 0.9;
            this.MinOpacity = 0.4;
            this.Name = "GPSDialogForm";
            this.Opacity = 0.4;
            this.VisibleChanged += new System.EventHandler(this.GpsDialogForm_VisibleChanged);
            this.ResumeLayout(false);
        }

        public GpsDialogForm()
        {
            InitializeComponent();
            SetChildControlEvents();
        }

        /// <summary>
        /// The gauges read from whatever receiver is set here.
        /// </summary>
        public NmeaInterpreter GPSDevice
        {
            get { return this.gpsDialog1.GPSDevice; }
            set { this.gpsDialog1.GPSDevice = value; }
        }

        /// <summary>
        /// Shows the receiver's connection error in the gauges.
        /// </summary>
        public void SetConnectionError()
        {
            this.gpsDialog1.SetConnectionError();
        }

        private void GpsDialogForm_VisibleChanged(object sender, EventArgs e)
        {
            // The fade starts again each time the window is shown.
            if (this.Visible)
                this.gpsDialog1.ShowFade();
        }
    }
}
