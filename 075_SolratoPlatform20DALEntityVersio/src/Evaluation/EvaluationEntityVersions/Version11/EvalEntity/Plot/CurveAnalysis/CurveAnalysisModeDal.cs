/*
 * Chooses curve analysis: none, Pla or Ec50.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
{
    public enum CurveAnalysisModeDal
    {
        None = 0,
        Pla = 1,
        Ec50 = 2
    }
}
