/*
 * Holds calibration trend data. CalibrationTrendCurveEntity keeps one curve's trend points and
 * fitted expressions, and CalibrationTrendEntity keeps a numbered trend that covers several curves
 * by key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions;

    public class CalibrationTrendCurveEntity
    {
        public string CurveKey { get; set; }
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
        /// <summary>
        /// Each TrendPointEntity pairs an expected concentration with an interpolated measured
        /// value.
        /// </summary>
        public List<TrendPointEntity> TrendPoints { get; set; }
        public FourParameterExpressionEntity FourParameterExpression { get; set; }
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }

    public class CalibrationTrendEntity
    {
        public int Number { get; set; }
        /// <summary>
        /// Refers to curves by string key, the same type as CalibrationTrendCurveEntity.CurveKey;
        /// the list can be null or empty.
        /// </summary>
        public List<string> CurveKeys { get; set; }
        public SecondDegreePolynomialEntity SecondDegreePolynomial { get; set; }
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
        public CalibrationTrendTypeDal CalibrationTrendType { get; set; }
    }
}
