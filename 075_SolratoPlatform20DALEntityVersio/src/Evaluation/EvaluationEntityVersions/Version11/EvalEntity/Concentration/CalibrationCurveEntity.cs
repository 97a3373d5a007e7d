using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing a group's calibration curve parameters/results
    /// </summary>
    public class CalibrationCurveEntity
    {
        /// <summary>
        /// Gets or sets the number of the calibration curve in order of generation within the calibration curve group
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets all normalized calibration curve points in the calibration curve (without missing injections)
        /// </summary>
        public List<PointEntity> CalibrationPoints { get; set; }

        /// <summary>
        /// Gets or sets all calibration curve points without expected concentration in the calibration curve
        /// Note: These points are all at the end of the list of calibration curve points. This in needed to make 
        ///       regression calculation stable
        /// </summary>
        public List<PointEntity> CalibrationWithoutExpectedConcentrationPoints { get; set; }

        /// <summary>
        /// Gets or sets the four parameter expression of the regression line created from the calibration curve before normalization
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpressionBeforeNormalization { get; set; }

        /// <summary>
        /// Gets or sets the four parameter expression of the regression line created from the calibration curve after normalization
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpressionAfterNormalization { get; set; }

        /// <summary>
        /// Gets or sets the linear regression expression of the regression line created from the calibration curve before normalization
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpressionBeforeNormalization { get; set; }

        /// <summary>
        /// Gets or sets the linear regression expression of the regression line created from the calibration curve after normalization
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpressionAfterNormalization { get; set; }

        /// <summary>
        /// Gets or sets the calibration expression type for the calibration
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
    }
}
