/*
 * Sends one data item to every enabled plugin through Enact, where a plugin's failure is logged
 * and the rest still run.
 */
namespace Solrato.Platform20.Common.Plugins
{
    public class ListenerPluginManager<TPlugin, TData> : PluginManager<TPlugin> where TPlugin : IListenerPlugin<TData>
    {
        public ListenerPluginManager(System.Collections.Generic.IEnumerable<TPlugin> plugins) : base(plugins)
        {
        }

        public void NotifyPlugins(TData data)
        {
            Enact(a => a.NotifyPlugin(data));
        }
    }
}
