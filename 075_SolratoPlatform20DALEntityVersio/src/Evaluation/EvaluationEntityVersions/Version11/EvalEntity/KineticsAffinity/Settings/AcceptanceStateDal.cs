/*
 * Records whether a result is undecided, accepted or rejected.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    public enum AcceptanceStateDal
    {
        Undecided = 0,
        Accepted = 1,
        Rejected = 2
    }
}
