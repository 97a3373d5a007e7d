/*
 * Ec50 result table columns; GroupName is zero, the default of an unset field.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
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
