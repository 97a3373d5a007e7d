/*
 * Hands out loggers, looked up by the type that uses them or by name.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Common.Logging
{
	[Localizable(false)]
	public interface ILogHandler
	{
		ILogger GetLogger(System.Type type);
		ILogger GetLogger(string loggerName);
	}
}
