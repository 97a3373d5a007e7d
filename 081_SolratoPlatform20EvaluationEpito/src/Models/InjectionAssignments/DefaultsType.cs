namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    /// <summary>
    /// The default role of an injection position.
    /// </summary>
    internal enum DefaultsType
    {
        None,
        Capture,
        AnalyteOrSimilar,
        ImmobilizedLigand
    }
}
