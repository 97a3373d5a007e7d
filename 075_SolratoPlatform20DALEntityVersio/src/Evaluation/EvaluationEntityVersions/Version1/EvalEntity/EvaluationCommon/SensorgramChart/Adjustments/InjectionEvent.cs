/*
 * Injection events coded 0 to 2: Start, End and DissociationEnd.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public enum InjectionEvent
    {
        Start = 0,
        End = 1,
        DissociationEnd = 2
    }
}
