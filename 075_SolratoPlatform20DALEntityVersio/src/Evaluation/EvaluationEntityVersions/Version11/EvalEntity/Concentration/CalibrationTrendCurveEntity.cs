using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing a calibration trend curve
    /// </summary>
    public class CalibrationTrendCurveEntity
    {
        /// <summary>
        /// Gets or sets the curve key decides what group and trend group the curve belongs to
        /// </summary>
        public string CurveKey { get; set; }

        /// <summary>
        /// Gets or sets the calibration expression type for the calibration offset in the trend curve expression
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
        
        /// <summary>
        /// Gets or sets the points of the calibration trend curve
        /// </summary>
        public List<TrendPointEntity> TrendPoints { get; set; }

        /// <summary>
        /// Gets or sets the four parameter expression of the regression line created from the calibration trend curve
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpression { get; set; }

        /// <summary>
        /// Gets or sets the linear regression expression of the regression line created from the calibration trend curve
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }
}
