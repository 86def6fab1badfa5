using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BrameRo.Properties;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Forms
{
    /// <summary>
    /// Lists the layer catalogue of the web service (Settings.LayerCatalogUrl, read with
    /// LayerDefinitionCollection) by group, and adds layers to the active map: a catalogue
    /// layer (AddLayerFromDefinition), a file from disk (AddLayerFromDisk) or a layer at an
    /// address (AddLayerFromUrl). The window stays open, so several layers can be added.
    /// </summary>
    public class LayerBrowserForm : DevComponents.DotNetBar.Office2007Form
    {
        private ListView LayersListView;
        private Label CommentsLabel;
        private Button AddLayerButton;
        private TextBox UrlTextBox;
        private OpenFileDialog openFileDialog1 = new OpenFileDialog();
        /// <summary>
        /// Created in the constructor from Settings.Default.LayerCatalogUrl and filled by
        /// LoadLayers on a thread-pool thread once the form loads.
        /// </summary>
        private LayerDefinitionCollection _catalogue;

        public event FileEventHandler AddLayerFromDisk;
        public event StringEventHandler AddLayerFromUrl;
        public event LayerDefinitionEventHandler AddLayerFromDefinition;

        public LayerBrowserForm()
        {
            // The size comes first, as anchored controls keep their distances to the edges.
            this.ClientSize = new Size(480, 383);
            AnchorStyles bottomLeft = AnchorStyles.Bottom | AnchorStyles.Left;
            this.LayersListView = DialogLayout.Add(this, new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false }, null, 12, 12, 456);
            this.LayersListView.Height = 220;
            this.LayersListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.LayersListView.Columns.Add("Layer", 200);
            this.LayersListView.Columns.Add("Group", 120);
            // This placeholder row has no Tag, so SelectedDefinition gives null for it and "Add
            // Layer" stays disabled.
            this.LayersListView.Items.Add("Loading...");
            this.LayersListView.SelectedIndexChanged += new EventHandler(this.LayersListView_SelectedIndexChanged);
            // A double-click on a row without a definition (the placeholder or the error row) adds
            // nothing, because the Add handler checks SelectedDefinition.
            this.LayersListView.DoubleClick += new EventHandler(this.AddLayerButton_Click);
            this.CommentsLabel = DialogLayout.Add(this, new Label { Height = 40 }, "", 12, 238, 456);
            this.CommentsLabel.Anchor = bottomLeft | AnchorStyles.Right;
            this.AddLayerButton = DialogLayout.AddButton(this, "Add Layer", 12, 282, 110, new EventHandler(this.AddLayerButton_Click));
            this.AddLayerButton.Enabled = false;
            this.AddLayerButton.Anchor = bottomLeft;
            DialogLayout.AddButton(this, "Add From Disk...", 128, 282, 110, new EventHandler(this.FromDiskButton_Click)).Anchor = bottomLeft;
            DialogLayout.AddLabel(this, "Address:", 12, 318).Anchor = bottomLeft;
            this.UrlTextBox = DialogLayout.AddTextBox(this, 70, 315, 282);
            this.UrlTextBox.Text = "http://";
            this.UrlTextBox.Anchor = bottomLeft | AnchorStyles.Right;
            AnchorStyles bottomRight = AnchorStyles.Bottom | AnchorStyles.Right;
            DialogLayout.AddButton(this, "Add From Address", 358, 313, 110, new EventHandler(this.AddUrlButton_Click)).Anchor = bottomRight;
            Button closeButton = DialogLayout.AddButton(this, "Close", 393, 348, 75, new EventHandler(this.CloseBrowserButton_Click));
            closeButton.Anchor = bottomRight;
            this.CancelButton = closeButton;
            this.MinimumSize = new Size(400, 300);
            this.Office2007ColorTable = DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Silver;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Browse All Layers";
            this.Load += new EventHandler(this.LayerBrowserForm_Load);
            this.openFileDialog1.Title = "Import GIS";
            _catalogue = new LayerDefinitionCollection(Settings.Default.LayerCatalogUrl);
        }

        /// <summary>
        /// The catalogue is read on a thread-pool thread and listed on this one.
        /// </summary>
        private void LayerBrowserForm_Load(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                // LoadLayers runs off the UI thread. The list view is only touched in
                // ShowCatalogue, which is marshalled back to the form's thread.
                _catalogue.LoadLayers(null);
                try
                {
                    ThreadUtility.SyncBeginInvoke(this, new MethodInvoker(ShowCatalogue));
                }
                catch (InvalidOperationException)
                {
                    // The window was closed before the catalogue arrived.
                }
            });
        }

        private void ShowCatalogue()
        {
            this.LayersListView.BeginUpdate();
            // Removes the "Loading..." placeholder before the catalogue is listed.
            this.LayersListView.Items.Clear();
            foreach (LayerDefinition definition in _catalogue.Layers)
            {
                if (definition.IsSeparator)
                    continue;
                // Definitions without a group go under "Other". The group's key and header are
                // both its name, so Groups[group] finds it again for later definitions of that
                // group.
                string group = String.IsNullOrEmpty(definition.Group) ? "Other" : definition.Group;
                ListViewGroup listGroup = this.LayersListView.Groups[group];
                if (listGroup == null)
                    listGroup = this.LayersListView.Groups.Add(group, group);
                ListViewItem item = new ListViewItem(new string[] { definition.Layer.Caption, group }, listGroup);
                item.Tag = definition;
                this.LayersListView.Items.Add(item);
            }
            // Shown when nothing was listed, either because the load failed or because every
            // definition was a separator. The row has no Tag, so it cannot be added.
            if (this.LayersListView.Items.Count == 0)
                this.LayersListView.Items.Add("The layer catalogue could not be loaded. Please try again later.");
            this.LayersListView.EndUpdate();
        }

        private LayerDefinition SelectedDefinition
        {
            // Rows without a Tag (placeholder or message) yield null, which disables adding.
            get { return this.LayersListView.SelectedItems.Count > 0 ? this.LayersListView.SelectedItems[0].Tag as LayerDefinition : null; }
        }

        private void LayersListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            LayerDefinition definition = SelectedDefinition;
            this.AddLayerButton.Enabled = definition != null;
            this.CommentsLabel.Text = definition != null ? definition.Layer.Comments : "";
        }

        private void AddLayerButton_Click(object sender, EventArgs e)
        {
            LayerDefinition definition = SelectedDefinition;
            if (definition != null && AddLayerFromDefinition != null)
            {
                // A fresh definition each time, so the map never shares a layer object with the list.
                AddLayerFromDefinition(new LayerDefinition(definition.Definition));
            }
        }

        private void FromDiskButton_Click(object sender, EventArgs e)
        {
            this.openFileDialog1.InitialDirectory = IOUtility.GetDesktopFolder();
            // The dialog is reused, so the previous file name is cleared and the folder is reset
            // to the desktop on each open.
            this.openFileDialog1.FileName = "";
            this.openFileDialog1.Filter = FormatUtility.GetSupportedGISFormatsAsDialogFilter();
            if (this.openFileDialog1.ShowDialog(this) == DialogResult.OK && AddLayerFromDisk != null)
                AddLayerFromDisk(this.openFileDialog1.FileName);
        }

        private void AddUrlButton_Click(object sender, EventArgs e)
        {
            string url = this.UrlTextBox.Text.Trim();
            Uri uri;
            // Only absolute http, https or ftp addresses pass. The trimmed text is what gets
            // raised, not uri's normalised form.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeFtp))
            {
                MessageBox.Show(this, "Please enter the layer's web address, e.g. http://server/layer.gml.", "Browse All Layers");
                this.UrlTextBox.Focus();
                return;
            }
            // The form stays open after raising the event, so further addresses can be added.
            if (AddLayerFromUrl != null)
                AddLayerFromUrl(url);
        }

        private void CloseBrowserButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
