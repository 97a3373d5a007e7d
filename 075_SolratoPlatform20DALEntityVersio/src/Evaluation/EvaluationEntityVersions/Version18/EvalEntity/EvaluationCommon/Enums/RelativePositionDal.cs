/*
 * Before or after an injection's start, end or dissociation end; numbered from 0, so AfterStart is
 * the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums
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
