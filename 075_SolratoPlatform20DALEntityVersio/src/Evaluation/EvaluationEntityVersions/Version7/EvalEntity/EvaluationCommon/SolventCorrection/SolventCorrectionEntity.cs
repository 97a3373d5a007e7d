/*
 * Holds the solvent correction state: whether correction was performed, the extrapolation range,
 * the correction curves and two chart captions.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SolventCorrection
{
    public class SolventCorrectionEntity
    {

        public bool SolventCorrectionPerformed { get; set; }
        /// <summary>
        /// Stored as a plain int, and nothing here limits its range.
        /// </summary>
        public int ExtrapolationRange { get; set; }

        /// <summary>
        /// Null until assigned; each entry names one curve by run, cycle, flow cell and channel.
        /// </summary>
        public List<SolventCorrectionCurveEntity> CorrectionCurves { get; set; }

        /// <summary>
        /// Used for calculated solvent correction curve
        /// </summary>
        public ChartCaptionEntity SolventCorrectionChartCaption { get; set; }
        /// <summary>
        /// Used for corrected sensorgram curve
        /// </summary>
        public ChartCaptionEntity SensorgramChartCaption { get; set; }

    }
}
