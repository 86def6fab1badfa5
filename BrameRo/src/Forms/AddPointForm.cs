/*
 * Shows a balloon where the user types a title and picks an icon, and closes it when the user
 * clicks Set or presses Return. Each icon choice updates the button image and the public
 * IconString field. IconString is empty for no icon, or holds a web address, a disk file path or
 * the name of a gallery symbol. The gallery is filled on load from a symbol.resources file.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using DevComponents.DotNetBar;
using BrameRo.Utilities;
using System.Resources;

namespace BrameRo.Forms {
	public class AddPointForm : DevComponents.DotNetBar.Balloon {
		private System.ComponentModel.IContainer components;
		private ButtonX buttonX2;
		private LabelX labelX2;
		private ButtonX IconButton;
		private ButtonItem NoIcon;
		private GalleryContainer galleryContainer1;
		private ButtonItem IconFromWeb;
		private TextBoxItem IconUrlTextBox;
		private ButtonItem IconFromDisk;
		private OpenFileDialog openFileDialog1;
		public DevComponents.DotNetBar.Controls.TextBoxX TitleTextBox;
		/// <summary>
		/// An empty string means no icon, and NoIcon_Click restores this default.
		/// </summary>
		public string IconString = "";

		public AddPointForm() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.buttonX2 = new DevComponents.DotNetBar.ButtonX();
			this.labelX2 = new DevComponents.DotNetBar.LabelX();
			this.TitleTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.IconButton = new DevComponents.DotNetBar.ButtonX();
			this.NoIcon = new DevComponents.DotNetBar.ButtonItem();
			this.galleryContainer1 = new DevComponents.DotNetBar.GalleryContainer();
			this.IconFromWeb = new DevComponents.DotNetBar.ButtonItem();
			this.IconUrlTextBox = new DevComponents.DotNetBar.TextBoxItem();
			this.IconFromDisk = new DevComponents.DotNetBar.ButtonItem();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// buttonX2
			this.buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonX2.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
			this.buttonX2.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonX2.Location = new System.Drawing.Point(239, 49);
			this.buttonX2.Name = "buttonX2";
			this.buttonX2.Size = new System.Drawing.Size(29, 23);
			this.buttonX2.TabIndex = 16;
			this.buttonX2.Text = "Set";
			this.buttonX2.Click += new System.EventHandler(this.buttonX2_Click);
			// labelX2
			this.labelX2.AntiAlias = false;
			this.labelX2.AutoSize = true;
			this.labelX2.Cursor = System.Windows.Forms.Cursors.Default;
			this.labelX2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelX2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelX2.Location = new System.Drawing.Point(71, 34);
			this.labelX2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.labelX2.Name = "labelX2";
			this.labelX2.Size = new System.Drawing.Size(32, 14);
			this.labelX2.TabIndex = 15;
			this.labelX2.Text = "Label";
			// TitleTextBox
			this.TitleTextBox.Border.Class = "TextBoxBorder";
			this.TitleTextBox.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TitleTextBox.Location = new System.Drawing.Point(70, 50);
			this.TitleTextBox.MaxLength = 50;
			this.TitleTextBox.Name = "TitleTextBox";
			this.TitleTextBox.Size = new System.Drawing.Size(166, 22);
			this.TitleTextBox.TabIndex = 14;
			this.TitleTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TitleTextBox_KeyDown);
			// IconButton
			this.IconButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.IconButton.AutoExpandOnClick = true;
			this.IconButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Orange;
			this.IconButton.Image = global::BrameRo.Properties.Resources.Objects;
			this.IconButton.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.IconButton.Location = new System.Drawing.Point(12, 26);
			this.IconButton.Name = "IconButton";
			this.IconButton.Size = new System.Drawing.Size(47, 46);
			this.IconButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.NoIcon,
            this.galleryContainer1,
            this.IconFromWeb,
            this.IconFromDisk});
			this.IconButton.TabIndex = 17;
			this.IconButton.Text = "Icon";
			// NoIcon
			this.NoIcon.Checked = true;
			this.NoIcon.GlobalItem = false;
			this.NoIcon.ImagePaddingHorizontal = 8;
			this.NoIcon.Name = "NoIcon";
			this.NoIcon.Text = "(no icon)";
			this.NoIcon.Click += new System.EventHandler(this.NoIcon_Click);
			// galleryContainer1
			this.galleryContainer1.GlobalItem = false;
			this.galleryContainer1.MinimumSize = new System.Drawing.Size(200, 100);
			this.galleryContainer1.Name = "galleryContainer1";
			// IconFromWeb
			this.IconFromWeb.GlobalItem = false;
			this.IconFromWeb.ImagePaddingHorizontal = 8;
			this.IconFromWeb.Name = "IconFromWeb";
			this.IconFromWeb.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.IconUrlTextBox});
			this.IconFromWeb.Text = "Icon From Web";
			// IconUrlTextBox
			this.IconUrlTextBox.Caption = "http://";
			this.IconUrlTextBox.Name = "IconUrlTextBox";
			this.IconUrlTextBox.TextBoxWidth = 200;
			this.IconUrlTextBox.InputTextChanged += new DevComponents.DotNetBar.TextBoxItem.TextChangedEventHandler(this.IconUrlTextBox_InputTextChanged);
			// IconFromDisk
			this.IconFromDisk.GlobalItem = false;
			this.IconFromDisk.ImagePaddingHorizontal = 8;
			this.IconFromDisk.Name = "IconFromDisk";
			this.IconFromDisk.Text = "Icon From Disk...";
			this.IconFromDisk.Click += new System.EventHandler(this.IconFromDisk_Click);
			// openFileDialog1
			this.openFileDialog1.Filter = "Image files|*.png;*.gif;*.bmp;*.jpg|All Files|*.*";
			this.openFileDialog1.Title = "Open Icon Image";
			// AddPointForm
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(288, 91);
			this.Controls.Add(this.IconButton);
			this.Controls.Add(this.buttonX2);
			this.Controls.Add(this.labelX2);
			this.Controls.Add(this.TitleTextBox);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "AddPointForm";
			this.Load += new System.EventHandler(this.AddPointForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void NoIcon_Click(object sender, EventArgs e) {
			NoIcon.Checked = true;
			IconFromDisk.Checked = false;
			IconFromWeb.Checked = false;
			IconButton.Image = global::BrameRo.Properties.Resources.Objects;
			IconString = "";
			TitleTextBox.Focus();
		}

		private void IconUrlTextBox_InputTextChanged(object sender) {
			NoIcon.Checked = false;
			IconFromWeb.Checked = true;
			IconFromDisk.Checked = false;
			IconButton.Image = global::BrameRo.Properties.Resources.Internet;
			if (IconUrlTextBox.ControlText.StartsWith("http://")) {
				IconString = IconUrlTextBox.ControlText;
			} else {
				IconString = "http://" + IconUrlTextBox.ControlText;
			}

		}

		/// <summary>
		/// If the dialog is cancelled, nothing changes. Bitmap.FromFile throws on a file it cannot
		/// read as an image, and the catch then resets to the no-icon state so no unusable path is
		/// kept.
		/// </summary>
		private void IconFromDisk_Click(object sender, EventArgs e) {
			if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				string filename = openFileDialog1.FileName;
				try {
					IconButton.Image = Bitmap.FromFile(filename);
					IconString = filename;
					TitleTextBox.Focus();
				} catch (Exception ex) {
					MessageBox.Show("Unable to load image.");
					ErrorUtility.LogError(ex);
					NoIcon_Click(NoIcon, EventArgs.Empty);
				}
			}
		}

		private void buttonX2_Click(object sender, EventArgs e) {
			this.Close();
		}

		private void TitleTextBox_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return) {
				this.Close();
			}
		}

		private void AddPointForm_Load(object sender, EventArgs e) {
			// Any failure, such as a missing resource file, is swallowed, which leaves the gallery
			// empty or partly filled.
			try {
				ResourceReader r = new ResourceReader(IOUtility.GetResourcesFolderRoot() + @"symbol.resources");
				IDictionaryEnumerator enm = r.GetEnumerator();
				while (enm.MoveNext()) {
					// Six resource names are kept out of the gallery, and every other entry
					// becomes an item labelled with its key.
					if ((enm.Key.ToString() != "Beacon") && (enm.Key.ToString() != "Clear") && (enm.Key.ToString() != "Home") && (enm.Key.ToString() != "Path") && (enm.Key.ToString() != "Perimeter") && (enm.Key.ToString() != "Wait")) {
						ButtonItem btn = new ButtonItem();
						btn.Text = enm.Key.ToString();
						btn.Image = (Image)enm.Value;
						btn.Click += new EventHandler(btn_Click);
						galleryContainer1.SubItems.Add(btn);
					}
				}
			} catch { }
		}

		private void btn_Click(object sender, EventArgs e) {
			// The resource key becomes IconString, so it names the symbol rather than a path.
			IconString = (sender as ButtonItem).Text;
			IconButton.Image = (sender as ButtonItem).Image;
			TitleTextBox.Focus();
		}
	}
}
