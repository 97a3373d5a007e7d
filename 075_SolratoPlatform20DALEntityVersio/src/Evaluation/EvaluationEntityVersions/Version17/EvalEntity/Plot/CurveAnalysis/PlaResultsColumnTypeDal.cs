/*
 * Fourteen Pla result columns 0 to 13; the confidence bounds are 12 and 13 here but 5 and 6 in
 * Ec50ResultsColumnTypeDal.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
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
