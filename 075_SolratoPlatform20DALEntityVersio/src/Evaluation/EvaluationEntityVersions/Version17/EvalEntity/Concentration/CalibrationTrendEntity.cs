using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represents the Entity of the CalibrationTrend.
    /// </summary>
    public class CalibrationTrendEntity
    {
        /// <summary>
        /// Gets or sets the Number of the CalibrationTrend.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets the CurveKeys of the CalibrationTrend.
        /// </summary>
        public List<string> CurveKeys { get; set; }

        /// <summary>
        /// Gets or sets the SecondDegreePolynomialExpression being used on the trend.
        /// </summary>
        public SecondDegreePolynomialEntity SecondDegreePolynomial { get; set; }

        /// <summary>
        /// Gets or sets the LinearRegressionExpression being used on the trend.
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }

        /// <summary>
        /// Gets or sets the CalibrationTrendType of the CalibrationTrend.
        /// </summary>
        public CalibrationTrendTypeDal CalibrationTrendType { get; set; }
    }
}
