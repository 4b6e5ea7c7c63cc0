namespace Solrenia.Core.RDPClient.Properties
{
    /// <summary>
    /// Application settings from Properties/Settings.settings.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance =
            (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>
        /// File name of the SQLite data store under LocalApplicationData.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSetting]
        [global::System.Configuration.DefaultSettingValue("SolreniaRDPClient.db")]
        public string DatabaseName => (string)this["DatabaseName"];
    }
}
