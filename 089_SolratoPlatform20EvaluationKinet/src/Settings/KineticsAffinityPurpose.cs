namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Options to use to define the display of the thumbnails in the
    /// kinetics and affinity table.
    /// </summary>
    public enum KineticsAffinityPurpose
    {
        /// <summary>
        /// KineticsAffinity shows both thumbnails; the other members show only one.
        /// </summary>
        KineticsAffinity,
        Kinetics,
        Affinity
    }
}
