/*
 * Stores the fitted expression and trend points of one curve that feeds a calibration trend,
 * identified only by the string CurveKey.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    public class CalibrationTrendCurveEntity
    {
        public string CurveKey { get; set; }

        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

        public List<TrendPointEntity> TrendPoints { get; set; }

        /// <summary>
        /// Both expression slots exist side by side; nothing here keeps them consistent with
        /// CalibrationExpressionType.
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpression { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }
}
