/*
 * Wraps one ExpressionEntity; the KnownType list lets the three derived custom expression kinds,
 * which have no members of their own, be serialized through this base type.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions
{
	[KnownType(typeof(StandardFourParameterExpressionEntity))]
	[KnownType(typeof(ExponentialFourParameterExpressionEntity))]
	[KnownType(typeof(CustomLinearRegressionExpressionEntity))]
	public class CustomExpressionEntity
	{
		public ExpressionEntity Expression { get; set; }
	}
}
