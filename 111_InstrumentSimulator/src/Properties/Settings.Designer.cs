namespace InstrumentSimulator.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowSimulatorConsoleWindow {
            get {
                return ((bool)(this["ShowSimulatorConsoleWindow"]));
            }
            set {
                this["ShowSimulatorConsoleWindow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("90")]
        public int SimulatorAcceleration {
            get {
                return ((int)(this["SimulatorAcceleration"]));
            }
            set {
                this["SimulatorAcceleration"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("70:8")]
        public string SimulatedExitCode {
            get {
                return ((string)(this["SimulatedExitCode"]));
            }
            set {
                this["SimulatedExitCode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("73:0:387,80:0:117,9014:0:24")]
        public string StartupExitCodeList {
            get {
                return ((string)(this["StartupExitCodeList"]));
            }
            set {
                this["StartupExitCodeList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SaveStateBetweenSessions {
            get {
                return ((bool)(this["SaveStateBetweenSessions"]));
            }
            set {
                this["SaveStateBetweenSessions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CloseChipHatchAutomatically {
            get {
                return ((bool)(this["CloseChipHatchAutomatically"]));
            }
            set {
                this["CloseChipHatchAutomatically"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int BufferSelectorOption {
            get {
                return ((int)(this["BufferSelectorOption"]));
            }
            set {
                this["BufferSelectorOption"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsOsVersionValid {
            get {
                return ((bool)(this["IsOsVersionValid"]));
            }
            set {
                this["IsOsVersionValid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Solrato1sPlus")]
        public string InstrumentType {
            get {
                return ((string)(this["InstrumentType"]));
            }
            set {
                this["InstrumentType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0.1")]
        public string SimulatorAddress {
            get {
                return ((string)(this["SimulatorAddress"]));
            }
            set {
                this["SimulatorAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ReagA")]
        public global::InstrumentSimulator.Series1Rack RackOnUpperShelf {
            get {
                return ((global::InstrumentSimulator.Series1Rack)(this["RackOnUpperShelf"]));
            }
            set {
                this["RackOnUpperShelf"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ReagA")]
        public global::InstrumentSimulator.Series1Rack RackOnLowerShelf {
            get {
                return ((global::InstrumentSimulator.Series1Rack)(this["RackOnLowerShelf"]));
            }
            set {
                this["RackOnLowerShelf"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool LockAndChangeRackAutomatically {
            get {
                return ((bool)(this["LockAndChangeRackAutomatically"]));
            }
            set {
                this["LockAndChangeRackAutomatically"] = value;
            }
        }
    }
}
