/*
 * Stores the trend data for one curve, which is identified by a string key. It holds the curve's
 * trend points and both a four-parameter and a linear-regression expression.
 * CalibrationExpressionType records which kind of expression applies.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
    public class CalibrationTrendCurveEntity
    {
        public string CurveKey { get; set; }

        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

        public List<TrendPointEntity> TrendPoints { get; set; }

        public FourParameterExpressionEntity FourParameterExpression { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }
}
