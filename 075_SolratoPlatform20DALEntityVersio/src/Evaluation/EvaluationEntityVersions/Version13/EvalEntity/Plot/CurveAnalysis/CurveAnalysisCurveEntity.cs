/*
 * Base for curve-analysis curves, carrying a four-parameter expression that both the EC50 and PLA
 * curve types inherit.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	public class CurveAnalysisCurveEntity
	{
		public FourParameterExpressionEntity FourParameterExpression { get; set; }
	}
}
