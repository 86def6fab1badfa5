using System;
using System.Windows.Forms;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Forms
{
    /// <summary>
    /// What to do with a layer that failed to load.
    /// </summary>
    public enum ErrorResolution
    {
        Remove,
        SearchDisk,
        Download
    }

    /// <summary>
    /// Tells why a layer could not be loaded and asks what to do: remove it from the map, look
    /// for its file on disk, or download it again from its source (offered only when the layer
    /// has source addresses). OK returns the choice in Resolution.
    /// </summary>
    public class LayerLoadErrorPrompt : Form
    {
        private RadioButton RemoveRadioButton;
        private RadioButton SearchDiskRadioButton;
        private RadioButton DownloadRadioButton;

        public LayerLoadErrorPrompt(LayerBase layer)
        {
            string reason = String.IsNullOrEmpty(layer.ErrorMessage) ? "The layer's file could not be opened." : layer.ErrorMessage;
            Label message = DialogLayout.Add(this, new Label(), "The layer '" + layer.Caption + "' could not be loaded:\r\n"
                + reason + "\r\n\r\nWhat would you like to do?", 12, 12, 336);
            message.Height = 72;
            this.SearchDiskRadioButton = DialogLayout.Add(this, new RadioButton { AutoSize = true }, "Search my disk for the layer's file", 24, 90, 0);
            this.DownloadRadioButton = DialogLayout.Add(this, new RadioButton { AutoSize = true }, "Download the layer again from its source", 24, 114, 0);
            this.RemoveRadioButton = DialogLayout.Add(this, new RadioButton { AutoSize = true }, "Remove the layer from the map", 24, 138, 0);
            Button okButton = DialogLayout.AddButton(this, "OK", 192, 172, 75, null);
            okButton.DialogResult = DialogResult.OK;
            Button cancelButton = DialogLayout.AddButton(this, "Cancel", 273, 172, 75, null);
            DialogLayout.SetUpDialog(this, "Layer Not Loaded", 360, 207, okButton, cancelButton);

            this.DownloadRadioButton.Enabled = layer.SourceUrls != null && layer.SourceUrls.Count > 0;
            if (this.DownloadRadioButton.Enabled)
                this.DownloadRadioButton.Checked = true;
            else
                this.SearchDiskRadioButton.Checked = true;
        }

        public ErrorResolution Resolution
        {
            get
            {
                if (this.RemoveRadioButton.Checked)
                    return ErrorResolution.Remove;
                if (this.DownloadRadioButton.Checked)
                    return ErrorResolution.Download;
                return ErrorResolution.SearchDisk;
            }
        }
    }
}
