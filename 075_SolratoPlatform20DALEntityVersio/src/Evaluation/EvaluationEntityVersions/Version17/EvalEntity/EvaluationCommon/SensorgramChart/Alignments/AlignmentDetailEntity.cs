using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Abstract base class for alignment detail
    /// </summary>
    public abstract class AlignmentDetailEntity
    {
        /// <summary>
        /// Get the alignment detail type
        /// </summary>
        public AlignmentDetailType AlignmentDetailType { get; set; }

    }
}
