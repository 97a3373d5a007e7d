/*
 * Turns a plugin into a wrapper; variance lets broader inputs and narrower wrapper types fit.
 */
namespace Solrato.Platform20.Common.Plugins
{
	public delegate TPluginWrapper PluginFactoryMethod<in TPlugin, out TPluginWrapper>(TPlugin plugin);
}
