/*
 * Abstract base for adjustment details, carrying a type tag that tells which detail subclass an
 * instance is.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public abstract class AdjustmentDetailEntity
    {
        public AdjustmentDetailType AdjustmentDetailType { get; set; }
    }
}
