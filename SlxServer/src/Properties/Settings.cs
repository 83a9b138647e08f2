namespace SlxServer.Properties
{
    /// <summary>
    /// SlxServer's user settings; the defaults match app.config.
    /// </summary>
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance, wrapped by Synchronized so that threads reading and writing
        /// settings take a common lock.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default {
            get { return defaultInstance; }
        }

        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue("")]
        public string IpAddress {
            get { return (string)this["IpAddress"]; }
            set { this["IpAddress"] = value; }
        }

        /// <summary>
        /// User-scoped, so a changed port goes to the user's own config file, and only when Save is
        /// called.
        /// </summary>
        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue("11000")]
        public int Port {
            get { return (int)this["Port"]; }
            set { this["Port"] = value; }
        }

        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue("True")]
        public bool UpdateSettings {
            get { return (bool)this["UpdateSettings"]; }
            set { this["UpdateSettings"] = value; }
        }
    }
}
