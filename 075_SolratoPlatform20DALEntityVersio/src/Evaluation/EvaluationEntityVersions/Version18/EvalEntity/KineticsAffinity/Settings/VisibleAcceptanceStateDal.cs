/*
 * Visible acceptance filter numbered from 0; Accepted is 0 here but 1 in AcceptanceStateDal, so a
 * cast between the two shifts every value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    public enum VisibleAcceptanceStateDal
    {
        Accepted,
        Rejected,
        Uncertain,
        All
    }
}
