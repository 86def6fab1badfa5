namespace BrameRo.Forms
{
    partial class PerimeterAdvancedSettingsForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerimeterAdvancedSettingsForm));
            this.ConditionsPanel = new System.Windows.Forms.Panel();
            this.LayersCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.ClearAdvancedButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // ConditionsPanel
            // 
            this.ConditionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ConditionsPanel.AutoScroll = true;
            this.ConditionsPanel.AutoScrollMargin = new System.Drawing.Size(0, 30);
            this.ConditionsPanel.BackColor = System.Drawing.Color.Transparent;
            this.ConditionsPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ConditionsPanel.Location = new System.Drawing.Point(12, 142);
            this.ConditionsPanel.Name = "ConditionsPanel";
            this.ConditionsPanel.Size = new System.Drawing.Size(333, 75);
            this.ConditionsPanel.TabIndex = 1;
            // 
            // LayersCheckedListBox
            // 
            this.LayersCheckedListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LayersCheckedListBox.CheckOnClick = true;
            this.LayersCheckedListBox.FormattingEnabled = true;
            this.LayersCheckedListBox.Location = new System.Drawing.Point(12, 28);
            this.LayersCheckedListBox.MultiColumn = true;
            this.LayersCheckedListBox.Name = "LayersCheckedListBox";
            this.LayersCheckedListBox.Size = new System.Drawing.Size(337, 84);
            this.LayersCheckedListBox.TabIndex = 0;
            this.LayersCheckedListBox.SelectedIndexChanged += new System.EventHandler(this.LayersCheckedListBox_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 126);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(227, 13);
            this.label3.TabIndex = 102;
            this.label3.Text = "Set the condition(s) which will trigger an alert:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(199, 13);
            this.label2.TabIndex = 103;
            this.label2.Text = "Select the Layer(s) you wish to monitor:";
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(258, 229);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(87, 25);
            this.CancelBtn.TabIndex = 1001;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(165, 229);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(87, 25);
            this.OKButton.TabIndex = 1000;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // ClearAdvancedButton
            // 
            this.ClearAdvancedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ClearAdvancedButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ClearAdvancedButton.Location = new System.Drawing.Point(12, 229);
            this.ClearAdvancedButton.Name = "ClearAdvancedButton";
            this.ClearAdvancedButton.Size = new System.Drawing.Size(103, 25);
            this.ClearAdvancedButton.TabIndex = 1002;
            this.ClearAdvancedButton.Text = "Clear Advanced";
            this.toolTip1.SetToolTip(this.ClearAdvancedButton, "Clear all Advanced Settings and \r\nrevert to simple selection menu");
            this.ClearAdvancedButton.UseVisualStyleBackColor = true;
            this.ClearAdvancedButton.Click += new System.EventHandler(this.ClearAdvancedButton_Click);
            // 
            // PerimeterAdvancedSettingsForm
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(361, 266);
            this.Controls.Add(this.ClearAdvancedButton);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.ConditionsPanel);
            this.Controls.Add(this.LayersCheckedListBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PerimeterAdvancedSettingsForm";
            this.Text = "Perimeter Settings - Advanced";
            this.Load += new System.EventHandler(this.PerimeterAdvancedSettingsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel ConditionsPanel;
        private System.Windows.Forms.CheckedListBox LayersCheckedListBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button ClearAdvancedButton;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
