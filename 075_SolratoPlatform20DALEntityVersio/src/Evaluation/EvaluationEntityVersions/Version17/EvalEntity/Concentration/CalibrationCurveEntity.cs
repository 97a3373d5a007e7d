using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represents the Entity of the CalibrationCurve.
    /// </summary>
    public class CalibrationCurveEntity
    {
        /// <summary>
        /// Gets or sets the Number of the CalibrationCurve.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets the Points of the CalibrationCurve.
        /// </summary>
        public List<PointEntity> CalibrationPoints { get; set; }

        /// <summary>
        /// Gets or sets the Points that represent calibration normalization points without expcected concentration.
        /// </summary>
        public List<PointEntity> CalibrationWithoutExpectedConcentrationPoints { get; set; }

        /// <summary>
        /// Gets or sets the expression being used on the curve for fitting purpose
        /// before normalization.
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpressionBeforeNormalization { get; set; }

        /// <summary>
        /// Gets or sets the expression being used on the curve for fitting purpose
        /// after normalization.
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpressionAfterNormalization { get; set; }

        /// <summary>
        /// Gets or sets the LinearRegression being used on the curve.
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpressionBeforeNormalization { get; set; }

        /// <summary>
        /// Gets or sets the LinearRegression being used on the curve.
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpressionAfterNormalization { get; set; }

        /// <summary>
        /// Gets or sets the Calibration Expression Type of the CalibrationCurve.
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
    }
}
