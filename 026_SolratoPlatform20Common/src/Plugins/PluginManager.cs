/*
 * Runs one action on each enabled plugin of a fixed set and isolates failures: an exception from
 * one plugin, including from its IsEnabled check, is logged and the loop moves on to the next.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Common.Plugins
{
    public class PluginManager<TPlugin> where TPlugin : IPlugin
    {
        /// <summary>
        /// Kept as given; the sequence is enumerated again on every Enact call.
        /// </summary>
        private IEnumerable<TPlugin> Plugins { get; }

        private ILogger Logger { get; }

        public PluginManager(IEnumerable<TPlugin> plugins)
        {
            Plugins = plugins;
            Logger = LogManager.GetLogger<PluginManager<TPlugin>>(this);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Enact(PluginAction<TPlugin> action)
        {
            foreach (var plugin in Plugins)
            {
                try
                {
                    if (plugin.IsEnabled)
                    {
                        action(plugin);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
        }
    }
}
