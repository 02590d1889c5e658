/*
 * Generated settings holding two web service URLs, read through one shared default instance. When
 * configuration supplies no value, each URL falls back to its attribute default.
 */
namespace ToolbarLib.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so concurrent access to settings is serialized, and
        /// Default always returns this wrapper.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Application-scoped, so the value comes from the application configuration and the
        /// property has no setter.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://toolbar.example/toolbar.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string ToolbarLib_Toolbar_Webservice_EvroNo {
            get {
                // The indexer key must match the property name exactly, or the lookup fails at run
                // time.
                return ((string)(this["ToolbarLib_Toolbar_Webservice_EvroNo"]));
            }
        }
        
        /// <summary>
        /// The WebServiceUrl special setting marks this value as the endpoint URL for a web service
        /// proxy.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://toolbar.example/suggest/toolbarsuggest.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string ToolbarLib_Toolbar_Suggest_Webservice_Service1 {
            get {
                return ((string)(this["ToolbarLib_Toolbar_Suggest_Webservice_Service1"]));
            }
        }
    }
}
