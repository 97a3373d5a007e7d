/*
 * Stores one calibration curve, identified by Number, with its calibration points and fitted
 * expressions. Both the four-parameter fit and the linear regression fit are kept, each before and
 * after normalization. A CalibrationExpressionType is stored alongside them, and points without an
 * expected concentration go in a separate list.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions;

    public class CalibrationCurveEntity
    {
        public int Number { get; set; }

        public System.Collections.Generic.List<PointEntity> CalibrationPoints { get; set; }

        public System.Collections.Generic.List<PointEntity> CalibrationWithoutExpectedConcentrationPoints { get; set; }

        public FourParameterExpressionEntity FourParameterExpressionBeforeNormalization { get; set; }

        public FourParameterExpressionEntity FourParameterExpressionAfterNormalization { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpressionBeforeNormalization { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpressionAfterNormalization { get; set; }

        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
    }
}
