namespace BrameRo.Forms
{
    partial class LayerGroupSettingsForm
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
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.promptLabel = new System.Windows.Forms.Label();
            this.GroupNameTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.MultiSelectRadioButton = new System.Windows.Forms.RadioButton();
            this.SingleSelectRadioButton = new System.Windows.Forms.RadioButton();
            this.AllNoneRadioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // OKButton
            // 
            this.OKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.OKButton.Location = new System.Drawing.Point(71, 137);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(154, 137);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 3;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // promptLabel
            // 
            this.promptLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.promptLabel.AutoSize = true;
            this.promptLabel.Location = new System.Drawing.Point(12, 18);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Size = new System.Drawing.Size(38, 13);
            this.promptLabel.TabIndex = 2;
            this.promptLabel.Text = "Name:";
            // 
            // GroupNameTextBox
            // 
            this.GroupNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupNameTextBox.Location = new System.Drawing.Point(70, 15);
            this.GroupNameTextBox.Name = "GroupNameTextBox";
            this.GroupNameTextBox.Size = new System.Drawing.Size(174, 21);
            this.GroupNameTextBox.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Behavior:";
            // 
            // MultiSelectRadioButton
            // 
            this.MultiSelectRadioButton.Checked = true;
            this.MultiSelectRadioButton.Image = global::BrameRo.Properties.Resources.Dialog_MultiSelect_Icon;
            this.MultiSelectRadioButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.MultiSelectRadioButton.Location = new System.Drawing.Point(71, 70);
            this.MultiSelectRadioButton.Name = "MultiSelectRadioButton";
            this.MultiSelectRadioButton.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.MultiSelectRadioButton.Size = new System.Drawing.Size(158, 24);
            this.MultiSelectRadioButton.TabIndex = 4;
            this.MultiSelectRadioButton.TabStop = true;
            this.MultiSelectRadioButton.Text = "      Multi-Select (default)";
            this.MultiSelectRadioButton.UseVisualStyleBackColor = true;
            // 
            // SingleSelectRadioButton
            // 
            this.SingleSelectRadioButton.Image = global::BrameRo.Properties.Resources.Dialog_SingleSelect_Icon;
            this.SingleSelectRadioButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SingleSelectRadioButton.Location = new System.Drawing.Point(71, 44);
            this.SingleSelectRadioButton.Name = "SingleSelectRadioButton";
            this.SingleSelectRadioButton.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.SingleSelectRadioButton.Size = new System.Drawing.Size(142, 24);
            this.SingleSelectRadioButton.TabIndex = 4;
            this.SingleSelectRadioButton.Text = "      Single-Select";
            this.SingleSelectRadioButton.UseVisualStyleBackColor = true;
            // 
            // AllNoneRadioButton
            // 
            this.AllNoneRadioButton.Image = global::BrameRo.Properties.Resources.Dialog_AllNoneSelect_Icon;
            this.AllNoneRadioButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AllNoneRadioButton.Location = new System.Drawing.Point(71, 96);
            this.AllNoneRadioButton.Name = "AllNoneRadioButton";
            this.AllNoneRadioButton.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.AllNoneRadioButton.Size = new System.Drawing.Size(142, 24);
            this.AllNoneRadioButton.TabIndex = 4;
            this.AllNoneRadioButton.Text = "      All/None";
            this.AllNoneRadioButton.UseVisualStyleBackColor = true;
            // 
            // LayerGroupSettingsForm
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(269, 172);
            this.Controls.Add(this.AllNoneRadioButton);
            this.Controls.Add(this.SingleSelectRadioButton);
            this.Controls.Add(this.MultiSelectRadioButton);
            this.Controls.Add(this.GroupNameTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OKButton);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayerGroupSettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Layer Group Settings";
            this.Load += new System.EventHandler(this.LayerGroupSettingsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.TextBox GroupNameTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton MultiSelectRadioButton;
        private System.Windows.Forms.RadioButton SingleSelectRadioButton;
        private System.Windows.Forms.RadioButton AllNoneRadioButton;
    }
}
