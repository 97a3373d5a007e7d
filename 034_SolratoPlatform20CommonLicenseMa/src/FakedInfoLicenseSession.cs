/*
 * Wraps an existing license session, exposing a substitute SessionInfo while forwarding disposal
 * to the wrapped session.
 */
using System;

namespace Solrato.Platform20.Common.LicenseManager
{
    public sealed class FakedInfoLicenseSession : ILicenseSession
    {
        public FakedInfoLicenseSession(ILicenseSession session, LicenseSessionInfo newInfo)
        {
            Session = session ?? throw new ArgumentNullException(nameof(session));
            // Both arguments are required, and the wrapped session's own SessionInfo is never
            // read.
            SessionInfo = newInfo ?? throw new ArgumentNullException(nameof(newInfo));
        }

        private ILicenseSession Session { get; }

        public LicenseSessionInfo SessionInfo { get; }

        public void Dispose()
        {
            Session.Dispose();
        }
    }
}
