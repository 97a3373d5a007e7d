/*
 * Abstract base for an adjustment's detail, recording which kind of detail it is as an enum value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public abstract class AdjustmentDetailEntity
    {
        public AdjustmentDetailType AdjustmentDetailType { get; set; }
    }
}
