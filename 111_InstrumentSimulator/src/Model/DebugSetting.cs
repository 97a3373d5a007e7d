namespace InstrumentSimulator.Model
{
    /// <summary>
    /// One named debug value whose runtime type is fixed by the constructor used; SettingType
    /// decides how ToggleValue casts Value.
    /// </summary>
    public class DebugSetting
    {
        /// <summary>
        /// Key is the unique string that will be used on StatusData() command: DEBUG:key=value
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Value is the current value and type of the setting
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// SettingType is the type of the value, matched member of DebugSettingType
        /// </summary>
        public DebugSettingType SettingType { get; private set; }

        /// <summary>
        /// Constructor for all boolean-valued debug settings
        /// </summary>
        /// <param name="key">setting keyname</param>
        /// <param name="value">bool value</param>
        public DebugSetting(string key, bool value)
        {
            Key = key;
            Value = value;
            SettingType = DebugSettingType.Boolean;
        }

        /// <summary>
        /// Constructor for all TrayInSampleCompartment-valued debug settings
        /// </summary>
        /// <param name="key">setting keyname</param>
        /// <param name="value">TrayInSampleCompartment value</param>
        public DebugSetting(string key, TrayInSampleCompartment value)
        {
            Key = key;
            Value = value;
            SettingType = DebugSettingType.LoadedTray;
        }

        /// <summary>
        /// Toggle setting in UI views
        /// </summary>
        public void ToggleValue()
        {
            switch (SettingType)
            {
                case DebugSettingType.Boolean:
                    // Value must still hold a bool here; a different object type throws
                    // InvalidCastException.
                    Value = (!(bool)Value);
                    break;
                case DebugSettingType.LoadedTray:
                    var trayInSampleCompartment = (TrayInSampleCompartment) Value;
                    // Cycles through the enum in numeric order and wraps from Lower back to
                    // Undefined; this relies on Lower being the last member and on the members
                    // being consecutive integers.
                    if (trayInSampleCompartment == TrayInSampleCompartment.Lower)
                        trayInSampleCompartment = TrayInSampleCompartment.Undefined;
                    else
                        trayInSampleCompartment = (TrayInSampleCompartment) (((int) trayInSampleCompartment) + 1);
                    Value = trayInSampleCompartment;
                    break;
            }
        }

        /// <summary>
        /// Format setting as a key=value string for debugging
        /// </summary>
        public override string ToString()
        {
            // Value is formatted with its own ToString, so a bool prints as True or False and a
            // tray as its enum name.
            return $"{Key}={Value}";
        }
    }
}
