/*
 * Points of an injection: its start, its end, and the end of dissociation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public enum InjectionEvent
    {
        Start,
        End,
        DissociationEnd
    }
}
