namespace BrameRo.Forms
{
    partial class ChatRoomsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatRoomsForm));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "Loading..."}, -1, System.Drawing.SystemColors.ControlText, System.Drawing.Color.Empty, new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.JoinButton = new DevComponents.DotNetBar.ButtonX();
            this.CreateRoomLink = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.SelectedRoomLabel = new DevComponents.DotNetBar.LabelX();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.RoomsListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.groupPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupPanel1
            // 
            this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel1.Controls.Add(this.JoinButton);
            this.groupPanel1.Controls.Add(this.CreateRoomLink);
            this.groupPanel1.Controls.Add(this.labelX1);
            this.groupPanel1.Controls.Add(this.SelectedRoomLabel);
            this.groupPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupPanel1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.groupPanel1.Location = new System.Drawing.Point(0, 168);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new System.Drawing.Size(344, 50);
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
            this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel1.TabIndex = 1;
            // 
            // JoinButton
            // 
            this.JoinButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.JoinButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.JoinButton.AntiAlias = true;
            this.JoinButton.BackColor = System.Drawing.Color.Transparent;
            this.JoinButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.JoinButton.Enabled = false;
            this.JoinButton.Font = new System.Drawing.Font("Arial", 14.25F);
            this.JoinButton.Image = global::BrameRo.Properties.Resources.Logout;
            this.JoinButton.ImageFixedSize = new System.Drawing.Size(32, 32);
            this.JoinButton.Location = new System.Drawing.Point(168, 5);
            this.JoinButton.Name = "JoinButton";
            this.JoinButton.Size = new System.Drawing.Size(107, 39);
            this.JoinButton.TabIndex = 0;
            this.JoinButton.Text = "Join";
            this.JoinButton.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.JoinButton.Click += new System.EventHandler(this.JoinButton_Click);
            // 
            // CreateRoomLink
            // 
            this.CreateRoomLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CreateRoomLink.BackColor = System.Drawing.Color.Transparent;
            this.CreateRoomLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CreateRoomLink.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Underline);
            this.CreateRoomLink.ForeColor = System.Drawing.Color.Blue;
            this.CreateRoomLink.Location = new System.Drawing.Point(284, 3);
            this.CreateRoomLink.Name = "CreateRoomLink";
            this.CreateRoomLink.Size = new System.Drawing.Size(47, 38);
            this.CreateRoomLink.TabIndex = 2;
            this.CreateRoomLink.Text = "Create Room";
            this.CreateRoomLink.TextAlignment = System.Drawing.StringAlignment.Center;
            this.CreateRoomLink.WordWrap = true;
            this.CreateRoomLink.Click += new System.EventHandler(this.CreateRoomLink_Click);
            // 
            // labelX1
            // 
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.Location = new System.Drawing.Point(9, 3);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(84, 18);
            this.labelX1.TabIndex = 1;
            this.labelX1.Text = "Selected Room:";
            // 
            // SelectedRoomLabel
            // 
            this.SelectedRoomLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.SelectedRoomLabel.BackColor = System.Drawing.Color.Transparent;
            this.SelectedRoomLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.SelectedRoomLabel.Location = new System.Drawing.Point(9, 21);
            this.SelectedRoomLabel.Name = "SelectedRoomLabel";
            this.SelectedRoomLabel.Size = new System.Drawing.Size(153, 20);
            this.SelectedRoomLabel.TabIndex = 1;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Private");
            this.imageList1.Images.SetKeyName(1, "Current");
            // 
            // RoomsListView
            // 
            this.RoomsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.RoomsListView.BackColor = System.Drawing.Color.White;
            this.RoomsListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RoomsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.RoomsListView.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.RoomsListView.ForeColor = System.Drawing.SystemColors.ControlText;
            this.RoomsListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1});
            this.RoomsListView.Location = new System.Drawing.Point(3, 7);
            this.RoomsListView.MultiSelect = false;
            this.RoomsListView.Name = "RoomsListView";
            this.RoomsListView.Size = new System.Drawing.Size(337, 160);
            this.RoomsListView.SmallImageList = this.imageList1;
            this.RoomsListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.RoomsListView.StateImageList = this.imageList2;
            this.RoomsListView.TabIndex = 2;
            this.RoomsListView.UseCompatibleStateImageBehavior = false;
            this.RoomsListView.View = System.Windows.Forms.View.SmallIcon;
            this.RoomsListView.SelectedIndexChanged += new System.EventHandler(this.RoomsListView_SelectedIndexChanged);
            this.RoomsListView.DoubleClick += new System.EventHandler(this.RoomsListView_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 150;
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "Symbol Security.png");
            this.imageList2.Images.SetKeyName(1, "Arrow Right.png");
            this.imageList2.Images.SetKeyName(2, "Symbol Check.png");
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 15000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ChatRoomsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(344, 218);
            this.Controls.Add(this.RoomsListView);
            this.Controls.Add(this.groupPanel1);
            this.EnableGlass = false;
            this.MinimumSize = new System.Drawing.Size(275, 200);
            this.Name = "ChatRoomsForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Please Select a Chat Room";
            this.Load += new System.EventHandler(this.ChatRoomsForm_Load);
            this.groupPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private DevComponents.DotNetBar.ButtonX JoinButton;
        private System.Windows.Forms.ImageList imageList1;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX SelectedRoomLabel;
        private DevComponents.DotNetBar.LabelX CreateRoomLink;
        private System.Windows.Forms.ListView RoomsListView;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Timer timer1;
    }
}
