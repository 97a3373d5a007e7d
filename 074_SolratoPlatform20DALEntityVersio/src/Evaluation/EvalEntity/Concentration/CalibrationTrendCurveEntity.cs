/*
 * A trend curve named by a string CurveKey, holding its trend points, the expression type, and
 * both a four-parameter and a linear regression expression. Unlike CalibrationCurveEntity it keeps
 * one version of each expression, with no before and after normalization split.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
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
