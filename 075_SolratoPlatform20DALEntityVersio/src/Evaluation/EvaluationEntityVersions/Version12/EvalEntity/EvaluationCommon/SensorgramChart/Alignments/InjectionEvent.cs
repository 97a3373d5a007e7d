/*
 * Names the injection points Start, End and DissociationEnd as 0 to 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public enum InjectionEvent
    {
        Start=0,
        End=1,
        DissociationEnd=2
    }
}
