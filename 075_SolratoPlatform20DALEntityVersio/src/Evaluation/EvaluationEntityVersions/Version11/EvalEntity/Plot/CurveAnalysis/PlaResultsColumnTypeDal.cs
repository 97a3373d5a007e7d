/*
 * Names the columns of the Pla results table, with common, control and sample slope and R2 values,
 * and FitMessage last at 11.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
{
    public enum PlaResultsColumnTypeDal
    {
        GroupName = 0,
        Control = 1,
        Sample = 2,
        RelativePotency = 3,
        CommonSlope = 4,
        CommonR2 = 5,
        ControlSlope = 6,
        SampleSlope = 7,
        ControlR2 = 8,
        SampleR2 = 9,
        SlopeRatio = 10,
        FitMessage = 11
    }
}
