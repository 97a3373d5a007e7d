/*
 * Packs an instrument result into three parts that travel together as a mutable value type: a
 * 16-bit command id, a 16-bit library id and a 32-bit error code. Zero in every part means
 * success. Command 65000 with library 0 marks errors raised by this communication layer, and the
 * Is properties classify codes by matching those parts. Codes convert both ways with text and with
 * 64-bit numbers. ToString writes "command:library:error" and TryParse reads one, two or three
 * colon-separated fields. ToUInt64 packs the same three parts and the ulong constructor unpacks
 * them.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Solrato.InstrumentCommunication
{
	public struct ExitCode : ICloneable
	{
		#region Members
		ushort _commandId;
		ushort _libraryId;
		uint   _errorCode;
		public static readonly ExitCode NoError = new ExitCode(0, 0, 0);
		public static readonly ExitCode CommandNotFoundError = new ExitCode(0, 1, 1);
		/// <summary>
		/// The two-argument form leaves library 0, so this equals (65000, 0, 1), the exact value
		/// IsConnectionLost tests.
		/// </summary>
		public static readonly ExitCode ConnectionLostError = new ExitCode(65000, 1);
		public static readonly ExitCode OfflineError = new ExitCode(65000, 201);
		public static readonly ExitCode TimeoutError = new ExitCode(65000, 202);
		/// <summary>
		/// IsAborted tests only library 2 with error 2, so the command id of 65000 plays no part in
		/// that check.
		/// </summary>
		internal static readonly ExitCode AbortedError = new ExitCode(65000, 2, 2);
		#endregion

		#region Rostructors/Repositories
		public ExitCode(int errorNumber)
		{
			_commandId = 0;
			_libraryId = 0;
			_errorCode = (uint)errorNumber;
		}
		/// <summary>
		/// Inverse of ToUInt64: bits 63-48 hold the command, 47-32 the library and 31-0 the error,
		/// so 0xFDE80000000000CA unpacks to command 65000, library 0, error 202.
		/// </summary>
		public ExitCode(ulong exitCodeAsULong)
		{
			_commandId = (ushort)((exitCodeAsULong & 0xFFFF000000000000) >> 48);
			_libraryId = (ushort)((exitCodeAsULong & 0x0000FFFF00000000) >> 32);
			_errorCode = (uint)(exitCodeAsULong & 0x00000000FFFFFFFF);
		}
		public ExitCode(ushort commandId, uint errorNumber)
		{
			_commandId = commandId;
			_libraryId = 0;
			_errorCode = errorNumber;
		}
		public ExitCode(ushort commandId, ushort libraryId, uint errorNumber)
		{
			_commandId = commandId;
			_libraryId = libraryId;
			_errorCode = errorNumber;
		}
		// Just use the first two overloads outside this namespace.
		internal ExitCode(InstrumentCommunicationExitCodes errorCode): this(65000, (uint)errorCode) {}
		#endregion

		#region Properties
		[DataMember]
		public ushort CommandId { get { return _commandId; } set { _commandId = value; } }
		[DataMember]
		public ushort LibraryId { get { return _libraryId; } set { _libraryId = value; } }
		[DataMember]
		public uint ErrorCode { get { return _errorCode; } set { _errorCode = value; } }
		public bool IsError
		{
			get { return _errorCode != 0 || _commandId != 0 || _libraryId != 0; }
		}
		public bool IsAborted
		{
			// True for any command id when library and error are both 2, and also for the
			// connection-lost code.
			get { return (_libraryId == 2 && _errorCode == 2) || IsConnectionLost; }
		}
		public bool IsConnectionLost
		{
			get { return _commandId == 65000 && _libraryId == 0 && _errorCode == 1; }
		}
		public bool IsOffline
		{
			// Both int literals select the Equals(int, int) overload, which also requires library
			// 0, so this is true for ConnectionLostError and OfflineError alike.
			get { return Equals(65000, 1) || Equals(65000, 201); }
		}
		public bool IsFirmwareVersionUpdateNeeded
		{
			get { return _commandId == 65000 && _libraryId == 0 && (_errorCode == 500 || _errorCode == 501 || _errorCode == 504); }
		}
		public bool IsFirmwareVersionTooNew
		{
			get { return Equals(65000, InstrumentCommunicationExitCodes.FirmwareVersionNotSupported); }
		}
		public bool IsTimeout
		{
			get { return _commandId == 65000 && _libraryId == 0 && _errorCode == 202; }
		}
		#endregion

		public void Clear()
		{
			_commandId = 0;
			_libraryId = 0;
			_errorCode = 0;
		}
		internal void SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes errorCode)
		{
			_commandId = 65000;
			_libraryId = 0;
			_errorCode = (uint)errorCode;
		}
		/// <summary>
		/// A "0x" prefix in any case switches to hex with the invariant culture, so "0xCA" gives
		/// 202; text without it is parsed as decimal using the current culture.
		/// </summary>
		private static bool TryParseUInt(string text, out uint returnValue)
		{
			if (text.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
			{
				return uint.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out returnValue);
			}
			return uint.TryParse(text, out returnValue);
		}
		/// <summary>
		/// Fields map by count: "202" fills only the error, "65000:202" fills command and error
		/// with library 0, and "65000:0:0xCA" fills all three. Only the error field accepts hex,
		/// and four or more fields fail.
		/// </summary>
		public static bool TryParse(string text, out ExitCode exitCode)
		{
			var fields = text.Split(new []{':'});
			exitCode = new ExitCode();
			switch (fields.Length)
			{
				case 1:
					return TryParseUInt(fields[0], out exitCode._errorCode);
				case 2:
					return ushort.TryParse(fields[0], out exitCode._commandId)
						&& TryParseUInt(fields[1], out exitCode._errorCode);
				case 3:
					return ushort.TryParse(fields[0], out exitCode._commandId)
						&& ushort.TryParse(fields[1], out exitCode._libraryId)
						&& TryParseUInt(fields[2], out exitCode._errorCode);
				default:
					return false;
			}
		}
		public static ExitCode Parse(string text)
		{
			ExitCode exitCode;
			if (!TryParse(text, out exitCode))
			{
				throw new FormatException(text + " cannot be converted to an exit code");
			}
			return exitCode;
		}
		public override string ToString()
		{
			if (_commandId == 0 && _libraryId == 0 && _errorCode == 0)
			{
				// Success prints as a single field, which TryParse reads back as NoError.
				return "0";
			}
			// use 0x for hex
			if (_errorCode > 10000)
			{
				// Error 70000 prints as "65000:0:0x11170"; TryParseUInt reads the 0x prefix back,
				// so both forms round-trip through TryParse.
				return String.Format(CultureInfo.InvariantCulture, "{0}:{1}:0x{2:x}", _commandId, _libraryId, _errorCode);
			}
			return String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}", _commandId, _libraryId, _errorCode);
		}
		public ulong ToUInt64()
		{
			// Each part is widened before shifting so the command lands in the top 16 bits. The
			// packing loses nothing, so equal codes always give equal values.
			return ((ulong)_commandId << 48) | ((ulong)_libraryId << 32) | _errorCode;
		}
		#region Overridden operators
		public override bool Equals(object obj)
		{
			if (!(obj is ExitCode))
			{
				return false;
			}
			return Equals((ExitCode)obj);
		}
		public bool Equals(ExitCode other)
		{
			return (_commandId == other._commandId)
				&& (_libraryId == other._libraryId)
				&& (_errorCode == other._errorCode);
		}
		public bool Equals(ushort commandId, int errorCode)
		{
			// The unchecked cast reinterprets the stored bits, so an error code of 0xFFFFFFFF
			// matches -1.
			unchecked {
				return (_commandId == commandId) && (_libraryId == 0) && ((int)_errorCode == errorCode);
			}
		}
		public bool Equals(ushort commandId, uint errorCode)
		{
			return (_commandId == commandId) && (_libraryId == 0) && (_errorCode == errorCode);
		}
		public bool Equals(int commandId, int errorCode)
		{
			unchecked {
				return (_commandId == (ushort)commandId) && (_libraryId == 0) && ((int)_errorCode == errorCode);
			}
		}
		public bool Equals(ushort commandId, InstrumentCommunicationExitCodes errorCode)
		{
			return (_commandId == commandId) && (_libraryId == 0) && (_errorCode == (uint)errorCode);
		}
		public bool Equals(InstrumentCommunicationExitCodes errorCode)
		{
			return (_commandId == 65000) && (_libraryId == 0) && (_errorCode == (uint)errorCode);
		}
		public bool Equals(ushort commandId, ushort libraryId, int errorCode)
		{
			unchecked {
				return (_commandId == commandId) && (_libraryId == libraryId) && ((int)_errorCode == errorCode);
			}
		}
		public bool Equals(int commandId, int libraryId, int errorCode)
		{
			unchecked {
				return (_commandId == (ushort)commandId) && (_libraryId == (ushort)libraryId) && ((int)_errorCode == errorCode);
			}
		}
		public override int GetHashCode()
		{
			// Hashes the packed value, which agrees with Equals because both look at exactly the
			// three parts.
			return ToUInt64().GetHashCode();
		}
		public static bool operator==(ExitCode e1, ExitCode e2)
		{
			return e1.Equals(e2);
		}
		public static bool operator !=(ExitCode e1, ExitCode e2)
		{
			return !e1.Equals(e2);
		}
		#endregion

		public ExitCode Clone()
		{
			return new ExitCode(_commandId, _libraryId, _errorCode);
		}
		#region ICloneable Members
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion
	}
}
