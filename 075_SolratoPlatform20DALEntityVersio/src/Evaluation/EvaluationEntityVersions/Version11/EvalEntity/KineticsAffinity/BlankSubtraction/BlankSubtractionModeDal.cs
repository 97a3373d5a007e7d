/*
 * Chooses how blanks are subtracted: not at all, same-solution blanks, blanks within a search
 * scope, or manually selected blanks.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public enum BlankSubtractionModeDal
    {
        NoSubtraction = 0,
        SubtractSameSolutionBlanks = 1,
        SubtractBlanksInSearchScope = 2,
        SubtractManualSelectedBlanks = 3,
    }
}
