using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    /// <summary>
    /// One curve inside a calibration trend, identified by CurveKey.
    /// </summary>
    public class CalibrationTrendCurveEntity
    {
        public string CurveKey { get; set; }

        /// <summary>
        /// Selects which of the two expressions below applies.
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

        /// <summary>
        /// This property is not relevant for the CONCENTRATION_SERIES CurveType
        /// This property is not relevant for the PROTEIN_A_BINDING CurveType
        /// </summary>
        public List<TrendPointEntity> TrendPoints { get; set; }

        /// <summary>
        /// This property is not relevant for the CONCENTRATION_SERIES CurveType
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpression { get; set; }

        /// <summary>
        /// This property is not relevant for the CONCENTRATION_SERIES CurveType
        /// </summary>
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }
}
