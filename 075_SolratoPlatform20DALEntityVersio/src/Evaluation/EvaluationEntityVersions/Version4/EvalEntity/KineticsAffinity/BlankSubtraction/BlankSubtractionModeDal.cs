/*
 * Chooses how blanks are subtracted in kinetics and affinity: none, same-solution blanks, blanks
 * found in the search scope, or manually selected ones. NoSubtraction at 0 is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public enum BlankSubtractionModeDal
    {
        NoSubtraction = 0,
        SubtractSameSolutionBlanks = 1,
        SubtractBlanksInSearchScope = 2,
        SubtractManualSelectedBlanks = 3,
    }
}
