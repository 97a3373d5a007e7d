/*
 * Sub-injection names; None is 0, A is 1, B is 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums
{
    public enum NamedSubInjectionTypeDal
    {
        None,
        A,
        B
    }
}
