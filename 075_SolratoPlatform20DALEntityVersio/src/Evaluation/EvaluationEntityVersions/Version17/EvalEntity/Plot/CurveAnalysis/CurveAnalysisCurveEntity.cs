/*
 * Base type for a curve-analysis curve that holds only a four-parameter exponential expression.
 * Ec50CurveEntity derives from it without adding members.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
	public class CurveAnalysisCurveEntity
	{
		public ExponentialFourParameterExpressionEntity FourParameterExpression { get; set; }
	}
}
