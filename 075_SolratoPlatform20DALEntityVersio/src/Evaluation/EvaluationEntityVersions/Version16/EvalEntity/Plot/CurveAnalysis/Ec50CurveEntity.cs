/*
 * EC50 curve that adds nothing to the inherited four-parameter expression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50CurveEntity : CurveAnalysisCurveEntity
    {
    }
}
