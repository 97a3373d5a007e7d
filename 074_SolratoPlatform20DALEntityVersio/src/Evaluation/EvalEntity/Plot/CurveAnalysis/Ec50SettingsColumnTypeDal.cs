/*
 * Ec50 settings table columns; GroupName is zero, the default of an unset field.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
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
}
