/*
 * Lists kinetics blank subtraction modes: none, same-solution blanks, blanks in a search scope, or
 * manually selected blanks.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public enum BlankSubtractionModeDal
    {
        NoSubtraction,
        SubtractSameSolutionBlanks,
        SubtractBlanksInSearchScope,
        SubtractManualSelectedBlanks
    }
}
