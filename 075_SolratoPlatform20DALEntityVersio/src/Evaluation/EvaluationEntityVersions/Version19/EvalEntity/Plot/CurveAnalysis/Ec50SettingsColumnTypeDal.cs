/*
 * Lists column kinds for Ec50 settings, numbered 0 to 8 in declaration order; GroupName is the
 * default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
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
