namespace EmailAlert
{
    partial class SettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKButton;

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TextBox ToTextBox;
        private System.Windows.Forms.TextBox SubjectTextBox;
        private System.Windows.Forms.Label EmailToLabel;
        private System.Windows.Forms.Label EmailToNoteLabel;
        private System.Windows.Forms.Label EmailSubjectLabel;
        private System.Windows.Forms.TextBox FromTextBox;
        private System.Windows.Forms.Label EmailFromLabel;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TextBox BodyTextBox;
        private System.Windows.Forms.ComboBox InsertFieldComboBox;
        private System.Windows.Forms.TextBox SMTPPortTextBox;
        private System.Windows.Forms.Label SMTPServerPort;
        private System.Windows.Forms.TextBox SMTPServerTextBox;
        private System.Windows.Forms.Label SMTPServerLabel;
        private System.Windows.Forms.GroupBox AuthenticationGroupBox;
        private System.Windows.Forms.Label AuthenticationInstructionsLabel;
        private System.Windows.Forms.TextBox SMTPPasswordTextBox;
        private System.Windows.Forms.TextBox SMTPUserNameTextBox;
        private System.Windows.Forms.Label SMTPPasswordLabel;
        private System.Windows.Forms.Label SMTPUserNameLabel;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox SMTPUseSSL;
        private System.Windows.Forms.Label VersionLabel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SettingsForm ) );
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.InsertFieldComboBox = new System.Windows.Forms.ComboBox();
            this.ToTextBox = new System.Windows.Forms.TextBox();
            this.BodyTextBox = new System.Windows.Forms.TextBox();
            this.SubjectTextBox = new System.Windows.Forms.TextBox();
            this.EmailToLabel = new System.Windows.Forms.Label();
            this.EmailToNoteLabel = new System.Windows.Forms.Label();
            this.EmailSubjectLabel = new System.Windows.Forms.Label();
            this.FromTextBox = new System.Windows.Forms.TextBox();
            this.EmailFromLabel = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.SMTPUseSSL = new System.Windows.Forms.CheckBox();
            this.AuthenticationGroupBox = new System.Windows.Forms.GroupBox();
            this.SMTPPasswordLabel = new System.Windows.Forms.Label();
            this.AuthenticationInstructionsLabel = new System.Windows.Forms.Label();
            this.SMTPPasswordTextBox = new System.Windows.Forms.TextBox();
            this.SMTPUserNameTextBox = new System.Windows.Forms.TextBox();
            this.SMTPUserNameLabel = new System.Windows.Forms.Label();
            this.SMTPPortTextBox = new System.Windows.Forms.TextBox();
            this.SMTPServerPort = new System.Windows.Forms.Label();
            this.SMTPServerTextBox = new System.Windows.Forms.TextBox();
            this.SMTPServerLabel = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider( this.components );
            this.label1 = new System.Windows.Forms.Label();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.AuthenticationGroupBox.SuspendLayout();
            ( ( System.ComponentModel.ISupportInitialize )( this.errorProvider1 ) ).BeginInit();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point( 405, 42 );
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size( 87, 25 );
            this.CancelBtn.TabIndex = 1008;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler( this.CancelBtn_Click );
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point( 405, 11 );
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size( 87, 25 );
            this.OKButton.TabIndex = 1007;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler( this.OKButton_Click );
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.tabControl1.Controls.Add( this.tabPage1 );
            this.tabControl1.Controls.Add( this.tabPage2 );
            this.tabControl1.Location = new System.Drawing.Point( 12, 12 );
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size( 387, 321 );
            this.tabControl1.TabIndex = 1009;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add( this.InsertFieldComboBox );
            this.tabPage1.Controls.Add( this.ToTextBox );
            this.tabPage1.Controls.Add( this.BodyTextBox );
            this.tabPage1.Controls.Add( this.SubjectTextBox );
            this.tabPage1.Controls.Add( this.EmailToLabel );
            this.tabPage1.Controls.Add( this.EmailToNoteLabel );
            this.tabPage1.Controls.Add( this.EmailSubjectLabel );
            this.tabPage1.Controls.Add( this.FromTextBox );
            this.tabPage1.Controls.Add( this.EmailFromLabel );
            this.tabPage1.Location = new System.Drawing.Point( 4, 22 );
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage1.Size = new System.Drawing.Size( 379, 295 );
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Email Template";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // InsertFieldComboBox
            // 
            this.InsertFieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.InsertFieldComboBox.FormattingEnabled = true;
            this.InsertFieldComboBox.Items.AddRange( new object[] {
            "-- Insert Variable --",
            "{Date}",
            "{Time}",
            "{UtcDate}",
            "{UtcTime}",
            "{PerimeterName}",
            "{LayerName}",
            "{DistanceInMiles}",
            "{DistanceInKilometers}",
            "{DistanceInDegrees}",
            "{BearingInCompass}",
            "{BearingInDegrees}",
            "{AllFields}"} );
            this.InsertFieldComboBox.Location = new System.Drawing.Point( 61, 105 );
            this.InsertFieldComboBox.Name = "InsertFieldComboBox";
            this.InsertFieldComboBox.Size = new System.Drawing.Size( 144, 21 );
            this.InsertFieldComboBox.TabIndex = 4;
            this.InsertFieldComboBox.TabStop = false;
            this.InsertFieldComboBox.SelectedIndexChanged += new System.EventHandler( this.InsertFieldComboBox_SelectedIndexChanged );
            // 
            // ToTextBox
            // 
            this.ToTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", global::EmailAlert.Properties.Settings.Default, "EmailTo", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
            this.ToTextBox.Location = new System.Drawing.Point( 61, 43 );
            this.ToTextBox.Name = "ToTextBox";
            this.ToTextBox.Size = new System.Drawing.Size( 299, 21 );
            this.ToTextBox.TabIndex = 1;
            this.ToTextBox.Text = global::EmailAlert.Properties.Settings.Default.EmailTo;
            // 
            // BodyTextBox
            // 
            this.BodyTextBox.AcceptsReturn = true;
            this.BodyTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", global::EmailAlert.Properties.Settings.Default, "EmailBody", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
            this.BodyTextBox.Location = new System.Drawing.Point( 6, 129 );
            this.BodyTextBox.Multiline = true;
            this.BodyTextBox.Name = "BodyTextBox";
            this.BodyTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.BodyTextBox.Size = new System.Drawing.Size( 367, 159 );
            this.BodyTextBox.TabIndex = 3;
            this.BodyTextBox.Text = global::EmailAlert.Properties.Settings.Default.EmailBody;
            // 
            // SubjectTextBox
            // 
            this.SubjectTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", global::EmailAlert.Properties.Settings.Default, "EmailSubject", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
            this.SubjectTextBox.Location = new System.Drawing.Point( 61, 81 );
            this.SubjectTextBox.Name = "SubjectTextBox";
            this.SubjectTextBox.Size = new System.Drawing.Size( 299, 21 );
            this.SubjectTextBox.TabIndex = 2;
            this.SubjectTextBox.Text = global::EmailAlert.Properties.Settings.Default.EmailSubject;
            // 
            // EmailToLabel
            // 
            this.EmailToLabel.AutoSize = true;
            this.EmailToLabel.Location = new System.Drawing.Point( 12, 46 );
            this.EmailToLabel.Name = "EmailToLabel";
            this.EmailToLabel.Size = new System.Drawing.Size( 19, 13 );
            this.EmailToLabel.TabIndex = 0;
            this.EmailToLabel.Text = "To";
            // 
            // EmailToNoteLabel
            // 
            this.EmailToNoteLabel.AutoSize = true;
            this.EmailToNoteLabel.Font = new System.Drawing.Font( "Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.EmailToNoteLabel.Location = new System.Drawing.Point( 60, 65 );
            this.EmailToNoteLabel.Name = "EmailToNoteLabel";
            this.EmailToNoteLabel.Size = new System.Drawing.Size( 216, 11 );
            this.EmailToNoteLabel.TabIndex = 0;
            this.EmailToNoteLabel.Text = "Separate multiple addresses with a comma (max 3)";
            // 
            // EmailSubjectLabel
            // 
            this.EmailSubjectLabel.AutoSize = true;
            this.EmailSubjectLabel.Location = new System.Drawing.Point( 12, 84 );
            this.EmailSubjectLabel.Name = "EmailSubjectLabel";
            this.EmailSubjectLabel.Size = new System.Drawing.Size( 43, 13 );
            this.EmailSubjectLabel.TabIndex = 0;
            this.EmailSubjectLabel.Text = "Subject";
            // 
            // FromTextBox
            // 
            this.FromTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", global::EmailAlert.Properties.Settings.Default, "EmailFrom", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
            this.FromTextBox.Location = new System.Drawing.Point( 61, 19 );
            this.FromTextBox.Name = "FromTextBox";
            this.FromTextBox.Size = new System.Drawing.Size( 299, 21 );
            this.FromTextBox.TabIndex = 0;
            this.FromTextBox.Text = global::EmailAlert.Properties.Settings.Default.EmailFrom;
            // 
            // EmailFromLabel
            // 
            this.EmailFromLabel.AutoSize = true;
            this.EmailFromLabel.Location = new System.Drawing.Point( 12, 22 );
            this.EmailFromLabel.Name = "EmailFromLabel";
            this.EmailFromLabel.Size = new System.Drawing.Size( 31, 13 );
            this.EmailFromLabel.TabIndex = 0;
            this.EmailFromLabel.Text = "From";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add( this.SMTPUseSSL );
            this.tabPage2.Controls.Add( this.AuthenticationGroupBox );
            this.tabPage2.Controls.Add( this.SMTPPortTextBox );
            this.tabPage2.Controls.Add( this.SMTPServerPort );
            this.tabPage2.Controls.Add( this.SMTPServerTextBox );
            this.tabPage2.Controls.Add( this.SMTPServerLabel );
            this.tabPage2.Location = new System.Drawing.Point( 4, 22 );
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage2.Size = new System.Drawing.Size( 379, 295 );
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Server Settings";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // SMTPUseSSL
            // 
            this.SMTPUseSSL.AutoSize = true;
            this.SMTPUseSSL.Checked = global::EmailAlert.Properties.Settings.Default.SMTPUseSSL;
            this.SMTPUseSSL.DataBindings.Add( new System.Windows.Forms.Binding( "Checked", global::EmailAlert.Properties.Settings.Default, "SMTPUseSSL", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
            this.SMTPUseSSL.Location = new System.Drawing.Point( 15, 74 );
            this.SMTPUseSSL.Name = "SMTPUseSSL";
            this.SMTPUseSSL.Size = new System.Drawing.Size( 165, 17 );
            this.SMTPUseSSL.TabIndex = 12;
            this.SMTPUseSSL.Text = "Use Secure Connection (SSL)";
            this.SMTPUseSSL.UseVisualStyleBackColor = true;
            // 
            // AuthenticationGroupBox
            // 
            this.AuthenticationGroupBox.Controls.Add( this.SMTPPasswordLabel );
            this.AuthenticationGroupBox.Controls.Add( this.AuthenticationInstructionsLabel );
            this.AuthenticationGroupBox.Controls.Add( this.SMTPPasswordTextBox );
            this.AuthenticationGroupBox.Controls.Add( this.SMTPUserNameTextBox );
            this.AuthenticationGroupBox.Controls.Add( this.SMTPUserNameLabel );
            this.AuthenticationGroupBox.Location = new System.Drawing.Point( 15, 107 );
            this.AuthenticationGroupBox.Name = "AuthenticationGroupBox";
            this.AuthenticationGroupBox.Size = new System.Drawing.Size( 345, 121 );
            this.AuthenticationGroupBox.TabIndex = 13;
            this.AuthenticationGroupBox.TabStop = false;
            this.AuthenticationGroupBox.Text = "Authentication";
            // 
            // SMTPPasswordLabel
            // 
            this.SMTPPasswordLabel.AutoSize = true;
            this.SMTPPasswordLabel.Location = new System.Drawing.Point( 6, 79 );
            this.SMTPPasswordLabel.Name = "SMTPPasswordLabel";
            this.SMTPPasswordLabel.Size = new System.Drawing.Size( 53, 13 );
            this.SMTPPasswordLabel.TabIndex = 1;
            this.SMTPPasswordLabel.Text = "Password";
            // 
            // AuthenticationInstructionsLabel
            // 
            this.AuthenticationInstructionsLabel.AutoSize = true;
            this.AuthenticationInstructionsLabel.Font = new System.Drawing.Font( "Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.AuthenticationInstructionsLabel.Location = new System.Drawing.Point( 6, 26 );
            this.AuthenticationInstructionsLabel.Name = "AuthenticationInstructionsLabel";
            this.AuthenticationInstructionsLabel.Size = new System.Drawing.Size( 279, 11 );
            this.AuthenticationInstructionsLabel.TabIndex = 0;
            this.AuthenticationInstructionsLabel.Text = "If your SMTP server requires authentication, please enter it below";
            // 
            // SMTPPasswordTextBox
            // 
            this.SMTPPasswordTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", global::EmailAlert.Properties.Settings.Default, "SMTPPassword", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
            this.SMTPPasswordTextBox.Location = new System.Drawing.Point( 67, 76 );
            this.SMTPPasswordTextBox.Name = "SMTPPasswordTextBox";
            this.SMTPPasswordTextBox.PasswordChar = '*';
            this.SMTPPasswordTextBox.Size = new System.Drawing.Size( 169, 21 );
            this.SMTPPasswordTextBox.TabIndex = 14;
            this.SMTPPasswordTextBox.Text = global::EmailAlert.Properties.Settings.Default.SMTPPassword;
            // 
            // SMTPUserNameTextBox
            // 
            this.SMTPUserNameTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", global::EmailAlert.Properties.Settings.Default, "SMTPUsername", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
            this.SMTPUserNameTextBox.Location = new System.Drawing.Point( 67, 49 );
            this.SMTPUserNameTextBox.Name = "SMTPUserNameTextBox";
            this.SMTPUserNameTextBox.Size = new System.Drawing.Size( 169, 21 );
            this.SMTPUserNameTextBox.TabIndex = 13;
            this.SMTPUserNameTextBox.Text = global::EmailAlert.Properties.Settings.Default.SMTPUsername;
            // 
            // SMTPUserNameLabel
            // 
            this.SMTPUserNameLabel.AutoSize = true;
            this.SMTPUserNameLabel.Location = new System.Drawing.Point( 6, 52 );
            this.SMTPUserNameLabel.Name = "SMTPUserNameLabel";
            this.SMTPUserNameLabel.Size = new System.Drawing.Size( 55, 13 );
            this.SMTPUserNameLabel.TabIndex = 1;
            this.SMTPUserNameLabel.Text = "Username";
            // 
            // SMTPPortTextBox
            // 
            this.SMTPPortTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", global::EmailAlert.Properties.Settings.Default, "SMTPPort", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
            this.SMTPPortTextBox.Location = new System.Drawing.Point( 273, 47 );
            this.SMTPPortTextBox.Name = "SMTPPortTextBox";
            this.SMTPPortTextBox.Size = new System.Drawing.Size( 75, 21 );
            this.SMTPPortTextBox.TabIndex = 11;
            this.SMTPPortTextBox.Text = global::EmailAlert.Properties.Settings.Default.SMTPPort;
            // 
            // SMTPServerPort
            // 
            this.SMTPServerPort.AutoSize = true;
            this.SMTPServerPort.Location = new System.Drawing.Point( 270, 31 );
            this.SMTPServerPort.Name = "SMTPServerPort";
            this.SMTPServerPort.Size = new System.Drawing.Size( 62, 13 );
            this.SMTPServerPort.TabIndex = 1;
            this.SMTPServerPort.Text = "Server Port";
            // 
            // SMTPServerTextBox
            // 
            this.SMTPServerTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", global::EmailAlert.Properties.Settings.Default, "SMTPServer", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
            this.SMTPServerTextBox.Location = new System.Drawing.Point( 15, 47 );
            this.SMTPServerTextBox.Name = "SMTPServerTextBox";
            this.SMTPServerTextBox.Size = new System.Drawing.Size( 236, 21 );
            this.SMTPServerTextBox.TabIndex = 10;
            this.SMTPServerTextBox.Text = global::EmailAlert.Properties.Settings.Default.SMTPServer;
            // 
            // SMTPServerLabel
            // 
            this.SMTPServerLabel.AutoSize = true;
            this.SMTPServerLabel.Location = new System.Drawing.Point( 12, 31 );
            this.SMTPServerLabel.Name = "SMTPServerLabel";
            this.SMTPServerLabel.Size = new System.Drawing.Size( 144, 13 );
            this.SMTPServerLabel.TabIndex = 1;
            this.SMTPServerLabel.Text = "Outgoing Mail Server (SMTP)";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // label1
            // 
            this.label1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.label1.Font = new System.Drawing.Font( "Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.label1.Location = new System.Drawing.Point( 19, 336 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 376, 42 );
            this.label1.TabIndex = 1010;
            this.label1.Text = resources.GetString( "label1.Text" );
            // 
            // VersionLabel
            // 
            this.VersionLabel.AutoSize = true;
            this.VersionLabel.ForeColor = System.Drawing.Color.Gray;
            this.VersionLabel.Location = new System.Drawing.Point( 405, 354 );
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size( 81, 13 );
            this.VersionLabel.TabIndex = 1011;
            this.VersionLabel.Text = "Version 1.0.0.1";
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size( 502, 379 );
            this.Controls.Add( this.VersionLabel );
            this.Controls.Add( this.label1 );
            this.Controls.Add( this.tabControl1 );
            this.Controls.Add( this.CancelBtn );
            this.Controls.Add( this.OKButton );
            this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.Name = "SettingsForm";
            this.Text = "Email Alert Settings";
            this.Load += new System.EventHandler( this.SettingsForm_Load );
            this.tabControl1.ResumeLayout( false );
            this.tabPage1.ResumeLayout( false );
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout( false );
            this.tabPage2.PerformLayout();
            this.AuthenticationGroupBox.ResumeLayout( false );
            this.AuthenticationGroupBox.PerformLayout();
            ( ( System.ComponentModel.ISupportInitialize )( this.errorProvider1 ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

    }
}
