/*
 * Result of a checksum check; Undefined is the default zero value.
 */
namespace Solrato.InstrumentCommunication.Deployment
{
    public enum ChecksumState
    {
        Undefined,
        Missing,
        Invalid,
        Valid
    }
}
