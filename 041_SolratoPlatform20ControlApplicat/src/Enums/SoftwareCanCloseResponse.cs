/*
 * Enumerates the answers to whether the software can close; OK comes first, so it is the default
 * value.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.Enums
{
    public enum SoftwareCanCloseResponse
    {
        OK,
        InstrumentRunInProgress,
        PendingInstrumentRunExist,
        NonPendingInstrumentRunExist,
        ModifiedMethodExist,
    }
}
