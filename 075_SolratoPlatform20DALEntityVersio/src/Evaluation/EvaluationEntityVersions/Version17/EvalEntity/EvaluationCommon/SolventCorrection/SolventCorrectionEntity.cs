using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SolventCorrection
{
    /// <summary>
    /// This defines the format of the Solvent Correction State data in the Evaluation Document.
    /// </summary>
    public class SolventCorrectionEntity
    {
        /// <summary>
        /// Whether solvent correction has been applied to the data.
        /// </summary>
        public bool SolventCorrectionPerformed
        {
            get;
            set;
        }

        /// <summary>
        /// This is the percentage of the original curve data that is being used when generating the extrapolated data.
        /// </summary>
        public int ExtrapolationRange
        {
            // Read as a percentage of the original curve points; nothing here enforces a range.
            get;
            set;
        }

        /// <summary>
        /// A Sensorgram can have a collection of Correction Curves
        /// </summary>
        public List<SolventCorrectionCurveEntity> CorrectionCurves
        {
            // May be null in a loaded document; callers should check before use.
            get;
            set;
        }

        /// <summary>
        /// This contains the captions and other settings for the Solvent Correction Step Screen sensorgram chart.
        /// </summary>
        public ChartCaptionEntity SolventCorrectionChartCaption
        {
            get;
            set;
        }

        /// <summary>
        /// This contains the captions and other settings for the sensorgram chart below the Solvent Correction Step Screen sensorgram chart.
        /// </summary>
        public ChartCaptionEntity SensorgramChartCaption
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Keeps track of a given Solvent Correction track and the points excluded from that curve.
    /// </summary>
    public class SolventCorrectionCurveEntity
    {
        /// <summary>
        /// Defines whether or not a curve is inclided in the massive injection correction step.
        /// </summary>
        public bool IsIncluded
        {
            // Excluded curves remain in the list with their settings kept.
            get;
            set;
        }

        /// <summary>
        /// Defines the cycle the curve is associated with.
        /// </summary>
        public int Cycle
        {
            // Together with FlowCell, Channel and RunGuid this identifies the curve.
            get;
            set;
        }

        /// <summary>
        /// Defines the flowcell item the curve belongs to.
        /// </summary>
        public FlowCellTypeDal FlowCell
        {
            get;
            set;
        }

        /// <summary>
        /// Defines the channel the curve is associated with.
        /// </summary>
        public int Channel
        {
            get;
            set;
        }

        /// <summary>
        /// Defines the run the curve is associated with.
        /// </summary>
        public System.Guid RunGuid
        {
            get;
            set;
        }

        /// <summary>
        /// Defines the points excluded per curve. This contains a list of indexes of points removed from the curve.
        /// </summary>
        public int[] ExcludedPointIndexes
        {
            // Indexes into the curve's points; may be null or empty when no points are excluded.
            get;
            set;
        }
    }
}
