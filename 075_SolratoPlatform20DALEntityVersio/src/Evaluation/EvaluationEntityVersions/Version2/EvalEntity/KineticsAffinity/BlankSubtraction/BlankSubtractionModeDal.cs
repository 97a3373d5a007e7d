/*
 * Four blank subtraction modes valued 0 to 3; an unset field reads as NoSubtraction.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public enum BlankSubtractionModeDal
    {
        NoSubtraction,
        SubtractSameSolutionBlanks,
        SubtractBlanksInSearchScope,
        SubtractManualSelectedBlanks,
    }
}
