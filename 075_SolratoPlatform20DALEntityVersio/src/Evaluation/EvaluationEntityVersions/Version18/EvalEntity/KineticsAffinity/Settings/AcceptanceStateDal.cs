/*
 * Acceptance states numbered from 0; Undecided is the default, then Accepted, Rejected, Uncertain.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    public enum AcceptanceStateDal
    {
        Undecided,
        Accepted,
        Rejected,
        Uncertain
    }
}
