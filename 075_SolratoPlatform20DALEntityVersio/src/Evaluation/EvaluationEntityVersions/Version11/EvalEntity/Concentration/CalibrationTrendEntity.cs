using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing a group's calibration trend parameters/results
    /// </summary>
    public class CalibrationTrendEntity
    {
        /// <summary>
        /// Gets or sets the number of the calibration trend in order of generation within the calibration curve group
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets the curve key names identifying the curves used to create this calibration trend
        /// </summary>
        public List<string> CurveKeys { get; set; }

        /// <summary>
        /// Gets or sets the polynomial of second degree expression of the regression line created from the calibration trend
        /// </summary>
        public SecondDegreePolynomialEntity SecondDegreePolynomial { get; set; }

        /// <summary>
        /// Gets or sets the linear regression expression of the regression line created from the calibration trend
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }

        /// <summary>
        /// Gets or sets the calibration trend type for the calibration trend
        /// </summary>
        public CalibrationTrendTypeDal CalibrationTrendType { get; set; }
    }
}
