/*
 * Selects a fitted parameter's value, its t-value or its standard error.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters
{
    public enum FittedParameterTypeDal
    {
        Value = 0,
        Tvalue = 1,
        StandardError = 2
    }
}
