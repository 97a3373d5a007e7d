/*
 * Describes one numbered calibration trend. It holds the string keys of its curves, a
 * second-degree polynomial and a linear-regression expression, and a CalibrationTrendType value.
 * The two expressions are separate properties that can be set independently.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public class CalibrationTrendEntity
    {
        #region Number
        public int Number { get; set; }
        #endregion Number
        
        #region CurveKeys
        /// <summary>
        /// Keys are plain strings with no uniqueness check, so the same key can appear more than
        /// once.
        /// </summary>
        public List<string> CurveKeys { get; set; }
        #endregion CurveKeys

        #region SecondDegreePolynomial
        public SecondDegreePolynomialEntity SecondDegreePolynomial { get; set; }
        #endregion SecondDegreePolynomial

        #region LinearRegressionExpression
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
        #endregion LinearRegressionExpression

        #region CalibrationTrendType
        public CalibrationTrendTypeDal CalibrationTrendType { get; set; }
        #endregion CalibrationTrendType
    }
}
