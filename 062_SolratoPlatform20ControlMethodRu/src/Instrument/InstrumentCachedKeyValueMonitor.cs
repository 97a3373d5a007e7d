/*
 * Keeps the latest value of every key the base monitor receives and serves typed reads from that
 * table, ignoring key case. The TryGet methods parse with invariant culture and report failure
 * through their return value. The Get methods throw a RuntimeException whose message tells a
 * missing key from an unconvertible value and names the monitoring command.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Threading;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.MethodRun.Exceptions;


namespace Solrato.Platform20.Control.MethodRun.Instrument
{
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	public class InstrumentCachedKeyValueMonitor : InstrumentKeyValueMonitor, IInstrumentCachedKeyValueMonitor
	{
		private readonly Dictionary<string, string> _keyValueTable = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public InstrumentCachedKeyValueMonitor(InstrumentAddress address, Dispatcher useEventDispatcher) : base(address, useEventDispatcher)
		{
		}

		public InstrumentCachedKeyValueMonitor(InstrumentAddress address) : base(address)
		{
		}

		protected override void OnKeyValueReceived(string key, string value)
		{
			// Overwrites any earlier value, so reads see the most recent report for a key.
			_keyValueTable[key] = value;
		}

		private RuntimeException CreateRuntimeException(string key, string typeName)
		{
			string? value;
			// When CommandLine is null, the message shows "<null>" in its place.
			string command = CommandLine ?? "<null>";

			if (_keyValueTable.TryGetValue(key, out value))
				return new RuntimeException(
					string.Format(CultureInfo.InvariantCulture, "Instrument item \"{0}={1}\" cannot be converted to a {2}. The information is fetched with the command: {3}",
					key, value, typeName, command));
			return new RuntimeException(
				string.Format(CultureInfo.InvariantCulture, "Instrument item \"{0}\" is missing. The information is fetched with the command: {1}", key, command));
		}

		/// <summary>
		/// Each Get method calls the matching TryGet and builds the exception only when that fails.
		/// </summary>
		public bool GetBool(string key)
		{
			bool value;
			if (TryGetBool(key, out value))
				return value;
			throw CreateRuntimeException(key, "boolean");
		}

		public double GetDouble(string key)
		{
			double value;
			if (TryGetDouble(key, out value))
				return value;
			throw CreateRuntimeException(key, "double");
		}

		public float GetFloat(string key)
		{
			float value;
			if (TryGetFloat(key, out value))
				return value;
			throw CreateRuntimeException(key, "float");
		}

		public string GetString(string key)
		{
			string value;
			if (TryGetString(key, out value))
				return value;
			throw CreateRuntimeException(key, "string");
		}

		/// <summary>
		/// Only "true" or "false", in any case, convert; "1" or "yes" fail. Whenever the method
		/// returns false, value is false.
		/// </summary>
		public bool TryGetBool(string key, out bool value)
		{
			string? s;
			if (_keyValueTable.TryGetValue(key, out s))
			{
				if (s.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
				{
					value = true;
					return true;
				}
				if (s.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase))
				{
					value = false;
					return true;
				}
			}
			value = false;
			return false;
		}

		/// <summary>
		/// NumberStyles.Float accepts a sign, an exponent and '.' but no group separator, so
		/// "1.5e3" gives 1500 while "1,5" fails.
		/// </summary>
		public bool TryGetDouble(string key, out double value)
		{
			string? s;
			if (_keyValueTable.TryGetValue(key, out s))
				return double.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value);
			value = default(double);
			return false;
		}

		public bool TryGetFloat(string key, out float value)
		{
			string? s;
			if (_keyValueTable.TryGetValue(key, out s))
				return float.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value);
			value = default(float);
			return false;
		}

		public bool TryGetString(string key, out string? value)
		{
			// Succeeds whenever the key is present, whatever its text.
			return _keyValueTable.TryGetValue(key, out value);
		}
	}
}
