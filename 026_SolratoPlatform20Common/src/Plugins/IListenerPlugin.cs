/*
 * A plugin that is given data of one type through NotifyPlugin.
 */
namespace Solrato.Platform20.Common.Plugins
{
	public interface IListenerPlugin<TData> : IPlugin
	{
		void NotifyPlugin(TData data);
	}
}
