/*
 * Describes one expression parameter: its name, value, fit mode, positivity flag, start value as
 * both expression text and number, standard error, description and curve index.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions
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
        /// A jagged array, so each inner array may have a different length; every element pairs a
        /// name with a double.
        /// </summary>
        public ExpressionParameterNameValuePairEntity[][] CovariancesByCurve { get; set; }
    }
}
