/*
 * Which figure of a fitted parameter is meant: value, Tvalue or standard error.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Parameters
{
    public enum FittedParameterTypeDal
    {
        Value,
        Tvalue,
        StandardError,
    }
}
