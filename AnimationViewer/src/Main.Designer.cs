namespace AnimationViewer
{
    partial class Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.CurrentFrameLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.TotalFramesLabel = new System.Windows.Forms.Label();
            this.ExportButton = new DevComponents.DotNetBar.ButtonX();
            this.OpenButton = new DevComponents.DotNetBar.ButtonX();
            this.controlsPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.PlayButton = new DevComponents.DotNetBar.ButtonX();
            this.NextButton = new DevComponents.DotNetBar.ButtonX();
            this.BackButton = new DevComponents.DotNetBar.ButtonX();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.progressBarX1 = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.refreshingPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.timerLoop = new System.Windows.Forms.Timer(this.components);
            this.timerStart = new System.Windows.Forms.Timer(this.components);
            this.timerFileAccess = new System.Windows.Forms.Timer(this.components);
            this.groupPanel1.SuspendLayout();
            this.controlsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            this.refreshingPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupPanel1
            // 
            this.groupPanel1.AntiAlias = false;
            this.groupPanel1.BackColor = System.Drawing.Color.Transparent;
            this.groupPanel1.CanvasColor = System.Drawing.Color.Transparent;
            this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel1.Controls.Add(this.VersionLabel);
            this.groupPanel1.Controls.Add(this.CurrentFrameLabel);
            this.groupPanel1.Controls.Add(this.label3);
            this.groupPanel1.Controls.Add(this.TotalFramesLabel);
            this.groupPanel1.Controls.Add(this.ExportButton);
            this.groupPanel1.Controls.Add(this.OpenButton);
            this.groupPanel1.Controls.Add(this.controlsPanel);
            this.groupPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            // 
            // 
            // 
            this.groupPanel1.DrawTitleBox = false;
            this.groupPanel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupPanel1.Location = new System.Drawing.Point(0, 226);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new System.Drawing.Size(420, 48);
            // 
            // 
            // 
            this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel1.Style.BackColorGradientAngle = 90;
            this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderBottomWidth = 1;
            this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderLeftWidth = 1;
            this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderRightWidth = 1;
            this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderTopWidth = 1;
            this.groupPanel1.Style.CornerDiameter = 4;
            this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel1.TabIndex = 7;
            // 
            // VersionLabel
            // 
            this.VersionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.VersionLabel.ForeColor = System.Drawing.Color.DarkGray;
            this.VersionLabel.Location = new System.Drawing.Point(314, 29);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size(99, 13);
            this.VersionLabel.TabIndex = 6;
            this.VersionLabel.Text = "v 0.0.0";
            this.VersionLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CurrentFrameLabel
            // 
            this.CurrentFrameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CurrentFrameLabel.Location = new System.Drawing.Point(345, 9);
            this.CurrentFrameLabel.Name = "CurrentFrameLabel";
            this.CurrentFrameLabel.Size = new System.Drawing.Size(33, 13);
            this.CurrentFrameLabel.TabIndex = 5;
            this.CurrentFrameLabel.Text = "0000";
            this.CurrentFrameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.CurrentFrameLabel.TextChanged += new System.EventHandler(this.label1_TextChanged);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(311, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Frame";
            this.label3.TextChanged += new System.EventHandler(this.label1_TextChanged);
            // 
            // TotalFramesLabel
            // 
            this.TotalFramesLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TotalFramesLabel.Location = new System.Drawing.Point(375, 9);
            this.TotalFramesLabel.Name = "TotalFramesLabel";
            this.TotalFramesLabel.Size = new System.Drawing.Size(38, 13);
            this.TotalFramesLabel.TabIndex = 5;
            this.TotalFramesLabel.Text = "/ 0000";
            this.TotalFramesLabel.TextChanged += new System.EventHandler(this.label1_TextChanged);
            // 
            // ExportButton
            // 
            this.ExportButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ExportButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ExportButton.FocusCuesEnabled = false;
            this.ExportButton.Image = global::BrameRo.AnimationViewer.Properties.Resources.Save_As;
            this.ExportButton.Location = new System.Drawing.Point(78, 9);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(66, 25);
            this.ExportButton.TabIndex = 1;
            this.ExportButton.Text = " Export";
            this.ExportButton.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
            // 
            // OpenButton
            // 
            this.OpenButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OpenButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OpenButton.FocusCuesEnabled = false;
            this.OpenButton.Image = global::BrameRo.AnimationViewer.Properties.Resources.Folder_16;
            this.OpenButton.Location = new System.Drawing.Point(6, 9);
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Size = new System.Drawing.Size(66, 25);
            this.OpenButton.TabIndex = 0;
            this.OpenButton.Text = " Open";
            this.OpenButton.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.OpenButton.Click += new System.EventHandler(this.OpenButton_Click);
            // 
            // controlsPanel
            // 
            // 
            // 
            // 
            this.controlsPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.controlsPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.controlsPanel.Controls.Add(this.PlayButton);
            this.controlsPanel.Controls.Add(this.NextButton);
            this.controlsPanel.Controls.Add(this.BackButton);
            // 
            // 
            // 
            this.controlsPanel.DrawTitleBox = false;
            this.controlsPanel.Enabled = false;
            this.controlsPanel.Location = new System.Drawing.Point(163, 0);
            this.controlsPanel.Name = "controlsPanel";
            this.controlsPanel.Size = new System.Drawing.Size(125, 45);
            // 
            // 
            // 
            this.controlsPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.controlsPanel.Style.BackColorGradientAngle = 90;
            this.controlsPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.controlsPanel.Style.BorderBottomWidth = 1;
            this.controlsPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.controlsPanel.Style.BorderLeftWidth = 1;
            this.controlsPanel.Style.BorderRightWidth = 1;
            this.controlsPanel.Style.BorderTopWidth = 1;
            this.controlsPanel.Style.CornerDiameter = 4;
            this.controlsPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.controlsPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.controlsPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.controlsPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.controlsPanel.TabIndex = 2;
            // 
            // PlayButton
            // 
            this.PlayButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.PlayButton.BackColor = System.Drawing.Color.Transparent;
            this.PlayButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.PlayButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.PlayButton.FocusCuesEnabled = false;
            this.PlayButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlayButton.Image = global::BrameRo.AnimationViewer.Properties.Resources.Navigation_Media_Play;
            this.PlayButton.Location = new System.Drawing.Point(41, 1);
            this.PlayButton.Name = "PlayButton";
            this.PlayButton.Shape = new DevComponents.DotNetBar.EllipticalShapeDescriptor();
            this.PlayButton.Size = new System.Drawing.Size(41, 41);
            this.PlayButton.TabIndex = 2;
            this.PlayButton.TabStop = false;
            this.PlayButton.Click += new System.EventHandler(this.PlayButton_Click);
            // 
            // NextButton
            // 
            this.NextButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.NextButton.BackColor = System.Drawing.Color.Transparent;
            this.NextButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.NextButton.FocusCuesEnabled = false;
            this.NextButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NextButton.Image = global::BrameRo.AnimationViewer.Properties.Resources.Navigation_Media_Step_Forward;
            this.NextButton.Location = new System.Drawing.Point(88, 6);
            this.NextButton.Name = "NextButton";
            this.NextButton.Shape = new DevComponents.DotNetBar.EllipticalShapeDescriptor();
            this.NextButton.Size = new System.Drawing.Size(30, 30);
            this.NextButton.TabIndex = 3;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // BackButton
            // 
            this.BackButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BackButton.BackColor = System.Drawing.Color.Transparent;
            this.BackButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BackButton.FocusCuesEnabled = false;
            this.BackButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BackButton.Image = global::BrameRo.AnimationViewer.Properties.Resources.Navigation_Media_Step_Backward;
            this.BackButton.Location = new System.Drawing.Point(5, 6);
            this.BackButton.Name = "BackButton";
            this.BackButton.Shape = new DevComponents.DotNetBar.EllipticalShapeDescriptor();
            this.BackButton.Size = new System.Drawing.Size(30, 30);
            this.BackButton.TabIndex = 2;
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Video Clip (*.avi)|*.avi|All Files (*.*)|*.*";
            this.openFileDialog1.Title = "Open File";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Compressed AVI (*.avi)|*.avi|Uncompressed AVI (*.avi)|*.avi|Other (*.*)|*.*";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(420, 216);
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            // 
            // progressBarX1
            // 
            this.progressBarX1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBarX1.FocusCuesEnabled = false;
            this.progressBarX1.Location = new System.Drawing.Point(0, 216);
            this.progressBarX1.Name = "progressBarX1";
            this.progressBarX1.Size = new System.Drawing.Size(420, 10);
            this.progressBarX1.TabIndex = 5;
            this.progressBarX1.Text = "progressBarX1";
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.EnableRaisingEvents = true;
            this.fileSystemWatcher1.NotifyFilter = System.IO.NotifyFilters.LastWrite;
            this.fileSystemWatcher1.SynchronizingObject = this;
            this.fileSystemWatcher1.Changed += new System.IO.FileSystemEventHandler(this.fileSystemWatcher1_Changed);
            // 
            // refreshingPanel
            // 
            // 
            // 
            // 
            this.refreshingPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.refreshingPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.refreshingPanel.Controls.Add(this.label2);
            // 
            // 
            // 
            this.refreshingPanel.DrawTitleBox = false;
            this.refreshingPanel.Location = new System.Drawing.Point(10, 10);
            this.refreshingPanel.Name = "refreshingPanel";
            this.refreshingPanel.Size = new System.Drawing.Size(111, 34);
            // 
            // 
            // 
            this.refreshingPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.refreshingPanel.Style.BackColorGradientAngle = 90;
            this.refreshingPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.refreshingPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.refreshingPanel.Style.BorderBottomWidth = 1;
            this.refreshingPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.refreshingPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.refreshingPanel.Style.BorderLeftWidth = 1;
            this.refreshingPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.refreshingPanel.Style.BorderRightWidth = 1;
            this.refreshingPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.refreshingPanel.Style.BorderTopWidth = 1;
            this.refreshingPanel.Style.CornerDiameter = 4;
            this.refreshingPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.refreshingPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.refreshingPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.refreshingPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.refreshingPanel.TabIndex = 9;
            this.refreshingPanel.Visible = false;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 28);
            this.label2.TabIndex = 6;
            this.label2.Text = "Loading...";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timerLoop
            // 
            this.timerLoop.Interval = 1500;
            this.timerLoop.Tick += new System.EventHandler(this.timerLoop_Tick);
            // 
            // timerStart
            // 
            this.timerStart.Interval = 1000;
            this.timerStart.Tick += new System.EventHandler(this.timerStart_Tick);
            // 
            // timerFileAccess
            // 
            this.timerFileAccess.Interval = 1000;
            this.timerFileAccess.Tick += new System.EventHandler(this.timerFileAccess_Tick);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 274);
            this.Controls.Add(this.refreshingPanel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.progressBarX1);
            this.Controls.Add(this.groupPanel1);
            this.EnableGlass = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(420, 300);
            this.Name = "Main";
            this.Text = "Map Animator";
            this.Load += new System.EventHandler(this.Main_Load);
            this.Shown += new System.EventHandler(this.Main_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.Resize += new System.EventHandler(this.Main_Resize);
            this.groupPanel1.ResumeLayout(false);
            this.groupPanel1.PerformLayout();
            this.controlsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            this.refreshingPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.Controls.GroupPanel controlsPanel;
        private DevComponents.DotNetBar.ButtonX PlayButton;
        private DevComponents.DotNetBar.ButtonX NextButton;
        private DevComponents.DotNetBar.ButtonX BackButton;
        private DevComponents.DotNetBar.ButtonX OpenButton;
        private DevComponents.DotNetBar.ButtonX ExportButton;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private DevComponents.DotNetBar.Controls.ProgressBarX progressBarX1;
        private System.Windows.Forms.Label CurrentFrameLabel;
        private System.IO.FileSystemWatcher fileSystemWatcher1;
        private DevComponents.DotNetBar.Controls.GroupPanel refreshingPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Timer timerLoop;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label TotalFramesLabel;
        private System.Windows.Forms.Timer timerStart;
        private System.Windows.Forms.Label VersionLabel;
        private System.Windows.Forms.Timer timerFileAccess;
    }
}
