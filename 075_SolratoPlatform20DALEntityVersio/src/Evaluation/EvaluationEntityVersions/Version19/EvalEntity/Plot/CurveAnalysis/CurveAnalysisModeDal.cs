/*
 * Lists curve analysis modes; None is 0 and so is the enum's default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public enum CurveAnalysisModeDal
    {
        None, Pla, Ec50
    }
}
