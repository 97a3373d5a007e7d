/*
 * Exposes curve analysis settings and lets callers set the analysis mode and apply a normalization
 * type.
 */
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public interface ICurveAnalysisSettings
    {
        ICurveAnalysisSettingsModel CurveAnalysisSettings { get; }

        void SetCurveAnalysisMode(CurveAnalysisMode curveAnalysisMode);
        void Normalize(NormalizationType normalizeType);
    }
}
