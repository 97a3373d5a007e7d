/*
 * Describes a solvent correction: whether it was performed, an extrapolation range, captions for
 * two charts, and a list of correction curves.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SolventCorrection
{
    public class SolventCorrectionEntity
    {
        public bool SolventCorrectionPerformed { get; set; }

        public int ExtrapolationRange { get; set; }

        /// <summary>
        /// No constructor initializes this list, so it is null until assigned.
        /// </summary>
        public List<SolventCorrectionCurveEntity> CorrectionCurves { get; set; }

        public ChartCaptionEntity SolventCorrectionChartCaption { get; set; }

        public ChartCaptionEntity SensorgramChartCaption { get; set; }

    }

    /// <summary>
    /// A curve is addressed by cycle, channel and run id, and IsIncluded decides whether it takes
    /// part.
    /// </summary>
    public class SolventCorrectionCurveEntity
    {
        public bool IsIncluded { get; set; }

        public int Cycle { get; set; }

        public int Channel { get; set; }

        public System.Guid RunGuid { get; set; }

        /// <summary>
        /// Holds point indexes as plain ints; nothing here checks their range or duplicates.
        /// </summary>
        public int[] ExcludedPointIndexes { get; set; }
    }
}
