/*
 * Holds an x range as a minimum and a maximum; nothing checks that they are in order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions
{
	public class ExpressionBoundsEntity
	{
		public double XMin { get; set; }
		public double XMax { get; set; }
	}
}
