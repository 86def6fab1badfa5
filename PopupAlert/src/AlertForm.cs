using System;
using System.Drawing;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BrameRo.Tests")]

namespace Popup_Alert
{
    /// <summary>
    /// Shows one perimeter alert: when, where, what, and the fields of the shape that breached it.
    /// </summary>
    public class AlertForm : Form
    {
        internal ListView DetailsListView;

        public AlertForm(DateTime time, string perimeter, double lonCenter, double latCenter, string layer, double distance, double bearing, string fields)
        {
            Text = "Perimeter Alert: " + perimeter;
            ClientSize = new Size(420, 320);
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;

            DetailsListView = new ListView();
            DetailsListView.View = View.Details;
            DetailsListView.FullRowSelect = true;
            DetailsListView.Columns.Add("Name", 130);
            DetailsListView.Columns.Add("Value", 260);
            DetailsListView.SetBounds(10, 10, 400, 265);
            DetailsListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            // The time is treated as UTC whatever its Kind, and it is shown in local time.
            AddDetail("Time", DateTime.SpecifyKind(time, DateTimeKind.Utc).ToLocalTime().ToString());
            AddDetail("Perimeter", perimeter);
            AddDetail("Layer", layer);
            // Latitude is shown first although the constructor takes longitude first.
            AddDetail("Center", latCenter.ToString("0.00000") + ", " + lonCenter.ToString("0.00000"));
            AddDetail("Distance", distance.ToString("0.0") + " miles");
            AddDetail("Bearing", bearing.ToString("0") + "°");
            // This uses the same name=value and '&' format as the e-mail's field list; empty names
            // are skipped.
            foreach (string pair in fields.Split('&'))
            {
                string[] nv = pair.Split(new char[] { '=' }, 2);
                if (nv[0] != "")
                    AddDetail(nv[0], nv.Length > 1 ? nv[1] : "");
            }

            Button closeButton = new Button();
            closeButton.Text = "Close";
            closeButton.SetBounds(330, 285, 80, 25);
            closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            closeButton.Click += delegate { Close(); };
            // The button is both the accept and the cancel button, so Enter and Escape both close
            // the form.
            AcceptButton = closeButton;
            CancelButton = closeButton;

            Controls.Add(DetailsListView);
            Controls.Add(closeButton);
        }

        void AddDetail(string name, string value)
        {
            DetailsListView.Items.Add(new ListViewItem(new string[] { name, value }));
        }
    }
}
