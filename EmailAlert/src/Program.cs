using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BrameRo.Tests")]

namespace EmailAlert
{
    static class Program
    {
        /// <summary>
        /// No arguments or /settings open the settings; an alert sends the e-mail, or opens the
        /// settings when they were never entered.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Alert arguments are ignored until the settings have been saved once, so a first
            // alert opens the dialog instead of mailing.
            if (args.Length == 0 || args[0] == "/settings" || !Properties.Settings.Default.SettingsEntered)
            {
                Application.Run(new SettingsForm());
                return;
            }

            try
            {
                SendAlert(ParseArguments(args), Properties.Settings.Default);
            }
            catch (Exception ex)
            {
                // Any failure ends here, whether from a bad /time, /distance or /bearing, the
                // port, an address or the SMTP server, and the alert is then not mailed.
                MessageBox.Show("The alert e-mail could not be sent:\n\n" + ex.Message, "Email Alert");
            }
        }

        /// <summary>
        /// The switches the main program passes (/time, /perimeter, /center, /layer, /threat,
        /// /distance, /bearing, /fields), each split at its first colon only.
        /// </summary>
        internal static Dictionary<string, string> ParseArguments(string[] args)
        {
            var alert = new Dictionary<string, string>();
            foreach (string a in args)
            {
                // Only the first colon splits, so "/time:12:30:00" keeps "12:30:00" whole. An
                // argument without a colon is dropped, and a repeated switch keeps its last value.
                string[] parameter = a.Split(new char[] { ':' }, 2);
                if (parameter.Length == 2)
                    alert[parameter[0]] = parameter[1];
            }
            return alert;
        }

        /// <summary>
        /// Replaces the variables the settings dialog offers. Distance arrives in miles and
        /// bearing in degrees clockwise from north.
        /// </summary>
        internal static string FillPlaceholders(string template, Dictionary<string, string> alert)
        {
            // The time is taken as UTC whatever its text says, and it is parsed with the current
            // culture.
            DateTime utc = DateTime.SpecifyKind(DateTime.Parse(Get(alert, "/time", DateTime.UtcNow.ToString())), DateTimeKind.Utc);
            DateTime local = utc.ToLocalTime();
            // A malformed number throws here rather than printing as zero.
            double miles = Double.Parse(Get(alert, "/distance", "0"));
            double bearing = Double.Parse(Get(alert, "/bearing", "0"));
            string[] compass = { "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW" };

            StringBuilder fields = new StringBuilder();
            // Fields are name=value pairs joined by '&'. Empty names are skipped and a pair
            // without '=' gets an empty value, so "a=1&&b" gives "a: 1" and "b: ".
            foreach (string pair in Get(alert, "/fields", "").Split('&'))
            {
                string[] nv = pair.Split(new char[] { '=' }, 2);
                if (nv[0] != "")
                    fields.AppendLine(nv[0] + ": " + (nv.Length > 1 ? nv[1] : ""));
            }

            return template
                .Replace("{Date}", local.ToShortDateString())
                .Replace("{Time}", local.ToShortTimeString())
                .Replace("{UtcDate}", utc.ToShortDateString())
                .Replace("{UtcTime}", utc.ToShortTimeString())
                .Replace("{PerimeterName}", Get(alert, "/perimeter", ""))
                .Replace("{LayerName}", Get(alert, "/layer", ""))
                .Replace("{DistanceInMiles}", miles.ToString("0.0"))
                .Replace("{DistanceInKilometers}", (miles * 1.609344).ToString("0.0"))
                .Replace("{DistanceInDegrees}", (miles / 69.047).ToString("0.000"))
                .Replace("{BearingInCompass}", compass[(int)Math.Round(((bearing % 360) + 360) % 360 / 22.5) % 16])
                .Replace("{BearingInDegrees}", bearing.ToString("0"))
                .Replace("{AllFields}", fields.ToString());
        }

        internal static void SendAlert(Dictionary<string, string> alert, Properties.Settings settings)
        {
            using (MailMessage mail = new MailMessage())
            {
                mail.From = new MailAddress(settings.EmailFrom);
                // Blank entries are skipped, so a trailing comma or doubled comma is harmless.
                foreach (string to in settings.EmailTo.Split(','))
                {
                    if (to.Trim() != "")
                        mail.To.Add(to.Trim());
                }
                mail.Subject = FillPlaceholders(settings.EmailSubject, alert);
                mail.Body = FillPlaceholders(settings.EmailBody, alert);

                // The port is kept as text and only parsed here, so a non-number fails at send
                // time.
                SmtpClient smtp = new SmtpClient(settings.SMTPServer, int.Parse(settings.SMTPPort));
                smtp.EnableSsl = settings.SMTPUseSSL;
                // An empty user name sends without credentials and the password is not used.
                if (settings.SMTPUsername != "")
                    smtp.Credentials = new NetworkCredential(settings.SMTPUsername, settings.SMTPPassword);
                smtp.Send(mail);
            }
        }

        static string Get(Dictionary<string, string> alert, string name, string missing)
        {
            string value;
            return alert.TryGetValue(name, out value) ? value : missing;
        }
    }
}
