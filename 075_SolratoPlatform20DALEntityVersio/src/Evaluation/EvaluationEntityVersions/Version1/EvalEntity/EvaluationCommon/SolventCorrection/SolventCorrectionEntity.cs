/*
 * Collects solvent correction state: whether correction was performed, an extrapolation range, the
 * per-curve entries and the captions of two charts. No constructor creates CorrectionCurves, so it
 * stays null until a list is assigned.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SolventCorrection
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
