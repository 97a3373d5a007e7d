/*
 * Stores one numbered calibration curve: the points it uses and the expressions fitted to them.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions;

    public class CalibrationCurveEntity
    {
        public int Number { get; set; }

        public List<PointEntity> CalibrationPoints { get; set; }
        public List<PointEntity> CalibrationWithoutExpectedConcentrationPoints { get; set; }
        /// <summary>
        /// Keeps both the four-parameter and the linear-regression expression before and after
        /// normalization, four slots in all. CalibrationExpressionType is stored beside them, and
        /// nothing here clears the unused slots.
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpressionBeforeNormalization { get; set; }
        public FourParameterExpressionEntity FourParameterExpressionAfterNormalization { get; set; }
        public LinearRegressionExpressionEntity LinearRegressionExpressionBeforeNormalization { get; set; }
        public LinearRegressionExpressionEntity LinearRegressionExpressionAfterNormalization { get; set; }
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
    }
}
