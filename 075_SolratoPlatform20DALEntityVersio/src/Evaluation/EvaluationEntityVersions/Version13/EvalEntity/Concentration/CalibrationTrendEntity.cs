/*
 * Describes one numbered calibration trend: the string keys of the curves it covers, a
 * second-degree polynomial, a linear-regression expression and a type value. Every member is a
 * plain auto-property without defaults, so CurveKeys is null until assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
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
