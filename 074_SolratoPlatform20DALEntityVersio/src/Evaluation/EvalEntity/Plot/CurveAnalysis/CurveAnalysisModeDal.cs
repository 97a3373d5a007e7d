/*
 * Analysis modes; None is zero and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public enum CurveAnalysisModeDal
    {
        None, Pla, Ec50
    }
}
