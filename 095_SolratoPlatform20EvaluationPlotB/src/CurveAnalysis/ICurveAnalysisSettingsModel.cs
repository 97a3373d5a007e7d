/*
 * Gives the current curve analysis and its mode, normalizes analysis groups by a type, and updates
 * analysis data together with limits.
 */
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public interface ICurveAnalysisSettingsModel
    {
        ICurveAnalysis CurveAnalysisModel { get; }
        CurveAnalysisMode CurveAnalysisMode { get; }

        void NormalizeCurveAnalysisGroups(NormalizationType normalize);
        void UpdateCurveAnalysisDataAndSetLimits();
    }
}
