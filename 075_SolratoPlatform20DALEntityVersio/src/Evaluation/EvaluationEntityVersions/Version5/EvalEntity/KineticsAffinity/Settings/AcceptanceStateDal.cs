/*
 * Acceptance state of a result; default(T) is Undecided, the zero value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.Settings
{
    public enum AcceptanceStateDal
    {
        Undecided,
        Accepted,
        Rejected,
    }
}
