/*
 * Describes one numbered calibration trend that refers to its curves by string keys and stores a
 * second-degree polynomial and a linear expression.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    public class CalibrationTrendEntity
    {
        public int Number { get; set; }

        /// <summary>
        /// Plain strings rather than object references; a new instance leaves this null.
        /// </summary>
        public List<string> CurveKeys { get; set; }

        public SecondDegreePolynomialEntity SecondDegreePolynomial { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }

        public CalibrationTrendTypeDal CalibrationTrendType { get; set; }
    }
}
