/*
 * Abstract base for expressions: the expression text, the variable, the parameter list, a message
 * and optional X bounds.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions
{
	public abstract class ExpressionBaseEntity
	{
		public string Expression { get; set; }
		public string Variable { get; set; }
		public List<ExpressionParameterEntity> Parameters { get; set; }
		public ExpressionMessageDal Message { get; set; }
		/// <summary>
		/// Null unless assigned. When set, nothing enforces XMin ≤ XMax.
		/// </summary>
		public ExpressionBoundsEntity Bounds { get; set; }
	}
}
