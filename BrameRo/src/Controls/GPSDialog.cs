/*
 * Shows live GPS readings from an NMEA interpreter in one of five views: compass, speedometer,
 * altimeter, satellites, or a combined grid of four small gauges. The designer puts the view
 * buttons in one option group, so checking one unchecks the last, and each CheckedChanged handler
 * shows or hides its own controls. Interpreter events drive the status label, which covers the
 * satellite signal bar and hides once connected. Status updates come only from an interpreter
 * assigned through GPSDevice, because the constructor subscribes to no events.
 */
using System;
using System.Windows.Forms;
using BrameRo.Utilities;

namespace BrameRo.Controls {
    public partial class GPSDialog : BrameRo.Controls.Dialog.DialogBase {
        public GPSDialog() {
            InitializeComponent();
        }

        /// <summary>
        /// Gives callers outside the interpreter's events a way to show the error state; unlike the
        /// exception handler, it logs nothing.
        /// </summary>
        public void SetConnectionError() {
            StatusLabel.Text = "Error.";
            StatusLabel.Visible = true;
        }

        public GeoFramework.Gps.Nmea.NmeaInterpreter GPSDevice {
            get { return _gpsDevice; }
            // The value must not be null, because the event subscriptions below dereference it
            // right away.
            set {
                _gpsDevice = value;
                _gpsDevice.Connecting += new GeoFramework.CancelableEventHandler(_gpsDevice_Connecting);
                _gpsDevice.Connected += new EventHandler(_gpsDevice_Connected);
                _gpsDevice.Disconnected += new EventHandler(_gpsDevice_Disconnected);
                _gpsDevice.ExceptionOccurred += new GeoFramework.ExceptionEventHandler(_gpsDevice_ExceptionOccurred);
            }
        }

        /// <summary>
        /// Logs the exception, then shows the same status text as SetConnectionError.
        /// </summary>
        private void _gpsDevice_ExceptionOccurred(object sender, GeoFramework.ExceptionEventArgs e) {
            ErrorUtility.LogError(e.Exception);

            StatusLabel.Text = "Error.";
            StatusLabel.Visible = true;
        }

        private void _gpsDevice_Disconnected(object sender, EventArgs e) {
            StatusLabel.Text = "GPS Disconnected.";
            StatusLabel.Visible = true;
        }

        /// <summary>
        /// Hiding the label reveals the satellite signal bar, which has the same location and size
        /// and sits behind it in z-order.
        /// </summary>
        private void _gpsDevice_Connected(object sender, EventArgs e) {
            StatusLabel.Text = "Connected.";
            StatusLabel.Visible = false;
        }

        private void _gpsDevice_Connecting(object sender, GeoFramework.CancelableEventArgs e) {
            StatusLabel.Text = "Connecting to GPS...";
            StatusLabel.Visible = true;
        }

        /// <summary>
        /// When the group moves to another view, this handler runs with Checked false and the newly
        /// checked button's handler sets the title, so the else branch leaves TitleText alone.
        /// </summary>
        private void CombinedButton_CheckedChanged(object sender, EventArgs e) {
            if (CombinedButton.Checked) {
                // Each of the four 85-pixel gauges fills one quadrant of the 175-pixel area used
                // by the single views.
                CombinedSpeedometerControl.Enabled = true;
                CombinedSpeedometerControl.Visible = true;

                CombinedCompassControl.Enabled = true;
                CombinedCompassControl.Visible = true;

                CombinedAltimeterControl.Enabled = true;
                CombinedAltimeterControl.Visible = true;

                CombinedSatellitesControl.Enabled = true;
                CombinedSatellitesControl.Visible = true;

                TitleText = "GPS - Combined";
            } else {
                CombinedSpeedometerControl.Enabled = false;
                CombinedSpeedometerControl.Visible = false;

                CombinedCompassControl.Enabled = false;
                CombinedCompassControl.Visible = false;

                CombinedAltimeterControl.Enabled = false;
                CombinedAltimeterControl.Visible = false;

                CombinedSatellitesControl.Enabled = false;
                CombinedSatellitesControl.Visible = false;
            }
        }

        private void SpeedometerButton_CheckedChanged(object sender, EventArgs e) {
            if (SpeedometerButton.Checked) {
                SpeedometerControl.Enabled = true;
                SpeedometerControl.Visible = true;
                TitleText = "GPS - Speedometer";
            } else {
                SpeedometerControl.Enabled = false;
                SpeedometerControl.Visible = false;
            }
        }

        private void CompassButton_CheckedChanged(object sender, EventArgs e) {
            if (CompassButton.Checked) {
                CompassControl.Enabled = true;
                CompassControl.Visible = true;
                TitleText = "GPS - Compass";
            } else {
                CompassControl.Enabled = false;
                CompassControl.Visible = false;
            }
        }

        private void SatellitesButton_CheckedChanged(object sender, EventArgs e) {
            if (SatellitesButton.Checked) {
                SatellitesControl.Enabled = true;
                SatellitesControl.Visible = true;
                TitleText = "GPS - Satellites";
            } else {
                SatellitesControl.Enabled = false;
                SatellitesControl.Visible = false;
            }
        }

        private void AltimeterButton_CheckedChanged(object sender, EventArgs e) {
            if (AltimeterButton.Checked) {
                AltimeterControl.Enabled = true;
                AltimeterControl.Visible = true;
                TitleText = "GPS - Altimeter";
            } else {
                AltimeterControl.Enabled = false;
                AltimeterControl.Visible = false;
            }
        }

        /// <summary>
        /// Child controls cover the dialog, so the pointer can enter a child without the dialog
        /// raising MouseEnter; every child forwards here to run the base dialog's handler.
        /// </summary>
        private void buttonX1_MouseEnter(object sender, EventArgs e) {
            DialogBase_MouseEnter(sender, e);
        }
    }
}
