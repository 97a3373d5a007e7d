/*
 * Connection states of a license server, including an in-progress attempt.
 */
namespace Solrato.Platform20.Common.LogOn.Model
{
    public enum LicenseServerState
    {
        NotConnected,
        Connected,
        FailedToConnect,
        Connecting
    }
}
