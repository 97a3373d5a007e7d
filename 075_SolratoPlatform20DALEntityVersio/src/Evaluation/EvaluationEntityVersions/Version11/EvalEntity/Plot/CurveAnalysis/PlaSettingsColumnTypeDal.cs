/*
 * Names the Pla settings columns: group name, Low and High.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
{
    public enum PlaSettingsColumnTypeDal
    {
        GroupName = 0,
        Low = 1,
        High = 2
    }
}
