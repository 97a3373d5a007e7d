/*
 * Holds an X interval. Nothing checks its order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions
{
	public class ExpressionBoundsEntity
	{
		public double XMin { get; set; }
		public double XMax { get; set; }
	}
}
