/*
 * Implements IInterprocessResource without any shared lock. Every claim succeeds at once,
 * WaitForAndClaim and Release only toggle IsClaimed, and TryClaim leaves IsClaimed unchanged.
 */
using System.Threading;

namespace Solrato.InstrumentCommunication.Internal
{
	internal class DisabledInterprocessResource : IInterprocessResource
	{
		public bool IsClaimed { get; private set; }

		public void Dispose()
		{
		}

		public void Release()
		{
			IsClaimed = false;
		}

		public bool WaitForAndClaim( WaitHandle abortEvent, int timeoutMillis )
		{
			IsClaimed = true;
			return true;
		}

		public bool TryClaim()
		{
			return true;
		}
	}
}
