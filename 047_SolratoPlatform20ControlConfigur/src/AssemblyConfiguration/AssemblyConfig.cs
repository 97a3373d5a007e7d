/*
 * Loads XML configuration files and keeps one parsed instance per assembly in a shared,
 * thread-safe cache. GetConfiguration returns the cached instance when there is one; otherwise it
 * locates and loads a file or reads a stream. RefreshConfiguration always builds a fresh instance
 * and replaces the cache entry. The public static methods capture the caller with
 * Assembly.GetCallingAssembly and pass it to private helpers, which load and cache the
 * configuration, so each assembly gets its own entry.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;

namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
    public class AssemblyConfig : TypedConfigFile
    {
        /// <summary>
        /// Keyed by assembly and shared by all callers across threads. If two threads miss the
        /// cache at the same time, both may load, and the later AddOrUpdate wins.
        /// </summary>
        private static readonly ConcurrentDictionary<Assembly, AssemblyConfig> ConfigurationsCache = new ConcurrentDictionary<Assembly, AssemblyConfig>();

        public AssemblyConfig(Stream stream) : base(new XmlConfigFile(stream))
        {
            ConfigurationConverters.AddConverters(Converters);
        }

        public AssemblyConfig(string configFile) : base(new XmlConfigFile(configFile))
        {
            ConfigurationConverters.AddConverters(Converters);
        }

        /// <summary>
        /// Only this constructor can skip registering the standard string converters, which leaves
        /// Converters as the base class set it up.
        /// </summary>
        public AssemblyConfig(string xml, bool addConverters) : base(XmlConfigFile.CreateFromXml(xml))
        {
            if (addConverters)
            {
                ConfigurationConverters.AddConverters(Converters);
            }
        }

        public static AssemblyConfig GetConfiguration()
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            if (ConfigurationsCache.TryGetValue(assembly, out AssemblyConfig returnConfiguration))
            {
                return returnConfiguration;
            }

            string configFileLocation = GetConfigFileFromAssemblyLocation(assembly);

            return RefreshConfiguration(configFileLocation, assembly);
        }

        public static AssemblyConfig GetConfiguration(Assembly assembly)
        {
            if (ConfigurationsCache.TryGetValue(assembly, out AssemblyConfig returnConfiguration))
            {
                return returnConfiguration;
            }

            string configFileLocation = GetConfigFileFromAssemblyLocation(assembly);

            return RefreshConfiguration(configFileLocation, assembly);
        }

        public static AssemblyConfig GetConfiguration(Stream stream)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            // When an entry is already cached it is returned, and the stream is not read at all.
            if (ConfigurationsCache.ContainsKey(assembly))
            {
                return ConfigurationsCache[assembly];
            }

            return RefreshConfiguration(stream, assembly);
        }

        public static AssemblyConfig RefreshConfiguration()
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            // Reloads from the cached instance's FilePath if the assembly already has an entry,
            // and from the default location otherwise.
            string configFileLocation = ConfigurationsCache.ContainsKey(assembly) ? ConfigurationsCache[assembly].FilePath : GetConfigFileFromAssemblyLocation(assembly);

            return RefreshConfiguration(configFileLocation, assembly);
        }

        public static AssemblyConfig RefreshConfiguration(string filePath)
        {
            // The caller is captured here because inside the private helper GetCallingAssembly
            // would report this class's own assembly instead.
            return RefreshConfiguration(filePath, Assembly.GetCallingAssembly());
        }
        
        public static AssemblyConfig RefreshConfiguration(Stream stream)
        {
            return RefreshConfiguration(stream, Assembly.GetCallingAssembly());
        }

        private static AssemblyConfig RefreshConfiguration(string configFileLocation, Assembly assembly)
        {
            AssemblyConfig config = new AssemblyConfig(configFileLocation);

            // The update delegate ignores the old value, so an existing entry is replaced by the
            // new instance.
            ConfigurationsCache.AddOrUpdate(assembly, config, (asm, cfg) => config);

            return config;
        }

        private static AssemblyConfig RefreshConfiguration(Stream stream, Assembly assembly)
        {
            AssemblyConfig config = new AssemblyConfig(stream);

            ConfigurationsCache.AddOrUpdate(assembly, config, (asm, cfg) => config);

            return config;
        }
        
        private static string GetConfigFileFromAssemblyLocation(Assembly assembly)
        {
            // The first candidate sits beside the assembly, e.g. bin/Lib.dll becomes
            // bin/Lib.dll.config.
            string configFileLocation = assembly.Location + ".config";
            if (File.Exists(configFileLocation))
            {
                return configFileLocation;
            }

            // Falls back to the same file name in the application base directory.
            configFileLocation = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(configFileLocation));
            if (File.Exists(configFileLocation))
            {
                return configFileLocation;
            }

            // The last resort uses the Windows Forms startup path, and this path is returned
            // without an existence check.
            configFileLocation = Path.Combine(System.Windows.Forms.Application.StartupPath, Path.GetFileName(configFileLocation));
            return configFileLocation;
        }
    }
}
