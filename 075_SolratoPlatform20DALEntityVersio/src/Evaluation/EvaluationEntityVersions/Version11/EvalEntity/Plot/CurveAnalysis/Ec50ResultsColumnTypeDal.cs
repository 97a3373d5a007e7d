/*
 * Names the columns of the Ec50 results table, numbered 0 to 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
{
    public enum Ec50ResultsColumnTypeDal
    {
        GroupName = 0,
        ControlName = 1,
        NonControlName = 2,
        RelativePotency = 3,
        FitMessage = 4
    }
}
