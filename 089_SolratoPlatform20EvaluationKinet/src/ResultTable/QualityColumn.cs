namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    /// <summary>
    /// Enumerates into kinetics chi2 and affinity chi2.
    /// </summary>
    public enum QualityColumn
    {
        /// <summary>
        /// Chi-squared columns, one for the kinetics fit and one for the affinity fit.
        /// </summary>
        KineticsChi2,
        AffinityChi2,
    }
}
