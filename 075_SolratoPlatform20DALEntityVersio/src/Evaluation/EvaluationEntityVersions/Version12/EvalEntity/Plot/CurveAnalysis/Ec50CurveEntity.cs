/*
 * A curve-analysis curve for Ec50 results that adds nothing to its base.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50CurveEntity : CurveAnalysisCurveEntity
    { }
}
