/*
 * Stores one numbered calibration curve: two point lists and the fitted curve expressions. Each
 * expression comes in a four-parameter form and a linear-regression form, and each form is kept
 * both before and after normalization. CalibrationExpressionType is stored beside them. The class
 * does not check that only the pair matching that type is filled.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public class CalibrationCurveEntity
    {
        #region Number
        public int Number { get; set; }
        #endregion Number

        #region CalibrationPoints
        /// <summary>
        /// Both point lists start as null, because auto-properties default to null, so callers must
        /// assign a list before adding points.
        /// </summary>
        public List<PointEntity> CalibrationPoints { get; set; }
        #endregion CalibrationPoints

        #region CalibrationWithoutExpectedConcentrationPoints
        public List<PointEntity> CalibrationWithoutExpectedConcentrationPoints { get; set; }
        #endregion CalibrationWithoutExpectedConcentrationPoints

        #region FourParameterExpressionBeforeNormalization
        /// <summary>
        /// The before and after forms are independent references, and setting one never updates the
        /// other.
        /// </summary>
        public FourParameterExpressionEntity FourParameterExpressionBeforeNormalization { get; set; }
        #endregion FourParameterExpressionBeforeNormalization

        #region FourParameterExpressionAfterNormalization
        public FourParameterExpressionEntity FourParameterExpressionAfterNormalization { get; set; }
        #endregion FourParameterExpressionAfterNormalization

        #region LinearRegressionExpressionBeforeNormalization
        public LinearRegressionExpressionEntity LinearRegressionExpressionBeforeNormalization { get; set; }
        #endregion LinearRegressionExpressionBeforeNormalization

        #region LinearRegressionExpressionAfterNormalization
        public LinearRegressionExpressionEntity LinearRegressionExpressionAfterNormalization { get; set; }
        #endregion LinearRegressionExpressionAfterNormalization

        #region CalibrationExpressionType
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
        #endregion
    }
}
