/*
 * Wraps an ExpressionEntity by holding it rather than deriving from it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions
{
	public class CustomExpressionEntity
	{
		public ExpressionEntity Expression { get; set; }
	}
}
