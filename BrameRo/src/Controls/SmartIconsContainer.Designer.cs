namespace BrameRo.Controls
{
    partial class SmartIconsContainer
    {
        private System.ComponentModel.IContainer components = null;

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
            this.AnimationTimer = new System.Windows.Forms.Timer(this.components);
            this.contextMenuBar = new DevComponents.DotNetBar.ContextMenuBar();
            this.menuPerimeter = new DevComponents.DotNetBar.ButtonItem();
            this.perimeterLabel = new DevComponents.DotNetBar.LabelItem();
            this.perimeterSettingsButton = new DevComponents.DotNetBar.ButtonItem();
            this.perimeterDeleteButton = new DevComponents.DotNetBar.ButtonItem();
            this.timerHideMenu = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.contextMenuBar)).BeginInit();
            this.SuspendLayout();
            // 
            // AnimationTimer
            // 
            this.AnimationTimer.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // contextMenuBar
            // 
            this.contextMenuBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.menuPerimeter});
            this.contextMenuBar.Location = new System.Drawing.Point(0, 0);
            this.contextMenuBar.Name = "contextMenuBar";
            this.contextMenuBar.Size = new System.Drawing.Size(24, 25);
            this.contextMenuBar.Stretch = true;
            this.contextMenuBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.contextMenuBar.TabIndex = 0;
            this.contextMenuBar.TabStop = false;
            this.contextMenuBar.Text = "contextMenuBar1";
            this.contextMenuBar.MouseEnter += new System.EventHandler(this.contextMenuBar_MouseEnter);
            // 
            // menuPerimeter
            // 
            this.menuPerimeter.AutoExpandOnClick = true;
            this.menuPerimeter.ImagePaddingHorizontal = 8;
            this.menuPerimeter.Name = "menuPerimeter";
            this.menuPerimeter.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.perimeterLabel,
            this.perimeterSettingsButton,
            this.perimeterDeleteButton});
            this.menuPerimeter.MouseEnter += new System.EventHandler(this.menuPerimeter_MouseEnter);
            // 
            // perimeterLabel
            // 
            this.perimeterLabel.BackColor = System.Drawing.Color.FromArgb(221, 231, 238);
            this.perimeterLabel.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.perimeterLabel.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.perimeterLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.perimeterLabel.ForeColor = System.Drawing.Color.FromArgb(0, 21, 110);
            this.perimeterLabel.Image = global::BrameRo.Properties.Resources.Perimeter;
            this.perimeterLabel.Name = "perimeterLabel";
            this.perimeterLabel.PaddingBottom = 1;
            this.perimeterLabel.PaddingTop = 1;
            this.perimeterLabel.SingleLineColor = System.Drawing.Color.FromArgb(197, 197, 197);
            this.perimeterLabel.Text = " Label";
            this.perimeterLabel.MouseEnter += new System.EventHandler(this.perimeterLabel_MouseEnter);
            // 
            // perimeterSettingsButton
            // 
            this.perimeterSettingsButton.Image = global::BrameRo.Properties.Resources.Configuration_Tools;
            this.perimeterSettingsButton.ImagePaddingHorizontal = 8;
            this.perimeterSettingsButton.Name = "perimeterSettingsButton";
            this.perimeterSettingsButton.Text = "Settings";
            this.perimeterSettingsButton.MouseEnter += new System.EventHandler(this.perimeterSettingsButton_MouseEnter);
            this.perimeterSettingsButton.Click += new System.EventHandler(this.perimeterSettingsButton_Click);
            // 
            // perimeterDeleteButton
            // 
            this.perimeterDeleteButton.Image = global::BrameRo.Properties.Resources.Delete;
            this.perimeterDeleteButton.ImagePaddingHorizontal = 8;
            this.perimeterDeleteButton.Name = "perimeterDeleteButton";
            this.perimeterDeleteButton.Text = "Delete";
            this.perimeterDeleteButton.MouseEnter += new System.EventHandler(this.perimeterDeleteButton_MouseEnter);
            this.perimeterDeleteButton.Click += new System.EventHandler(this.perimeterDeleteButton_Click);
            // 
            // timerHideMenu
            // 
            this.timerHideMenu.Interval = 1000;
            this.timerHideMenu.Tick += new System.EventHandler(this.timerHideMenu_Tick);
            // 
            // SmartIconsContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contextMenuBar);
            this.Name = "SmartIconsContainer";
            this.Size = new System.Drawing.Size(574, 502);
            ((System.ComponentModel.ISupportInitialize)(this.contextMenuBar)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.Timer AnimationTimer;
        private DevComponents.DotNetBar.ContextMenuBar contextMenuBar;
        private DevComponents.DotNetBar.ButtonItem menuPerimeter;
        private DevComponents.DotNetBar.ButtonItem perimeterSettingsButton;
        private DevComponents.DotNetBar.ButtonItem perimeterDeleteButton;
        private DevComponents.DotNetBar.LabelItem perimeterLabel;
        private System.Windows.Forms.Timer timerHideMenu;
    }
}
