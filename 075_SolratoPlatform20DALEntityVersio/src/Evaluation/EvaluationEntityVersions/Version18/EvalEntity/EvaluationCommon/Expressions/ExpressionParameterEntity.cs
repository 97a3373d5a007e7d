/*
 * One fitted parameter: name, value, fit type, positivity flag, start value with its expression,
 * standard error, description and curve index. CovariancesByCurve is a jagged array, so each inner
 * array may differ in length.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions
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
        public ExpressionParameterNameValuePairEntity[][] CovariancesByCurve { get; set; }
    }
}
