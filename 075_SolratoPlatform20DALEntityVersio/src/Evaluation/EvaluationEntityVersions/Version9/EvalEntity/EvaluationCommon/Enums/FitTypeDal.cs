/*
 * Fit types: linear, polynomial or none. None comes last, at value 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums
{
    public enum FitTypeDal
    {
        Linear, Polynomial, None
    }
}
