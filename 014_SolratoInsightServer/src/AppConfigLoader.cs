using System;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace Solrato.Insight.Server
{
    /// <summary>
    /// Switches the process's app config to another file, so ConfigurationManager reads that file
    /// from then on. The cached configuration is dropped by reflection: .NET Framework keeps it in
    /// ConfigurationManager and ClientConfigPaths, Mono in its client configuration system.
    /// </summary>
    internal static class AppConfigLoader
    {
        private const BindingFlags NonPublicStatic = BindingFlags.NonPublic | BindingFlags.Static;
        private const BindingFlags NonPublicInstance = BindingFlags.NonPublic | BindingFlags.Instance;

        public static void Change(string configFilePath)
        {
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", configFilePath);

            // .NET Framework
            typeof(ConfigurationManager).GetField("s_initState", NonPublicStatic)?.SetValue(null, 0);
            typeof(ConfigurationManager).GetField("s_configSystem", NonPublicStatic)?.SetValue(null, null);
            typeof(ConfigurationManager).Assembly.GetTypes()
                .FirstOrDefault(t => t.FullName == "System.Configuration.ClientConfigPaths")?
                .GetField("s_current", NonPublicStatic)?.SetValue(null, null);

            // Mono reads the file name from the domain's own setup and caches the opened file.
            if (typeof(AppDomain).GetProperty("SetupInformationNoCopy", NonPublicInstance)?.GetValue(AppDomain.CurrentDomain) is AppDomainSetup setup)
            {
                setup.ConfigurationFile = configFilePath;
            }
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", NonPublicStatic)?.GetValue(null);
            configSystem?.GetType().GetField("cfg", NonPublicInstance)?.SetValue(configSystem, null);
        }
    }
}
