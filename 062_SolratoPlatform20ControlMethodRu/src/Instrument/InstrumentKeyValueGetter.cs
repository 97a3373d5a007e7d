/*
 * Runs a command through an IInstrumentRun, keeps that command's text output, and reads key=value
 * lines from it. Each run replaces the stored output, so the TryGetValue overloads read only the
 * latest command's output. The bool and int overloads build on the string overload.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.MethodRun.Instrument
{
	public class InstrumentKeyValueGetter : IInstrumentKeyValueGetter
	{
		private string _output = "";
		private readonly IInstrumentRun _runner;
		private bool _isDisposed;

		/// <summary>
		/// Whichever constructor is used, the getter disposes the runner in Dispose.
		/// </summary>
		public InstrumentKeyValueGetter(InstrumentAddress address) : this(new InstrumentRun(address))
		{ }

		public InstrumentKeyValueGetter(IInstrumentRun runner)
		{
			_runner = runner;
		}

		public bool TryRunCommand(string commandLine, int timeoutMilliseconds, out ExitCode exitCode)
		{
			return _runner.TryRunCommand(commandLine, timeoutMilliseconds, out exitCode, out _output);
		}

		public void RunCommand(string commandLine, int timeoutMilliseconds)
		{
			ExitCode exitCode;
			// A failed command throws InstrumentErrorException carrying its exit code, after the
			// output has been replaced.
			if (!_runner.TryRunCommand(commandLine, timeoutMilliseconds, out exitCode, out _output))
				throw new InstrumentErrorException(exitCode);
		}

		public bool TryGetValue(string key, out string? value)
		{
			// Matches a whole line: optional leading blanks, the key in any case, '=', then the
			// rest of the line, and the first matching line wins. In Multiline mode '$' stops only
			// before '\n', so "  Temp=25 \r\n" captures "25 \r", which Trim turns into "25".
			var m = Regex.Match(_output, string.Format(CultureInfo.InvariantCulture, @"^\s*{0}=(.*)$", Regex.Escape(key)), RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);
			if (m.Success)
			{
				value = m.Groups[1].Value.Trim();
				return true;
			}
			else
			{
				value = null;
				return false;
			}
		}

		public bool TryGetValue(string key, out bool value)
		{
			value = false;
			string? valueString;
			if (TryGetValue(key, out valueString))
			{
				if (valueString.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
				{
					value = true;
					return true;
				}
				if (valueString.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		public bool TryGetValue(string key, out int value)
		{
			value = 0;
			string? valueString;
			if (!TryGetValue(key, out valueString))
				return false;
			// Parsing uses invariant integer rules, so "25" succeeds while "25.0" fails and leaves
			// value at 0.
			return int.TryParse(valueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
			{
				return;
			}
			if (_isDisposed)
			{
				return;
			}
			_runner.Dispose();
			_isDisposed = true;
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
