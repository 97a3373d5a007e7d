/*
 * Relative positions coded 0 to 5 as After/Before pairs for start, end and dissociation end.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums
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
