using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represents Entity of the CalibrationTrendCurve.
    /// </summary>
    public class CalibrationTrendCurveEntity
    {
        /// <summary>
        /// Gets or sets the CurveKey of the CalibrationTrendCurve.
        /// </summary>
        public string CurveKey { get; set; }

        /// <summary>
        /// Gets or sets the CalibrationExpressionType of the CalibrationTrendCurve.
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

        /// <summary>
        /// Gets or sets the Points of the CalibrationTrendCurve.
        /// </summary>
        public List<TrendPointEntity> TrendPoints { get; set; }

        /// <summary>
        /// Gets or sets the FourParameterExpression of the CalibrationTrendCurve.
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpression { get; set; }

        /// <summary>
        /// Gets or sets the LinearRegressionExpression of the CalibrationTrendCurve.
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }
}
