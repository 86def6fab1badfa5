/*
 * Shows a usage message when run with no arguments, answers "/settings" with a notice, and
 * otherwise parses "/name:value" switches into alert values that it hands to a modal AlertForm.
 * Unknown switches are ignored, and a repeated switch overwrites the earlier value. Any switch
 * left out keeps its default.
 */
using System;
using System.Windows;

namespace Popup_Alert
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            // Visual styles are enabled before any message box or form is created, so every window
            // gets the themed look.
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            if (args.Length == 0)
            {
                //NO ARGUMENTS
                System.Windows.Forms.MessageBox.Show("INSTRUCTIONS:\n\nLoad settings:\n     PopupAlert.EXE /settings" + 
                    "\n\nDisplay alert:\n     PopupAlert.EXE /time:[time]  /perimeter:[perimeter name]  /center:[long,lat]  /layer:[layer name]" + 
                    "\n                               /distance:[distance]  /bearing:[bearing]  /fields:[field1=value1&field2=value2...]" + 
                    "\n\n\nNOTE: All coordinate values use decimal-degree format (DD.DDDDD)", "Popup Alert for BrameRo");
                return;
            }
            else if (args[0] == "/settings")
            {
                //LOAD SETTINGS
                System.Windows.Forms.MessageBox.Show("There are no settings for this action.");
                return;
            }
            else
            {
                //TRIGGER AN ALERT
                DateTime time = DateTime.MinValue;
                // These defaults reach AlertForm for any switch not given, for example a time of
                // DateTime.MinValue or a center of 0,0.
                string perimeter = "";
                string map_layer = "";
                double long_center = 0;
                double lat_center = 0;
                double distance = 0;
                double bearing = 0;
                string fields = "";

                foreach (string a in args)
                {
                    // Each argument splits at its first colon only, so values that contain
                    // colons (times, fields) stay whole.
                    string[] parameter = a.Split(new char[] { ':' }, 2);

                    // An argument with no colon, such as a bare "/settings" after the first
                    // position, yields one part and is skipped.
                    if (parameter.Length >= 2)
                    {
                        switch (parameter[0])
                        {
                            case "/time":
                                // Parsing follows the current culture, and unreadable text throws
                                // out of Main.
                                time = DateTime.Parse(parameter[1]);
                                break;
                            case "/perimeter":
                                perimeter = parameter[1];
                                break;
                            case "/center":
                                // Longitude comes first: "/center:-122.5,45.2" sets long_center to
                                // -122.5 and lat_center to 45.2.
                                string[] temp = parameter[1].Split(',');
                                long_center = Double.Parse(temp[0]);
                                lat_center = Double.Parse(temp[1]);
                                break;
                            case "/layer":
                                map_layer = parameter[1];
                                break;
                            case "/distance":
                                distance = Double.Parse(parameter[1]);
                                break;
                            case "/bearing":
                                bearing = Double.Parse(parameter[1]);
                                break;
                            case "/fields":
                                // The "field=value&..." list is stored unsplit and passed as one
                                // string.
                                fields = parameter[1];
                                break;
                        }
                    }
                }

                AlertForm x = new AlertForm(time, perimeter, long_center, lat_center, map_layer, distance, bearing, fields);

                // ShowDialog blocks until the form closes, after which Main returns and the
                // process ends.
                x.ShowDialog();

            }

        }
    }
}
