/*
 * A claimable resource with blocking, abortable claims and non-blocking claims, plus release.
 */
using System;
using System.Threading;

namespace Solrato.InstrumentCommunication.Internal
{
    internal interface IInterprocessResource : IDisposable
    {
        bool IsClaimed { get; }
        void Release();
        bool WaitForAndClaim(WaitHandle abortEvent, int timeoutMillis);
        bool TryClaim();
    }
}
