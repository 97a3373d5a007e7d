/*
 * Serializable numbered calibration trend. It refers to curves by a list of string keys instead of
 * holding them, and it stores a second-degree polynomial and a linear-regression expression next
 * to a trend type value.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
    [Serializable()]
    public class CalibrationTrendEntity
    {
        public int Number { get; set; }
        public List<String> CurveKeys { get; set; }

        public SecondDegreePolynomialEntity SecondDegreePolynomial { get; set; }

        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }

        public CalibrationTrendTypeDal CalibrationTrendType { get; set; }
    }
}
