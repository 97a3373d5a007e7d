using System;
using System.Collections.Generic;
using System.Linq;

namespace InstrumentSimulator.Model
{
    /// <summary>
    /// A class to hold debug settings
    /// </summary>
    public class DebugModel
    {
        /// <summary>
        /// Keys compare case-insensitively, so "Foo" and "foo" name the same setting and the first
        /// spelling used is kept as the stored Key.
        /// </summary>
        private readonly Dictionary<string, DebugSetting> _settings = new Dictionary<string, DebugSetting>(StringComparer.OrdinalIgnoreCase);

        public DebugModel()
        {
        }

        /// <summary>
        /// Update boolean-valued state by key, creating it if it does not already exist
        /// </summary>
        /// <param name="key">setting key</param>
        /// <param name="value">bool value</param>
        public void UpdateSetting(string key, bool value)
        {
            DebugSetting setting;
            // An existing entry is updated in place and keeps its original SettingType, so a bool
            // update on a tray-valued key stores a bool under LoadedTray and a later ToggleValue
            // cast will throw.
            if (_settings.TryGetValue(key, out setting))
                setting.Value = value;
            else
                _settings[key] = new DebugSetting(key, value);
        }

        /// <summary>
        /// Update TrayInSampleCompartment-valued state by key, creating it if it does not already exist
        /// </summary>
        /// <param name="key">setting key</param>
        /// <param name="value">TrayInSampleCompartment value</param>
        public void UpdateSetting(string key, TrayInSampleCompartment value)
        {
            DebugSetting setting;
            if (_settings.TryGetValue(key, out setting))
                setting.Value = value;
            else
                _settings[key] = new DebugSetting(key, value);
        }

        /// <summary>
        /// Get the current settings for debugging on the UI
        /// </summary>
        /// <returns>settings ordered by key</returns>
        public IEnumerable<DebugSetting> GetSettings()
        {
            // Ordering is by the stored key with the default string comparer, giving a stable
            // display order independent of insertion order.
            return _settings.Values.OrderBy(v => v.Key).Select(v => v);
        }
    }
}
