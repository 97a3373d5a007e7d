namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models
{
    /// <summary>
    /// Defines if it is a multiCycle or singleCycle.
    /// </summary>
    internal enum QualityControlApproach
    {
        /// <summary>
        /// Tells the quality check whether the fit comes from several cycles or from one cycle.
        /// </summary>
        MultiCycle,
        SingleCycle
    }
}
