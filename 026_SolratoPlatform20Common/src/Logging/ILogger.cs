/*
 * Logging contract with five severity levels, each with a flag to check before building a costly
 * message.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.Logging
{
	[Localizable(false)]
	public interface ILogger
	{
		bool IsDebugEnabled { get; }
		bool IsInfoEnabled { get; }
		bool IsWarnEnabled { get; }
		bool IsErrorEnabled { get; }
		bool IsFatalEnabled { get; }

		void Debug(object message);
		void Info(object message);
		void Warn(object message);

		/// <summary>
		/// This only silences the analyzer warning that Error matches a language keyword.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords",
			MessageId = "Error")]
		void Error(object message);
		void Fatal(object message);
	}
}
