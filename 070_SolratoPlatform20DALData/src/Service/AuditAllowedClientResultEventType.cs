/*
 * Byte-sized audit event kinds for allowed client versions, with None as zero.
 */
namespace Solrato.Platform20.DAL.Data.Service
{
    public enum AuditAllowedClientResultEventType : byte
    {
        None = 0,
        New = 1,
        Disabled = 2,
        Enabled = 3
    }
}
