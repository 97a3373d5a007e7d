namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    /// <summary>
    /// Denotes missing properties in analysis cycle used in the report point configuration.
    /// </summary>
    public enum CurveAnalysisMissingData
    {
        /// <summary>
        /// SampleAndControl marks that both kinds are missing at once, rather than combining flags.
        /// </summary>
        None,
        Control,
        Sample,
        Concentration,
        SampleAndControl
    }
}
