namespace EmailAlert.Properties
{
    /// <summary>
    /// The e-mail template and SMTP server, saved per user.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// The one shared instance is wrapped by Synchronized so its values can be read and set
        /// from more than one thread.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono's settings provider writes a value that was never set as empty; setting each one
        /// first keeps the defaults in the saved file.
        /// </summary>
        public override void Save()
        {
            foreach (System.Configuration.SettingsProperty p in Properties)
                this[p.Name] = this[p.Name];
            // The loop has to run before base.Save, or the reassigned values are not written.
            base.Save();
        }

        /// <summary>
        /// The empty default makes MailAddress throw when sending, so an alert cannot be mailed
        /// until a sender is entered.
        /// </summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string EmailFrom
        {
            get { return (string)this["EmailFrom"]; }
            set { this["EmailFrom"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string EmailTo
        {
            get { return (string)this["EmailTo"]; }
            set { this["EmailTo"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("Alert: {PerimeterName}")]
        public string EmailSubject
        {
            get { return (string)this["EmailSubject"]; }
            set { this["EmailSubject"] = value; }
        }

        /// <summary>
        /// Placeholders are replaced by exact, case-sensitive match; a misspelled one stays in the
        /// text as typed.
        /// </summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("Perimeter {PerimeterName} was breached by {LayerName} on {Date} at {Time}, {DistanceInMiles} miles {BearingInCompass} of its center.\r\n\r\n{AllFields}")]
        public string EmailBody
        {
            get { return (string)this["EmailBody"]; }
            set { this["EmailBody"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("127.0.0.1")]
        public string SMTPServer
        {
            get { return (string)this["SMTPServer"]; }
            set { this["SMTPServer"] = value; }
        }

        /// <summary>
        /// The port is text here and is parsed with int.Parse only when an alert is sent.
        /// </summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("25")]
        public string SMTPPort
        {
            get { return (string)this["SMTPPort"]; }
            set { this["SMTPPort"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool SMTPUseSSL
        {
            get { return (bool)this["SMTPUseSSL"]; }
            set { this["SMTPUseSSL"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string SMTPUsername
        {
            get { return (string)this["SMTPUsername"]; }
            set { this["SMTPUsername"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string SMTPPassword
        {
            get { return (string)this["SMTPPassword"]; }
            set { this["SMTPPassword"] = value; }
        }

        /// <summary>
        /// This stays false until set; while it is false, every alert opens the settings instead of
        /// sending mail.
        /// </summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool SettingsEntered
        {
            get { return (bool)this["SettingsEntered"]; }
            set { this["SettingsEntered"] = value; }
        }
    }
}
