/*
 * Names the columns of the Ec50 settings table, from GroupName at 0 to FitMessage at 8.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
{
    public enum Ec50SettingsColumnTypeDal
    {
        GroupName = 0,
        SeriesName = 1,
        RelativePotency = 2,
        Rlo = 3,
        Rhi = 4,
        A2 = 5,
        Chi2 = 6,
        Function = 7,
        FitMessage = 8
    }
}
