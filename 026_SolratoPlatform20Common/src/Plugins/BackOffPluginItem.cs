/*
 * Wraps a listener plugin with a progressive back-down: a notification goes through only while the
 * wrapper and the plugin are both enabled and no pause is running.
 */
using System;

namespace Solrato.Platform20.Common.Plugins
{
    public class BackOffPluginItem<TPlugin, TData> : IListenerPlugin<TData>, IPlugin where TPlugin : IListenerPlugin<TData>
    {
        public BackOffPluginItem(TPlugin plugin, IProgressiveBackDown backDown)
        {
            Plugin = plugin;
            BackDown = backDown;
        }

        private IProgressiveBackDown BackDown { get; }
        private TPlugin Plugin { get; }
        public bool IsPluginEnabled => Plugin.IsEnabled;

        public void NotifyPlugin(TData data)
        {
            if (!IsEnabled || !IsPluginEnabled || BackDown.IsInBackDownState)
            {
                return;
            }

            try
            {
                Plugin.NotifyPlugin(data);
                BackDown.Success();
            }
            catch (Exception)
            {
                BackDown.BackDown();
                // Rethrown after the back-down starts, so PluginManager.Enact still logs the
                // failure.
                throw;
            }
        }

        /// <summary>
        /// Defaults to false, so nothing is forwarded until a caller enables the wrapper.
        /// </summary>
        public bool IsEnabled { get; set; }
    }
}
