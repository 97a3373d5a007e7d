/*
 * EC50 curve; it adds nothing to the base, which supplies the four-parameter expression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50CurveEntity : CurveAnalysisCurveEntity
    {
    }
}
