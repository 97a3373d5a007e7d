/*
 * Holds one name and double value pair.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions
{
	public class ExpressionParameterNameValuePairEntity
	{
		public string Name { get; set; }
		public double Value { get; set; }
	}
}
