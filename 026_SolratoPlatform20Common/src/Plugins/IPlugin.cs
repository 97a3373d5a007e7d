/*
 * Base contract for plugins, each reporting whether it is currently enabled.
 */
namespace Solrato.Platform20.Common.Plugins
{
	public interface IPlugin
	{
		bool IsEnabled { get; }
	}
}
