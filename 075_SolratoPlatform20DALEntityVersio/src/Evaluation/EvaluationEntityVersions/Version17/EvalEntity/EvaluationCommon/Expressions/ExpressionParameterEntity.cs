/*
 * One fitted parameter: its name, value, fit type, positivity flag, start value with its
 * expression, standard error, description and curve index.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions {
    public class ExpressionParameterEntity {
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
        /// Jagged array, so each inner array of name and value pairs can have its own length.
        /// </summary>
        public ExpressionParameterNameValuePairEntity[][] CovariancesByCurve { get; set; }
    }
}
