/*
 * EC50 curve; adds nothing to the inherited four-parameter expression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	public class Ec50CurveEntity : CurveAnalysisCurveEntity
	{
	}
}
