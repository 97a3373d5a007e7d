/*
 * Exception that always carries an ExitCode, either built from a MethodRunExitCode through
 * RunTimeError.Create or taken as given, with a message passed in or composed from the codes.
 */
using Solrato.InstrumentCommunication;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Control.MethodRun.Exceptions
{
	public class MethodRunException : Exception
	{
		private const ushort RunTimeOrigin = 65001;

		public ExitCode ExitCode
		{
			get;
		}

		public MethodRunException(MethodRunExitCode errorCode, string message)
			: base(message)
		{
			ExitCode = RunTimeError.Create(errorCode);
		}

		/// <summary>
		/// The message reads 65001:0:&lt;numeric code&gt; - &lt;code name&gt;, formatted with the
		/// invariant culture.
		/// </summary>
		public MethodRunException(MethodRunExitCode errorCode)
			: base(FormattableStringFactory.Create("{0}:0:{1} - {2}", RunTimeOrigin, (int)errorCode, errorCode).ToString(CultureInfo.InvariantCulture))
		{
			ExitCode = RunTimeError.Create(errorCode);
		}

		/// <summary>
		/// The message pairs the given exit code's text with the InstrumentError name; ExitCode
		/// keeps the given value.
		/// </summary>
		public MethodRunException(ExitCode exitCode)
			: base(FormattableStringFactory.Create("{0} - {1}", exitCode, MethodRunExitCode.InstrumentError).ToString(CultureInfo.InvariantCulture))
		{
			ExitCode = exitCode;
		}
	}
}
