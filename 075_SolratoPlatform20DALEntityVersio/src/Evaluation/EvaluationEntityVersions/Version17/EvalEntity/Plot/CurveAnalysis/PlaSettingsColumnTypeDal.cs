/*
 * Six Pla settings columns 0 to 5; FitMessage is last at 5.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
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
