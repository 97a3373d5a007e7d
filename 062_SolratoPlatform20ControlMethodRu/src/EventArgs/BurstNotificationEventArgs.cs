/*
 * Carries a BurstReason for a burst notification event, set once at construction.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
	public class BurstNotificationEventArgs : System.EventArgs
	{
		public BurstReason Reason
		{
			get;
			private set;
		}

		public BurstNotificationEventArgs(BurstReason reason)
		{
			Reason = reason;
		}
	}
}
