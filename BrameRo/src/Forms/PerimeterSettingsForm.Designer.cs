namespace BrameRo.Forms
{
	partial class PerimeterSettingsForm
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
			System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Group", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Description");
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerimeterSettingsForm));
			this.CancelBtn = new System.Windows.Forms.Button();
			this.OKButton = new System.Windows.Forms.Button();
			this.NameTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.label5 = new System.Windows.Forms.Label();
			this.ActionPreviewButton = new System.Windows.Forms.Button();
			this.ActionSettingsButton = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.ActionListBox = new System.Windows.Forms.ListBox();
			this.AdvancedSettingsLinkLabel = new System.Windows.Forms.LinkLabel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.AlertPresetsListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.RangeLabelCaption = new System.Windows.Forms.Label();
			this.RangeLabel = new System.Windows.Forms.Label();
			this.HighlightCheckBox = new System.Windows.Forms.CheckBox();
			this.DeleteActionButton = new System.Windows.Forms.Button();
			this.MinDelayNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.RemoveBtn = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MinDelayNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// CancelBtn
			// 
			this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Location = new System.Drawing.Point(362, 39);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(87, 25);
			this.CancelBtn.TabIndex = 1006;
			this.CancelBtn.Text = "Cancel";
			this.CancelBtn.UseVisualStyleBackColor = true;
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// OKButton
			// 
			this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point(362, 8);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(87, 25);
			this.OKButton.TabIndex = 1004;
			this.OKButton.Text = "OK";
			this.OKButton.UseVisualStyleBackColor = true;
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// NameTextBox
			// 
			this.NameTextBox.Location = new System.Drawing.Point(9, 31);
			this.NameTextBox.MaxLength = 30;
			this.NameTextBox.Name = "NameTextBox";
			this.NameTextBox.Size = new System.Drawing.Size(187, 21);
			this.NameTextBox.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(105, 13);
			this.label1.TabIndex = 11;
			this.label1.Text = "Perimeter Nickname:";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 66);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(49, 13);
			this.label5.TabIndex = 1011;
			this.label5.Text = "Alert on:";
			// 
			// ActionPreviewButton
			// 
			this.ActionPreviewButton.Location = new System.Drawing.Point(260, 260);
			this.ActionPreviewButton.Name = "ActionPreviewButton";
			this.ActionPreviewButton.Size = new System.Drawing.Size(64, 22);
			this.ActionPreviewButton.TabIndex = 5;
			this.ActionPreviewButton.Text = "Test";
			this.ActionPreviewButton.UseVisualStyleBackColor = true;
			this.ActionPreviewButton.Click += new System.EventHandler(this.ActionPreviewButton_Click);
			// 
			// ActionSettingsButton
			// 
			this.ActionSettingsButton.Location = new System.Drawing.Point(260, 235);
			this.ActionSettingsButton.Name = "ActionSettingsButton";
			this.ActionSettingsButton.Size = new System.Drawing.Size(64, 22);
			this.ActionSettingsButton.TabIndex = 4;
			this.ActionSettingsButton.Text = "Configure";
			this.ActionSettingsButton.UseVisualStyleBackColor = true;
			this.ActionSettingsButton.Click += new System.EventHandler(this.ActionSettingsButton_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 219);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(190, 13);
			this.label4.TabIndex = 1013;
			this.label4.Text = "Take the following action (select one):";
			// 
			// ActionListBox
			// 
			this.ActionListBox.FormattingEnabled = true;
			this.ActionListBox.Location = new System.Drawing.Point(9, 235);
			this.ActionListBox.Name = "ActionListBox";
			this.ActionListBox.Size = new System.Drawing.Size(245, 82);
			this.ActionListBox.TabIndex = 3;
			this.ActionListBox.SelectedIndexChanged += new System.EventHandler(this.ActionListBox_SelectedIndexChanged);
			// 
			// AdvancedSettingsLinkLabel
			// 
			this.AdvancedSettingsLinkLabel.AutoSize = true;
			this.AdvancedSettingsLinkLabel.Location = new System.Drawing.Point(227, 66);
			this.AdvancedSettingsLinkLabel.Name = "AdvancedSettingsLinkLabel";
			this.AdvancedSettingsLinkLabel.Size = new System.Drawing.Size(97, 13);
			this.AdvancedSettingsLinkLabel.TabIndex = 2;
			this.AdvancedSettingsLinkLabel.TabStop = true;
			this.AdvancedSettingsLinkLabel.Text = "Advanced Settings";
			this.AdvancedSettingsLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.AdvancedSettingsLinkLabel_LinkClicked);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Location = new System.Drawing.Point(5, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(348, 405);
			this.tabControl1.TabIndex = 1018;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.AlertPresetsListView);
			this.tabPage1.Controls.Add(this.RangeLabelCaption);
			this.tabPage1.Controls.Add(this.RangeLabel);
			this.tabPage1.Controls.Add(this.label1);
			this.tabPage1.Controls.Add(this.AdvancedSettingsLinkLabel);
			this.tabPage1.Controls.Add(this.HighlightCheckBox);
			this.tabPage1.Controls.Add(this.ActionListBox);
			this.tabPage1.Controls.Add(this.DeleteActionButton);
			this.tabPage1.Controls.Add(this.ActionPreviewButton);
			this.tabPage1.Controls.Add(this.MinDelayNumericUpDown);
			this.tabPage1.Controls.Add(this.label5);
			this.tabPage1.Controls.Add(this.ActionSettingsButton);
			this.tabPage1.Controls.Add(this.NameTextBox);
			this.tabPage1.Controls.Add(this.label6);
			this.tabPage1.Controls.Add(this.label2);
			this.tabPage1.Controls.Add(this.label4);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(340, 379);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Setup";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// AlertPresetsListView
			// 
			this.AlertPresetsListView.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.AlertPresetsListView.BackColor = System.Drawing.SystemColors.Window;
			this.AlertPresetsListView.CheckBoxes = true;
			this.AlertPresetsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1});
			listViewGroup1.Header = "Group";
			listViewGroup1.Name = "listViewGroup1";
			this.AlertPresetsListView.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
			listViewGroup1});
			this.AlertPresetsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			listViewItem1.Group = listViewGroup1;
			listViewItem1.StateImageIndex = 0;
			this.AlertPresetsListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
			listViewItem1});
			this.AlertPresetsListView.Location = new System.Drawing.Point(9, 82);
			this.AlertPresetsListView.Name = "AlertPresetsListView";
			this.AlertPresetsListView.Size = new System.Drawing.Size(315, 123);
			this.AlertPresetsListView.TabIndex = 1014;
			this.AlertPresetsListView.UseCompatibleStateImageBehavior = false;
			this.AlertPresetsListView.View = System.Windows.Forms.View.Details;
			this.AlertPresetsListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.AlertPresetsListView_ItemChecked);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 280;
			// 
			// RangeLabelCaption
			// 
			this.RangeLabelCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.RangeLabelCaption.Location = new System.Drawing.Point(260, 15);
			this.RangeLabelCaption.Name = "RangeLabelCaption";
			this.RangeLabelCaption.Size = new System.Drawing.Size(64, 13);
			this.RangeLabelCaption.TabIndex = 11;
			this.RangeLabelCaption.Text = "22 miles";
			// 
			// RangeLabel
			// 
			this.RangeLabel.AutoSize = true;
			this.RangeLabel.Location = new System.Drawing.Point(212, 15);
			this.RangeLabel.Name = "RangeLabel";
			this.RangeLabel.Size = new System.Drawing.Size(42, 13);
			this.RangeLabel.TabIndex = 11;
			this.RangeLabel.Text = "Range:";
			// 
			// HighlightCheckBox
			// 
			this.HighlightCheckBox.AutoSize = true;
			this.HighlightCheckBox.Checked = true;
			this.HighlightCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.HighlightCheckBox.Location = new System.Drawing.Point(174, 350);
			this.HighlightCheckBox.Name = "HighlightCheckBox";
			this.HighlightCheckBox.Size = new System.Drawing.Size(150, 17);
			this.HighlightCheckBox.TabIndex = 7;
			this.HighlightCheckBox.Text = "Highlight threat on screen";
			this.HighlightCheckBox.UseVisualStyleBackColor = true;
			// 
			// DeleteActionButton
			// 
			this.DeleteActionButton.Location = new System.Drawing.Point(260, 295);
			this.DeleteActionButton.Name = "DeleteActionButton";
			this.DeleteActionButton.Size = new System.Drawing.Size(64, 22);
			this.DeleteActionButton.TabIndex = 5;
			this.DeleteActionButton.Text = "Delete";
			this.DeleteActionButton.UseVisualStyleBackColor = true;
			this.DeleteActionButton.Click += new System.EventHandler(this.DeleteActionButton_Click);
			// 
			// MinDelayNumericUpDown
			// 
			this.MinDelayNumericUpDown.Location = new System.Drawing.Point(9, 346);
			this.MinDelayNumericUpDown.Maximum = new decimal(new int[] {
			9999,
			0,
			0,
			0});
			this.MinDelayNumericUpDown.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.MinDelayNumericUpDown.Name = "MinDelayNumericUpDown";
			this.MinDelayNumericUpDown.Size = new System.Drawing.Size(46, 21);
			this.MinDelayNumericUpDown.TabIndex = 6;
			this.MinDelayNumericUpDown.Value = new decimal(new int[] {
			10,
			0,
			0,
			0});
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(61, 351);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(44, 13);
			this.label6.TabIndex = 1010;
			this.label6.Text = "minutes";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 330);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(155, 13);
			this.label2.TabIndex = 1013;
			this.label2.Text = "Minimum delay between alerts:";
			// 
			// RemoveBtn
			// 
			this.RemoveBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.RemoveBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.RemoveBtn.Location = new System.Drawing.Point(362, 70);
			this.RemoveBtn.Name = "RemoveBtn";
			this.RemoveBtn.Size = new System.Drawing.Size(87, 25);
			this.RemoveBtn.TabIndex = 1007;
			this.RemoveBtn.Text = "Remove";
			this.RemoveBtn.UseVisualStyleBackColor = true;
			this.RemoveBtn.Click += new System.EventHandler(this.RemoveBtn_Click);
			// 
			// PerimeterSettingsForm
			// 
			this.AcceptButton = this.OKButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(456, 426);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.RemoveBtn);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OKButton);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PerimeterSettingsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Perimeter Settings:";
			this.Load += new System.EventHandler(this.PerimeterSettingsForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MinDelayNumericUpDown)).EndInit();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.TextBox NameTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ListBox ActionListBox;
		private System.Windows.Forms.Button ActionPreviewButton;
		private System.Windows.Forms.Button ActionSettingsButton;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.LinkLabel AdvancedSettingsLinkLabel;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.CheckBox HighlightCheckBox;
		private System.Windows.Forms.NumericUpDown MinDelayNumericUpDown;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button DeleteActionButton;
		private System.Windows.Forms.ListView AlertPresetsListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Label RangeLabelCaption;
		private System.Windows.Forms.Label RangeLabel;
		private System.Windows.Forms.Button RemoveBtn;
	}
}
