/*
 * Ec50 settings columns numbered 0 to 8 in declaration order; the trailing comma after FitMessage
 * adds no member.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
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
        FitMessage,
    }
}
