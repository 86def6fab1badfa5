namespace BrameRo.Forms
{
    partial class LayerSettingsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerSettingsForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.GeneralPerimeterCheckBox = new System.Windows.Forms.CheckBox();
            this.GeneralLegendCheckBox = new System.Windows.Forms.CheckBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.FilePathTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.IconButton = new System.Windows.Forms.Button();
            this.ExportLayerDefButton = new System.Windows.Forms.Button();
            this.GeneralCustomizeDisplayButton = new System.Windows.Forms.Button();
            this.ExportDisplaySettingsButton = new System.Windows.Forms.Button();
            this.CommentsTextBox = new System.Windows.Forms.TextBox();
            this.CaptionTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabUpdates = new System.Windows.Forms.TabPage();
            this.SourceUrlsDataGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label6 = new System.Windows.Forms.Label();
            this.UpdatesCheckBox = new System.Windows.Forms.CheckBox();
            this.UpdatesPanel = new System.Windows.Forms.Panel();
            this.UpdatesIntervalNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.UpdateUrlsDataGridView = new System.Windows.Forms.DataGridView();
            this.UrlColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UsernameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PasswordColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UpdatesRefreshOnRepositionCheckBox = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.tabEffects = new System.Windows.Forms.TabPage();
            this.EffectPalettePanel = new System.Windows.Forms.Panel();
            this.ContourPaletteEditorButton = new System.Windows.Forms.Button();
            this.ContourPaletteComboBox = new System.Windows.Forms.ComboBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.EffectsComboBox = new System.Windows.Forms.ComboBox();
            this.EffectsFieldComboBox = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.EffectsReminderLabel = new System.Windows.Forms.Label();
            this.EffectsContourPanel = new System.Windows.Forms.Panel();
            this.EffectsContourSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.ContourMaxValTextBox = new System.Windows.Forms.TextBox();
            this.ContourMinValTextBox = new System.Windows.Forms.TextBox();
            this.ContourRowsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ContourMinLineNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ContourMinDistNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ContourSplinesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ContourContoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ContourColumnsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label27 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.EffectsContourPresetsPanel = new System.Windows.Forms.GroupBox();
            this.ContourPresetsCustomButton = new System.Windows.Forms.RadioButton();
            this.ContourPresetsHighButton = new System.Windows.Forms.RadioButton();
            this.ContourPresetsMediumHighButton = new System.Windows.Forms.RadioButton();
            this.ContourPresetsMediumLowButton = new System.Windows.Forms.RadioButton();
            this.ContourPresetsMediumButton = new System.Windows.Forms.RadioButton();
            this.ContourPresetsLowButton = new System.Windows.Forms.RadioButton();
            this.EffectsGriddingPanel = new System.Windows.Forms.Panel();
            this.GriddingLabelSettingsLink = new System.Windows.Forms.LinkLabel();
            this.GriddingLabelShadowCheckBox = new System.Windows.Forms.CheckBox();
            this.GriddingShowLabelsCheckBox = new System.Windows.Forms.CheckBox();
            this.GriddingSymbolGroupBox = new System.Windows.Forms.GroupBox();
            this.RendererSettings1Link = new System.Windows.Forms.LinkLabel();
            this.RendererSettings2Link = new System.Windows.Forms.LinkLabel();
            this.SymbolSizeUseRendererCheckBox = new System.Windows.Forms.CheckBox();
            this.SymbolColorUseRendererCheckBox = new System.Windows.Forms.CheckBox();
            this.SymbolOutlineColorPickerButton = new DevComponents.DotNetBar.ColorPickerButton();
            this.SymbolColorPickerButton = new DevComponents.DotNetBar.ColorPickerButton();
            this.label45 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.SymbolCustomPathLabel = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.SymbolTypeComboBox = new System.Windows.Forms.ComboBox();
            this.SymbolRotateFieldComboBox = new System.Windows.Forms.ComboBox();
            this.SymbolOutlineNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.SymbolRotateNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.SymbolSizeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.GriddingMaxValueTextBox = new System.Windows.Forms.TextBox();
            this.GriddingMinValueTextBox = new System.Windows.Forms.TextBox();
            this.GriddingRowsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.GriddingColumnsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label28 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.OKButton = new System.Windows.Forms.Button();
            this.ApplyButton = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.superTooltip1 = new DevComponents.DotNetBar.SuperTooltip();
            this.EditSourceButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.SourceDownloadRequestedButton = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.gisEngine = new AxTatukGIS_DK.AxXGIS_ViewerWnd();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabUpdates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SourceUrlsDataGridView)).BeginInit();
            this.UpdatesPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpdatesIntervalNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateUrlsDataGridView)).BeginInit();
            this.tabEffects.SuspendLayout();
            this.EffectPalettePanel.SuspendLayout();
            this.EffectsContourPanel.SuspendLayout();
            this.EffectsContourSettingsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ContourRowsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContourMinLineNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContourMinDistNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContourSplinesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContourContoursNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContourColumnsNumericUpDown)).BeginInit();
            this.EffectsContourPresetsPanel.SuspendLayout();
            this.EffectsGriddingPanel.SuspendLayout();
            this.GriddingSymbolGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SymbolOutlineNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SymbolRotateNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SymbolSizeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GriddingRowsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GriddingColumnsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gisEngine)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabGeneral);
            this.tabControl1.Controls.Add(this.tabUpdates);
            this.tabControl1.Controls.Add(this.tabEffects);
            this.tabControl1.Location = new System.Drawing.Point(5, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(371, 351);
            this.tabControl1.TabIndex = 0;
            
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.GeneralPerimeterCheckBox);
            this.tabGeneral.Controls.Add(this.GeneralLegendCheckBox);
            this.tabGeneral.Controls.Add(this.linkLabel1);
            this.tabGeneral.Controls.Add(this.label4);
            this.tabGeneral.Controls.Add(this.FilePathTextBox);
            this.tabGeneral.Controls.Add(this.label3);
            this.tabGeneral.Controls.Add(this.IconButton);
            this.tabGeneral.Controls.Add(this.ExportLayerDefButton);
            this.tabGeneral.Controls.Add(this.GeneralCustomizeDisplayButton);
            this.tabGeneral.Controls.Add(this.ExportDisplaySettingsButton);
            this.tabGeneral.Controls.Add(this.CommentsTextBox);
            this.tabGeneral.Controls.Add(this.CaptionTextBox);
            this.tabGeneral.Controls.Add(this.label2);
            this.tabGeneral.Controls.Add(this.label1);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeneral.Size = new System.Drawing.Size(363, 325);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "General";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // GeneralPerimeterCheckBox
            // 
            this.GeneralPerimeterCheckBox.AutoSize = true;
            this.GeneralPerimeterCheckBox.Location = new System.Drawing.Point(175, 218);
            this.GeneralPerimeterCheckBox.Name = "GeneralPerimeterCheckBox";
            this.GeneralPerimeterCheckBox.Size = new System.Drawing.Size(167, 17);
            this.GeneralPerimeterCheckBox.TabIndex = 18;
            this.GeneralPerimeterCheckBox.Text = "Designate as Perimeter Layer";
            this.GeneralPerimeterCheckBox.UseVisualStyleBackColor = true;
            this.GeneralPerimeterCheckBox.CheckedChanged += new System.EventHandler(this.GeneralPerimeterCheckBox_CheckedChanged);
            // 
            // GeneralLegendCheckBox
            // 
            this.GeneralLegendCheckBox.AutoSize = true;
            this.GeneralLegendCheckBox.Location = new System.Drawing.Point(13, 218);
            this.GeneralLegendCheckBox.Name = "GeneralLegendCheckBox";
            this.GeneralLegendCheckBox.Size = new System.Drawing.Size(101, 17);
            this.GeneralLegendCheckBox.TabIndex = 18;
            this.GeneralLegendCheckBox.Text = "Show in Legend";
            this.GeneralLegendCheckBox.UseVisualStyleBackColor = true;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(261, 37);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(40, 13);
            this.linkLabel1.TabIndex = 17;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "(reset)";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(268, 21);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(28, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Icon";
            // 
            // FilePathTextBox
            // 
            this.FilePathTextBox.Location = new System.Drawing.Point(13, 82);
            this.FilePathTextBox.Name = "FilePathTextBox";
            this.FilePathTextBox.Size = new System.Drawing.Size(329, 21);
            this.FilePathTextBox.TabIndex = 12;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "File Path";
            // 
            // IconButton
            // 
            this.IconButton.Location = new System.Drawing.Point(302, 21);
            this.IconButton.Name = "IconButton";
            this.IconButton.Size = new System.Drawing.Size(40, 40);
            this.IconButton.TabIndex = 11;
            this.IconButton.UseVisualStyleBackColor = true;
            this.IconButton.Click += new System.EventHandler(this.IconButton_Click);
            // 
            // ExportLayerDefButton
            // 
            this.ExportLayerDefButton.Image = global::BrameRo.Properties.Resources.Layer_Export;
            this.ExportLayerDefButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ExportLayerDefButton.Location = new System.Drawing.Point(198, 284);
            this.ExportLayerDefButton.Name = "ExportLayerDefButton";
            this.ExportLayerDefButton.Size = new System.Drawing.Size(144, 28);
            this.ExportLayerDefButton.TabIndex = 16;
            this.ExportLayerDefButton.Text = "Export Layer Definition";
            this.ExportLayerDefButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ExportLayerDefButton.UseVisualStyleBackColor = true;
            this.ExportLayerDefButton.Click += new System.EventHandler(this.ExportLayerDefButton_Click);
            // 
            // GeneralCustomizeDisplayButton
            // 
            this.GeneralCustomizeDisplayButton.Image = global::BrameRo.Properties.Resources.Display_2;
            this.GeneralCustomizeDisplayButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.GeneralCustomizeDisplayButton.Location = new System.Drawing.Point(13, 250);
            this.GeneralCustomizeDisplayButton.Name = "GeneralCustomizeDisplayButton";
            this.GeneralCustomizeDisplayButton.Size = new System.Drawing.Size(144, 28);
            this.GeneralCustomizeDisplayButton.TabIndex = 14;
            this.GeneralCustomizeDisplayButton.Text = "Customize Map Display";
            this.GeneralCustomizeDisplayButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.GeneralCustomizeDisplayButton.UseVisualStyleBackColor = true;
            this.GeneralCustomizeDisplayButton.Click += new System.EventHandler(this.GeneralCustomizeDisplayButton_Click);
            // 
            // ExportDisplaySettingsButton
            // 
            this.ExportDisplaySettingsButton.Image = global::BrameRo.Properties.Resources.Display_2_Export;
            this.ExportDisplaySettingsButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ExportDisplaySettingsButton.Location = new System.Drawing.Point(13, 284);
            this.ExportDisplaySettingsButton.Name = "ExportDisplaySettingsButton";
            this.ExportDisplaySettingsButton.Size = new System.Drawing.Size(144, 28);
            this.ExportDisplaySettingsButton.TabIndex = 15;
            this.ExportDisplaySettingsButton.Text = "Export Display Settings";
            this.ExportDisplaySettingsButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ExportDisplaySettingsButton.UseVisualStyleBackColor = true;
            this.ExportDisplaySettingsButton.Click += new System.EventHandler(this.ExportDisplaySettingsButton_Click);
            // 
            // CommentsTextBox
            // 
            this.CommentsTextBox.Location = new System.Drawing.Point(13, 127);
            this.CommentsTextBox.Multiline = true;
            this.CommentsTextBox.Name = "CommentsTextBox";
            this.CommentsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.CommentsTextBox.Size = new System.Drawing.Size(329, 76);
            this.CommentsTextBox.TabIndex = 13;
            // 
            // CaptionTextBox
            // 
            this.CaptionTextBox.Location = new System.Drawing.Point(13, 37);
            this.CaptionTextBox.Name = "CaptionTextBox";
            this.CaptionTextBox.Size = new System.Drawing.Size(172, 21);
            this.CaptionTextBox.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 111);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Comments";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Display Label";
            // 
            // tabUpdates
            // 
            this.tabUpdates.Controls.Add(this.SourceUrlsDataGridView);
            this.tabUpdates.Controls.Add(this.label6);
            this.tabUpdates.Controls.Add(this.UpdatesCheckBox);
            this.tabUpdates.Controls.Add(this.UpdatesPanel);
            this.tabUpdates.Location = new System.Drawing.Point(4, 22);
            this.tabUpdates.Name = "tabUpdates";
            this.tabUpdates.Padding = new System.Windows.Forms.Padding(3);
            this.tabUpdates.Size = new System.Drawing.Size(363, 325);
            this.tabUpdates.TabIndex = 1;
            this.tabUpdates.Text = "Updates";
            this.tabUpdates.UseVisualStyleBackColor = true;
            // 
            // SourceUrlsDataGridView
            // 
            this.SourceUrlsDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this.SourceUrlsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SourceUrlsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3});
            this.SourceUrlsDataGridView.Location = new System.Drawing.Point(13, 225);
            this.SourceUrlsDataGridView.MultiSelect = false;
            this.SourceUrlsDataGridView.Name = "SourceUrlsDataGridView";
            this.SourceUrlsDataGridView.RowHeadersWidth = 24;
            this.SourceUrlsDataGridView.Size = new System.Drawing.Size(341, 85);
            this.SourceUrlsDataGridView.TabIndex = 24;
            this.SourceUrlsDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView2_CellEndEdit);
            this.SourceUrlsDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridView2_RowsRemoved);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Url";
            this.dataGridViewTextBoxColumn1.MaxInputLength = 1000;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 280;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Username";
            this.dataGridViewTextBoxColumn2.MaxInputLength = 50;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 70;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Password";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 70;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(10, 207);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(350, 15);
            this.label6.TabIndex = 38;
            this.label6.Text = "Ensure the following files are included with this layer: (Download Once)";
            // 
            // UpdatesCheckBox
            // 
            this.UpdatesCheckBox.AutoEllipsis = true;
            this.UpdatesCheckBox.Location = new System.Drawing.Point(13, 20);
            this.UpdatesCheckBox.Name = "UpdatesCheckBox";
            this.UpdatesCheckBox.Size = new System.Drawing.Size(344, 17);
            this.UpdatesCheckBox.TabIndex = 20;
            this.UpdatesCheckBox.Text = "Enable updates for";
            this.UpdatesCheckBox.UseVisualStyleBackColor = true;
            this.UpdatesCheckBox.CheckedChanged += new System.EventHandler(this.UpdatesCheckBox_CheckedChanged);
            // 
            // UpdatesPanel
            // 
            this.UpdatesPanel.Controls.Add(this.UpdatesIntervalNumericUpDown);
            this.UpdatesPanel.Controls.Add(this.UpdateUrlsDataGridView);
            this.UpdatesPanel.Controls.Add(this.UpdatesRefreshOnRepositionCheckBox);
            this.UpdatesPanel.Controls.Add(this.label12);
            this.UpdatesPanel.Controls.Add(this.label15);
            this.UpdatesPanel.Location = new System.Drawing.Point(13, 50);
            this.UpdatesPanel.Name = "UpdatesPanel";
            this.UpdatesPanel.Size = new System.Drawing.Size(344, 143);
            this.UpdatesPanel.TabIndex = 21;
            this.UpdatesPanel.Visible = false;
            // 
            // UpdatesIntervalNumericUpDown
            // 
            this.UpdatesIntervalNumericUpDown.Location = new System.Drawing.Point(129, 0);
            this.UpdatesIntervalNumericUpDown.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.UpdatesIntervalNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.UpdatesIntervalNumericUpDown.Name = "UpdatesIntervalNumericUpDown";
            this.UpdatesIntervalNumericUpDown.Size = new System.Drawing.Size(44, 21);
            this.UpdatesIntervalNumericUpDown.TabIndex = 22;
            this.UpdatesIntervalNumericUpDown.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // UpdateUrlsDataGridView
            // 
            this.UpdateUrlsDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this.UpdateUrlsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.UpdateUrlsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.UrlColumn,
            this.UsernameColumn,
            this.PasswordColumn});
            this.UpdateUrlsDataGridView.Location = new System.Drawing.Point(0, 24);
            this.UpdateUrlsDataGridView.MultiSelect = false;
            this.UpdateUrlsDataGridView.Name = "UpdateUrlsDataGridView";
            this.UpdateUrlsDataGridView.RowHeadersWidth = 24;
            this.UpdateUrlsDataGridView.Size = new System.Drawing.Size(341, 89);
            this.UpdateUrlsDataGridView.TabIndex = 23;
            this.UpdateUrlsDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.UpdateUrlsDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridView1_RowsRemoved);
            // 
            // UrlColumn
            // 
            this.UrlColumn.HeaderText = "Url";
            this.UrlColumn.MaxInputLength = 1000;
            this.UrlColumn.Name = "UrlColumn";
            this.UrlColumn.Width = 280;
            // 
            // UsernameColumn
            // 
            this.UsernameColumn.HeaderText = "Username";
            this.UsernameColumn.MaxInputLength = 50;
            this.UsernameColumn.Name = "UsernameColumn";
            this.UsernameColumn.Width = 70;
            // 
            // PasswordColumn
            // 
            this.PasswordColumn.HeaderText = "Password";
            this.PasswordColumn.Name = "PasswordColumn";
            this.PasswordColumn.Width = 70;
            // 
            // UpdatesRefreshOnRepositionCheckBox
            // 
            this.UpdatesRefreshOnRepositionCheckBox.AutoEllipsis = true;
            this.UpdatesRefreshOnRepositionCheckBox.Location = new System.Drawing.Point(3, 123);
            this.UpdatesRefreshOnRepositionCheckBox.Name = "UpdatesRefreshOnRepositionCheckBox";
            this.UpdatesRefreshOnRepositionCheckBox.Size = new System.Drawing.Size(269, 17);
            this.UpdatesRefreshOnRepositionCheckBox.TabIndex = 20;
            this.UpdatesRefreshOnRepositionCheckBox.Text = "Immediately update each time map is repositioned";
            this.UpdatesRefreshOnRepositionCheckBox.UseVisualStyleBackColor = true;
            this.UpdatesRefreshOnRepositionCheckBox.CheckedChanged += new System.EventHandler(this.UpdatesCheckBox_CheckedChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(-3, 4);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(126, 13);
            this.label12.TabIndex = 30;
            this.label12.Text = "Check for updates every";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(179, 4);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(44, 13);
            this.label15.TabIndex = 32;
            this.label15.Text = "minutes";
            // 
            // tabEffects
            // 
            this.tabEffects.Controls.Add(this.EffectPalettePanel);
            this.tabEffects.Controls.Add(this.label11);
            this.tabEffects.Controls.Add(this.EffectsComboBox);
            this.tabEffects.Controls.Add(this.EffectsFieldComboBox);
            this.tabEffects.Controls.Add(this.label16);
            this.tabEffects.Controls.Add(this.EffectsReminderLabel);
            this.tabEffects.Controls.Add(this.EffectsContourPanel);
            this.tabEffects.Controls.Add(this.EffectsGriddingPanel);
            this.tabEffects.Location = new System.Drawing.Point(4, 22);
            this.tabEffects.Name = "tabEffects";
            this.tabEffects.Padding = new System.Windows.Forms.Padding(3);
            this.tabEffects.Size = new System.Drawing.Size(363, 325);
            this.tabEffects.TabIndex = 5;
            this.tabEffects.Text = "Effects";
            this.tabEffects.UseVisualStyleBackColor = true;
            // 
            // EffectPalettePanel
            // 
            this.EffectPalettePanel.Controls.Add(this.ContourPaletteEditorButton);
            this.EffectPalettePanel.Controls.Add(this.ContourPaletteComboBox);
            this.EffectPalettePanel.Controls.Add(this.label29);
            this.EffectPalettePanel.Location = new System.Drawing.Point(0, 282);
            this.EffectPalettePanel.Name = "EffectPalettePanel";
            this.EffectPalettePanel.Size = new System.Drawing.Size(363, 34);
            this.EffectPalettePanel.TabIndex = 1018;
            // 
            // ContourPaletteEditorButton
            // 
            this.ContourPaletteEditorButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ContourPaletteEditorButton.Location = new System.Drawing.Point(289, 8);
            this.ContourPaletteEditorButton.Name = "ContourPaletteEditorButton";
            this.ContourPaletteEditorButton.Size = new System.Drawing.Size(62, 22);
            this.ContourPaletteEditorButton.TabIndex = 55;
            this.ContourPaletteEditorButton.Text = "Editor";
            this.ContourPaletteEditorButton.UseVisualStyleBackColor = true;
            this.ContourPaletteEditorButton.Click += new System.EventHandler(this.LaunchPaletteEditorButton_Click);
            // 
            // ContourPaletteComboBox
            // 
            this.ContourPaletteComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ContourPaletteComboBox.DropDownWidth = 300;
            this.ContourPaletteComboBox.FormattingEnabled = true;
            this.ContourPaletteComboBox.Location = new System.Drawing.Point(109, 8);
            this.ContourPaletteComboBox.Name = "ContourPaletteComboBox";
            this.ContourPaletteComboBox.Size = new System.Drawing.Size(169, 21);
            this.ContourPaletteComboBox.TabIndex = 54;
            this.ContourPaletteComboBox.Enter += new System.EventHandler(this.ContourPaletteComboBox_Enter);
            // 
            // label29
            // 
            this.label29.Image = ((System.Drawing.Image)(resources.GetObject("label29.Image")));
            this.label29.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label29.Location = new System.Drawing.Point(3, 6);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(100, 23);
            this.label29.TabIndex = 53;
            this.label29.Text = "Color Palette:";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(15, 21);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(73, 16);
            this.label11.TabIndex = 1;
            this.label11.Text = "Apply Effect:";
            // 
            // EffectsComboBox
            // 
            this.EffectsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EffectsComboBox.DropDownWidth = 164;
            this.EffectsComboBox.FormattingEnabled = true;
            this.EffectsComboBox.Items.AddRange(new object[] {
            "Not supported for this layer type"});
            this.EffectsComboBox.Location = new System.Drawing.Point(94, 18);
            this.EffectsComboBox.Name = "EffectsComboBox";
            this.EffectsComboBox.Size = new System.Drawing.Size(196, 21);
            this.EffectsComboBox.TabIndex = 30;
            this.EffectsComboBox.SelectedIndexChanged += new System.EventHandler(this.EffectsComboBox_SelectedIndexChanged);
            this.EffectsComboBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EffectsComboBox_MouseDown);
            // 
            // EffectsFieldComboBox
            // 
            this.EffectsFieldComboBox.FormattingEnabled = true;
            this.EffectsFieldComboBox.Items.AddRange(new object[] {
            "Not Available"});
            this.EffectsFieldComboBox.Location = new System.Drawing.Point(94, 45);
            this.EffectsFieldComboBox.Name = "EffectsFieldComboBox";
            this.EffectsFieldComboBox.Size = new System.Drawing.Size(140, 21);
            this.EffectsFieldComboBox.TabIndex = 31;
            this.EffectsFieldComboBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EffectsFieldComboBox_MouseDown);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(15, 48);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(81, 16);
            this.label16.TabIndex = 1;
            this.label16.Text = "Data Field(s):";
            // 
            // EffectsReminderLabel
            // 
            this.EffectsReminderLabel.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EffectsReminderLabel.Location = new System.Drawing.Point(256, 50);
            this.EffectsReminderLabel.Name = "EffectsReminderLabel";
            this.EffectsReminderLabel.Size = new System.Drawing.Size(101, 16);
            this.EffectsReminderLabel.TabIndex = 1;
            this.EffectsReminderLabel.Text = "field must be numeric";
            // 
            // EffectsContourPanel
            // 
            this.EffectsContourPanel.Controls.Add(this.EffectsContourSettingsGroupBox);
            this.EffectsContourPanel.Controls.Add(this.EffectsContourPresetsPanel);
            this.EffectsContourPanel.Location = new System.Drawing.Point(0, 67);
            this.EffectsContourPanel.Name = "EffectsContourPanel";
            this.EffectsContourPanel.Size = new System.Drawing.Size(363, 258);
            this.EffectsContourPanel.TabIndex = 4;
            this.EffectsContourPanel.Visible = false;
            // 
            // EffectsContourSettingsGroupBox
            // 
            this.EffectsContourSettingsGroupBox.Controls.Add(this.ContourMaxValTextBox);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.ContourMinValTextBox);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.ContourRowsNumericUpDown);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.ContourMinLineNumericUpDown);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.ContourMinDistNumericUpDown);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.ContourSplinesNumericUpDown);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.ContourContoursNumericUpDown);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.ContourColumnsNumericUpDown);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.label27);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.label18);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.label19);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.label20);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.label26);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.label21);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.label22);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.label23);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.label24);
            this.EffectsContourSettingsGroupBox.Controls.Add(this.label25);
            this.EffectsContourSettingsGroupBox.Location = new System.Drawing.Point(141, 15);
            this.EffectsContourSettingsGroupBox.Name = "EffectsContourSettingsGroupBox";
            this.EffectsContourSettingsGroupBox.Size = new System.Drawing.Size(211, 191);
            this.EffectsContourSettingsGroupBox.TabIndex = 1024;
            this.EffectsContourSettingsGroupBox.TabStop = false;
            this.EffectsContourSettingsGroupBox.Text = "Contour Settings";
            // 
            // ContourMaxValTextBox
            // 
            this.ContourMaxValTextBox.Location = new System.Drawing.Point(150, 150);
            this.ContourMaxValTextBox.Name = "ContourMaxValTextBox";
            this.ContourMaxValTextBox.Size = new System.Drawing.Size(52, 21);
            this.ContourMaxValTextBox.TabIndex = 57;
            this.ContourMaxValTextBox.Enter += new System.EventHandler(this.EffectsMaxOrMinValTextBox_Enter);
            // 
            // ContourMinValTextBox
            // 
            this.ContourMinValTextBox.Location = new System.Drawing.Point(57, 150);
            this.ContourMinValTextBox.Name = "ContourMinValTextBox";
            this.ContourMinValTextBox.Size = new System.Drawing.Size(52, 21);
            this.ContourMinValTextBox.TabIndex = 56;
            this.ContourMinValTextBox.Enter += new System.EventHandler(this.EffectsMaxOrMinValTextBox_Enter);
            // 
            // ContourRowsNumericUpDown
            // 
            this.ContourRowsNumericUpDown.Location = new System.Drawing.Point(150, 38);
            this.ContourRowsNumericUpDown.Maximum = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.ContourRowsNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ContourRowsNumericUpDown.Name = "ContourRowsNumericUpDown";
            this.ContourRowsNumericUpDown.Size = new System.Drawing.Size(52, 21);
            this.ContourRowsNumericUpDown.TabIndex = 51;
            this.ContourRowsNumericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.ContourRowsNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ContourProcessNumericUpDown_MouseDown);
            this.ContourRowsNumericUpDown.Enter += new System.EventHandler(this.SetCustomButtonChecked);
            // 
            // ContourMinLineNumericUpDown
            // 
            this.ContourMinLineNumericUpDown.Location = new System.Drawing.Point(150, 112);
            this.ContourMinLineNumericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.ContourMinLineNumericUpDown.Name = "ContourMinLineNumericUpDown";
            this.ContourMinLineNumericUpDown.Size = new System.Drawing.Size(52, 21);
            this.ContourMinLineNumericUpDown.TabIndex = 55;
            this.ContourMinLineNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ContourProcessNumericUpDown_MouseDown);
            this.ContourMinLineNumericUpDown.Enter += new System.EventHandler(this.SetCustomButtonChecked);
            // 
            // ContourMinDistNumericUpDown
            // 
            this.ContourMinDistNumericUpDown.DecimalPlaces = 3;
            this.ContourMinDistNumericUpDown.Location = new System.Drawing.Point(57, 112);
            this.ContourMinDistNumericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.ContourMinDistNumericUpDown.Name = "ContourMinDistNumericUpDown";
            this.ContourMinDistNumericUpDown.Size = new System.Drawing.Size(52, 21);
            this.ContourMinDistNumericUpDown.TabIndex = 54;
            this.ContourMinDistNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ContourProcessNumericUpDown_MouseDown);
            this.ContourMinDistNumericUpDown.Enter += new System.EventHandler(this.SetCustomButtonChecked);
            // 
            // ContourSplinesNumericUpDown
            // 
            this.ContourSplinesNumericUpDown.Location = new System.Drawing.Point(150, 77);
            this.ContourSplinesNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ContourSplinesNumericUpDown.Name = "ContourSplinesNumericUpDown";
            this.ContourSplinesNumericUpDown.Size = new System.Drawing.Size(52, 21);
            this.ContourSplinesNumericUpDown.TabIndex = 53;
            this.ContourSplinesNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ContourProcessNumericUpDown_MouseDown);
            this.ContourSplinesNumericUpDown.Enter += new System.EventHandler(this.SetCustomButtonChecked);
            // 
            // ContourContoursNumericUpDown
            // 
            this.ContourContoursNumericUpDown.Location = new System.Drawing.Point(57, 77);
            this.ContourContoursNumericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.ContourContoursNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ContourContoursNumericUpDown.Name = "ContourContoursNumericUpDown";
            this.ContourContoursNumericUpDown.Size = new System.Drawing.Size(52, 21);
            this.ContourContoursNumericUpDown.TabIndex = 52;
            this.ContourContoursNumericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ContourContoursNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ContourProcessNumericUpDown_MouseDown);
            this.ContourContoursNumericUpDown.Enter += new System.EventHandler(this.SetCustomButtonChecked);
            // 
            // ContourColumnsNumericUpDown
            // 
            this.ContourColumnsNumericUpDown.Location = new System.Drawing.Point(57, 38);
            this.ContourColumnsNumericUpDown.Maximum = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.ContourColumnsNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ContourColumnsNumericUpDown.Name = "ContourColumnsNumericUpDown";
            this.ContourColumnsNumericUpDown.Size = new System.Drawing.Size(52, 21);
            this.ContourColumnsNumericUpDown.TabIndex = 50;
            this.ContourColumnsNumericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.ContourColumnsNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ContourProcessNumericUpDown_MouseDown);
            this.ContourColumnsNumericUpDown.Enter += new System.EventHandler(this.SetCustomButtonChecked);
            // 
            // label27
            // 
            this.label27.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label27.Location = new System.Drawing.Point(109, 147);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(40, 26);
            this.label27.TabIndex = 8;
            this.label27.Text = "Max Value";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(12, 21);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(72, 11);
            this.label18.TabIndex = 0;
            this.label18.Text = "Grid Dimensions";
            // 
            // label19
            // 
            this.label19.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label19.Location = new System.Drawing.Point(109, 108);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(40, 26);
            this.label19.TabIndex = 8;
            this.label19.Text = "Min Line Segmts";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label20.Location = new System.Drawing.Point(6, 80);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(46, 13);
            this.label20.TabIndex = 0;
            this.label20.Text = "Contours";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label26
            // 
            this.label26.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label26.Location = new System.Drawing.Point(9, 148);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(43, 24);
            this.label26.TabIndex = 6;
            this.label26.Text = "Minimum Value";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label21.Location = new System.Drawing.Point(55, 59);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(38, 11);
            this.label21.TabIndex = 0;
            this.label21.Text = "columns";
            // 
            // label22
            // 
            this.label22.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(9, 109);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(43, 24);
            this.label22.TabIndex = 6;
            this.label22.Text = "Minimum Distance";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label23.Location = new System.Drawing.Point(123, 42);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(13, 13);
            this.label23.TabIndex = 0;
            this.label23.Text = "x";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label24.Location = new System.Drawing.Point(148, 59);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(25, 11);
            this.label24.TabIndex = 0;
            this.label24.Text = "rows";
            // 
            // label25
            // 
            this.label25.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label25.Location = new System.Drawing.Point(113, 80);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(36, 13);
            this.label25.TabIndex = 4;
            this.label25.Text = "Splines";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // EffectsContourPresetsPanel
            // 
            this.EffectsContourPresetsPanel.Controls.Add(this.ContourPresetsCustomButton);
            this.EffectsContourPresetsPanel.Controls.Add(this.ContourPresetsHighButton);
            this.EffectsContourPresetsPanel.Controls.Add(this.ContourPresetsMediumHighButton);
            this.EffectsContourPresetsPanel.Controls.Add(this.ContourPresetsMediumLowButton);
            this.EffectsContourPresetsPanel.Controls.Add(this.ContourPresetsMediumButton);
            this.EffectsContourPresetsPanel.Controls.Add(this.ContourPresetsLowButton);
            this.EffectsContourPresetsPanel.Location = new System.Drawing.Point(18, 15);
            this.EffectsContourPresetsPanel.Name = "EffectsContourPresetsPanel";
            this.EffectsContourPresetsPanel.Size = new System.Drawing.Size(106, 165);
            this.EffectsContourPresetsPanel.TabIndex = 1023;
            this.EffectsContourPresetsPanel.TabStop = false;
            this.EffectsContourPresetsPanel.Text = "Contour Presets";
            // 
            // ContourPresetsCustomButton
            // 
            this.ContourPresetsCustomButton.AutoSize = true;
            this.ContourPresetsCustomButton.Location = new System.Drawing.Point(11, 134);
            this.ContourPresetsCustomButton.Name = "ContourPresetsCustomButton";
            this.ContourPresetsCustomButton.Size = new System.Drawing.Size(61, 17);
            this.ContourPresetsCustomButton.TabIndex = 45;
            this.ContourPresetsCustomButton.Text = "Custom";
            this.ContourPresetsCustomButton.UseVisualStyleBackColor = true;
            this.ContourPresetsCustomButton.CheckedChanged += new System.EventHandler(this.EffectsContourCustomButton_CheckedChanged);
            // 
            // ContourPresetsHighButton
            // 
            this.ContourPresetsHighButton.AutoSize = true;
            this.ContourPresetsHighButton.Location = new System.Drawing.Point(11, 111);
            this.ContourPresetsHighButton.Name = "ContourPresetsHighButton";
            this.ContourPresetsHighButton.Size = new System.Drawing.Size(46, 17);
            this.ContourPresetsHighButton.TabIndex = 44;
            this.ContourPresetsHighButton.Text = "High";
            this.ContourPresetsHighButton.UseVisualStyleBackColor = true;
            this.ContourPresetsHighButton.CheckedChanged += new System.EventHandler(this.ContourHighButton_CheckedChanged);
            // 
            // ContourPresetsMediumHighButton
            // 
            this.ContourPresetsMediumHighButton.AutoSize = true;
            this.ContourPresetsMediumHighButton.Location = new System.Drawing.Point(11, 88);
            this.ContourPresetsMediumHighButton.Name = "ContourPresetsMediumHighButton";
            this.ContourPresetsMediumHighButton.Size = new System.Drawing.Size(86, 17);
            this.ContourPresetsMediumHighButton.TabIndex = 43;
            this.ContourPresetsMediumHighButton.Text = "Medium-High";
            this.ContourPresetsMediumHighButton.UseVisualStyleBackColor = true;
            this.ContourPresetsMediumHighButton.CheckedChanged += new System.EventHandler(this.EffectsContourMediumHighButton_CheckedChanged);
            // 
            // ContourPresetsMediumLowButton
            // 
            this.ContourPresetsMediumLowButton.AutoSize = true;
            this.ContourPresetsMediumLowButton.Location = new System.Drawing.Point(11, 42);
            this.ContourPresetsMediumLowButton.Name = "ContourPresetsMediumLowButton";
            this.ContourPresetsMediumLowButton.Size = new System.Drawing.Size(84, 17);
            this.ContourPresetsMediumLowButton.TabIndex = 41;
            this.ContourPresetsMediumLowButton.Text = "Medium-Low";
            this.ContourPresetsMediumLowButton.UseVisualStyleBackColor = true;
            this.ContourPresetsMediumLowButton.CheckedChanged += new System.EventHandler(this.EffectsContourMediumLowButton_CheckedChanged);
            // 
            // ContourPresetsMediumButton
            // 
            this.ContourPresetsMediumButton.AutoSize = true;
            this.ContourPresetsMediumButton.Location = new System.Drawing.Point(11, 65);
            this.ContourPresetsMediumButton.Name = "ContourPresetsMediumButton";
            this.ContourPresetsMediumButton.Size = new System.Drawing.Size(61, 17);
            this.ContourPresetsMediumButton.TabIndex = 42;
            this.ContourPresetsMediumButton.Text = "Medium";
            this.ContourPresetsMediumButton.UseVisualStyleBackColor = true;
            this.ContourPresetsMediumButton.CheckedChanged += new System.EventHandler(this.EffectsContourMediumButton_CheckedChanged);
            // 
            // ContourPresetsLowButton
            // 
            this.ContourPresetsLowButton.AutoSize = true;
            this.ContourPresetsLowButton.Checked = true;
            this.ContourPresetsLowButton.Location = new System.Drawing.Point(11, 19);
            this.ContourPresetsLowButton.Name = "ContourPresetsLowButton";
            this.ContourPresetsLowButton.Size = new System.Drawing.Size(44, 17);
            this.ContourPresetsLowButton.TabIndex = 40;
            this.ContourPresetsLowButton.TabStop = true;
            this.ContourPresetsLowButton.Text = "Low";
            this.ContourPresetsLowButton.UseVisualStyleBackColor = true;
            this.ContourPresetsLowButton.CheckedChanged += new System.EventHandler(this.EffectsContourLowButton_CheckedChanged);
            // 
            // EffectsGriddingPanel
            // 
            this.EffectsGriddingPanel.Controls.Add(this.GriddingLabelSettingsLink);
            this.EffectsGriddingPanel.Controls.Add(this.GriddingLabelShadowCheckBox);
            this.EffectsGriddingPanel.Controls.Add(this.GriddingShowLabelsCheckBox);
            this.EffectsGriddingPanel.Controls.Add(this.GriddingSymbolGroupBox);
            this.EffectsGriddingPanel.Controls.Add(this.GriddingMaxValueTextBox);
            this.EffectsGriddingPanel.Controls.Add(this.GriddingMinValueTextBox);
            this.EffectsGriddingPanel.Controls.Add(this.GriddingRowsNumericUpDown);
            this.EffectsGriddingPanel.Controls.Add(this.GriddingColumnsNumericUpDown);
            this.EffectsGriddingPanel.Controls.Add(this.label28);
            this.EffectsGriddingPanel.Controls.Add(this.label30);
            this.EffectsGriddingPanel.Controls.Add(this.label31);
            this.EffectsGriddingPanel.Controls.Add(this.label33);
            this.EffectsGriddingPanel.Location = new System.Drawing.Point(0, 67);
            this.EffectsGriddingPanel.Name = "EffectsGriddingPanel";
            this.EffectsGriddingPanel.Size = new System.Drawing.Size(363, 258);
            this.EffectsGriddingPanel.TabIndex = 5;
            this.EffectsGriddingPanel.Visible = false;
            // 
            // GriddingLabelSettingsLink
            // 
            this.GriddingLabelSettingsLink.AutoSize = true;
            this.GriddingLabelSettingsLink.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GriddingLabelSettingsLink.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.GriddingLabelSettingsLink.Location = new System.Drawing.Point(111, 233);
            this.GriddingLabelSettingsLink.Name = "GriddingLabelSettingsLink";
            this.GriddingLabelSettingsLink.Size = new System.Drawing.Size(60, 11);
            this.GriddingLabelSettingsLink.TabIndex = 76;
            this.GriddingLabelSettingsLink.TabStop = true;
            this.GriddingLabelSettingsLink.Text = "Font Settings";
            this.GriddingLabelSettingsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.GriddingLabelSettingsLink_LinkClicked);
            this.GriddingLabelSettingsLink.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            // 
            // GriddingLabelShadowCheckBox
            // 
            this.GriddingLabelShadowCheckBox.AutoSize = true;
            this.GriddingLabelShadowCheckBox.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GriddingLabelShadowCheckBox.Location = new System.Drawing.Point(186, 232);
            this.GriddingLabelShadowCheckBox.Name = "GriddingLabelShadowCheckBox";
            this.GriddingLabelShadowCheckBox.Size = new System.Drawing.Size(78, 15);
            this.GriddingLabelShadowCheckBox.TabIndex = 77;
            this.GriddingLabelShadowCheckBox.Text = "Add Shadow";
            this.GriddingLabelShadowCheckBox.UseVisualStyleBackColor = true;
            this.GriddingLabelShadowCheckBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            // 
            // GriddingShowLabelsCheckBox
            // 
            this.GriddingShowLabelsCheckBox.AutoSize = true;
            this.GriddingShowLabelsCheckBox.Location = new System.Drawing.Point(27, 230);
            this.GriddingShowLabelsCheckBox.Name = "GriddingShowLabelsCheckBox";
            this.GriddingShowLabelsCheckBox.Size = new System.Drawing.Size(85, 17);
            this.GriddingShowLabelsCheckBox.TabIndex = 75;
            this.GriddingShowLabelsCheckBox.Text = "Show Labels";
            this.GriddingShowLabelsCheckBox.UseVisualStyleBackColor = true;
            this.GriddingShowLabelsCheckBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            // 
            // GriddingSymbolGroupBox
            // 
            this.GriddingSymbolGroupBox.Controls.Add(this.RendererSettings1Link);
            this.GriddingSymbolGroupBox.Controls.Add(this.RendererSettings2Link);
            this.GriddingSymbolGroupBox.Controls.Add(this.SymbolSizeUseRendererCheckBox);
            this.GriddingSymbolGroupBox.Controls.Add(this.SymbolColorUseRendererCheckBox);
            this.GriddingSymbolGroupBox.Controls.Add(this.SymbolOutlineColorPickerButton);
            this.GriddingSymbolGroupBox.Controls.Add(this.SymbolColorPickerButton);
            this.GriddingSymbolGroupBox.Controls.Add(this.label45);
            this.GriddingSymbolGroupBox.Controls.Add(this.label42);
            this.GriddingSymbolGroupBox.Controls.Add(this.label40);
            this.GriddingSymbolGroupBox.Controls.Add(this.label44);
            this.GriddingSymbolGroupBox.Controls.Add(this.label34);
            this.GriddingSymbolGroupBox.Controls.Add(this.label43);
            this.GriddingSymbolGroupBox.Controls.Add(this.label41);
            this.GriddingSymbolGroupBox.Controls.Add(this.label36);
            this.GriddingSymbolGroupBox.Controls.Add(this.SymbolCustomPathLabel);
            this.GriddingSymbolGroupBox.Controls.Add(this.label38);
            this.GriddingSymbolGroupBox.Controls.Add(this.label32);
            this.GriddingSymbolGroupBox.Controls.Add(this.SymbolTypeComboBox);
            this.GriddingSymbolGroupBox.Controls.Add(this.SymbolRotateFieldComboBox);
            this.GriddingSymbolGroupBox.Controls.Add(this.SymbolOutlineNumericUpDown);
            this.GriddingSymbolGroupBox.Controls.Add(this.SymbolRotateNumericUpDown);
            this.GriddingSymbolGroupBox.Controls.Add(this.SymbolSizeNumericUpDown);
            this.GriddingSymbolGroupBox.Location = new System.Drawing.Point(16, 65);
            this.GriddingSymbolGroupBox.Name = "GriddingSymbolGroupBox";
            this.GriddingSymbolGroupBox.Size = new System.Drawing.Size(337, 153);
            this.GriddingSymbolGroupBox.TabIndex = 24;
            this.GriddingSymbolGroupBox.TabStop = false;
            this.GriddingSymbolGroupBox.Text = "Symbol";
            // 
            // RendererSettings1Link
            // 
            this.RendererSettings1Link.AutoSize = true;
            this.RendererSettings1Link.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RendererSettings1Link.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.RendererSettings1Link.Location = new System.Drawing.Point(267, 75);
            this.RendererSettings1Link.Name = "RendererSettings1Link";
            this.RendererSettings1Link.Size = new System.Drawing.Size(38, 11);
            this.RendererSettings1Link.TabIndex = 69;
            this.RendererSettings1Link.TabStop = true;
            this.RendererSettings1Link.Text = "Settings";
            this.RendererSettings1Link.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.RendererSettings1Link_LinkClicked);
            this.RendererSettings1Link.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            // 
            // RendererSettings2Link
            // 
            this.RendererSettings2Link.AutoSize = true;
            this.RendererSettings2Link.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RendererSettings2Link.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.RendererSettings2Link.Location = new System.Drawing.Point(267, 99);
            this.RendererSettings2Link.Name = "RendererSettings2Link";
            this.RendererSettings2Link.Size = new System.Drawing.Size(38, 11);
            this.RendererSettings2Link.TabIndex = 72;
            this.RendererSettings2Link.TabStop = true;
            this.RendererSettings2Link.Text = "Settings";
            this.RendererSettings2Link.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.RendererSettings2Link_LinkClicked);
            this.RendererSettings2Link.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            // 
            // SymbolSizeUseRendererCheckBox
            // 
            this.SymbolSizeUseRendererCheckBox.AutoSize = true;
            this.SymbolSizeUseRendererCheckBox.Location = new System.Drawing.Point(169, 71);
            this.SymbolSizeUseRendererCheckBox.Name = "SymbolSizeUseRendererCheckBox";
            this.SymbolSizeUseRendererCheckBox.Size = new System.Drawing.Size(92, 17);
            this.SymbolSizeUseRendererCheckBox.TabIndex = 68;
            this.SymbolSizeUseRendererCheckBox.Text = "Use Renderer";
            this.SymbolSizeUseRendererCheckBox.UseVisualStyleBackColor = true;
            this.SymbolSizeUseRendererCheckBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            this.SymbolSizeUseRendererCheckBox.CheckedChanged += new System.EventHandler(this.SymbolSizeUseRendererCheckBox_CheckedChanged);
            // 
            // SymbolColorUseRendererCheckBox
            // 
            this.SymbolColorUseRendererCheckBox.AutoSize = true;
            this.SymbolColorUseRendererCheckBox.Location = new System.Drawing.Point(169, 96);
            this.SymbolColorUseRendererCheckBox.Name = "SymbolColorUseRendererCheckBox";
            this.SymbolColorUseRendererCheckBox.Size = new System.Drawing.Size(92, 17);
            this.SymbolColorUseRendererCheckBox.TabIndex = 71;
            this.SymbolColorUseRendererCheckBox.Text = "Use Renderer";
            this.SymbolColorUseRendererCheckBox.UseVisualStyleBackColor = true;
            this.SymbolColorUseRendererCheckBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            this.SymbolColorUseRendererCheckBox.CheckedChanged += new System.EventHandler(this.SymbolColorUseRendererCheckBox_CheckedChanged);
            // 
            // SymbolOutlineColorPickerButton
            // 
            this.SymbolOutlineColorPickerButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.SymbolOutlineColorPickerButton.AutoExpandOnClick = true;
            this.SymbolOutlineColorPickerButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.SymbolOutlineColorPickerButton.Image = ((System.Drawing.Image)(resources.GetObject("SymbolOutlineColorPickerButton.Image")));
            this.SymbolOutlineColorPickerButton.Location = new System.Drawing.Point(246, 122);
            this.SymbolOutlineColorPickerButton.Name = "SymbolOutlineColorPickerButton";
            this.SymbolOutlineColorPickerButton.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
            this.SymbolOutlineColorPickerButton.Size = new System.Drawing.Size(37, 23);
            this.SymbolOutlineColorPickerButton.TabIndex = 74;
            this.SymbolOutlineColorPickerButton.PopupOpen += new System.EventHandler(this.SymbolOutlineColorPickerButton_PopupOpen);
            this.SymbolOutlineColorPickerButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            // 
            // SymbolColorPickerButton
            // 
            this.SymbolColorPickerButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.SymbolColorPickerButton.AutoExpandOnClick = true;
            this.SymbolColorPickerButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.SymbolColorPickerButton.Image = ((System.Drawing.Image)(resources.GetObject("SymbolColorPickerButton.Image")));
            this.SymbolColorPickerButton.Location = new System.Drawing.Point(78, 95);
            this.SymbolColorPickerButton.Name = "SymbolColorPickerButton";
            this.SymbolColorPickerButton.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
            this.SymbolColorPickerButton.Size = new System.Drawing.Size(37, 23);
            this.SymbolColorPickerButton.TabIndex = 70;
            this.SymbolColorPickerButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label45.Location = new System.Drawing.Point(167, 127);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(73, 13);
            this.label45.TabIndex = 18;
            this.label45.Text = "Outline Color:";
            this.label45.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label42.Location = new System.Drawing.Point(8, 97);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(36, 13);
            this.label42.TabIndex = 18;
            this.label42.Text = "Color:";
            this.label42.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label40.Location = new System.Drawing.Point(8, 47);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(44, 13);
            this.label40.TabIndex = 18;
            this.label40.Text = "Rotate:";
            this.label40.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label44.Location = new System.Drawing.Point(8, 127);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(45, 13);
            this.label44.TabIndex = 18;
            this.label44.Text = "Outline:";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label34.Location = new System.Drawing.Point(8, 73);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(30, 13);
            this.label34.TabIndex = 18;
            this.label34.Text = "Size:";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label43.Location = new System.Drawing.Point(133, 128);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(19, 13);
            this.label43.TabIndex = 18;
            this.label43.Text = "px";
            this.label43.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label41.Location = new System.Drawing.Point(133, 47);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(25, 13);
            this.label41.TabIndex = 18;
            this.label41.Text = "deg";
            this.label41.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label36.Location = new System.Drawing.Point(133, 72);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(19, 13);
            this.label36.TabIndex = 18;
            this.label36.Text = "px";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SymbolCustomPathLabel
            // 
            this.SymbolCustomPathLabel.AutoEllipsis = true;
            this.SymbolCustomPathLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SymbolCustomPathLabel.Location = new System.Drawing.Point(167, 18);
            this.SymbolCustomPathLabel.Name = "SymbolCustomPathLabel";
            this.SymbolCustomPathLabel.Size = new System.Drawing.Size(163, 17);
            this.SymbolCustomPathLabel.TabIndex = 18;
            this.SymbolCustomPathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label38.Location = new System.Drawing.Point(167, 47);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(54, 13);
            this.label38.TabIndex = 18;
            this.label38.Text = "Use Field:";
            this.label38.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.Location = new System.Drawing.Point(8, 19);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(35, 13);
            this.label32.TabIndex = 18;
            this.label32.Text = "Type:";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SymbolTypeComboBox
            // 
            this.SymbolTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SymbolTypeComboBox.DropDownWidth = 125;
            this.SymbolTypeComboBox.FormattingEnabled = true;
            this.SymbolTypeComboBox.Items.AddRange(new object[] {
            "None",
            "Box",
            "Circle",
            "Cross",
            "DiagonalCross",
            "TriangleUp",
            "TriangleDown",
            "TriangleLeft",
            "TriangleRight",
            "Font Character...",
            ".CGM File..."});
            this.SymbolTypeComboBox.Location = new System.Drawing.Point(78, 16);
            this.SymbolTypeComboBox.Name = "SymbolTypeComboBox";
            this.SymbolTypeComboBox.Size = new System.Drawing.Size(74, 21);
            this.SymbolTypeComboBox.TabIndex = 64;
            this.SymbolTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.SymbolTypeComboBox_SelectedIndexChanged);
            this.SymbolTypeComboBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            // 
            // SymbolRotateFieldComboBox
            // 
            this.SymbolRotateFieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SymbolRotateFieldComboBox.DropDownWidth = 150;
            this.SymbolRotateFieldComboBox.FormattingEnabled = true;
            this.SymbolRotateFieldComboBox.Items.AddRange(new object[] {
            ""});
            this.SymbolRotateFieldComboBox.Location = new System.Drawing.Point(227, 43);
            this.SymbolRotateFieldComboBox.Name = "SymbolRotateFieldComboBox";
            this.SymbolRotateFieldComboBox.Size = new System.Drawing.Size(103, 21);
            this.SymbolRotateFieldComboBox.TabIndex = 66;
            this.SymbolRotateFieldComboBox.SelectedIndexChanged += new System.EventHandler(this.SymbolRotateFieldComboBox_SelectedIndexChanged);
            this.SymbolRotateFieldComboBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            // 
            // SymbolOutlineNumericUpDown
            // 
            this.SymbolOutlineNumericUpDown.Location = new System.Drawing.Point(78, 124);
            this.SymbolOutlineNumericUpDown.Name = "SymbolOutlineNumericUpDown";
            this.SymbolOutlineNumericUpDown.Size = new System.Drawing.Size(52, 21);
            this.SymbolOutlineNumericUpDown.TabIndex = 73;
            this.SymbolOutlineNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            this.SymbolOutlineNumericUpDown.Enter += new System.EventHandler(this.GriddingProcessNumericUpDown_Enter);
            // 
            // SymbolRotateNumericUpDown
            // 
            this.SymbolRotateNumericUpDown.Location = new System.Drawing.Point(78, 43);
            this.SymbolRotateNumericUpDown.Maximum = new decimal(new int[] {
            359,
            0,
            0,
            0});
            this.SymbolRotateNumericUpDown.Name = "SymbolRotateNumericUpDown";
            this.SymbolRotateNumericUpDown.Size = new System.Drawing.Size(52, 21);
            this.SymbolRotateNumericUpDown.TabIndex = 65;
            this.SymbolRotateNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            this.SymbolRotateNumericUpDown.Enter += new System.EventHandler(this.GriddingProcessNumericUpDown_Enter);
            // 
            // SymbolSizeNumericUpDown
            // 
            this.SymbolSizeNumericUpDown.Location = new System.Drawing.Point(78, 68);
            this.SymbolSizeNumericUpDown.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.SymbolSizeNumericUpDown.Name = "SymbolSizeNumericUpDown";
            this.SymbolSizeNumericUpDown.Size = new System.Drawing.Size(52, 21);
            this.SymbolSizeNumericUpDown.TabIndex = 19;
            this.SymbolSizeNumericUpDown.Value = new decimal(new int[] {
            67,
            0,
            0,
            0});
            this.SymbolSizeNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            this.SymbolSizeNumericUpDown.Enter += new System.EventHandler(this.GriddingProcessNumericUpDown_Enter);
            // 
            // GriddingMaxValueTextBox
            // 
            this.GriddingMaxValueTextBox.Location = new System.Drawing.Point(243, 40);
            this.GriddingMaxValueTextBox.Name = "GriddingMaxValueTextBox";
            this.GriddingMaxValueTextBox.Size = new System.Drawing.Size(74, 21);
            this.GriddingMaxValueTextBox.TabIndex = 63;
            this.GriddingMaxValueTextBox.Enter += new System.EventHandler(this.GriddingProcessNumericUpDown_Enter);
            // 
            // GriddingMinValueTextBox
            // 
            this.GriddingMinValueTextBox.Location = new System.Drawing.Point(94, 39);
            this.GriddingMinValueTextBox.Name = "GriddingMinValueTextBox";
            this.GriddingMinValueTextBox.Size = new System.Drawing.Size(74, 21);
            this.GriddingMinValueTextBox.TabIndex = 62;
            this.GriddingMinValueTextBox.Enter += new System.EventHandler(this.GriddingProcessNumericUpDown_Enter);
            // 
            // GriddingRowsNumericUpDown
            // 
            this.GriddingRowsNumericUpDown.Location = new System.Drawing.Point(243, 12);
            this.GriddingRowsNumericUpDown.Maximum = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.GriddingRowsNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.GriddingRowsNumericUpDown.Name = "GriddingRowsNumericUpDown";
            this.GriddingRowsNumericUpDown.Size = new System.Drawing.Size(74, 21);
            this.GriddingRowsNumericUpDown.TabIndex = 61;
            this.GriddingRowsNumericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.GriddingRowsNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            this.GriddingRowsNumericUpDown.Enter += new System.EventHandler(this.GriddingProcessNumericUpDown_Enter);
            // 
            // GriddingColumnsNumericUpDown
            // 
            this.GriddingColumnsNumericUpDown.Location = new System.Drawing.Point(94, 12);
            this.GriddingColumnsNumericUpDown.Maximum = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.GriddingColumnsNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.GriddingColumnsNumericUpDown.Name = "GriddingColumnsNumericUpDown";
            this.GriddingColumnsNumericUpDown.Size = new System.Drawing.Size(74, 21);
            this.GriddingColumnsNumericUpDown.TabIndex = 60;
            this.GriddingColumnsNumericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.GriddingColumnsNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GriddingProcessControl_MouseDown);
            this.GriddingColumnsNumericUpDown.Enter += new System.EventHandler(this.GriddingProcessNumericUpDown_Enter);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label28.Location = new System.Drawing.Point(200, 43);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(31, 13);
            this.label28.TabIndex = 21;
            this.label28.Text = "Max:";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label30.Location = new System.Drawing.Point(15, 42);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(56, 13);
            this.label30.TabIndex = 18;
            this.label30.Text = "Min Value:";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label31.Location = new System.Drawing.Point(15, 14);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(51, 13);
            this.label31.TabIndex = 15;
            this.label31.Text = "Columns:";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label33.Location = new System.Drawing.Point(200, 15);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(37, 13);
            this.label33.TabIndex = 17;
            this.label33.Text = "Rows:";
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(391, 8);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(87, 25);
            this.OKButton.TabIndex = 1001;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // ApplyButton
            // 
            this.ApplyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ApplyButton.Location = new System.Drawing.Point(391, 39);
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.Size = new System.Drawing.Size(87, 25);
            this.ApplyButton.TabIndex = 1002;
            this.ApplyButton.Text = "Apply";
            this.ApplyButton.UseVisualStyleBackColor = true;
            this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(391, 70);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(87, 25);
            this.CancelBtn.TabIndex = 1003;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // superTooltip1
            // 
            this.superTooltip1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // EditSourceButton
            // 
            this.EditSourceButton.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EditSourceButton.Location = new System.Drawing.Point(167, 59);
            this.EditSourceButton.Name = "EditSourceButton";
            this.EditSourceButton.Size = new System.Drawing.Size(52, 20);
            this.EditSourceButton.TabIndex = 3;
            this.EditSourceButton.Text = "Edit";
            this.EditSourceButton.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 17);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(294, 17);
            this.label5.TabIndex = 1;
            this.label5.Text = "This layer was originally retrieved from:";
            // 
            // SourceDownloadRequestedButton
            // 
            this.SourceDownloadRequestedButton.Enabled = false;
            this.SourceDownloadRequestedButton.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SourceDownloadRequestedButton.Location = new System.Drawing.Point(225, 59);
            this.SourceDownloadRequestedButton.Name = "SourceDownloadRequestedButton";
            this.SourceDownloadRequestedButton.Size = new System.Drawing.Size(75, 20);
            this.SourceDownloadRequestedButton.TabIndex = 0;
            this.SourceDownloadRequestedButton.Text = "Re-Download";
            this.SourceDownloadRequestedButton.UseVisualStyleBackColor = true;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(257, 11);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(119, 14);
            this.progressBar1.Step = 5;
            this.progressBar1.TabIndex = 1016;
            this.progressBar1.Visible = false;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.EnableRaisingEvents = true;
            this.fileSystemWatcher1.Filter = "*.pal";
            this.fileSystemWatcher1.NotifyFilter = ((System.IO.NotifyFilters)(((System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.LastWrite) 
            | System.IO.NotifyFilters.CreationTime)));
            this.fileSystemWatcher1.SynchronizingObject = this;
            this.fileSystemWatcher1.Changed += new System.IO.FileSystemEventHandler(this.fileSystemWatcher1_Changed);
            // 
            // fontDialog1
            // 
            this.fontDialog1.ShowColor = true;
            // 
            // gisEngine
            // 
            this.gisEngine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gisEngine.Location = new System.Drawing.Point(407, 112);
            this.gisEngine.Name = "gisEngine";
            this.gisEngine.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("gisEngine.OcxState")));
            this.gisEngine.Size = new System.Drawing.Size(66, 56);
            this.gisEngine.TabIndex = 1017;
            this.gisEngine.Visible = false;
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgressLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.ProgressLabel.Location = new System.Drawing.Point(230, 11);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(147, 13);
            this.ProgressLabel.TabIndex = 1018;
            this.ProgressLabel.Text = "Processing, please wait...";
            this.ProgressLabel.Visible = false;
            // 
            // LayerSettingsForm
            // 
            
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(485, 371);
            this.ControlBox = false;
            this.Controls.Add(this.ProgressLabel);
            this.Controls.Add(this.gisEngine);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.ApplyButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.tabControl1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LayerSettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.LayerSettingsForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tabUpdates.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SourceUrlsDataGridView)).EndInit();
            this.UpdatesPanel.ResumeLayout(false);
            this.UpdatesPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpdatesIntervalNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateUrlsDataGridView)).EndInit();
            this.tabEffects.ResumeLayout(false);
            this.EffectPalettePanel.ResumeLayout(false);
            this.EffectsContourPanel.ResumeLayout(false);
            this.EffectsContourSettingsGroupBox.ResumeLayout(false);
            this.EffectsContourSettingsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ContourRowsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContourMinLineNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContourMinDistNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContourSplinesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContourContoursNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContourColumnsNumericUpDown)).EndInit();
            this.EffectsContourPresetsPanel.ResumeLayout(false);
            this.EffectsContourPresetsPanel.PerformLayout();
            this.EffectsGriddingPanel.ResumeLayout(false);
            this.EffectsGriddingPanel.PerformLayout();
            this.GriddingSymbolGroupBox.ResumeLayout(false);
            this.GriddingSymbolGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SymbolOutlineNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SymbolRotateNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SymbolSizeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GriddingRowsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GriddingColumnsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gisEngine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabUpdates;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button ApplyButton;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.TextBox CommentsTextBox;
        private System.Windows.Forms.TextBox CaptionTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button IconButton;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.TextBox FilePathTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private DevComponents.DotNetBar.SuperTooltip superTooltip1;
        private System.Windows.Forms.Button EditSourceButton;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button SourceDownloadRequestedButton;
        private System.Windows.Forms.CheckBox UpdatesCheckBox;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel UpdatesPanel;
        private System.Windows.Forms.Button ExportDisplaySettingsButton;
        private System.Windows.Forms.TabPage tabEffects;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox EffectsComboBox;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Panel EffectsContourPanel;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox EffectsFieldComboBox;
        private System.Windows.Forms.Label EffectsReminderLabel;
        private System.Windows.Forms.GroupBox EffectsContourSettingsGroupBox;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.GroupBox EffectsContourPresetsPanel;
        private System.Windows.Forms.RadioButton ContourPresetsHighButton;
        private System.Windows.Forms.RadioButton ContourPresetsMediumButton;
        private System.Windows.Forms.RadioButton ContourPresetsLowButton;
        private System.Windows.Forms.RadioButton ContourPresetsCustomButton;
        private System.Windows.Forms.NumericUpDown ContourColumnsNumericUpDown;
        private System.Windows.Forms.NumericUpDown ContourRowsNumericUpDown;
        private System.Windows.Forms.NumericUpDown ContourContoursNumericUpDown;
        private System.Windows.Forms.NumericUpDown ContourMinLineNumericUpDown;
        private System.Windows.Forms.NumericUpDown ContourMinDistNumericUpDown;
        private System.Windows.Forms.NumericUpDown ContourSplinesNumericUpDown;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox ContourMaxValTextBox;
        private System.Windows.Forms.TextBox ContourMinValTextBox;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.IO.FileSystemWatcher fileSystemWatcher1;
        private AxTatukGIS_DK.AxXGIS_ViewerWnd gisEngine;
        private System.Windows.Forms.Button ExportLayerDefButton;
        private System.Windows.Forms.Panel EffectsGriddingPanel;
        private System.Windows.Forms.NumericUpDown GriddingRowsNumericUpDown;
        private System.Windows.Forms.NumericUpDown GriddingColumnsNumericUpDown;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox GriddingMaxValueTextBox;
        private System.Windows.Forms.TextBox GriddingMinValueTextBox;
        private System.Windows.Forms.CheckBox GriddingShowLabelsCheckBox;
        private System.Windows.Forms.GroupBox GriddingSymbolGroupBox;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.ComboBox SymbolTypeComboBox;
        private System.Windows.Forms.NumericUpDown SymbolSizeNumericUpDown;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.ComboBox SymbolRotateFieldComboBox;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.NumericUpDown SymbolRotateNumericUpDown;
        private System.Windows.Forms.Label label42;
        private DevComponents.DotNetBar.ColorPickerButton SymbolOutlineColorPickerButton;
        private DevComponents.DotNetBar.ColorPickerButton SymbolColorPickerButton;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.NumericUpDown SymbolOutlineNumericUpDown;
        private System.Windows.Forms.LinkLabel RendererSettings2Link;
        private System.Windows.Forms.CheckBox SymbolColorUseRendererCheckBox;
        private System.Windows.Forms.LinkLabel RendererSettings1Link;
        private System.Windows.Forms.CheckBox SymbolSizeUseRendererCheckBox;
        private System.Windows.Forms.CheckBox GriddingLabelShadowCheckBox;
        private System.Windows.Forms.Label SymbolCustomPathLabel;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.LinkLabel GriddingLabelSettingsLink;
        private System.Windows.Forms.Button GeneralCustomizeDisplayButton;
        private System.Windows.Forms.DataGridView UpdateUrlsDataGridView;
        private System.Windows.Forms.NumericUpDown UpdatesIntervalNumericUpDown;
        private System.Windows.Forms.DataGridView SourceUrlsDataGridView;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn UrlColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn UsernameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn PasswordColumn;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Panel EffectPalettePanel;
        private System.Windows.Forms.Button ContourPaletteEditorButton;
        private System.Windows.Forms.ComboBox ContourPaletteComboBox;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.RadioButton ContourPresetsMediumHighButton;
        private System.Windows.Forms.RadioButton ContourPresetsMediumLowButton;
        private System.Windows.Forms.CheckBox GeneralLegendCheckBox;
        private System.Windows.Forms.CheckBox UpdatesRefreshOnRepositionCheckBox;
        private System.Windows.Forms.CheckBox GeneralPerimeterCheckBox;
        private System.Windows.Forms.Label ProgressLabel;
    }
}
