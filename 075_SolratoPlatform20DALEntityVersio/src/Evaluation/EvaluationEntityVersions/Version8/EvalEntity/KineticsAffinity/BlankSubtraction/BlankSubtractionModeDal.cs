/*
 * Blank subtraction modes for kinetics and affinity. NoSubtraction is first, so the default value
 * 0 means that nothing is subtracted.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public enum BlankSubtractionModeDal
    {
        NoSubtraction,

        SubtractSameSolutionBlanks,

        SubtractBlanksInSearchScope,

        SubtractManualSelectedBlanks
    }
}
