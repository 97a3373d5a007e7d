/*
 * Pla settings table columns; GroupName is zero and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public enum PlaSettingsColumnTypeDal
    {
        GroupName,
        Low,
        High,
        LowPercent,
        HighPercent,
        FitMessage
    }
}
