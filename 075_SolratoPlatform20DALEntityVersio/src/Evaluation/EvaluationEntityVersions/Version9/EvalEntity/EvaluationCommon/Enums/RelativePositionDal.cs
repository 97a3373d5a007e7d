/*
 * Positions before or after the start, the end or the dissociation end of an injection. AfterStart
 * is value 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums
{
    public enum RelativePositionDal
    {
        AfterStart,
        BeforeStart,
        AfterEnd,
        BeforeEnd,
        AfterDissociationEnd,
        BeforeDissociationEnd
    }
}
