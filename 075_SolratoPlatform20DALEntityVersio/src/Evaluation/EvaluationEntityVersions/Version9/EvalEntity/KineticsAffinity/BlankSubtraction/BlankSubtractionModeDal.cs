/*
 * Blank subtraction modes for kinetics and affinity. NoSubtraction is value 0, so the default
 * subtracts nothing.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public enum BlankSubtractionModeDal
    {
        NoSubtraction,

        SubtractSameSolutionBlanks,

        SubtractBlanksInSearchScope,

        SubtractManualSelectedBlanks
    }
}
