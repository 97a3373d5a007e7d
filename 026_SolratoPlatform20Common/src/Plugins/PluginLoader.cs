/*
 * In its constructor, loads MEF exports of TPlugin from each immediate subfolder of a plugins
 * folder and keeps them in a list exposed by LoadedPlugins and PluginCount. Load errors are
 * logged, never thrown, so a caller gets whatever was loaded before the failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Common.Plugins
{
    public sealed class PluginLoader<TPlugin> : IDisposable
    {
        /// <summary>
        /// Each subfolder gets its own container; this field keeps the one built last, which
        /// Dispose releases.
        /// </summary>
        private CompositionContainer _pluginContainer;
        private readonly List<TPlugin> _items = new List<TPlugin>();
        private readonly ILogger _logger;

        public int PluginCount => _items.Count;
        public IEnumerable<TPlugin> LoadedPlugins => _items;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PluginLoader(string pluginsFolder)
        {
            _logger = LogManager.GetLogger<PluginLoader<TPlugin>>(this);
            try
            {
                InitializePlugins(pluginsFolder);
            }
            catch (ReflectionTypeLoadException ex)
            {
                _logger.Error(ex);

                // Names the first entry of Types with a non-blank full name, skipping null
                // entries, or #Unknown when there is none.
                var typeName = (ex.Types.FirstOrDefault(t => !string.IsNullOrWhiteSpace(t?.FullName ?? string.Empty)))?.FullName ?? "#Unknown";
#pragma warning disable CA1305 // Specify IFormatProvider
                var message = FormattableString.Invariant($"Failed to load Plugin: {typeName}\r\n");
#pragma warning restore CA1305 // Specify IFormatProvider
                _logger.Error(message);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        private void InitializePlugins(string pluginsFolder)
        {
            // Only direct subfolders are scanned, so assemblies lying in pluginsFolder itself are
            // not cataloged. A missing folder throws here and ends up in the general catch.
            var directoryNames = Directory.EnumerateDirectories(pluginsFolder);
            foreach (var directoryName in directoryNames)
            {
                var catalog = new DirectoryCatalog(directoryName);
                _pluginContainer = new CompositionContainer(catalog);

                var plugins = _pluginContainer.GetExportedValues<TPlugin>();
                foreach (var plugin in plugins)
                {
#pragma warning disable CA1305 // Specify IFormatProvider
                    _logger.Info(FormattableString.Invariant($"Loading plugin: {plugin.GetType().Name}"));
#pragma warning restore CA1305 // Specify IFormatProvider
                    // Plugins from earlier folders stay in the list when a later folder throws,
                    // since the exception leaves the loop.
                    _items.Add(plugin);
                }
            }
        }

        public void Dispose()
        {
            _pluginContainer?.Dispose();
        }
    }
}
