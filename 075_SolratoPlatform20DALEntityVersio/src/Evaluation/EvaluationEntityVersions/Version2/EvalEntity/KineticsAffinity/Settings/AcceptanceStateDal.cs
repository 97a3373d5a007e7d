/*
 * Three acceptance states; Undecided is 0, so an unset field reads as undecided.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings
{
    public enum AcceptanceStateDal
    {
        Undecided,
        Accepted,
        Rejected
    }
}
