/*
 * Places a point after or before an injection's start, end or dissociation end. Even values are
 * After and odd values are Before: for example, 4 is AfterDissociationEnd and 5 is
 * BeforeDissociationEnd.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums
{
    public enum RelativePositionDal
    {
        AfterStart = 0,
        BeforeStart = 1,
        AfterEnd = 2,
        BeforeEnd = 3,
        AfterDissociationEnd = 4,
        BeforeDissociationEnd = 5,
    }
}
