/*
 * Injection events: Start 0 (the default), End 1, DissociationEnd 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public enum InjectionEvent
    {
        Start,
        End,
        DissociationEnd
    }
}
