namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// PublishedVersion status.
    /// </summary>
    public enum PublishedVersionStatus : byte
    {
        /// <summary>
        /// Unknown or not set. (Should only be for new localy created versions)
        /// </summary>
        None,

        /// <summary>
        /// Inactive version which must have version number below Active. (Local status):If there is no ignore
        /// status (this is releated to the local ignore system and can be used when developing), 
        /// then active Release (yellow and red) will change to Inactive for every new published Release we download
        /// </summary>
        Inactive,

        /// <summary>
        ///     Active/current version, that is possible to select. (Local status)
        /// </summary>
        Active,

        /// <summary>
        /// Pending status can be used for compatible only plug-ins that has main application per latest release.
        /// </summary>
        Pending,

        /// <summary>
        /// A system object was unavailable in the release corresponding to this setting (Local status)
        /// </summary>
        Withdrawn,
        PendingSignature,
        RejectedSignature
    }
}
