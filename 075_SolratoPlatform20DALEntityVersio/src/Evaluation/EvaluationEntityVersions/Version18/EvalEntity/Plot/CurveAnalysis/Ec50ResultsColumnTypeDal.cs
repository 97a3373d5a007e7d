/*
 * Ec50 result columns numbered from 0; GroupName is the default, and the confidence interval
 * bounds come last at 5 and 6.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    public enum Ec50ResultsColumnTypeDal
    {
        GroupName,
        ControlName,
        NonControlName,
        RelativePotency,
        FitMessage,
        ConfidenceIntervalLow,
        ConfidenceIntervalHigh
    }
}
