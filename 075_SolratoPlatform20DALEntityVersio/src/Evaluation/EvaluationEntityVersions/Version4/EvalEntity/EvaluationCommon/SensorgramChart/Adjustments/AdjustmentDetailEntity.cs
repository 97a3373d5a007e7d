/*
 * Abstract base of adjustment details; this constructor leaves AdjustmentDetailType at its
 * default, and derived constructors assign it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public abstract class AdjustmentDetailEntity
    {
        public AdjustmentDetailType AdjustmentDetailType { get; set; }

        protected AdjustmentDetailEntity()
        {
        }
    }
}
