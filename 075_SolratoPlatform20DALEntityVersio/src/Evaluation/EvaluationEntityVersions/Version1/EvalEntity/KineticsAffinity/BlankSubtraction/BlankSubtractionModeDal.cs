/*
 * Blank subtraction modes coded 0 to 3, with NoSubtraction at 0 as the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public enum BlankSubtractionModeDal
    {
        NoSubtraction = 0,
        SubtractSameSolutionBlanks = 1,
        SubtractBlanksInSearchScope = 2,
        SubtractManualSelectedBlanks = 3
    }
}
