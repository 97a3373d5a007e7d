/*
 * Adds nothing to CustomExpressionEntity, so its contents live in Expression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions
{
	public class CustomLinearRegressionExpressionEntity : CustomExpressionEntity
	{
	}
}
