using GeoFramework;

namespace BrameRo.Controls {
    partial class GPSDialog {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._gpsDevice = new GeoFramework.Gps.Nmea.NmeaInterpreter();
            this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
            this.CompassButton = new DevComponents.DotNetBar.ButtonItem();
            this.SpeedometerButton = new DevComponents.DotNetBar.ButtonItem();
            this.AltimeterButton = new DevComponents.DotNetBar.ButtonItem();
            this.SatellitesButton = new DevComponents.DotNetBar.ButtonItem();
            this.CombinedButton = new DevComponents.DotNetBar.ButtonItem();
            this.CombinedCompassControl = new GeoFramework.Controls.Compass();
            this.CombinedAltimeterControl = new GeoFramework.Controls.Altimeter();
            this.CombinedSpeedometerControl = new GeoFramework.Controls.Speedometer();
            this.CombinedSatellitesControl = new GeoFramework.Controls.SatelliteViewer();
            this.satelliteSignalBar1 = new GeoFramework.Controls.SatelliteSignalBar();
            this.SpeedometerControl = new GeoFramework.Controls.Speedometer();
            this.CompassControl = new GeoFramework.Controls.Compass();
            this.SatellitesControl = new GeoFramework.Controls.SatelliteViewer();
            this.AltimeterControl = new GeoFramework.Controls.Altimeter();
            this.StatusLabel = new DevComponents.DotNetBar.LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.CombinedCompassControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CombinedAltimeterControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CombinedSpeedometerControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CombinedSatellitesControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.satelliteSignalBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpeedometerControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompassControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SatellitesControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AltimeterControl)).BeginInit();
            this.SuspendLayout();
            // 
            // _gpsDevice
            // 
            this._gpsDevice.IsFixRequired = false;
            this._gpsDevice.MaximumReconnectionAttempts = -1;
            this._gpsDevice.ReadTimeout = System.TimeSpan.Parse("00:00:05");
            this._gpsDevice.WriteTimeout = System.TimeSpan.Parse("00:00:05");
            // 
            // buttonX1
            // 
            this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonX1.AntiAlias = true;
            this.buttonX1.AutoExpandOnClick = true;
            this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
            this.buttonX1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.buttonX1.Image = global::BrameRo.Properties.Resources.Compass_16;
            this.buttonX1.Location = new System.Drawing.Point(134, 2);
            this.buttonX1.Name = "buttonX1";
            this.buttonX1.Size = new System.Drawing.Size(33, 20);
            this.buttonX1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.CompassButton,
            this.SpeedometerButton,
            this.AltimeterButton,
            this.SatellitesButton,
            this.CombinedButton});
            this.buttonX1.TabIndex = 4;
            this.buttonX1.MouseEnter += new System.EventHandler(this.buttonX1_MouseEnter);
            // 
            // CompassButton
            // 
            this.CompassButton.AutoCheckOnClick = true;
            this.CompassButton.Checked = true;
            this.CompassButton.GlobalItem = false;
            this.CompassButton.ImagePaddingHorizontal = 8;
            this.CompassButton.Name = "CompassButton";
            this.CompassButton.OptionGroup = "GPSDashboard";
            this.CompassButton.Text = "Compass";
            this.CompassButton.CheckedChanged += new System.EventHandler(this.CompassButton_CheckedChanged);
            // 
            // SpeedometerButton
            // 
            this.SpeedometerButton.AutoCheckOnClick = true;
            this.SpeedometerButton.GlobalItem = false;
            this.SpeedometerButton.ImagePaddingHorizontal = 8;
            this.SpeedometerButton.Name = "SpeedometerButton";
            this.SpeedometerButton.OptionGroup = "GPSDashboard";
            this.SpeedometerButton.Text = "Speedometer";
            this.SpeedometerButton.CheckedChanged += new System.EventHandler(this.SpeedometerButton_CheckedChanged);
            // 
            // AltimeterButton
            // 
            this.AltimeterButton.AutoCheckOnClick = true;
            this.AltimeterButton.GlobalItem = false;
            this.AltimeterButton.ImagePaddingHorizontal = 8;
            this.AltimeterButton.Name = "AltimeterButton";
            this.AltimeterButton.OptionGroup = "GPSDashboard";
            this.AltimeterButton.Text = "Altimeter";
            this.AltimeterButton.CheckedChanged += new System.EventHandler(this.AltimeterButton_CheckedChanged);
            // 
            // SatellitesButton
            // 
            this.SatellitesButton.AutoCheckOnClick = true;
            this.SatellitesButton.GlobalItem = false;
            this.SatellitesButton.ImagePaddingHorizontal = 8;
            this.SatellitesButton.Name = "SatellitesButton";
            this.SatellitesButton.OptionGroup = "GPSDashboard";
            this.SatellitesButton.Text = "Satellites";
            this.SatellitesButton.CheckedChanged += new System.EventHandler(this.SatellitesButton_CheckedChanged);
            // 
            // CombinedButton
            // 
            this.CombinedButton.AutoCheckOnClick = true;
            this.CombinedButton.GlobalItem = false;
            this.CombinedButton.ImagePaddingHorizontal = 8;
            this.CombinedButton.Name = "CombinedButton";
            this.CombinedButton.OptionGroup = "GPSDashboard";
            this.CombinedButton.Text = "Combined";
            this.CombinedButton.CheckedChanged += new System.EventHandler(this.CombinedButton_CheckedChanged);
            // 
            // CombinedCompassControl
            // 
            this.CombinedCompassControl.AngleLabelColor = System.Drawing.Color.Transparent;
            this.CombinedCompassControl.AngleLabelFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.CombinedCompassControl.AngleLabelInterval = new GeoFramework.Angle(45);
            this.CombinedCompassControl.CenterR = 0F;
            this.CombinedCompassControl.DirectionLabelColor = System.Drawing.Color.White;
            this.CombinedCompassControl.DirectionLabelFont = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CombinedCompassControl.DirectionTickColor = System.Drawing.Color.White;
            this.CombinedCompassControl.Effect = GeoFramework.Controls.PolarControlEffect.Glass;
            this.CombinedCompassControl.Enabled = false;
            this.CombinedCompassControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
            this.CombinedCompassControl.Height = 85;
            this.CombinedCompassControl.IsUsingRealTimeData = true;
            this.CombinedCompassControl.Location = new System.Drawing.Point(6, 23);
            this.CombinedCompassControl.MajorTickColor = System.Drawing.Color.White;
            this.CombinedCompassControl.MajorTickInterval = new GeoFramework.Angle(4);
            this.CombinedCompassControl.MaximumR = 100F;
            this.CombinedCompassControl.MinorTickColor = System.Drawing.Color.Transparent;
            this.CombinedCompassControl.Name = "CombinedCompassControl";
            this.CombinedCompassControl.Size = new System.Drawing.Size(85, 85);
            this.CombinedCompassControl.TabIndex = 10;
            this.CombinedCompassControl.Text = "compass1";
            this.CombinedCompassControl.Visible = false;
            this.CombinedCompassControl.Width = 85;
            this.CombinedCompassControl.MouseEnter += new System.EventHandler(this.buttonX1_MouseEnter);
            // 
            // CombinedAltimeterControl
            // 
            this.CombinedAltimeterControl.AltitudeLabelColor = System.Drawing.Color.White;
            this.CombinedAltimeterControl.AltitudeLabelFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.CombinedAltimeterControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CombinedAltimeterControl.CenterR = 0F;
            this.CombinedAltimeterControl.Effect = GeoFramework.Controls.PolarControlEffect.Glass;
            this.CombinedAltimeterControl.Enabled = false;
            this.CombinedAltimeterControl.Height = 85;
            this.CombinedAltimeterControl.IsUsingRealTimeData = true;
            this.CombinedAltimeterControl.Location = new System.Drawing.Point(6, 113);
            this.CombinedAltimeterControl.MajorTickColor = System.Drawing.Color.White;
            this.CombinedAltimeterControl.MaximumR = 100F;
            this.CombinedAltimeterControl.MinorTickColor = System.Drawing.Color.White;
            this.CombinedAltimeterControl.Name = "CombinedAltimeterControl";
            this.CombinedAltimeterControl.Size = new System.Drawing.Size(85, 85);
            this.CombinedAltimeterControl.TabIndex = 11;
            this.CombinedAltimeterControl.Text = "altimeter1";
            this.CombinedAltimeterControl.ValueColor = System.Drawing.Color.White;
            this.CombinedAltimeterControl.ValueFont = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CombinedAltimeterControl.Visible = false;
            this.CombinedAltimeterControl.Width = 85;
            this.CombinedAltimeterControl.MouseEnter += new System.EventHandler(this.buttonX1_MouseEnter);
            // 
            // CombinedSpeedometerControl
            // 
            this.CombinedSpeedometerControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CombinedSpeedometerControl.CenterR = 0F;
            this.CombinedSpeedometerControl.Effect = GeoFramework.Controls.PolarControlEffect.Glass;
            this.CombinedSpeedometerControl.Enabled = false;
            this.CombinedSpeedometerControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.CombinedSpeedometerControl.Height = 85;
            this.CombinedSpeedometerControl.IsUsingRealTimeData = true;
            this.CombinedSpeedometerControl.Location = new System.Drawing.Point(96, 23);
            this.CombinedSpeedometerControl.MajorTickColor = System.Drawing.Color.White;
            this.CombinedSpeedometerControl.MajorTickInterval = new GeoFramework.Speed(10D, GeoFramework.SpeedUnit.KilometersPerHour);
            this.CombinedSpeedometerControl.MaximumR = 100F;
            this.CombinedSpeedometerControl.MaximumSpeed = new GeoFramework.Speed(120D, GeoFramework.SpeedUnit.KilometersPerHour);
            this.CombinedSpeedometerControl.MinorTickColor = System.Drawing.Color.White;
            this.CombinedSpeedometerControl.MinorTickInterval = new GeoFramework.Speed(2D, GeoFramework.SpeedUnit.KilometersPerHour);
            this.CombinedSpeedometerControl.Name = "CombinedSpeedometerControl";
            this.CombinedSpeedometerControl.Size = new System.Drawing.Size(85, 85);
            this.CombinedSpeedometerControl.SpeedLabelColor = System.Drawing.Color.White;
            this.CombinedSpeedometerControl.SpeedLabelFont = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CombinedSpeedometerControl.SpeedLabelInterval = new GeoFramework.Speed(20D, GeoFramework.SpeedUnit.KilometersPerHour);
            this.CombinedSpeedometerControl.TabIndex = 12;
            this.CombinedSpeedometerControl.Text = "speedometer1";
            this.CombinedSpeedometerControl.Visible = false;
            this.CombinedSpeedometerControl.Width = 85;
            this.CombinedSpeedometerControl.MouseEnter += new System.EventHandler(this.buttonX1_MouseEnter);
            // 
            // CombinedSatellitesControl
            // 
            this.CombinedSatellitesControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CombinedSatellitesControl.CenterR = 0F;
            this.CombinedSatellitesControl.DirectionLabelColor = System.Drawing.Color.White;
            this.CombinedSatellitesControl.DirectionLabelFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.CombinedSatellitesControl.DirectionLabelInterval = new GeoFramework.Angle(90);
            this.CombinedSatellitesControl.Effect = GeoFramework.Controls.PolarControlEffect.Glass;
            this.CombinedSatellitesControl.Enabled = false;
            this.CombinedSatellitesControl.ExcellentSignalFillColor = System.Drawing.Color.Lime;
            this.CombinedSatellitesControl.ExcellentSignalOutlineColor = System.Drawing.Color.Transparent;
            this.CombinedSatellitesControl.FixColor = System.Drawing.Color.White;
            this.CombinedSatellitesControl.GoodSignalFillColor = System.Drawing.Color.GreenYellow;
            this.CombinedSatellitesControl.GoodSignalOutlineColor = System.Drawing.Color.Transparent;
            this.CombinedSatellitesControl.Height = 85;
            this.CombinedSatellitesControl.Location = new System.Drawing.Point(96, 113);
            this.CombinedSatellitesControl.MajorTickColor = System.Drawing.Color.White;
            this.CombinedSatellitesControl.MaximumR = 90F;
            this.CombinedSatellitesControl.MinorTickColor = System.Drawing.Color.Transparent;
            this.CombinedSatellitesControl.MinorTickInterval = new GeoFramework.Angle(4);
            this.CombinedSatellitesControl.ModerateSignalFillColor = System.Drawing.Color.Yellow;
            this.CombinedSatellitesControl.ModerateSignalOutlineColor = System.Drawing.Color.Transparent;
            this.CombinedSatellitesControl.Name = "CombinedSatellitesControl";
            this.CombinedSatellitesControl.PoorSignalOutlineColor = System.Drawing.Color.Transparent;
            this.CombinedSatellitesControl.PseudorandomNumberColor = System.Drawing.Color.Transparent;
            this.CombinedSatellitesControl.PseudorandomNumberFont = new System.Drawing.Font("Tahoma", 6.75F);
            this.CombinedSatellitesControl.RotationOrientation = GeoFramework.Controls.RotationOrientation.Northfacing;
            this.CombinedSatellitesControl.Size = new System.Drawing.Size(85, 85);
            this.CombinedSatellitesControl.TabIndex = 13;
            this.CombinedSatellitesControl.Text = "satelliteViewer1";
            this.CombinedSatellitesControl.Visible = false;
            this.CombinedSatellitesControl.Width = 85;
            this.CombinedSatellitesControl.MouseEnter += new System.EventHandler(this.buttonX1_MouseEnter);
            // 
            // satelliteSignalBar1
            // 
            this.satelliteSignalBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.satelliteSignalBar1.ExcellentSignalOutlineColor = System.Drawing.Color.White;
            this.satelliteSignalBar1.ForeColor = System.Drawing.Color.White;
            this.satelliteSignalBar1.Height = 44;
            this.satelliteSignalBar1.IsPaintingOnSeparateThread = false;
            this.satelliteSignalBar1.Location = new System.Drawing.Point(6, 204);
            this.satelliteSignalBar1.Name = "satelliteSignalBar1";
            this.satelliteSignalBar1.PoorSignalOutlineColor = System.Drawing.Color.Transparent;
            this.satelliteSignalBar1.PseudorandomNumberColor = System.Drawing.Color.White;
            this.satelliteSignalBar1.PseudorandomNumberFont = new System.Drawing.Font("Tahoma", 6.75F);
            this.satelliteSignalBar1.SignalStrengthLabelColor = System.Drawing.Color.White;
            this.satelliteSignalBar1.Size = new System.Drawing.Size(175, 44);
            this.satelliteSignalBar1.TabIndex = 14;
            this.satelliteSignalBar1.Text = "satelliteSignalBar1";
            this.satelliteSignalBar1.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            this.satelliteSignalBar1.Width = 175;
            this.satelliteSignalBar1.MouseEnter += new System.EventHandler(this.buttonX1_MouseEnter);
            // 
            // SpeedometerControl
            // 
            this.SpeedometerControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SpeedometerControl.CenterR = 0F;
            this.SpeedometerControl.Effect = GeoFramework.Controls.PolarControlEffect.Glass;
            this.SpeedometerControl.Enabled = false;
            this.SpeedometerControl.Height = 175;
            this.SpeedometerControl.IsUsingRealTimeData = true;
            this.SpeedometerControl.Location = new System.Drawing.Point(6, 23);
            this.SpeedometerControl.MajorTickColor = System.Drawing.Color.White;
            this.SpeedometerControl.MajorTickInterval = new GeoFramework.Speed(10D, GeoFramework.SpeedUnit.KilometersPerHour);
            this.SpeedometerControl.MaximumR = 100F;
            this.SpeedometerControl.MaximumSpeed = new GeoFramework.Speed(120D, GeoFramework.SpeedUnit.KilometersPerHour);
            this.SpeedometerControl.MinorTickColor = System.Drawing.Color.White;
            this.SpeedometerControl.MinorTickInterval = new GeoFramework.Speed(1D, GeoFramework.SpeedUnit.KilometersPerHour);
            this.SpeedometerControl.Name = "SpeedometerControl";
            this.SpeedometerControl.Size = new System.Drawing.Size(175, 175);
            this.SpeedometerControl.SpeedLabelColor = System.Drawing.Color.White;
            this.SpeedometerControl.SpeedLabelFont = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.SpeedometerControl.SpeedLabelInterval = new GeoFramework.Speed(10D, GeoFramework.SpeedUnit.KilometersPerHour);
            this.SpeedometerControl.TabIndex = 15;
            this.SpeedometerControl.Text = "speedometer2";
            this.SpeedometerControl.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            this.SpeedometerControl.Visible = false;
            this.SpeedometerControl.Width = 175;
            this.SpeedometerControl.MouseEnter += new System.EventHandler(this.buttonX1_MouseEnter);
            // 
            // CompassControl
            // 
            this.CompassControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CompassControl.AngleLabelColor = System.Drawing.Color.White;
            this.CompassControl.AngleLabelFont = new System.Drawing.Font("Tahoma", 6.75F);
            this.CompassControl.AngleLabelInterval = new GeoFramework.Angle(45);
            this.CompassControl.CenterR = 0F;
            this.CompassControl.DirectionLabelColor = System.Drawing.Color.White;
            this.CompassControl.DirectionLabelFont = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.CompassControl.DirectionTickColor = System.Drawing.Color.White;
            this.CompassControl.Effect = GeoFramework.Controls.PolarControlEffect.Glass;
            this.CompassControl.Height = 175;
            this.CompassControl.IsUsingRealTimeData = true;
            this.CompassControl.Location = new System.Drawing.Point(6, 23);
            this.CompassControl.MajorTickColor = System.Drawing.Color.White;
            this.CompassControl.MaximumR = 100F;
            this.CompassControl.MinorTickColor = System.Drawing.Color.White;
            this.CompassControl.Name = "CompassControl";
            this.CompassControl.Size = new System.Drawing.Size(175, 175);
            this.CompassControl.TabIndex = 16;
            this.CompassControl.Text = "CompassControl";
            this.CompassControl.Width = 175;
            this.CompassControl.MouseEnter += new System.EventHandler(this.buttonX1_MouseEnter);
            // 
            // SatellitesControl
            // 
            this.SatellitesControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SatellitesControl.CenterR = 0F;
            this.SatellitesControl.DirectionLabelColor = System.Drawing.Color.White;
            this.SatellitesControl.DirectionLabelFont = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.SatellitesControl.Effect = GeoFramework.Controls.PolarControlEffect.Glass;
            this.SatellitesControl.Enabled = false;
            this.SatellitesControl.ExcellentSignalOutlineColor = System.Drawing.Color.White;
            this.SatellitesControl.FixColor = System.Drawing.Color.LightGreen;
            this.SatellitesControl.ForeColor = System.Drawing.Color.White;
            this.SatellitesControl.Height = 175;
            this.SatellitesControl.Location = new System.Drawing.Point(6, 23);
            this.SatellitesControl.MajorTickColor = System.Drawing.Color.White;
            this.SatellitesControl.MaximumR = 90F;
            this.SatellitesControl.MinorTickColor = System.Drawing.Color.White;
            this.SatellitesControl.Name = "SatellitesControl";
            this.SatellitesControl.PseudorandomNumberColor = System.Drawing.Color.White;
            this.SatellitesControl.PseudorandomNumberFont = new System.Drawing.Font("Tahoma", 6.75F);
            this.SatellitesControl.Size = new System.Drawing.Size(175, 175);
            this.SatellitesControl.TabIndex = 17;
            this.SatellitesControl.Visible = false;
            this.SatellitesControl.Width = 175;
            this.SatellitesControl.MouseEnter += new System.EventHandler(this.buttonX1_MouseEnter);
            // 
            // AltimeterControl
            // 
            this.AltimeterControl.AltitudeLabelColor = System.Drawing.Color.White;
            this.AltimeterControl.AltitudeLabelFont = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.AltimeterControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.AltimeterControl.CenterR = 0F;
            this.AltimeterControl.Effect = GeoFramework.Controls.PolarControlEffect.Glass;
            this.AltimeterControl.Height = 175;
            this.AltimeterControl.IsUsingRealTimeData = true;
            this.AltimeterControl.Location = new System.Drawing.Point(6, 23);
            this.AltimeterControl.MajorTickColor = System.Drawing.Color.White;
            this.AltimeterControl.MaximumR = 100F;
            this.AltimeterControl.MinorTickColor = System.Drawing.Color.White;
            this.AltimeterControl.Name = "AltimeterControl";
            this.AltimeterControl.Size = new System.Drawing.Size(175, 175);
            this.AltimeterControl.TabIndex = 18;
            this.AltimeterControl.Text = "altimeter1";
            this.AltimeterControl.ValueColor = System.Drawing.Color.White;
            this.AltimeterControl.ValueFont = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AltimeterControl.Visible = false;
            this.AltimeterControl.Width = 175;
            this.AltimeterControl.MouseEnter += new System.EventHandler(this.buttonX1_MouseEnter);
            // 
            // StatusLabel
            // 
            this.StatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.StatusLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.StatusLabel.ForeColor = System.Drawing.Color.White;
            this.StatusLabel.Location = new System.Drawing.Point(6, 204);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(175, 44);
            this.StatusLabel.TabIndex = 19;
            this.StatusLabel.Text = "GPS Disconnected.";
            this.StatusLabel.TextAlignment = System.Drawing.StringAlignment.Center;
            this.StatusLabel.MouseEnter += new System.EventHandler(this.buttonX1_MouseEnter);
            // 
            // GPSDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CollapsingRectangleMin = new System.Drawing.Rectangle(0, 0, 0, 256);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.satelliteSignalBar1);
            this.Controls.Add(this.buttonX1);
            this.Controls.Add(this.CombinedSpeedometerControl);
            this.Controls.Add(this.CombinedSatellitesControl);
            this.Controls.Add(this.CombinedAltimeterControl);
            this.Controls.Add(this.CombinedCompassControl);
            this.Controls.Add(this.AltimeterControl);
            this.Controls.Add(this.CompassControl);
            this.Controls.Add(this.SpeedometerControl);
            this.Controls.Add(this.SatellitesControl);
            this.DoubleBuffered = true;
            this.Name = "GPSDialog";
            this.Size = new System.Drawing.Size(187, 257);
            this.TitleText = "GPS";
            ((System.ComponentModel.ISupportInitialize)(this.CombinedCompassControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CombinedAltimeterControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CombinedSpeedometerControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CombinedSatellitesControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.satelliteSignalBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpeedometerControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompassControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SatellitesControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AltimeterControl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private GeoFramework.Gps.Nmea.NmeaInterpreter _gpsDevice;
        private DevComponents.DotNetBar.ButtonX buttonX1;
        private DevComponents.DotNetBar.ButtonItem SpeedometerButton;
        private DevComponents.DotNetBar.ButtonItem CompassButton;
        private DevComponents.DotNetBar.ButtonItem AltimeterButton;
        private DevComponents.DotNetBar.ButtonItem SatellitesButton;
        private DevComponents.DotNetBar.ButtonItem CombinedButton;
        private GeoFramework.Controls.Compass CombinedCompassControl;
        private GeoFramework.Controls.Altimeter CombinedAltimeterControl;
        private GeoFramework.Controls.Speedometer CombinedSpeedometerControl;
        private GeoFramework.Controls.SatelliteViewer CombinedSatellitesControl;
        private GeoFramework.Controls.SatelliteSignalBar satelliteSignalBar1;
        private GeoFramework.Controls.Compass CompassControl;
        private GeoFramework.Controls.SatelliteViewer SatellitesControl;
        private GeoFramework.Controls.Altimeter AltimeterControl;
        private DevComponents.DotNetBar.LabelX StatusLabel;
        public GeoFramework.Controls.Speedometer SpeedometerControl;


    }
}
