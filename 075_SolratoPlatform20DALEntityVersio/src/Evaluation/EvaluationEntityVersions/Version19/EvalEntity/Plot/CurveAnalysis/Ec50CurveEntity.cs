/*
 * EC50 kind of curve-analysis curve; it adds nothing to its base.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50CurveEntity : CurveAnalysisCurveEntity
    {
    }
}
