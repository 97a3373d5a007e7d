namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Corresponds to Information.Action. Contains the action that taken.
    /// </summary>
    public enum AuditEventResultType : byte
    {
        /// <summary>
        /// Values are stored as bytes, so existing numbers must not be reused or renumbered.
        /// </summary>
        None = 0,
        Created = 1,
        Deleted = 2,
        UpdateName = 3,
        UpdateDescription = 4,
        UpdateFolder = 5,
        UpdateDefinition = 6,
        Imported = 7,
        Exported = 8,
        Printed = 9,
        Login = 10,
        Logout = 11,
        Signature = 12,
    }
}
