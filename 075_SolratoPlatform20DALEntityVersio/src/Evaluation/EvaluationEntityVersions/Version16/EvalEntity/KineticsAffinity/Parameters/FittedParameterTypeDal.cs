/*
 * Lists which figure of a fitted parameter is meant: Value, Tvalue or StandardError.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters
{
    public enum FittedParameterTypeDal
    {
        Value,
        Tvalue,
        StandardError,
    }
}
