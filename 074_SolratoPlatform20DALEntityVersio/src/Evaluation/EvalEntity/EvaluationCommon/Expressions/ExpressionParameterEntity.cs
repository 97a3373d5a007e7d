/*
 * Holds one fitted parameter: its name, value, fit type, positivity flag, start value and
 * expression, standard error, description, curve index and covariances.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions
{
	public class ExpressionParameterEntity
	{
		public string Name { get; set; }
		public double Value { get; set; }
		public ParameterFitTypeDal Fit { get; set; }
		public bool Positive { get; set; }
		public string StartValueExpression { get; set; }
		public double StartValue { get; set; }
		public double StandardError { get; set; }
		public string Description { get; set; }
		public int CurveIndex { get; set; }

		/// <summary>
		/// Jagged array, so each inner array may have its own length, and it is null until set.
		/// </summary>
		public ExpressionParameterNameValuePairEntity[][] CovariancesByCurve { get; set; }
	}
}
