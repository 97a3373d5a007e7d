/*
 * A position after or before a start, end or dissociation end; AfterStart is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums
{
    public enum RelativePositionDal
    {
        AfterStart,
        BeforeStart,
        AfterEnd,
        BeforeEnd,
        AfterDissociationEnd,
        BeforeDissociationEnd,
    }
}
