/*
 * Serializable record that ties a string curve key to its trend points, a four-parameter
 * expression and a linear-regression expression, with the expression type stored alongside. Every
 * member is an auto-property without a default, so the list and both expressions stay null until
 * assigned.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
    [Serializable()]
    public class CalibrationTrendCurveEntity
    {
        public String CurveKey { get; set; }
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
        public List<TrendPointEntity> TrendPoints { get; set; }
        public FourParameterExpressionEntity FourParameterExpression { get; set; }
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }
}
