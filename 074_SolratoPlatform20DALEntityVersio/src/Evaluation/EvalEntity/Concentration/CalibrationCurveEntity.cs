/*
 * Stores one numbered calibration curve: its calibration points, a second list for points without
 * expected concentration, and both fitted expression kinds, four-parameter and linear regression,
 * each kept before and after normalization. CalibrationExpressionType is stored beside them, and
 * each list and expression is null until assigned.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public class CalibrationCurveEntity
    {
        public int Number { get; set; }

        public List<PointEntity> CalibrationPoints { get; set; }

        public List<PointEntity> CalibrationWithoutExpectedConcentrationPoints { get; set; }

        public FourParameterExpressionEntity FourParameterExpressionBeforeNormalization { get; set; }

        public FourParameterExpressionEntity FourParameterExpressionAfterNormalization { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpressionBeforeNormalization { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpressionAfterNormalization { get; set; }

        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
    }
}
