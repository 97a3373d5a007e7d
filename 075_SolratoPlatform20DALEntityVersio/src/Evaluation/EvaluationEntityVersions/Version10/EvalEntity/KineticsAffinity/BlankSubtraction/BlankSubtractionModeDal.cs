/*
 * Blank subtraction modes for kinetics and affinity: none, same-solution blanks, blanks within a
 * search scope, or manually selected blanks. NoSubtraction is 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public enum BlankSubtractionModeDal
    {
        NoSubtraction,
        SubtractSameSolutionBlanks,
        SubtractBlanksInSearchScope,
        SubtractManualSelectedBlanks
    }
}
