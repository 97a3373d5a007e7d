/*
 * Describes sensorgram adjustments: no adjustment, or an adjustment by injection or report point.
 * InjectionEvent names the start, end or dissociation end of an injection.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public enum AdjustmentDetailType
    {
        ReportPointDetail = 0,
        InjectionDetail = 1,
    }

    public enum AdjustmentType
    {
        NoAdjustment = 0,
        InjectionAdjustment = 1,
        ReportPointAdjustment = 2,
    }

    public enum InjectionEvent
    {
        Start = 0,
        End = 1,
        DissociationEnd = 2,
    }
}
