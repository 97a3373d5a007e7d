/*
 * Action run on a plugin; being contravariant, an action for a base plugin type fits derived
 * plugin types.
 */
namespace Solrato.Platform20.Common.Plugins
{
	public delegate void PluginAction<in TPlugin>(TPlugin plugin) where TPlugin : IPlugin;
}
