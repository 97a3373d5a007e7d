/*
 * Wraps a stored expression parameter as a read-only view. The scalar properties read straight
 * through to the entity. The per-curve covariances are converted once, in the constructor, into a
 * jagged array of name-value models that GetCovariance searches.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public class ExpressionParameterModel
    {
        private readonly ExpressionParameterEntity _expressionParameterEntity;
        private readonly ExpressionParameterNameValuePairModel[][] _covariancesByCurve;

        public string Name => _expressionParameterEntity.Name;
        public double Value => _expressionParameterEntity.Value;
        public ExpressionParameterFitType Fit => _expressionParameterEntity.Fit.MapByName<ExpressionParameterFitType>();
        public bool Positive => _expressionParameterEntity.Positive;
        public string StartValueExpression => _expressionParameterEntity.StartValueExpression;
        public double StartValue => _expressionParameterEntity.StartValue;
        public double StandardError => _expressionParameterEntity.StandardError;
        public string Description => _expressionParameterEntity.Description;
        public int CurveIndex => _expressionParameterEntity.CurveIndex;

        public ExpressionParameterModel(ExpressionParameterEntity expressionParameterEntity)
        {
            _expressionParameterEntity = expressionParameterEntity;
            // Conversion happens eagerly, so a null CovariancesByCurve throws
            // ArgumentNullException from Select during construction, and later replacing the
            // entity's arrays is not seen here.
            _covariancesByCurve = ConvertCovariancesByCurve(expressionParameterEntity.CovariancesByCurve);
        }

        public double GetCovariance(int curveIndex, string parameterName)
        {
            // curveIndex selects the outer array; for example, GetCovariance(1, "A1") searches the
            // second curve's pairs. Names match case-sensitively, an out-of-range index throws
            // IndexOutOfRangeException, and Single throws InvalidOperationException when no pair,
            // or more than one pair, has the name.
            return _covariancesByCurve[curveIndex].Single(p => string.Equals(p.Name, parameterName, System.StringComparison.Ordinal)).Value;
        }

        private static ExpressionParameterNameValuePairModel[][] ConvertCovariancesByCurve(IEnumerable<ExpressionParameterNameValuePairEntity[]> covariancesByCurve)
        {
            return covariancesByCurve
                .Select(c => c.Select(p => new ExpressionParameterNameValuePairModel(p.Name, p.Value)).ToArray())
                .ToArray();
        }
    }
}
