using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    /// <summary>
    /// Stored result of one calibration curve: its points plus the fitted expressions before and
    /// after normalization. The summaries say which fields are unused for each curve type, so
    /// unused fields may be null or default.
    /// </summary>
    public class CalibrationCurveEntity
    {
        /// <summary>
        /// This property is not relevant for the CONCENTRATION_SERIES CurveType
        /// This property is not relevant for the PROTEIN_A_LEVEL CurveType
        /// This property is not relevant for the PROTEIN_A_BINDING CurveType
        /// This property is not relevant for the VALIDATION CurveType
        /// This property is not relevant for the ADAPTIVE_POINT_DENSITY CurveType
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// This property is not relevant for the CONCENTRATION_SERIES CurveType
        /// </summary>
        public List<PointEntity> CalibrationPoints { get; set; }

        /// <summary>
        /// This property is not relevant for the CONCENTRATION_SERIES CurveType
        /// </summary>
        public List<PointEntity> CalibrationWithoutExpectedConcentrationPoints { get; set; }

        /// <summary>
        /// This property is not relevant for the VALIDATION CurveType
        /// This property is not relevant for VALIDATION_DERIVED values
        /// This property is not relevant for the ADAPTIVE_POINT_DENSITY CurveType
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpressionBeforeNormalization { get; set; }

        /// <summary>
        /// This property is not relevant for the VALIDATION CurveType
        /// This property is not relevant for VALIDATION_DERIVED values
        /// This property is not relevant for the ADAPTIVE_POINT_DENSITY CurveType
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpressionAfterNormalization { get; set; }

        /// <summary>
        /// This property is not relevant for the PROTEIN_A_BINDING CurveType
        /// This property is not relevant for the VALIDATION CurveType
        /// This property is not relevant for VALIDATION_DERIVED values
        /// This property is not relevant for the ADAPTIVE_POINT_DENSITY CurveType
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpressionBeforeNormalization { get; set; }

        /// <summary>
        /// This property is not relevant for the PROTEIN_A_BINDING CurveType
        /// This property is not relevant for the VALIDATION CurveType
        /// This property is not relevant for VALIDATION_DERIVED values
        /// This property is not relevant for the ADAPTIVE_POINT_DENSITY CurveType
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpressionAfterNormalization { get; set; }

        /// <summary>
        /// Selects which expression pair, four-parameter or linear, applies to this curve.
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
    }
}
