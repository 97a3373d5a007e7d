/*
 * Receives polling lifecycle calls, most of them with an IPollControl to stop, pause or resume
 * polling.
 */
using System;

namespace Solrato.Platform20.Common.Threading
{
	public interface IPollable
	{
		void Started(IPollControl control);
		void Poll(IPollControl control);
		void Continued(IPollControl control);
		void Paused(IPollControl control);
		void Exited();
		void PollingError(Exception exception);
	}
}
