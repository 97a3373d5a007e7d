/*
 * Holds one curve used in a calibration trend: a string key, its trend points, and the fitted
 * curve in four-parameter or linear-regression form, with CalibrationExpressionType stored
 * alongside. CalibrationTrendEntity lists curves through strings in CurveKeys, and this class
 * carries one such string in CurveKey.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public class CalibrationTrendCurveEntity
    {
        #region CurveKey
        public string CurveKey { get; set; }
        #endregion CurveKey
        
        #region CalibrationExpressionType
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
        #endregion CalibrationExpressionType

        #region TrendPoints
        /// <summary>
        /// TrendPoints starts null, unlike the lazily created lists in the curve filter types.
        /// </summary>
        public List<TrendPointEntity> TrendPoints { get; set; }
        #endregion TrendPoints

        #region FourParameterExpression
        public FourParameterExpressionEntity FourParameterExpression { get; set; }
        #endregion FourParameterExpression

        #region LinearRegressionExpression
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
        #endregion LinearRegressionExpression
    }
}
