/*
 * Solvent correction state: whether correction was performed, an integer extrapolation range, the
 * per-curve correction list, and captions for the correction chart and the sensorgram chart.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SolventCorrection
{
    public class SolventCorrectionEntity
    {
        public bool SolventCorrectionPerformed { get; set; }
        public int ExtrapolationRange { get; set; }
        public List<SolventCorrectionCurveEntity> CorrectionCurves { get; set; }
        public ChartCaptionEntity SolventCorrectionChartCaption { get; set; }
        public ChartCaptionEntity SensorgramChartCaption { get; set; }
    }

    /// <summary>
    /// One correction curve, identified by run Guid, flow cell, channel and cycle. It has an
    /// inclusion flag and an array with the indexes of the points excluded from it, which is null
    /// until set.
    /// </summary>
    public class SolventCorrectionCurveEntity
    {
        public bool IsIncluded { get; set; }
        public int Cycle { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public int Channel { get; set; }
        public System.Guid RunGuid { get; set; }
        public int[] ExcludedPointIndexes { get; set; }
    }
}
