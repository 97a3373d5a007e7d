/*
 * One expression parameter: name, value, fit type, positivity flag, a start value held both as
 * expression text and as a number, standard error, description and curve index.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions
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
        /// Jagged array in which each inner array is a separate list of name-value pairs. Inner
        /// arrays may differ in length.
        /// </summary>
        public ExpressionParameterNameValuePairEntity[][] CovariancesByCurve { get; set; }
    }
}
