namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models
{
    /// <summary>
    /// Enumerates into directions of a parameter from a fit where its value would be equal to zero,
    /// defined the directions for calculating its U value.
    /// </summary>
    public enum UValueDirection
    {
        /// <summary>
        /// The single and paired members name the parameters, alone or in pairs, along which the U
        /// value is calculated.
        /// </summary>
        ka,
        kd,
        Rmax,
        kakd,
        kaRmax,
        kdRmax,
    }
}
