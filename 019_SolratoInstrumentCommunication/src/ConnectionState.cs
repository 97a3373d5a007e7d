/*
 * Connection lifecycle states with fixed values from NotConnected (0) to Failure (6).
 */
namespace Solrato.InstrumentCommunication
{
    public enum ConnectionState
    {
        NotConnected = 0,
        Offline = 1,
        CommunicationFailure = 2,
        Initiating = 3,
        Loading = 4,
        Online = 5,
        Failure = 6
    }
}
