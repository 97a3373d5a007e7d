namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// Options of how strict the version check during connection should be.
    /// </summary>
    public enum VersionPolicy
    {
        /// <summary>Version policies are completely disabled.</summary>
        Disabled,

        /// <summary>No check at all, pc application will be notified about the instrument version.</summary>
        None,

        /// <summary>
        /// Undocumented policies; the enum values are implicit, so Disabled is 0 and the order must
        /// be kept.
        /// </summary>
        MustBeIdentical,
        ForthDigitMayDiffer,
        PcDecides
    }
}
