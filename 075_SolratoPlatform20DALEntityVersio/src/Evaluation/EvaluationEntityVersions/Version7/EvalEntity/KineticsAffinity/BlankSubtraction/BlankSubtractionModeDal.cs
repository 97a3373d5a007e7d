/*
 * Kinetics and affinity blank subtraction modes; NoSubtraction is 0, so an unset mode reads as
 * NoSubtraction.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public enum BlankSubtractionModeDal
    {
        NoSubtraction, 

        SubtractSameSolutionBlanks, 

        SubtractBlanksInSearchScope, 

        SubtractManualSelectedBlanks
    }
}
