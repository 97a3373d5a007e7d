// Application settings of the aim-for configuration (the shipped Settings.settings was missing);
// defaults follow the fixed values AimForConfiguration uses in its other constructors.
namespace Solrato.Platform20.Control.Immobilization.Properties {

    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        /// <summary>
        /// Synchronized wraps the one shared instance for thread-safe access, and Default hands out
        /// only that instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default => defaultInstance;

        /// <summary>
        /// Application-scoped settings are read-only at run time. When the configuration file gives
        /// no value, the DefaultSettingValue text is converted to the property type, so this
        /// property reads 0.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AcceptedTargetLevelDifference => (int)this["AcceptedTargetLevelDifference"];

        /// <summary>
        /// The indexer returns object, so each cast must match the property's declared type; a
        /// mismatch would throw on read.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double MaxPulseVolumeIncreaseFactor => (double)this["MaxPulseVolumeIncreaseFactor"];

        /// <summary>
        /// The default applies when the configuration file gives no value, so this reads 20.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int MaxPulseCount => (int)this["MaxPulseCount"];

        /// <summary>
        /// The default applies when the configuration file gives no value, so this reads 1.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int MinPulseVolume => (int)this["MinPulseVolume"];

        /// <summary>
        /// The default applies when the configuration file gives no value, so this reads 100.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int MaxPulseVolume => (int)this["MaxPulseVolume"];

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double SafetyFactor => (double)this["SafetyFactor"];

        /// <summary>
        /// This is the only default with a fraction, 0.75, and it is read as a double.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.75")]
        public double MinTargetLevelFactor => (double)this["MinTargetLevelFactor"];

        /// <summary>
        /// The default applies when the configuration file gives no value, so this reads 100.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int MaxLigandVolume => (int)this["MaxLigandVolume"];
    }
}
