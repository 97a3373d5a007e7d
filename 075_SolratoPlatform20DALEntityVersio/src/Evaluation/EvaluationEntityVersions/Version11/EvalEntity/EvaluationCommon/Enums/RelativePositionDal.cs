/*
 * Gives positions before or after an injection's start, end or dissociation end, as After and
 * Before pairs.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums
    {
    public enum RelativePositionDal
    {
        AfterStart = 0,
        BeforeStart = 1,
        AfterEnd = 2,
        BeforeEnd = 3,
        AfterDissociationEnd = 4,
        BeforeDissociationEnd = 5
    }
}
