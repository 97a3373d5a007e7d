using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions
{
	/// <summary>
	/// Known types let any listed expression kind be stored in an ExpressionBaseEntity slot and
	/// restored with its real type.
	/// </summary>
	[KnownType(typeof(ExpressionEntity))]
	[KnownType(typeof(FourParameterExpressionEntity))]
	[KnownType(typeof(LinearRegressionExpressionEntity))]
	[KnownType(typeof(SecondDegreePolynomialEntity))]
	public abstract class ExpressionBaseEntity
	{
		/// <summary>
		/// The expression
		/// </summary>
		public string Expression { get; set; }

		/// <summary>
		/// The variable in the expression
		/// </summary>
		public string Variable { get; set; }

		/// <summary>
		/// The expression parameters
		/// </summary>
		public List<ExpressionParameterEntity> Parameters { get; set; }

		/// <summary>
		/// Error or Info message for handling
		/// </summary>
		public ExpressionMessageDal Message { get; set; }

		/// <summary>
		/// Range of the variable to which the expression applies.
		/// </summary>
		public ExpressionBoundsEntity Bounds { get; set; }
	}
}
