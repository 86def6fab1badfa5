namespace BrameRo.PaletteEditor
{
    partial class LabelSettingsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelSettingsForm));
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.DecimalNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.UnitsTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.FontColorColorPickerButton = new DevComponents.DotNetBar.ColorPickerButton();
            this.ShadowCheckBox = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.BackgroundComboBox = new System.Windows.Forms.ComboBox();
            this.BackgroundColorColorPickerButton = new DevComponents.DotNetBar.ColorPickerButton();
            this.label4 = new System.Windows.Forms.Label();
            this.PositionComboBox = new System.Windows.Forms.ComboBox();
            this.LabelSettingsLink = new System.Windows.Forms.LinkLabel();
            this.FontSettingsLabel = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.DecimalNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(178, 209);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 11;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(97, 209);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 10;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // DecimalNumericUpDown
            // 
            this.DecimalNumericUpDown.Location = new System.Drawing.Point(98, 129);
            this.DecimalNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.DecimalNumericUpDown.Name = "DecimalNumericUpDown";
            this.DecimalNumericUpDown.Size = new System.Drawing.Size(110, 21);
            this.DecimalNumericUpDown.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 105);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Units Descriptor:";
            // 
            // UnitsTextBox
            // 
            this.UnitsTextBox.Location = new System.Drawing.Point(98, 102);
            this.UnitsTextBox.Name = "UnitsTextBox";
            this.UnitsTextBox.Size = new System.Drawing.Size(110, 21);
            this.UnitsTextBox.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 130);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Decimal Places:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Font:";
            // 
            // FontColorColorPickerButton
            // 
            this.FontColorColorPickerButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.FontColorColorPickerButton.AutoExpandOnClick = true;
            this.FontColorColorPickerButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.FontColorColorPickerButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FontColorColorPickerButton.Image = ((System.Drawing.Image)(resources.GetObject("FontColorColorPickerButton.Image")));
            this.FontColorColorPickerButton.Location = new System.Drawing.Point(97, 46);
            this.FontColorColorPickerButton.Name = "FontColorColorPickerButton";
            this.FontColorColorPickerButton.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
            this.FontColorColorPickerButton.Size = new System.Drawing.Size(37, 20);
            this.FontColorColorPickerButton.TabIndex = 1;
            this.FontColorColorPickerButton.SelectedColorChanged += new System.EventHandler(this.FontColorColorPickerButton_SelectedColorChanged);
            // 
            // ShadowCheckBox
            // 
            this.ShadowCheckBox.AutoSize = true;
            this.ShadowCheckBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShadowCheckBox.Location = new System.Drawing.Point(149, 49);
            this.ShadowCheckBox.Name = "ShadowCheckBox";
            this.ShadowCheckBox.Size = new System.Drawing.Size(86, 17);
            this.ShadowCheckBox.TabIndex = 2;
            this.ShadowCheckBox.Text = "Add Shadow";
            this.ShadowCheckBox.UseVisualStyleBackColor = true;
            this.ShadowCheckBox.CheckedChanged += new System.EventHandler(this.ShadowCheckBox_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 77);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Background:";
            // 
            // BackgroundComboBox
            // 
            this.BackgroundComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BackgroundComboBox.FormattingEnabled = true;
            this.BackgroundComboBox.Items.AddRange(new object[] {
            "Transparent",
            "Solid"});
            this.BackgroundComboBox.Location = new System.Drawing.Point(98, 75);
            this.BackgroundComboBox.MaxDropDownItems = 2;
            this.BackgroundComboBox.Name = "BackgroundComboBox";
            this.BackgroundComboBox.Size = new System.Drawing.Size(110, 21);
            this.BackgroundComboBox.TabIndex = 3;
            this.BackgroundComboBox.SelectedIndexChanged += new System.EventHandler(this.BackgroundComboBox_SelectedIndexChanged);
            // 
            // BackgroundColorColorPickerButton
            // 
            this.BackgroundColorColorPickerButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BackgroundColorColorPickerButton.AutoExpandOnClick = true;
            this.BackgroundColorColorPickerButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BackgroundColorColorPickerButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BackgroundColorColorPickerButton.Image = ((System.Drawing.Image)(resources.GetObject("BackgroundColorColorPickerButton.Image")));
            this.BackgroundColorColorPickerButton.Location = new System.Drawing.Point(216, 75);
            this.BackgroundColorColorPickerButton.Name = "BackgroundColorColorPickerButton";
            this.BackgroundColorColorPickerButton.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
            this.BackgroundColorColorPickerButton.Size = new System.Drawing.Size(37, 20);
            this.BackgroundColorColorPickerButton.TabIndex = 4;
            this.BackgroundColorColorPickerButton.SelectedColorChanged += new System.EventHandler(this.BackgroundColorColorPickerButton_SelectedColorChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 158);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Position:";
            // 
            // PositionComboBox
            // 
            this.PositionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PositionComboBox.DropDownWidth = 150;
            this.PositionComboBox.FormattingEnabled = true;
            this.PositionComboBox.Items.AddRange(new object[] {
            "Automatic",
            "Center",
            "Follow (Polylines Only)"});
            this.PositionComboBox.Location = new System.Drawing.Point(98, 156);
            this.PositionComboBox.MaxDropDownItems = 3;
            this.PositionComboBox.Name = "PositionComboBox";
            this.PositionComboBox.Size = new System.Drawing.Size(110, 21);
            this.PositionComboBox.TabIndex = 7;
            // 
            // LabelSettingsLink
            // 
            this.LabelSettingsLink.AutoSize = true;
            this.LabelSettingsLink.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelSettingsLink.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.LabelSettingsLink.Location = new System.Drawing.Point(214, 20);
            this.LabelSettingsLink.Name = "LabelSettingsLink";
            this.LabelSettingsLink.Size = new System.Drawing.Size(44, 13);
            this.LabelSettingsLink.TabIndex = 1042;
            this.LabelSettingsLink.TabStop = true;
            this.LabelSettingsLink.Text = "Change";
            this.LabelSettingsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LabelSettingsLink_LinkClicked);
            // 
            // FontSettingsLabel
            // 
            this.FontSettingsLabel.AutoEllipsis = true;
            this.FontSettingsLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.FontSettingsLabel.Location = new System.Drawing.Point(98, 14);
            this.FontSettingsLabel.Name = "FontSettingsLabel";
            this.FontSettingsLabel.Size = new System.Drawing.Size(110, 24);
            this.FontSettingsLabel.TabIndex = 7;
            this.FontSettingsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.FontSettingsLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.FontSettingsLabel_Paint);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 46);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(36, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "Color:";
            // 
            // LabelSettingsForm
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(271, 248);
            this.Controls.Add(this.LabelSettingsLink);
            this.Controls.Add(this.PositionComboBox);
            this.Controls.Add(this.BackgroundComboBox);
            this.Controls.Add(this.ShadowCheckBox);
            this.Controls.Add(this.BackgroundColorColorPickerButton);
            this.Controls.Add(this.FontColorColorPickerButton);
            this.Controls.Add(this.UnitsTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.DecimalNumericUpDown);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.FontSettingsLabel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LabelSettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Label Settings";
            this.Load += new System.EventHandler(this.LabelSettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.DecimalNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.NumericUpDown DecimalNumericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox UnitsTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private DevComponents.DotNetBar.ColorPickerButton FontColorColorPickerButton;
        private System.Windows.Forms.CheckBox ShadowCheckBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox BackgroundComboBox;
        private DevComponents.DotNetBar.ColorPickerButton BackgroundColorColorPickerButton;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox PositionComboBox;
        private System.Windows.Forms.LinkLabel LabelSettingsLink;
        private System.Windows.Forms.Label FontSettingsLabel;
        private System.Windows.Forms.Label label7;
    }
}
