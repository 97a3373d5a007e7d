/*
 * Solvent correction state: whether the correction was performed, the extrapolation range, the
 * correction curves, and separate captions for the solvent correction chart and the sensorgram
 * chart. The curve list is not created here and stays null until assigned.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SolventCorrection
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
