namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    /// <summary>
    /// Enumerates into classification, acceptance certainty, baseline
    /// difference and rmax divided by expected rmax.
    /// </summary>
    public enum MachineLearningColumn
    {
        /// <summary>
        /// Columns built from machine learning results; the last two are ratios of Rmax values.
        /// </summary>
        Classification,
        AcceptanceCertainty,
        BaselineDifference,
        RmaxDividedByExpectedRmax,
        KdFittedRmaxDividedByKdConstantRmax
    }
}
