/*
 * Derives from ExpressionBaseEntity, not ExpressionEntity, so it has no Chi2 or iteration count.
 * In their place it holds slope, intercept, their deviations, R2 and a regression deviation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions
{
	public class LinearRegressionExpressionEntity : ExpressionBaseEntity
	{
		public double Slope { get; set; }
		public double SlopeStandardDeviation { get; set; }
		public double Intercept { get; set; }
		public double InterceptStandardDeviation { get; set; }
		public double R2 { get; set; }
		public double LinearRegressionStandardDeviation { get; set; }
	}
}
