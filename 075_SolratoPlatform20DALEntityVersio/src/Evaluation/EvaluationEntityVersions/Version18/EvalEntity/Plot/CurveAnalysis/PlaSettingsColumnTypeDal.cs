/*
 * Pla settings columns numbered 0 to 5, GroupName first and FitMessage last.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    public enum PlaSettingsColumnTypeDal
    {
        GroupName,
        Low,
        High,
        LowPercent,
        HighPercent,
        FitMessage,
    }
}
