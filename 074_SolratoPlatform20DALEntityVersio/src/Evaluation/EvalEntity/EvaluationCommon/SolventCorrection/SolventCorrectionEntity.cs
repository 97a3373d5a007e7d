using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection
{
    /// <summary>
    /// Solvent Correction Entity. Handles all the solvent correction information
    /// </summary>
    public class SolventCorrectionEntity
    {
        /// <summary>
        /// Gets or sets solventCorrectionPerformed.
        /// </summary>
        public bool SolventCorrectionPerformed { get; set; }
        /// <summary>
        /// Gets or sets extrapolationRange.
        /// </summary>
        public int ExtrapolationRange { get; set; }
        /// <summary>
        /// Gets or sets correctionCurves.
        /// </summary>
        public List<SolventCorrectionCurveEntity> CorrectionCurves { get; set; }
        /// <summary>
        /// Gets or sets solventCorrectionChartCaption.
        /// </summary>
        public ChartCaptionEntity SolventCorrectionChartCaption { get; set; }
        /// <summary>
        /// Gets or sets sensorgramChartCaption.
        /// </summary>
        public ChartCaptionEntity SensorgramChartCaption { get; set; }
    }

    /// <summary>
    /// Solvent Correction Curve Entity. Handles SC Curve information
    /// </summary>
    public class SolventCorrectionCurveEntity
    {
        /// <summary>
        /// Gets or sets isIncluded.
        /// </summary>
        public bool IsIncluded { get; set; }
        /// <summary>
        /// Gets or sets cycle.
        /// </summary>
        public int Cycle { get; set; }
        /// <summary>
        /// Gets or sets flowCell.
        /// </summary>
        public FlowCellTypeDal FlowCell { get; set; }
        /// <summary>
        /// Gets or sets channel.
        /// </summary>
        public int Channel { get; set; }
        /// <summary>
        /// Gets or sets runGuid.
        /// </summary>
        public Guid RunGuid { get; set; }

        /// <summary>
        /// Gets or sets excludedPointIndexes.
        /// </summary>
        public int[] ExcludedPointIndexes { get; set; }
    }
}
