/*
 * Fitted parameter figure: Value is 0, Tvalue is 1 and StandardError is 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters
{
    public enum FittedParameterTypeDal
    {
        Value,
        Tvalue,
        StandardError,
    }
}
