namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.BlankSubtraction
{
    /// <summary>
    /// NoSubtraction is 0, so an unset mode reads as no subtraction; keep declaration order to
    /// preserve stored numbers.
    /// </summary>
    public enum BlankSubtractionModeDal
    {
        /// <summary>
        /// Only to be set on the BlankSubtraction Setting of a Variation.
        /// On any other BlankSubtraction it means that there is no BlankSubtraction Setting. 
        /// </summary>
        NoSubtraction,
        SubtractSameSolutionBlanks,
        /// <summary>
        /// No generated Blank should get this setting.
        /// </summary>
        SubtractBlanksInSearchScope,
        /// <summary>
        /// No generated Blank should get this setting.
        /// SearchScope for a generated Blank could be a intermediate state.
        /// </summary>
        SubtractManualSelectedBlanks,
    }
}
