/*
 * Adds a Chi2 value and an iteration count to the base expression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions
{
	public class ExpressionEntity : ExpressionBaseEntity
	{
		public double Chi2 { get; set; }
		public int NoIterations { get; set; }
	}
}
