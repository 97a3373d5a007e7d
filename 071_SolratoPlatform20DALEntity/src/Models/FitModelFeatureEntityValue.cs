namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// FitModel feature entity enumeration.
    /// </summary>
    public enum FitModelFeatureEntityValue : byte
    {
        /// <summary>
        /// Fit Model context KineticsOneToOneDissociation.
        /// </summary>
        KineticsOneToOneDissociation,
        /// <summary>
        /// Fit Model context KineticsBivalentAnalyte.
        /// </summary>
        KineticsBivalentAnalyte,
        /// <summary>
        /// Fit Model context KineticsHeterogenousLigand.
        /// </summary>
        KineticsHeterogenousLigand,
        /// <summary>
        /// Fit Model context KineticsTwoStateReaction.
        /// </summary>
        KineticsTwoStateReaction,
        /// <summary>
        /// Fit Model context AffinitySteadyStateConstantRmax.
        /// </summary>
        AffinitySteadyStateConstantRmax,
        /// <summary>
        /// Fit Model context AffinityMultiSiteConstantRmax.
        /// </summary>
        AffinityMultiSiteConstantRmax
    }
}
