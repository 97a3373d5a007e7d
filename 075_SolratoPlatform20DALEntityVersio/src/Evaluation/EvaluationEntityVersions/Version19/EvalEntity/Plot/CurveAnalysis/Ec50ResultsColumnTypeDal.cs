/*
 * Lists column kinds for Ec50 results, numbered from 0 in declaration order, so reordering changes
 * each member's integer value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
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
