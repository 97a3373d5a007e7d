/*
 * Defines plot curve analysis settings: the mode, None, Pla or Ec50, the columns of their settings
 * and results tables, normalization, and how relative potency is expressed.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// None is 0, so an unset mode reads as no curve analysis.
    /// </summary>
    public enum CurveAnalysisModeDal
    {
        None,
        Pla,
        Ec50,
    }

    /// <summary>
    /// RelativePotency is 3 here and in PlaResultsColumnTypeDal, but FitMessage is 4 here and 11
    /// there, so one number names different columns in each.
    /// </summary>
    public enum Ec50ResultsColumnTypeDal
    {
        GroupName,
        ControlName,
        NonControlName,
        RelativePotency,
        FitMessage,
        ConfidenceIntervalLow,
        ConfidenceIntervalHigh,
    }

    public enum Ec50SettingsColumnTypeDal
    {
        GroupName,
        SeriesName,
        RelativePotency,
        Rlo,
        Rhi,
        A2,
        Chi2,
        Function,
        FitMessage
    }

    public enum NormalizationTypeDal
    {
        None,
        Normalized,
        Restricted
    }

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

    public enum PlaSettingsColumnTypeDal
    {
        GroupName,
        Low,
        High,
        LowPercent,
        HighPercent,
        FitMessage
    }

    public enum RelativePotencyTypeDal
    {
        Factor,
        Logarithmic,
        FactorPercent
    }
}
