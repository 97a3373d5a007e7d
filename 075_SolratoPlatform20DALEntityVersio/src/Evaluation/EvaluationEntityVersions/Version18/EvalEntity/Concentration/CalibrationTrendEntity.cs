using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    /// <summary>
    /// Calibration trend across curves, referenced by their keys.
    /// </summary>
    public class CalibrationTrendEntity
    {
        public int Number { get; set; }

        /// <summary>
        /// This property is not relevant for the CONCENTRATION_SERIES CurveType
        /// </summary>
        public List<string> CurveKeys { get; set; }

        /// <summary>
        /// This property is not relevant for the CONCENTRATION_SERIES CurveType
        /// This property is not relevant for the PROTEIN_A_BINDING CurveType
        /// </summary>
        public SecondDegreePolynomialEntity SecondDegreePolynomial { get; set; }

        /// <summary>
        /// This property is not relevant for the CONCENTRATION_SERIES CurveType
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }

        /// <summary>
        /// Chooses between the polynomial and the linear trend expression.
        /// </summary>
        public CalibrationTrendTypeDal CalibrationTrendType { get; set; }
    }
}
