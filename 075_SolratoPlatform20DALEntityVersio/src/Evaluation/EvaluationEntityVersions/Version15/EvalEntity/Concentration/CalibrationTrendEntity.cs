/*
 * Stores a numbered calibration trend over the curves named in CurveKeys. It holds both a
 * second-degree polynomial and a linear regression expression, and CalibrationTrendType is stored
 * with them.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions;

    public class CalibrationTrendEntity
    {
        public int Number { get; set; }

        public System.Collections.Generic.List<string> CurveKeys { get; set; }

        public SecondDegreePolynomialEntity SecondDegreePolynomial { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }

        public CalibrationTrendTypeDal CalibrationTrendType { get; set; }
    }
}
