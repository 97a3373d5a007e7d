/*
 * PLA curve: adds a linear-regression expression to the four-parameter expression inherited from
 * CurveAnalysisCurveEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	public class PlaCurveEntity : CurveAnalysisCurveEntity
	{
		public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
	}
}
