/*
 * Solvent correction state of an evaluation: whether correction was performed, an integer
 * extrapolation range, the curves used, and separate captions for the solvent correction chart and
 * the sensorgram chart.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ChartSettings;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SolventCorrection
{
    public class SolventCorrectionEntity
    {
        public bool SolventCorrectionPerformed { get; set; }
        public int ExtrapolationRange { get; set; }
        public List<SolventCorrectionCurveEntity> CorrectionCurves { get; set; }
        public ChartCaptionEntity SolventCorrectionChartCaption { get; set; }
        public ChartCaptionEntity SensorgramChartCaption { get; set; }
    }
}
