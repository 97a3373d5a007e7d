/*
 * Immutable snapshot of three device flags (online, blocked and enabled), all set together by the
 * constructor.
 */
using System;

namespace Solrato.InstrumentCommunication.EventArgs
{
	public class DeviceStateChangedEventArgs : System.EventArgs
	{
		public bool IsOnline { get; }

		public bool IsBlocked { get; }

		public bool IsEnabled { get; }

		public DeviceStateChangedEventArgs( bool isOnline, bool isBlocked, bool isEnabled )
		{
			IsOnline = isOnline;
			IsBlocked = isBlocked;
			IsEnabled = isEnabled;
		}
	}
}
