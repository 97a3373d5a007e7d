/*
 * Stores a solvent correction: whether it was performed, an extrapolation range, the correction
 * curves, and captions for both the correction chart and the sensorgram chart. Each curve is
 * located by run, cycle, flow cell and channel, and can leave out single points by index.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SolventCorrection
{
    public class SolventCorrectionEntity
    {
        public bool SolventCorrectionPerformed { get; set; }
        public int ExtrapolationRange { get; set; }
        public List<SolventCorrectionCurveEntity> CorrectionCurves { get; set; }
        public ChartCaptionEntity SolventCorrectionChartCaption { get; set; }
        public ChartCaptionEntity SensorgramChartCaption { get; set; }

    }

    public class SolventCorrectionCurveEntity
    {
        public bool IsIncluded { get; set; }
        public int Cycle { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public int Channel { get; set; }
        public Guid RunGuid { get; set; }
        /// <summary>
        /// Index array for the points left out of this curve; it starts null because nothing here
        /// creates it.
        /// </summary>
        public int[] ExcludedPointIndexes { get; set; }
    }

}
