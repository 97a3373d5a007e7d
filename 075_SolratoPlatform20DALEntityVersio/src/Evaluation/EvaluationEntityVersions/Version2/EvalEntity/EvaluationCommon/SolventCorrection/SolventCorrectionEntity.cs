/*
 * Solvent correction state: whether the correction was performed, the extrapolation range, the
 * correction curves, and captions for the correction chart and the sensorgram chart.
 * CorrectionCurves is not created here, so it stays null until it is assigned.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SolventCorrection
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
