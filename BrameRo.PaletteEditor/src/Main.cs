/*
 * Runs a Windows Forms editor that lists palette files, loads one into a ContourPalette, lets the
 * user edit its value and colour stops and display options, and writes it back to disk. The
 * constructor records an optional path and fills the list, and selecting an entry resolves a file
 * path that SelectPalette loads into the stop rows, filter slider, option controls and legend.
 * Edits write straight into the shared _palette and set _isDirty, and switching palettes or
 * exiting prompts to save while that flag is set. _palettePath, _previousIndex and _isDirty tie
 * the list selection to the loaded palette, and SaveChanges builds the target file name from the
 * name box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrameRo.PaletteEditor.Properties;
using BrameRo.Utilities;
using System.IO;
using DevComponents.DotNetBar;

namespace BrameRo.PaletteEditor
{
    public class Main : Form
    {
        #region Private Members
        /// <summary>
        /// Set by stop edits and by mouse releases on the option controls. Cleared by SaveChanges
        /// and by "No" in the switch prompt. Read before switching palettes or exiting.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// Palette being edited. It is null until New or a list selection loads one, which is why
        /// the option handlers test it for null before writing.
        /// </summary>
        private ContourPalette _palette;
        #endregion

        #region Protected Methods
        /// <summary>
        /// Disposes the designer container, which owns errorProvider1, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Container passed to errorProvider1's constructor, and disposed in Dispose.
        /// </summary>
        private IContainer components;
        private GroupBox CustomPalettePanel;
        private Button PaletteAddButton;
        private TextBox PaletteAddTextBox;
        private Label label17;
        private Label label16;
        private Panel CustomPaletteControlsPanel;
        private Label label12;
        private Label FilterLabel;
        /// <summary>
        /// Vertical filter slider from 0 to 100. SetFilterLabel reads its value as a percent of the
        /// palette range.
        /// </summary>
        private TrackBar trackBar1;
        private Button SaveChangesButton;
        /// <summary>
        /// Holds bare names for files in the palettes folder and full paths for palettes outside
        /// it. SelectedIndexChanged tells the two apart with File.Exists.
        /// </summary>
        private ListBox PalettesListBox;
        private Button NewButton;
        private Label label1;
        private Button CancelBtn;
        /// <summary>
        /// Colour given to the next stop added with PaletteAddButton. The constructor starts it at
        /// black.
        /// </summary>
        private ColorPickerButton PaletteAddColorPickerButton;
        private ErrorProvider errorProvider1;
        private OpenFileDialog openFileDialog1;
        private Button ImportButton;
        private Button DeleteButton;
        private TextBox PaletteNameEditTextBox;
        private Label label2;
        /// <summary>
        /// Its StandardValues list starts from resources and is cleared and refilled by
        /// UpdateRadarLegend on every redraw.
        /// </summary>
        private ColorLegend colorLegend1;
        /// <summary>
        /// Starts hidden. UpdateRadarLegend shows it once a palette has two distinct stop values.
        /// </summary>
        private Panel LegendPanel;
        private TrackBar TransparencyTrackBar;
        private Label TransparencyLabel;
        private NumericUpDown OutlineWidthNumericUpDown;
        private Label label4;
        private Label label5;
        private Label label3;
        private ColorPickerButton OutlineColorPickerButton;
        private CheckBox ShowLabelsCheckBox;
        private GroupBox LegendExtrasPanel;
        private Label label6;
        private NumericUpDown LineWidthNumericUpDown;
        private Label label7;
        private LinkLabel LabelSettingsLink;

        /// <summary>
        /// Creates and lays out every control and wires all event handlers, so the constructor must
        /// call it before touching any control. CancelBtn is also the form's CancelButton, so
        /// Escape runs CancelBtn_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Main));
            CustomPalettePanel = new GroupBox();
            PaletteNameEditTextBox = new TextBox();
            PaletteAddColorPickerButton = new ColorPickerButton();
            PaletteAddButton = new Button();
            PaletteAddTextBox = new TextBox();
            label17 = new Label();
            label2 = new Label();
            label16 = new Label();
            CustomPaletteControlsPanel = new Panel();
            label12 = new Label();
            FilterLabel = new Label();
            trackBar1 = new TrackBar();
            SaveChangesButton = new Button();
            PalettesListBox = new ListBox();
            NewButton = new Button();
            label1 = new Label();
            CancelBtn = new Button();
            errorProvider1 = new ErrorProvider(components);
            openFileDialog1 = new OpenFileDialog();
            ImportButton = new Button();
            DeleteButton = new Button();
            LegendPanel = new Panel();
            colorLegend1 = new ColorLegend();
            TransparencyTrackBar = new TrackBar();
            TransparencyLabel = new Label();
            OutlineWidthNumericUpDown = new NumericUpDown();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            ShowLabelsCheckBox = new CheckBox();
            LegendExtrasPanel = new GroupBox();
            LabelSettingsLink = new LinkLabel();
            OutlineColorPickerButton = new ColorPickerButton();
            label6 = new Label();
            LineWidthNumericUpDown = new NumericUpDown();
            label7 = new Label();
            CustomPalettePanel.SuspendLayout();
            ((ISupportInitialize)trackBar1).BeginInit();
            ((ISupportInitialize)errorProvider1).BeginInit();
            LegendPanel.SuspendLayout();
            ((ISupportInitialize)TransparencyTrackBar).BeginInit();
            ((ISupportInitialize)OutlineWidthNumericUpDown).BeginInit();
            LegendExtrasPanel.SuspendLayout();
            ((ISupportInitialize)LineWidthNumericUpDown).BeginInit();
            SuspendLayout();
            // 
            // CustomPalettePanel
            // 
            CustomPalettePanel.Controls.Add(PaletteNameEditTextBox);
            CustomPalettePanel.Controls.Add(PaletteAddColorPickerButton);
            CustomPalettePanel.Controls.Add(PaletteAddButton);
            CustomPalettePanel.Controls.Add(PaletteAddTextBox);
            CustomPalettePanel.Controls.Add(label17);
            CustomPalettePanel.Controls.Add(label2);
            CustomPalettePanel.Controls.Add(label16);
            CustomPalettePanel.Controls.Add(CustomPaletteControlsPanel);
            CustomPalettePanel.Location = new Point(12, 136);
            CustomPalettePanel.Name = "CustomPalettePanel";
            CustomPalettePanel.Size = new Size(186, 215);
            CustomPalettePanel.TabIndex = 1028;
            CustomPalettePanel.TabStop = false;
            // 
            // PaletteNameEditTextBox
            // 
            PaletteNameEditTextBox.Location = new Point(41, 12);
            PaletteNameEditTextBox.Name = "PaletteNameEditTextBox";
            PaletteNameEditTextBox.Size = new Size(139, 21);
            PaletteNameEditTextBox.TabIndex = 1036;
            // 
            // PaletteAddColorPickerButton
            // 
            PaletteAddColorPickerButton.AccessibleRole = AccessibleRole.PushButton;
            PaletteAddColorPickerButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            PaletteAddColorPickerButton.AutoExpandOnClick = true;
            PaletteAddColorPickerButton.ColorTable = eButtonColor.OrangeWithBackground;
            PaletteAddColorPickerButton.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            PaletteAddColorPickerButton.Image = (Image)resources.GetObject("PaletteAddColorPickerButton.Image");
            PaletteAddColorPickerButton.Location = new Point(91, 187);
            PaletteAddColorPickerButton.Name = "PaletteAddColorPickerButton";
            PaletteAddColorPickerButton.SelectedColorImageRectangle = new Rectangle(2, 2, 12, 12);
            PaletteAddColorPickerButton.Size = new Size(37, 20);
            PaletteAddColorPickerButton.TabIndex = 1035;
            // 
            // PaletteAddButton
            // 
            PaletteAddButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            PaletteAddButton.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            PaletteAddButton.Location = new Point(137, 187);
            PaletteAddButton.Name = "PaletteAddButton";
            PaletteAddButton.Size = new Size(37, 21);
            PaletteAddButton.TabIndex = 11;
            PaletteAddButton.Text = "Add";
            PaletteAddButton.UseVisualStyleBackColor = true;
            PaletteAddButton.Click += PaletteAddButton_Click;
            // 
            // PaletteAddTextBox
            // 
            PaletteAddTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            PaletteAddTextBox.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            PaletteAddTextBox.ForeColor = Color.Gray;
            PaletteAddTextBox.Location = new Point(11, 187);
            PaletteAddTextBox.Name = "PaletteAddTextBox";
            PaletteAddTextBox.Size = new Size(64, 21);
            PaletteAddTextBox.TabIndex = 9;
            PaletteAddTextBox.Text = "new value";
            PaletteAddTextBox.Leave += PaletteAddTextBox_Leave;
            PaletteAddTextBox.KeyPress += PaletteAddTextBox_KeyPress;
            PaletteAddTextBox.Enter += PaletteAddTextBox_Enter;
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label17.Location = new Point(80, 39);
            label17.Name = "label17";
            label17.Size = new Size(27, 11);
            label17.TabIndex = 5;
            label17.Text = "Color";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label2.Location = new Point(6, 17);
            label2.Name = "label2";
            label2.Size = new Size(33, 11);
            label2.TabIndex = 4;
            label2.Text = "Name:";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label16.Location = new Point(6, 39);
            label16.Name = "label16";
            label16.Size = new Size(29, 11);
            label16.TabIndex = 4;
            label16.Text = "Value";
            // 
            // CustomPaletteControlsPanel
            // 
            CustomPaletteControlsPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            CustomPaletteControlsPanel.AutoScroll = true;
            CustomPaletteControlsPanel.BackColor = Color.Transparent;
            CustomPaletteControlsPanel.BorderStyle = BorderStyle.Fixed3D;
            CustomPaletteControlsPanel.Location = new Point(6, 53);
            CustomPaletteControlsPanel.Name = "CustomPaletteControlsPanel";
            CustomPaletteControlsPanel.Size = new Size(174, 131);
            CustomPaletteControlsPanel.TabIndex = 3;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label12.Location = new Point(30, 4);
            label12.Name = "label12";
            label12.Size = new Size(48, 13);
            label12.TabIndex = 1027;
            label12.Text = "Legend";
            // 
            // FilterLabel
            // 
            FilterLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            FilterLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FilterLabel.Location = new Point(41, 338);
            FilterLabel.Name = "FilterLabel";
            FilterLabel.Size = new Size(82, 11);
            FilterLabel.TabIndex = 1026;
            FilterLabel.Text = "Filter < 0";
            FilterLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // trackBar1
            // 
            trackBar1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            trackBar1.BackColor = SystemColors.Control;
            trackBar1.Location = new Point(81, 15);
            trackBar1.Maximum = 100;
            trackBar1.Name = "trackBar1";
            trackBar1.Orientation = Orientation.Vertical;
            trackBar1.RightToLeft = RightToLeft.Yes;
            trackBar1.RightToLeftLayout = true;
            trackBar1.Size = new Size(45, 319);
            trackBar1.TabIndex = 1029;
            trackBar1.TickStyle = TickStyle.None;
            trackBar1.ValueChanged += trackBar1_ValueChanged;
            trackBar1.MouseUp += trackBar1_MouseUp;
            // 
            // SaveChangesButton
            // 
            SaveChangesButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            SaveChangesButton.DialogResult = DialogResult.OK;
            SaveChangesButton.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            SaveChangesButton.ImageAlign = ContentAlignment.TopLeft;
            SaveChangesButton.Location = new Point(407, 18);
            SaveChangesButton.Name = "SaveChangesButton";
            SaveChangesButton.Size = new Size(87, 25);
            SaveChangesButton.TabIndex = 1024;
            SaveChangesButton.Text = "Save Changes";
            SaveChangesButton.UseVisualStyleBackColor = true;
            SaveChangesButton.Click += SaveChangesButton_Click;
            // 
            // PalettesListBox
            // 
            PalettesListBox.FormattingEnabled = true;
            PalettesListBox.Location = new Point(12, 30);
            PalettesListBox.Name = "PalettesListBox";
            PalettesListBox.Size = new Size(186, 69);
            PalettesListBox.TabIndex = 1031;
            PalettesListBox.SelectedIndexChanged += PalettesListBox_SelectedIndexChanged;
            // 
            // NewButton
            // 
            NewButton.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            NewButton.ImageAlign = ContentAlignment.TopLeft;
            NewButton.Location = new Point(12, 105);
            NewButton.Name = "NewButton";
            NewButton.Size = new Size(45, 23);
            NewButton.TabIndex = 1025;
            NewButton.Text = "New";
            NewButton.UseVisualStyleBackColor = true;
            NewButton.Click += NewButton_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.Location = new Point(12, 14);
            label1.Name = "label1";
            label1.Size = new Size(50, 13);
            label1.TabIndex = 1027;
            label1.Text = "Palettes:";
            // 
            // CancelBtn
            // 
            CancelBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CancelBtn.DialogResult = DialogResult.Cancel;
            CancelBtn.Location = new Point(407, 49);
            CancelBtn.Name = "CancelBtn";
            CancelBtn.Size = new Size(87, 25);
            CancelBtn.TabIndex = 1034;
            CancelBtn.Text = "Exit";
            CancelBtn.UseVisualStyleBackColor = true;
            CancelBtn.Click += CancelBtn_Click;
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // ImportButton
            // 
            ImportButton.Location = new Point(139, 105);
            ImportButton.Name = "ImportButton";
            ImportButton.Size = new Size(59, 23);
            ImportButton.TabIndex = 1035;
            ImportButton.Text = "Import...";
            ImportButton.UseVisualStyleBackColor = true;
            ImportButton.Click += ImportButton_Click;
            // 
            // DeleteButton
            // 
            DeleteButton.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            DeleteButton.ImageAlign = ContentAlignment.TopLeft;
            DeleteButton.Location = new Point(63, 105);
            DeleteButton.Name = "DeleteButton";
            DeleteButton.Size = new Size(48, 23);
            DeleteButton.TabIndex = 1025;
            DeleteButton.Text = "Delete";
            DeleteButton.UseVisualStyleBackColor = true;
            DeleteButton.Click += DeleteButton_Click;
            // 
            // LegendPanel
            // 
            LegendPanel.Controls.Add(FilterLabel);
            LegendPanel.Controls.Add(label12);
            LegendPanel.Controls.Add(colorLegend1);
            LegendPanel.Controls.Add(trackBar1);
            LegendPanel.Location = new Point(209, 10);
            LegendPanel.Name = "LegendPanel";
            LegendPanel.Size = new Size(133, 358);
            LegendPanel.TabIndex = 1036;
            LegendPanel.Visible = false;
            // 
            // colorLegend1
            // 
            colorLegend1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            colorLegend1.BackColor = Color.Transparent;
            colorLegend1.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            colorLegend1.Location = new Point(3, 15);
            colorLegend1.Margin = new Padding(2, 3, 2, 3);
            colorLegend1.Name = "colorLegend1";
            colorLegend1.Size = new Size(100, 310);
            colorLegend1.StandardValues = (List<double>)resources.GetObject("colorLegend1.StandardValues");
            colorLegend1.TabIndex = 0;
            // 
            // TransparencyTrackBar
            // 
            TransparencyTrackBar.LargeChange = 25;
            TransparencyTrackBar.Location = new Point(6, 162);
            TransparencyTrackBar.Maximum = 100;
            TransparencyTrackBar.Name = "TransparencyTrackBar";
            TransparencyTrackBar.Size = new Size(134, 45);
            TransparencyTrackBar.TabIndex = 1037;
            TransparencyTrackBar.TickFrequency = 10;
            TransparencyTrackBar.Value = 100;
            TransparencyTrackBar.ValueChanged += TransparencyTrackBar_ValueChanged;
            TransparencyTrackBar.MouseUp += TransparencyTrackBar_MouseUp;
            // 
            // TransparencyLabel
            // 
            TransparencyLabel.AutoSize = true;
            TransparencyLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            TransparencyLabel.Location = new Point(7, 146);
            TransparencyLabel.Name = "TransparencyLabel";
            TransparencyLabel.Size = new Size(117, 13);
            TransparencyLabel.TabIndex = 1027;
            TransparencyLabel.Text = "Transparency (100%):";
            // 
            // OutlineWidthNumericUpDown
            // 
            OutlineWidthNumericUpDown.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            OutlineWidthNumericUpDown.Location = new Point(85, 80);
            OutlineWidthNumericUpDown.Name = "OutlineWidthNumericUpDown";
            OutlineWidthNumericUpDown.Size = new Size(37, 21);
            OutlineWidthNumericUpDown.TabIndex = 1038;
            OutlineWidthNumericUpDown.ValueChanged += OutlineWidthNumericUpDown_ValueChanged;
            OutlineWidthNumericUpDown.MouseUp += OutlineWidthNumericUpDown_MouseUp;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label3.Location = new Point(7, 82);
            label3.Name = "label3";
            label3.Size = new Size(76, 13);
            label3.TabIndex = 1027;
            label3.Text = "Outline Width:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label4.Location = new Point(122, 82);
            label4.Name = "label4";
            label4.Size = new Size(19, 13);
            label4.TabIndex = 1027;
            label4.Text = "px";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label5.Location = new Point(7, 114);
            label5.Name = "label5";
            label5.Size = new Size(73, 13);
            label5.TabIndex = 1027;
            label5.Text = "Outline Color:";
            // 
            // ShowLabelsCheckBox
            // 
            ShowLabelsCheckBox.ForeColor = SystemColors.ControlText;
            ShowLabelsCheckBox.Location = new Point(6, 24);
            ShowLabelsCheckBox.Name = "ShowLabelsCheckBox";
            ShowLabelsCheckBox.Padding = new Padding(3, 0, 0, 0);
            ShowLabelsCheckBox.Size = new Size(88, 19);
            ShowLabelsCheckBox.TabIndex = 1040;
            ShowLabelsCheckBox.Text = "Show Labels";
            ShowLabelsCheckBox.UseVisualStyleBackColor = true;
            ShowLabelsCheckBox.CheckedChanged += ShowLabelsCheckBox_CheckedChanged;
            ShowLabelsCheckBox.MouseUp += ShowLabelsCheckBox_MouseUp;
            // 
            // LegendExtrasPanel
            // 
            LegendExtrasPanel.Controls.Add(LabelSettingsLink);
            LegendExtrasPanel.Controls.Add(label3);
            LegendExtrasPanel.Controls.Add(OutlineColorPickerButton);
            LegendExtrasPanel.Controls.Add(ShowLabelsCheckBox);
            LegendExtrasPanel.Controls.Add(TransparencyTrackBar);
            LegendExtrasPanel.Controls.Add(TransparencyLabel);
            LegendExtrasPanel.Controls.Add(label6);
            LegendExtrasPanel.Controls.Add(OutlineWidthNumericUpDown);
            LegendExtrasPanel.Controls.Add(LineWidthNumericUpDown);
            LegendExtrasPanel.Controls.Add(label4);
            LegendExtrasPanel.Controls.Add(label7);
            LegendExtrasPanel.Controls.Add(label5);
            LegendExtrasPanel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LegendExtrasPanel.Location = new Point(348, 136);
            LegendExtrasPanel.Name = "LegendExtrasPanel";
            LegendExtrasPanel.Size = new Size(146, 213);
            LegendExtrasPanel.TabIndex = 1039;
            LegendExtrasPanel.TabStop = false;
            LegendExtrasPanel.Text = "Advanced Options";
            // 
            // LabelSettingsLink
            // 
            LabelSettingsLink.AutoSize = true;
            LabelSettingsLink.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LabelSettingsLink.LinkBehavior = LinkBehavior.AlwaysUnderline;
            LabelSettingsLink.Location = new Point(100, 28);
            LabelSettingsLink.Name = "LabelSettingsLink";
            LabelSettingsLink.Size = new Size(38, 11);
            LabelSettingsLink.TabIndex = 1041;
            LabelSettingsLink.TabStop = true;
            LabelSettingsLink.Text = "Settings";
            LabelSettingsLink.LinkClicked += LabelSettingsLink_LinkClicked;
            // 
            // OutlineColorPickerButton
            // 
            OutlineColorPickerButton.AccessibleRole = AccessibleRole.PushButton;
            OutlineColorPickerButton.AutoExpandOnClick = true;
            OutlineColorPickerButton.ColorTable = eButtonColor.OrangeWithBackground;
            OutlineColorPickerButton.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            OutlineColorPickerButton.Image = (Image)resources.GetObject("OutlineColorPickerButton.Image");
            OutlineColorPickerButton.Location = new Point(85, 107);
            OutlineColorPickerButton.Name = "OutlineColorPickerButton";
            OutlineColorPickerButton.SelectedColorImageRectangle = new Rectangle(2, 2, 12, 12);
            OutlineColorPickerButton.Size = new Size(37, 20);
            OutlineColorPickerButton.TabIndex = 1035;
            OutlineColorPickerButton.ColorPreview += OutlineColorPickerButton_ColorPreview;
            OutlineColorPickerButton.MouseUp += OutlineColorPickerButton_MouseUp;
            OutlineColorPickerButton.SelectedColorChanged += OutlineColorPickerButton_SelectedColorChanged;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label6.Location = new Point(7, 57);
            label6.Name = "label6";
            label6.Size = new Size(61, 13);
            label6.TabIndex = 1027;
            label6.Text = "Line Width:";
            label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LineWidthNumericUpDown
            // 
            LineWidthNumericUpDown.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LineWidthNumericUpDown.Location = new Point(85, 55);
            LineWidthNumericUpDown.Name = "LineWidthNumericUpDown";
            LineWidthNumericUpDown.Size = new Size(37, 21);
            LineWidthNumericUpDown.TabIndex = 1038;
            LineWidthNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            LineWidthNumericUpDown.ValueChanged += LineWidthNumericUpDown_ValueChanged;
            LineWidthNumericUpDown.MouseUp += LineWidthNumericUpDown_MouseUp;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label7.Location = new Point(122, 57);
            label7.Name = "label7";
            label7.Size = new Size(19, 13);
            label7.TabIndex = 1027;
            label7.Text = "px";
            // 
            // Main
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = CancelBtn;
            ClientSize = new Size(507, 367);
            Controls.Add(LegendPanel);
            Controls.Add(LegendExtrasPanel);
            Controls.Add(ImportButton);
            Controls.Add(CancelBtn);
            Controls.Add(PalettesListBox);
            Controls.Add(CustomPalettePanel);
            Controls.Add(label1);
            Controls.Add(SaveChangesButton);
            Controls.Add(DeleteButton);
            Controls.Add(NewButton);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "Main";
            Text = "Palette Editor";
            Load += Main_Load;
            CustomPalettePanel.ResumeLayout(false);
            CustomPalettePanel.PerformLayout();
            ((ISupportInitialize)trackBar1).EndInit();
            ((ISupportInitialize)errorProvider1).EndInit();
            LegendPanel.ResumeLayout(false);
            LegendPanel.PerformLayout();
            ((ISupportInitialize)TransparencyTrackBar).EndInit();
            ((ISupportInitialize)OutlineWidthNumericUpDown).EndInit();
            LegendExtrasPanel.ResumeLayout(false);
            LegendExtrasPanel.PerformLayout();
            ((ISupportInitialize)LineWidthNumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Fields
        /// <summary>
        /// Path of the loaded palette. It is "" when nothing is loaded or a new palette is unsaved.
        /// It is the save and delete target and picks which list entry PopulatePalettesListBox
        /// selects.
        /// </summary>
        string _palettePath = "";
        /// <summary>
        /// Last list index that was handled. -1 until a palette is chosen.
        /// </summary>
        int _previousIndex = -1;
        #endregion

        #region Constructors
        /// <summary>
        /// args may be empty. Only the first element is read.
        /// </summary>
        public Main(string[] args)
        {
            InitializeComponent();
            // The argument is used only if it names an existing file. Otherwise it is ignored.
            if (args.Length > 0 && File.Exists(args[0]))
            {
                _palettePath = args[0];
            }
            // Sets the pickers' colours before the list fills. Loading a palette then overwrites
            // the outline picker through SetAdvancedOptions.
            OutlineColorPickerButton.SelectedColor = Color.Black;
            PaletteAddColorPickerButton.SelectedColor = Color.Black;
            // Selecting the matching list entry fires SelectedIndexChanged, which loads that
            // palette.
            PopulatePalettesListBox(); 
        }
        #endregion

        private void Main_Load(object sender, EventArgs e)
        {

        }

        #region Event Handlers

        /// <summary>
        /// Also runs on Escape, because the form's CancelButton is this button.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            // "Yes" saves and closes, "No" closes without saving, and "Cancel" keeps the editor
            // open.
            if (_isDirty)
            {
                DialogResult res = MessageBox.Show("Save changes before exiting?", "Please Confirm...",
                                                   MessageBoxButtons.YesNoCancel);
                if (res == DialogResult.Yes)
                {
                    // After saving, control falls through to Close.
                    SaveChanges(); 
                }
                if (res == DialogResult.Cancel)
                {
                    return;
                }
            }
            Close();
            return;
        }

        /// <summary>
        /// The rebuild finds the saved file by _palettePath, which SaveChanges has just updated.
        /// </summary>
        private void SaveChangesButton_Click(object sender, EventArgs e)
        {
            SaveChanges();
            // Rebuilds the list so a renamed palette appears under its new name.
            PopulatePalettesListBox();
        }

        /// <summary>
        /// Writes _palette to a path built from the name box. For example, a loaded "...\Storm.pal"
        /// with "Storm2" in the box is written to "...\Storm2.pal".
        /// </summary>
        void SaveChanges()
        {
            // Cleared before the null check, so a save with no palette loaded still discards the
            // dirty state.
            _isDirty = false; 
            if (_palette != null)
            {
                if (File.Exists(_palettePath))
                {
                    // A renamed palette is written beside the old file under the new name, keeping
                    // the extension. Nothing here removes the old file.
                    _palettePath = Path.Combine(Path.GetDirectoryName(_palettePath), PaletteNameEditTextBox.Text + Path.GetExtension(_palettePath));
                }
                else
                {
                    // Palettes with no file yet, such as ones from New, go into the palettes
                    // folder as ".pal".
                    _palettePath = Path.Combine(IOUtility.GetPalettesFolderRoot(), PaletteNameEditTextBox.Text + ".pal");
                }
                // If the name is unchanged, the derived path equals the loaded one and the file is
                // overwritten.
                _palette.SavePalette(_palettePath);
            }
            
        }
        /// <summary>
        /// Rebuilds the list from IOUtility.GetPalettesFiles and selects the entry matching
        /// _palettePath. That selection raises SelectedIndexChanged, which loads the palette unless
        /// the index equals _previousIndex.
        /// </summary>
        void PopulatePalettesListBox()
        {
            PalettesListBox.Items.Clear();
            // SelectedIndexChanged returns at once for -1, so this loads nothing.
            PalettesListBox.SelectedIndex = -1; 
            foreach (String file in IOUtility.GetPalettesFiles())
            {
                // Shown without extension. SelectedIndexChanged rebuilds the path by adding
                // ".pal".
                PalettesListBox.Items.Add(Path.GetFileNameWithoutExtension(file)); 
                if (_palettePath != "")
                {
                    // Exact, case-sensitive string match. It succeeds only when GetPalettesFiles
                    // returns paths in the same form as GetFullPath.
                    if (Path.GetFullPath(_palettePath) == file)
                    {
                        // The selection, and so the load, happens right away, before the remaining
                        // files are added.
                        PalettesListBox.SelectedIndex = PalettesListBox.Items.Count - 1; 
                    }
                }
            }
            // A valid palette outside the palettes folder, such as one given on the command line,
            // is appended by its full path so it can still be selected.
            if (PalettesListBox.SelectedIndex == -1 && _palettePath != "")
            {
                if (FormatUtility.IsValidPaletteFile(_palettePath))
                {
                    // Listed by full path. SelectedIndexChanged then recognises it because
                    // File.Exists succeeds on the item text.
                    PalettesListBox.Items.Add(_palettePath);
                    PalettesListBox.SelectedIndex = PalettesListBox.Items.Count - 1;
                }
                else
                {
                    MessageBox.Show(_palettePath + " is not a valid Color Palette.");
                }
            }
            if (PalettesListBox.SelectedIndex == -1)
            {
                // Only the no-selection case resets the title here. SelectedIndexChanged sets it
                // when a palette loads.
                Text = "Palette Editor"; 
            }
        }

        /// <summary>
        /// Starts an unsaved palette in memory. It is marked dirty at once, so leaving it or
        /// exiting prompts to save.
        /// </summary>
        private void NewButton_Click(object sender, EventArgs e)
        {
            _isDirty = true;
            // An empty path makes SaveChanges write into the palettes folder.
            _palettePath = "";
            _palette = new ContourPalette();
            // Uses the first free "New Palette N". If 1 and 2 exist, the name is "New Palette 3".
            int i = 1;
            while (File.Exists(Path.Combine(IOUtility.GetPalettesFolderRoot(), string.Format("New Palette {0}.pal", i))))
            {
                i++;
            }
            // The -1 event returns early. Resetting _previousIndex lets a later click on the
            // previously loaded entry count as a change and load it.
            PalettesListBox.SelectedIndex = -1;
            _previousIndex = -1;
            PaletteNameEditTextBox.Text = string.Format("New Palette {0}", i);
            // The suggested name is focused and selected, so typing replaces it.
            PaletteNameEditTextBox.Focus();
            PaletteNameEditTextBox.SelectAll();
            // Two default stops give the palette a non-zero range, so the legend can be drawn.
            _palette.AddValueColor(new Utilities.Classes.ValueColor(0, Color.Black));
            _palette.AddValueColor(new Utilities.Classes.ValueColor(10, Color.White));
            PopulateCustomPalette(); 
            // If the slider was not already 0, ValueChanged also refreshes. The explicit calls
            // cover the case where it was already 0. Slider 0 sets the filter to double.MinValue.
            trackBar1.Value = 0;
            SetFilterLabel();
            UpdateRadarLegend();
        }

        /// <summary>
        /// Copies a chosen palette into the palettes folder as "&lt;name&gt;.pal", then rebuilds
        /// the list so the copy is selected and loaded.
        /// </summary>
        private void ImportButton_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = "Color Palettes (*.pal)|*.pal|All Files (*.*)|*.*";
            openFileDialog1.InitialDirectory = IOUtility.GetDesktopFolder();
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (FormatUtility.IsValidPaletteFile(openFileDialog1.FileName))
                {
                    // The copy keeps the source's base name and always gets ".pal". For example,
                    // "Storm.txt" on the desktop becomes "Storm.pal" in the palettes folder.
                    string dst = Path.Combine(IOUtility.GetPalettesFolderRoot(), Path.GetFileNameWithoutExtension(openFileDialog1.FileName) + ".pal");
                    if (File.Exists(dst))
                    {
                        DialogResult dialogResult = MessageBox.Show("File already exists. Overwrite?", "Please Confirm...", MessageBoxButtons.YesNoCancel);
                        if (dialogResult == DialogResult.Yes)
                        {
                            // The third argument lets File.Copy replace the existing file.
                            File.Copy(openFileDialog1.FileName, dst, true);
                        }
                        else if (dialogResult == DialogResult.No)
                        {
                            int count = 1;
                            dst = Path.Combine(IOUtility.GetPalettesFolderRoot(), Path.GetFileNameWithoutExtension(openFileDialog1.FileName));
                            // "No" keeps both files. For example, "Storm.pal" is imported as
                            // "Storm-Imported 1.pal", then 2, and so on.
                            while (File.Exists(dst + "-Imported " + count + ".pal"))
                                count++;
                            dst = dst + "-Imported " + count + ".pal";
                            // The loop has already found a free name, so this copy does not hit an
                            // existing file.
                            File.Copy(openFileDialog1.FileName, dst);
                        }
                        else
                        {
                            // Abort 
                            return;
                        }
                    }
                    else
                    {
                        // No file with that name exists, so a plain copy is used.
                        File.Copy(openFileDialog1.FileName, dst);
                    }
                    // Lets the rebuilt list select the imported copy.
                    _palettePath = dst;
                    // If the current palette is dirty, the selection change prompts to save before
                    // the import is loaded.
                    PopulatePalettesListBox();
                }
                else
                {
                    MessageBox.Show("Not a valid Color Palette file.");
                }
            }
        }

        /// <summary>
        /// Deletes the loaded palette's file. Afterwards the list has no selection, while _palette
        /// and the stop rows still hold the deleted palette until another one is chosen or created.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // Only acts on a palette that exists on disk. An unsaved new palette is left alone.
            if (File.Exists(_palettePath))
            {
                // Only "Yes" deletes. "No" and "Cancel" both leave the file alone.
                if (MessageBox.Show("Are you sure you want to delete '" + Path.GetFileName(_palettePath) + "'?", "Please Confirm...", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    File.Delete(_palettePath);
                    _palettePath = "";
                    _previousIndex = -1;
                    PopulatePalettesListBox();
                }
            }
        }

        private void PalettesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the list and starting a new palette both set the index to -1, so they land
            // here and do nothing.
            if (PalettesListBox.SelectedIndex == -1) return; 
            // Setting SelectedIndex back on Cancel raises this event again. Rebuilding the list
            // after a save reselects the same index. This guard stops both from prompting again or
            // reloading the palette.
            if (PalettesListBox.SelectedIndex == _previousIndex) return; 
            if (_isDirty)
            {
                DialogResult dialogResult = MessageBox.Show("Save changes to '" + PaletteNameEditTextBox.Text + "'?", "Please Confirm...", MessageBoxButtons.YesNoCancel);
                if (dialogResult == DialogResult.Yes)
                {
                    SaveChanges();
                }
                else if (dialogResult == DialogResult.Cancel)
                {
                    // Restoring the index re-enters this handler, which stops at the
                    // _previousIndex guard, or at the -1 check after New.
                    PalettesListBox.SelectedIndex = _previousIndex; 
                    return; 
                }
                // "No" discards the edits. The palette below is reloaded from disk.
                _isDirty = false;
            }
            // Recorded before loading, so any re-entrant event with this index stops at the guard.
            _previousIndex = PalettesListBox.SelectedIndex;
            // Palettes outside the palettes folder are listed by full path. Palettes inside it are
            // listed by bare name and resolved against that folder with ".pal".
            if (File.Exists(PalettesListBox.SelectedItem.ToString()))
            {
                _palettePath = PalettesListBox.SelectedItem.ToString();
            }
            else
            {
                // For example, the item "Storm" resolves to "Storm.pal" in the palettes folder.
                _palettePath = Path.Combine(IOUtility.GetPalettesFolderRoot(), PalettesListBox.SelectedItem.ToString() + ".pal");
                if (!File.Exists(_palettePath))
                {
                    // No Longer Exists
                    _palettePath = ""; 
                    // The file has vanished since the list was built, so the list is rebuilt
                    // without it.
                    PopulatePalettesListBox(); 
                    return;
                }
            }
            Text = "Palette Editor: " + PalettesListBox.SelectedItem.ToString(); 
            // Loading replaces _palette with a fresh ContourPalette from disk.
            SelectPalette(_palettePath);
        }

        /// <summary>
        /// _palette is assigned first, so the slider's ValueChanged, which fires during this
        /// method, works on the newly loaded palette.
        /// </summary>
        private void SelectPalette(string path)
        {
            _palette = new ContourPalette(path);
            if (_palette.Filter > double.MinValue)
            {
                // The slider holds the filter as a percent of the palette's range. The stored
                // filter is then recomputed from this rounded slider position by SetFilterLabel
                // and becomes a whole number.
                trackBar1.Value = (int)Math.Round(_palette.GetPercent(_palette.Filter) * 100, 0); 
            }
            else
            {
                trackBar1.Value = 0;
            }
            // SaveChanges later builds the file name from this box.
            PaletteNameEditTextBox.Text = Path.GetFileNameWithoutExtension(path);
            // The trackBar1.Value change only fires ValueChanged when the value differs, so the
            // label and legend are refreshed explicitly.
            PopulateCustomPalette(); 
            SetFilterLabel();
            UpdateRadarLegend(); 
        }

        /// <summary>
        /// Rebuilds one row per stop: a value box, a colour picker and a delete button, spaced 27
        /// px apart. With three stops, indices 2, 1 and 0 sit at y 3, 30 and 57.
        /// </summary>
        void PopulateCustomPalette()
        {
            // Hidden while the rows are rebuilt so the panel is not repainted control by control.
            CustomPaletteControlsPanel.Visible = false; 
            CustomPaletteControlsPanel.Controls.Clear();
            CustomPaletteControlsPanel.SuspendLayout(); 
            int y = 3; 
            // Rows are built from the last stop to the first, so the highest index sits at the
            // top. Each control's Tag is its index into ColorArray, so the rows must be rebuilt
            // whenever that list changes.
            for(int i = _palette.ColorArray.Count-1; i >= 0; i--)
            {
                TextBox txt = new TextBox();
                txt.Size = new Size(64, 21);
                txt.Location = new Point(3, y);
                // The text is set before TextChanged is attached, so filling a row does not mark
                // the palette dirty.
                txt.Text = _palette.ColorArray[i].Value.ToString(); 
                txt.Tag = i;
                txt.TextChanged += CustomPaletteTextBox_TextChanged;
                CustomPaletteControlsPanel.Controls.Add(txt);
                ColorPickerButton cb = new ColorPickerButton();
                cb.AutoExpandOnClick = true;
                cb.Image = Resources.colorPickerButton_Image;
                cb.Size = new Size(37, 23);
                // The picker starts at 67 + 16 = 83, since the text box spans 3 to 67. The delete
                // button then starts at 83 + 37 + 9 = 129.
                cb.Location = new Point(txt.Right + 16, y - 1);
                cb.SelectedColorImageRectangle = new Rectangle(2, 2, 12, 12);
                // The colour is set before SelectedColorChanged is attached, so building rows does
                // not mark the palette dirty.
                cb.SelectedColor = _palette.ColorArray[i].Color; 
                cb.ColorPreview += CustomPaletteColorPicker_ColorPreview;
                cb.SelectedColorChanged += CustomPaletteColorPicker_SelectedColorChanged;
                cb.Tag = i;
                CustomPaletteControlsPanel.Controls.Add(cb);
                Button del = new Button();
                del.Image = Resources.Delete;
                del.Size = new Size(21, 21);
                del.Location = new Point(cb.Right + 9 , y);
                del.Click += CustomPaletteDeleteButton_Click; 
                del.Tag = i;
                CustomPaletteControlsPanel.Controls.Add(del);
                y += 27; 
            }
            CustomPaletteControlsPanel.ResumeLayout(true); 
            CustomPaletteControlsPanel.Visible = true;
        }
        /// <summary>
        /// Tag is the stop's index into ColorArray. The rows are not rebuilt here, so a stop keeps
        /// its row and index after its value changes.
        /// </summary>
        void CustomPaletteTextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            // Empty text and text that does not parse leave the stored value unchanged, so partial
            // input such as "-" is ignored.
            if (tb.Text.Trim() == "") return; 
            try
            {
                Utilities.Classes.ValueColor vc = _palette.ColorArray[(int)tb.Tag];
                // double.Parse uses the current culture, so the decimal separator follows system
                // settings.
                vc.Value = double.Parse(tb.Text);
                _isDirty = true; 
                UpdateRadarLegend(); 
            }
            catch
            {
                // Do Nothing
            }
        }

        /// <summary>
        /// Commits the chosen colour to the tagged stop, marks the palette dirty and redraws the
        /// legend.
        /// </summary>
        void CustomPaletteColorPicker_SelectedColorChanged(object sender, EventArgs e)
        {
            ColorPickerButton cb = sender as ColorPickerButton;
            Utilities.Classes.ValueColor vc = _palette.ColorArray[(int)cb.Tag];
            vc.Color = cb.SelectedColor;
            _isDirty = true; 
            UpdateRadarLegend(); 
        }

        /// <summary>
        /// Writes the hovered colour into the stop for a live preview without marking the palette
        /// dirty. SelectedColorChanged does that.
        /// </summary>
        void CustomPaletteColorPicker_ColorPreview(object sender, ColorPreviewEventArgs e)
        {
            ColorPickerButton cb = sender as ColorPickerButton;
            Utilities.Classes.ValueColor vc = _palette.ColorArray[(int)cb.Tag];
            vc.Color = e.Color;
            UpdateRadarLegend(); 
        }
        void CustomPaletteDeleteButton_Click(object sender, EventArgs e)
        {
            // Tag is the row's index into ColorArray, set by PopulateCustomPalette.
            Button b = sender as Button;
            Utilities.Classes.ValueColor vc = _palette.ColorArray[(int)b.Tag];
            // Removes by object and rebuilds, so the remaining rows get fresh index tags.
            _palette.ColorArray.Remove(vc);
            _isDirty = true;
            PopulateCustomPalette();
            UpdateRadarLegend();
        }

        private void PaletteAddTextBox_Enter(object sender, EventArgs e)
        {
            // "new value" in grey acts as a placeholder. Entering the box clears it, and leaving
            // it empty restores it.
            if (PaletteAddTextBox.Text == "new value")
            {
                PaletteAddTextBox.Text = "";
                PaletteAddTextBox.ForeColor = SystemColors.ControlText;
            }
        }

        private void PaletteAddTextBox_Leave(object sender, EventArgs e)
        {
            if (PaletteAddTextBox.Text == "")
            {
                PaletteAddTextBox.Text = "new value";
                PaletteAddTextBox.ForeColor = Color.Gray;
            }
        }

        /// <summary>
        /// Adds a stop from the value box and the add colour picker, then rebuilds the rows so
        /// index tags match. The grey placeholder "new value" does not parse, so clicking Add
        /// without typing shows the error.
        /// </summary>
        private void PaletteAddButton_Click(object sender, EventArgs e)
        {
            try 
            {
                double val = double.Parse(PaletteAddTextBox.Text);
                _palette.AddValueColor(new Utilities.Classes.ValueColor(val, PaletteAddColorPickerButton.SelectedColor));
                _isDirty = true; 
                PopulateCustomPalette(); 
                UpdateRadarLegend();
                // Clearing the box and then calling Leave restores the grey placeholder for the
                // next entry.
                PaletteAddTextBox.Text = "";
                PaletteAddTextBox_Leave(this, EventArgs.Empty);
            }
            catch
            {
                // The error stays until the next key press in the box clears it.
                errorProvider1.SetError(PaletteAddTextBox, "Enter a numeric value");
                PaletteAddTextBox.Focus();
                PaletteAddTextBox.SelectAll();
            }
        }
        private void PaletteAddTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Clears every error on errorProvider1, not only the one on this box.
            errorProvider1.Clear();
        }
        #endregion

        /// <summary>
        /// Updates the filter label and _palette.Filter from the slider, then refreshes the option
        /// controls.
        /// </summary>
        void SetFilterLabel()
        {
            // Slider 0 to 100 maps to a fraction of the palette range (25 asks for the value at
            // 0.25). The result is rounded to an int, and that int becomes the filter.
            int val = (int)Math.Round(_palette.GetValueFromPercent(trackBar1.Value / 100.0), 0);
            FilterLabel.Text = "Filter < " + val;
            // At 0 the label still shows the value at 0%, but the stored filter becomes "none".
            if (trackBar1.Value > 0)
            {
                _palette.Filter = val; 
            }
            else
            {
                // double.MinValue means no filter. SelectPalette tests for it when loading.
                _palette.Filter = double.MinValue; 
            }
            // Pushes the palette's settings into the option controls. Their ValueChanged handlers
            // then write the same values back.
            SetAdvancedOptions(); 
        }
        /// <summary>
        /// Redraws the legend only when there are at least two stops and their minimum and maximum
        /// differ. Otherwise the legend panels keep whatever they last showed.
        /// </summary>
        void UpdateRadarLegend()
        {
            if (_palette != null && _palette.ColorArray.Count >= 2 && _palette.MinimumValue != _palette.MaximumValue)
            {
                // Both panels are only ever shown here. Nothing in this form hides them again.
                LegendPanel.Visible = true;
                LegendExtrasPanel.Visible = true; 
                colorLegend1.StandardValues.Clear();
                double sv = 5.0;
                double range = _palette.MaximumValue - _palette.MinimumValue;
                if (range < 5)
                {
                    sv = Math.Round(range / 10.0, 2);
                }
                // Tick spacing is 5 for ranges from 65 to 105. Any other range uses a tenth of the
                // range, rounded to a whole number with banker's rounding: range 200 gives 20,
                // range 40 gives 4, and range 25 gives 2.5, which rounds to 2.
                if (range < 65 || range > 105)
                {
                    sv = Math.Round(range / 10.0, 0);
                }
                // Rounding gives 0 for ranges under 5 (range 3 gives 0.3, which rounds to 0). The
                // 0.01 floor keeps the loop below finite.
                if (sv == 0) sv = 0.01;
                // Ticks start at MinimumValue. Because sv is added repeatedly as a double, the
                // last tick may fall just short of MaximumValue.
                for (double val = _palette.MinimumValue; val <= _palette.MaximumValue; val += sv)
                {
                    // For a new palette with stops 0 and 10, the range 10 gives sv 1, so the ticks
                    // are 0, 1, …, 10, eleven values.
                    colorLegend1.StandardValues.Add(val);
                }
                // Called after StandardValues is refilled, so the legend draws with the new ticks.
                colorLegend1.SetPalette(_palette);
            }
        }
        /// <summary>
        /// Copies the palette's display settings into the option controls. Each assignment raises
        /// that control's change handler, which writes the same value back. No dirty flag is set,
        /// since only MouseUp sets it.
        /// </summary>
        void SetAdvancedOptions()
        {
            // Transparency must be within the TrackBar's 0 to 100 range, or setting Value throws.
            TransparencyTrackBar.Value = _palette.Transparency; 
            // Both NumericUpDowns keep the default Maximum of 100, and a larger Value throws. A
            // stored width above 100 is shown as 100, and ValueChanged then writes 100 back into
            // the palette.
            LineWidthNumericUpDown.Value = Math.Min(100,_palette.LineWidth); 
            OutlineWidthNumericUpDown.Value = Math.Min(100, _palette.OutlineWidth);
            // Its SelectedColorChanged handler writes this colour straight back into _palette.
            OutlineColorPickerButton.SelectedColor = _palette.OutlineColor;
            ShowLabelsCheckBox.Checked = _palette.ShowLabels; 
        }

        /// <summary>
        /// Runs for user moves and for the assignments in SelectPalette and NewButton_Click.
        /// </summary>
        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            SetFilterLabel();
            UpdateRadarLegend();
        }

        /// <summary>
        /// Dirty is set only on mouse release. ValueChanged also fires when a palette loads, and
        /// keyboard changes to these controls do not mark the palette dirty.
        /// </summary>
        private void trackBar1_MouseUp(object sender, MouseEventArgs e)
        {
            _isDirty = true; 
        }

        /// <summary>
        /// Only stores the flag. The legend is not redrawn here.
        /// </summary>
        private void ShowLabelsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_palette != null)
            {
                _palette.ShowLabels = ShowLabelsCheckBox.Checked; 
            }
        }

        /// <summary>
        /// Updates the label even when no palette is loaded, then redraws the legend, which skips
        /// drawing without a palette.
        /// </summary>
        private void TransparencyTrackBar_ValueChanged(object sender, EventArgs e)
        {
            TransparencyLabel.Text = "Transparency (" + TransparencyTrackBar.Value + "%)"; 
            if (_palette != null)
            {
                _palette.Transparency = TransparencyTrackBar.Value; 
            }
            UpdateRadarLegend(); 
        }

        private void OutlineWidthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (_palette != null)
            {
                // The default DecimalPlaces is 0, so the value is whole and the cast does not lose
                // a fraction.
                _palette.OutlineWidth = (int)OutlineWidthNumericUpDown.Value; 
            }
        }

        private void OutlineColorPickerButton_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_palette != null)
            {
                _palette.OutlineColor = OutlineColorPickerButton.SelectedColor; 
            }
        }

        /// <summary>
        /// Writes the hovered colour for a live preview without marking the palette dirty. The
        /// final colour comes from SelectedColorChanged.
        /// </summary>
        private void OutlineColorPickerButton_ColorPreview(object sender, ColorPreviewEventArgs e)
        {
            if (_palette != null)
            {
                _palette.OutlineColor = e.Color; 
            }
        }

        private void TransparencyTrackBar_MouseUp(object sender, MouseEventArgs e)
        {
            _isDirty = true; 
        }

        private void OutlineWidthNumericUpDown_MouseUp(object sender, MouseEventArgs e)
        {
            _isDirty = true; 
        }

        private void OutlineColorPickerButton_MouseUp(object sender, MouseEventArgs e)
        {
            _isDirty = true; 
        }

        private void LineWidthNumericUpDown_MouseUp(object sender, MouseEventArgs e)
        {
            _isDirty = true;
        }

        private void LineWidthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if(_palette != null)
            {
                // Stored as an int, like OutlineWidth. SetAdvancedOptions shows values above 100
                // as 100.
                _palette.LineWidth = (int)LineWidthNumericUpDown.Value; 
            }
        }

        private void ShowLabelsCheckBox_MouseUp(object sender, MouseEventArgs e)
        {
            _isDirty = true; 
        }

        /// <summary>
        /// Edits the palette's seven label settings in a modal LabelSettingsForm.
        /// </summary>
        private void LabelSettingsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_palette == null) return; 
            // Opening the settings turns labels on and marks the palette dirty, even if the dialog
            // is then cancelled.
            ShowLabelsCheckBox.Checked = true;
            _isDirty = true; 
            LabelSettingsForm form = new LabelSettingsForm();
            form.FontSettings = _palette.LabelFont;
            form.FontColor = _palette.LabelColor;
            form.FontShadow = _palette.LabelShadow;
            form.BackgroundColor = _palette.LabelBackgroundColor;
            form.Units = _palette.LabelUnits;
            form.Position = _palette.LabelPosition;
            form.Decimals = _palette.LabelDecimal;
            // Called only after all seven properties have been assigned.
            form.LoadSettings();
            // Only OK copies the seven values back. Any other result leaves the label settings as
            // they were.
            if (form.ShowDialog() == DialogResult.OK)
            {
                _palette.LabelFont = form.FontSettings;
                _palette.LabelColor = form.FontColor;
                _palette.LabelShadow = form.FontShadow;
                _palette.LabelBackgroundColor = form.BackgroundColor;
                _palette.LabelUnits = form.Units;
                _palette.LabelPosition = form.Position;
                _palette.LabelDecimal = form.Decimals;
            }
        }
    }
}
