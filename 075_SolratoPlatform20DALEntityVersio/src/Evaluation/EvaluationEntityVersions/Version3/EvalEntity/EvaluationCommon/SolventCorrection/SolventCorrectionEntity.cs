/*
 * Stores a solvent correction: whether it was performed, an integer extrapolation range, and
 * captions for its two charts. Each curve it uses carries an inclusion flag, cycle, channel, run
 * Guid and excluded point indexes.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SolventCorrection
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

        public int Channel { get; set; }

        public Guid RunGuid { get; set; }

        /// <summary>
        /// Point indexes excluded within this one curve, kept separate from the curve-level
        /// IsIncluded flag.
        /// </summary>
        public int[] ExcludedPointIndexes { get; set; }
    }
}
