/*
 * Which fitted parameter figure is meant: value, Tvalue or standard error.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters
{
    public enum FittedParameterTypeDal
    {
        Value,

        Tvalue,

        StandardError
    }
}
