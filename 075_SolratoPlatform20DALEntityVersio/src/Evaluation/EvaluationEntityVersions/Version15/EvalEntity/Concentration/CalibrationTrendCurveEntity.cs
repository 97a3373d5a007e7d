/*
 * Stores a calibration trend curve keyed by CurveKey: its trend points plus a four-parameter
 * expression and a linear regression expression, with a CalibrationExpressionType stored beside
 * them.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions;

    public class CalibrationTrendCurveEntity
    {
        public string CurveKey { get; set; }

        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

        public System.Collections.Generic.List<TrendPointEntity> TrendPoints { get; set; }

        public FourParameterExpressionEntity FourParameterExpression { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }
}
