/*
 * Serializable data holder for one numbered calibration curve. It keeps two point lists, a
 * four-parameter expression and a linear-regression expression each in a before-normalization and
 * an after-normalization form, and a CalibrationExpressionTypeDal value. It has no logic, so the
 * lists and expressions stay null until assigned.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
    [Serializable()]
    public class CalibrationCurveEntity
    {
        public int Number { get; set; }

        public List<PointEntity> CalibrationPoints {get;set;}

        public List<PointEntity> CalibrationWithoutExpectedConcentrationPoints { get; set; }

        public FourParameterExpressionEntity FourParameterExpressionBeforeNormalization { get; set; }

        public FourParameterExpressionEntity FourParameterExpressionAfterNormalization { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpressionBeforeNormalization { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpressionAfterNormalization { get; set; }

        /// <summary>
        /// The class does not tie this value to which of the four expression properties are filled;
        /// all four are stored side by side.
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
    }
}
