/*
 * Three injection events: Start 0, End 1, DissociationEnd 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public enum InjectionEvent
    {
        Start,
        End,
        DissociationEnd
    }
}
