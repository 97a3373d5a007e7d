/*
 * Labels a sub-injection as A or B, with None at 0 as the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums
{
    public enum NamedSubInjectionTypeDal
    {
        None = 0,
        A = 1,
        B = 2
    }
}
