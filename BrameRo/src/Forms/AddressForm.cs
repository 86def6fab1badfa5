using System;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using BrameRo.Properties;
using BrameRo.Utilities;

namespace BrameRo.Forms
{
    /// <summary>
    /// Asks for an address and looks it up at the address-lookup service (Settings.GeocodeUrl,
    /// answering &lt;location&gt;&lt;latitude/&gt;&lt;longitude/&gt;&lt;/location&gt;, or 404 when
    /// unknown). The dialog closes with OK only once the address was found.
    /// </summary>
    public class AddressForm : Form
    {
        private TextBox AddressTextBox;
        private double _latitude;
        private double _longitude;

        public AddressForm()
        {
            DialogLayout.AddLabel(this, "Address, city or place:", 12, 15);
            this.AddressTextBox = DialogLayout.AddTextBox(this, 12, 34, 296);
            Button findButton = DialogLayout.AddButton(this, "Find", 152, 68, 75, new EventHandler(this.FindButton_Click));
            Button cancelButton = DialogLayout.AddButton(this, "Cancel", 233, 68, 75, null);
            DialogLayout.SetUpDialog(this, "Find Address", 320, 103, findButton, cancelButton);
        }

        public double Latitude
        {
            get { return _latitude; }
        }

        public double Longitude
        {
            get { return _longitude; }
        }

        /// <summary>
        /// Looks the address up and keeps its position. False when the service does not know it;
        /// any other failure (no answer, a bad answer) throws.
        /// </summary>
        public bool LookupAddress(string address)
        {
            string answer;
            try
            {
                using (WebClient client = new WebClient())
                {
                    // The address is trimmed and escaped before it goes into the GeocodeUrl
                    // template, so spaces, '&' or '#' in it stay inside the query value.
                    answer = client.DownloadString(String.Format(Settings.Default.GeocodeUrl, Uri.EscapeDataString(address.Trim())));
                }
            }
            catch (WebException ex)
            {
                // Only an HTTP 404 counts as "not found". A timeout or name-resolution failure has
                // no response, so it is rethrown like any other error.
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                    return false;
                throw;
            }

            XmlDocument doc = new XmlDocument();
            // Without a resolver, a DOCTYPE or external reference in the answer is not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(answer);
            // Invariant culture, so "47.5" parses the same on a machine whose culture writes
            // decimals with a comma. If an element is missing, the lookup throws, and the caller
            // reports that as a failure.
            _latitude = Double.Parse(doc.SelectSingleNode("location/latitude").InnerText, CultureInfo.InvariantCulture);
            _longitude = Double.Parse(doc.SelectSingleNode("location/longitude").InnerText, CultureInfo.InvariantCulture);
            return true;
        }

        private void FindButton_Click(object sender, EventArgs e)
        {
            string address = this.AddressTextBox.Text.Trim();
            if (address.Length == 0)
            {
                MessageBox.Show(this, "Please enter an address.", "Find Address");
                this.AddressTextBox.Focus();
                return;
            }

            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (!LookupAddress(address))
                {
                    MessageBox.Show(this, "The address \"" + address + "\" could not be found.", "Find Address");
                    this.AddressTextBox.SelectAll();
                    this.AddressTextBox.Focus();
                    return;
                }
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error looking up an address:", ex));
                MessageBox.Show(this, "The address lookup is not available right now. Please try again later.", "Find Address");
                return;
            }
            finally
            {
                // This runs on every path, including the early returns inside the try.
                this.Cursor = Cursors.Default;
            }

            // Reached only after a successful lookup, so Latitude and Longitude are set whenever
            // the result is OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
