/*
 * Lists column kinds for Pla results: fourteen members numbered 0 to 13 in declaration order, so
 * inserting a member shifts every later value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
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
        ConfidenceIntervalHigh
    }
}
