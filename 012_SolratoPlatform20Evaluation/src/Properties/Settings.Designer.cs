namespace Solrato.Platform20.Evaluation.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.5.0.0")]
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
        public bool HideLicenseAgreementOnStartup {
            get {
                return ((bool)(this["HideLicenseAgreementOnStartup"]));
            }
            set {
                this["HideLicenseAgreementOnStartup"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection FolderBrowserLastPaths {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["FolderBrowserLastPaths"]));
            }
            set {
                this["FolderBrowserLastPaths"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".json")]
        public string DefaultExtensionForXmlOrJsonExport {
            get {
                return ((string)(this["DefaultExtensionForXmlOrJsonExport"]));
            }
            set {
                this["DefaultExtensionForXmlOrJsonExport"] = value;
            }
        }
    }
}
