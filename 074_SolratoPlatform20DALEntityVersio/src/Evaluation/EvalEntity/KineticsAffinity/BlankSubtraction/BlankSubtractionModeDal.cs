/*
 * Kinetics blank subtraction modes; NoSubtraction is 0 and so the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public enum BlankSubtractionModeDal
    {
        NoSubtraction,
        SubtractSameSolutionBlanks,
        SubtractBlanksInSearchScope,
        SubtractManualSelectedBlanks
    }
}
