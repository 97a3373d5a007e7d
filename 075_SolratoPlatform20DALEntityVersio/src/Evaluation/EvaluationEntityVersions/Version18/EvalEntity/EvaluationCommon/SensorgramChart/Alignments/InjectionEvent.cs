/*
 * Three points of an injection, numbered Start 0, End 1, DissociationEnd 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public enum InjectionEvent
    {
        Start,
        End,
        DissociationEnd
    }
}
