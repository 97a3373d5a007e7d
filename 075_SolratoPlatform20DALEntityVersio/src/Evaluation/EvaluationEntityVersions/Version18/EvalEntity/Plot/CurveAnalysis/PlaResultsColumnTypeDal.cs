/*
 * Pla result columns numbered implicitly 0 to 13, GroupName first; the slope and R2 figures sit
 * between RelativePotency at 3 and FitMessage at 11.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    public enum PlaResultsColumnTypeDal
    {
        GroupName,
        Control,
        Sample,
        RelativePotency,
        CommonSlope,
        CommonR2,
        ControlSlope,
        SampleSlope,
        ControlR2,
        SampleR2,
        SlopeRatio,
        FitMessage,
        ConfidenceIntervalLow,
        ConfidenceIntervalHigh,
    }
}
