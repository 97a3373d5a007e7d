/*
 * Holds one stored calibration curve of a concentration group: its measured points in two lists
 * and its fitted expressions, kept for both fit kinds and both before and after normalization.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    public class CalibrationCurveEntity
    {
        public int Number { get; set; }

        public List<PointEntity> CalibrationPoints { get; set; }

        /// <summary>
        /// Kept apart from CalibrationPoints; list properties start null, so readers must check
        /// them before iterating.
        /// </summary>
        public List<PointEntity> CalibrationWithoutExpectedConcentrationPoints { get; set; }

        public FourParameterExpressionEntity FourParameterExpressionBeforeNormalization { get; set; }

        public FourParameterExpressionEntity FourParameterExpressionAfterNormalization { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpressionBeforeNormalization { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpressionAfterNormalization { get; set; }

        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
    }
}
