/*
 * Shows one web page in a resizable pop-up. The constructor only stores the URL and title, and the
 * Load handler then either navigates the WebBrowser or, under Mono, swaps in an InfoDialog.
 * Browser events drive the status bar: Navigating and DocumentCompleted set the label text, and
 * ProgressChanged sets the progress bar. The first DocumentCompleted also sizes and places the
 * form. The toolbar buttons and the key handler pass their work straight to the browser's history
 * and document commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BrameRo.Utilities;

namespace BrameRo.Forms
{
    /// <summary>
    /// Pop-up browser window that opens the given URL when the form loads and, once, resizes itself
    /// to fit the first page it shows.
    /// </summary>
    public class GenericBrowserForm : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components;
        private WebBrowser webBrowser1;
        private OpenFileDialog openFileDialog1;
        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.ButtonItem NavigateBackButton;
        private DevComponents.DotNetBar.ButtonItem NavigateForwardButton;
        private DevComponents.DotNetBar.Bar bar2;
        private DevComponents.DotNetBar.LabelItem labelItem1;
        private DevComponents.DotNetBar.ProgressBarItem progressBarItem1;
        /// <summary>
        /// Set in the constructor and read only in the Load handler, where it is either navigated
        /// to or given to InfoDialog.HTML.
        /// </summary>
        private string _url;

        /// <summary>
        /// The components container is disposed before the base form releases its own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The browser is added to Controls before the two bars, so it sits first in z-order and is
        /// docked last; Fill then takes only the space the top and bottom bars leave. Manual start
        /// position keeps any Location the caller sets.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericBrowserForm));
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.NavigateBackButton = new DevComponents.DotNetBar.ButtonItem();
            this.NavigateForwardButton = new DevComponents.DotNetBar.ButtonItem();
            this.bar2 = new DevComponents.DotNetBar.Bar();
            this.labelItem1 = new DevComponents.DotNetBar.LabelItem();
            this.progressBarItem1 = new DevComponents.DotNetBar.ProgressBarItem();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).BeginInit();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(0, 33);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.webBrowser1.Size = new System.Drawing.Size(574, 328);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.webBrowser1.ProgressChanged += new System.Windows.Forms.WebBrowserProgressChangedEventHandler(this.webBrowser1_ProgressChanged);
            this.webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
            this.webBrowser1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowser1_PreviewKeyDown);
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Title = "Open File";
            // 
            // bar1
            // 
            this.bar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.NavigateBackButton,
            this.NavigateForwardButton});
            this.bar1.Location = new System.Drawing.Point(0, 0);
            this.bar1.Name = "bar1";
            this.bar1.RoundCorners = false;
            this.bar1.Size = new System.Drawing.Size(574, 33);
            this.bar1.Stretch = true;
            this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar1.TabIndex = 7;
            this.bar1.TabStop = false;
            this.bar1.Text = "bar1";
            // 
            // NavigateBackButton
            // 
            this.NavigateBackButton.Image = global::BrameRo.Properties.Resources.Arrow_Left;
            this.NavigateBackButton.ImagePaddingHorizontal = 8;
            this.NavigateBackButton.Name = "NavigateBackButton";
            this.NavigateBackButton.Text = "NavigateBackButton";
            this.NavigateBackButton.Click += new System.EventHandler(this.NavigateBackButton_Click);
            // 
            // NavigateForwardButton
            // 
            this.NavigateForwardButton.Image = global::BrameRo.Properties.Resources.Arrow_Right;
            this.NavigateForwardButton.ImagePaddingHorizontal = 8;
            this.NavigateForwardButton.Name = "NavigateForwardButton";
            this.NavigateForwardButton.Text = "NavigateForwardButton";
            this.NavigateForwardButton.Click += new System.EventHandler(this.NavigateForwardButton_Click);
            // 
            // bar2
            // 
            this.bar2.AccessibleDescription = "DotNetBar Bar (bar2)";
            this.bar2.AccessibleName = "DotNetBar Bar";
            this.bar2.AccessibleRole = System.Windows.Forms.AccessibleRole.StatusBar;
            this.bar2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bar2.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.ResizeHandle;
            this.bar2.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem1,
            this.progressBarItem1});
            this.bar2.Location = new System.Drawing.Point(0, 361);
            this.bar2.Name = "bar2";
            this.bar2.Size = new System.Drawing.Size(574, 21);
            this.bar2.Stretch = true;
            this.bar2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar2.TabIndex = 8;
            this.bar2.TabStop = false;
            this.bar2.Text = "bar2";
            // 
            // labelItem1
            // 
            this.labelItem1.Name = "labelItem1";
            this.labelItem1.PaddingBottom = 2;
            this.labelItem1.PaddingLeft = 5;
            this.labelItem1.PaddingRight = 10;
            this.labelItem1.PaddingTop = 2;
            this.labelItem1.Stretch = true;
            this.labelItem1.Text = "Ready";
            this.labelItem1.Click += new System.EventHandler(this.labelItem1_Click);
            // 
            // progressBarItem1
            // 
            this.progressBarItem1.ChunkGradientAngle = 0F;
            this.progressBarItem1.MenuVisibility = DevComponents.DotNetBar.eMenuVisibility.VisibleAlways;
            this.progressBarItem1.Name = "progressBarItem1";
            this.progressBarItem1.RecentlyUsed = false;
            // 
            // GenericBrowserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(574, 382);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.bar1);
            this.Controls.Add(this.bar2);
            this.EnableGlass = false;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GenericBrowserForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.LayerBrowserForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// True until the first DocumentCompleted; only that first page resizes the form, so later
        /// navigations keep whatever size the user set.
        /// </summary>
        private bool _firstDocument = true;

        /// <summary>
        /// Navigation waits for Load, so the constructor only stores the URL and sets the colour
        /// scheme and caption once the designer controls exist.
        /// </summary>
        public GenericBrowserForm(string url, string title)
        {
            InitializeComponent();

            this.Office2007ColorTable = DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Silver;

            _url = url;

            this.Text = title;
        }


        private void LayerBrowserForm_Load(object sender, EventArgs e)
        {
            // Mono's WebBrowser has no engine and shows nothing; there the page is drawn by the
            // InfoDialog renderer in its place.
            if (Type.GetType("Mono.Runtime") != null)
            {
                // Equal hover opacities of 255 keep the page fully opaque, and its close button is
                // off, so the form's own caption closes it.
                BrameRo.Controls.InfoDialog page = new BrameRo.Controls.InfoDialog();
                page.Dock = DockStyle.Fill;
                page.TitleText = this.Text;
                page.CBCloseEnabled = false;
                page.HoverOpacityMax = page.HoverOpacityMin = 255;
                page.HTML = _url;
                // The browser is removed before the page is added so that only one control fills
                // the client area.
                Controls.Remove(webBrowser1);
                Controls.Add(page);
                page.BringToFront();
                // RenderHTML runs before FadeIn, so the content is ready when it appears; the
                // return skips Navigate.
                page.RenderHTML();
                page.FadeIn();
                return;
            }
            webBrowser1.Navigate(_url);
        }

        private void NavigateBackButton_Click(object sender, EventArgs e)
        {
            // WebBrowser.GoBack returns false when there is no earlier page, so a click with no
            // history does nothing.
            webBrowser1.GoBack();
        }

        private void NavigateForwardButton_Click(object sender, EventArgs e)
        {
            webBrowser1.GoForward();
        }

        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            labelItem1.Text = "Loading...";
        }


        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            labelItem1.Text = "Done.";

            if (_firstDocument)
            {
                int widthMax; // maximum width
                int newWidth;
                int right, bottom;

                // ScrollRectangle of the body is the full content size, including any part that is
                // scrolled out of view.
                Rectangle docsize = webBrowser1.Document.Body.ScrollRectangle;
                widthMax = docsize.Width + 30;
                // Example: page 800 wide gives widthMax 830; on a 600-wide form newWidth is 240,
                // so the form becomes 840 wide. A page narrower than the form makes newWidth
                // negative and shrinks it.
                newWidth = 10 + widthMax - this.Width;
                
                // Height grows by the same newWidth as the width, not by the page height, and both
                // are capped at the working area of the form's screen.
                this.Size = new Size(Math.Min(Screen.GetWorkingArea(this).Width, this.Width + newWidth),
                                     Math.Min(Screen.GetWorkingArea(this).Height, this.Height + newWidth));

                // After resizing, the form is pulled left and up so its right and bottom edges
                // stay inside the working area.
                right = Screen.GetWorkingArea(this).Right;
                bottom = Screen.GetWorkingArea(this).Bottom;
                if (this.Right > right)
                    this.Left = right - this.Width;
                if (this.Bottom > bottom)
                    this.Top = bottom - this.Height;
                 

                // Cleared after the resize, so later pages, including back and forward moves, only
                // update the status label.
                _firstDocument = false;
            }
        }

        private void webBrowser1_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            // Example: 512 of 1024 gives 50 on the progress bar.
            if (e.MaximumProgress == 0)
                return;
            // The division is done in double; integer division would give 0 until the load
            // finished.
            progressBarItem1.Value = (int)Math.Round(100.0 * (e.CurrentProgress / (double)e.MaximumProgress), 0);
        }

        private void labelItem1_Click(object sender, EventArgs e)
        {
            // The browser context menu starts disabled; clicking the status label turns it on, and
            // nothing turns it off again.
            webBrowser1.IsWebBrowserContextMenuEnabled = true;
        }

        private void webBrowser1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Browser shortcuts are disabled, so these editing keys are sent as document commands
            // here. Delete needs no Control key.
            if (e.Control && e.KeyCode == Keys.C)
            {
                // Each command acts on the document's current selection or caret.
                webBrowser1.Document.ExecCommand("copy", false, null);
            }
            if (e.Control && e.KeyCode == Keys.V)
            {
                webBrowser1.Document.ExecCommand("paste", false, null);
            }
            if (e.Control && e.KeyCode == Keys.X)
            {
                webBrowser1.Document.ExecCommand("cut", false, null);
            }
            if (e.KeyCode == Keys.Delete)
            {
                webBrowser1.Document.ExecCommand("delete", false, null);
            }
            if (e.Control && e.KeyCode == Keys.Z)
            {
                webBrowser1.Document.ExecCommand("undo", false, null);
            }
        }
    }
}
