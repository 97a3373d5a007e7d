/*
 * Acts as the abstract base for the detail attached to an adjustment. AdjustmentDetailType
 * identifies the subclass: InjectionDetailEntity sets it in every constructor, while
 * ReportPointDetailEntity sets it only in the constructor that takes a key.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public abstract class AdjustmentDetailEntity
    {
        public AdjustmentDetailType AdjustmentDetailType { get; set; }
    }
}
