namespace MasterPlexPlus.Properties
{
    /// <summary>
    /// The program's user settings, kept per user between starts.
    /// </summary>
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Opens the tutorial of the product after a file is opened.
        /// </summary>
        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool AutoWizard
        {
            get { return ((bool)(this["AutoWizard"])); }
            set { this["AutoWizard"] = value; }
        }
    }
}
