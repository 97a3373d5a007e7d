/*
 * Fitted parameter outputs: Value 0, Tvalue 1, StandardError 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters
{
    public enum FittedParameterTypeDal
    {
        Value,
        Tvalue,
        StandardError
    }
}
