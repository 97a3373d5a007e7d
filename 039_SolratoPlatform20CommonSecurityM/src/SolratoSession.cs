/*
 * Pairs session information with a cleanup object that is released when the session is disposed.
 */
using Solrato.Platform20.Common.Validation;
using System;

namespace Solrato.Platform20.Common.SecurityManagement
{
    public sealed class SolratoSession : ISolratoSession
    {
        public SolratoSession(SolratoSessionInfo sessionInfo, IDisposable sessionCleanup)
        {
            SessionInfo = sessionInfo ?? throw new ArgumentNullException(nameof(sessionInfo));
            SessionCleanup = sessionCleanup ?? throw new ArgumentNullException(nameof(sessionCleanup));
        }

        public SolratoSessionInfo SessionInfo { get; }

        private IDisposable SessionCleanup { get; }

        /// <summary>
        /// Dispose has no guard of its own, so every call is passed on to the cleanup object.
        /// </summary>
        public void Dispose()
        {
            SessionCleanup.Dispose();
        }
    }
}
