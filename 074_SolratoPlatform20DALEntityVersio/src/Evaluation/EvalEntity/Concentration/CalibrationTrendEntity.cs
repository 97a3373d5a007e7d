/*
 * A numbered calibration trend with a second-degree polynomial, a linear regression expression and
 * its trend type. CurveKeys holds strings rather than curve objects, so curves are named by key
 * rather than nested.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public class CalibrationTrendEntity
    {
        public int Number { get; set; }

        public List<string> CurveKeys { get; set; }

        public SecondDegreePolynomialEntity SecondDegreePolynomial { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }

        public CalibrationTrendTypeDal CalibrationTrendType { get; set; }
    }
}
