/*
 * Builds and evaluates a straight-line model. One method creates an unfitted expression entity for
 * Slope*x+Intercept with a slope and an intercept parameter per curve. The other reads one curve's
 * two values back from such a parameter list and applies a caller-supplied function to every x.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public static class CustomLinearRegressionExpressionFactory
    {
        #region Public Methods

        public static ExpressionEntity CreateLinearRegressionExpressionEntity(int curveCount)
        {
            // Bounds and Chi2 start as NaN, NoIterations as -1 and the message as NoFitPerformed,
            // so the entity starts out marked as not yet fitted.
            var expressionEntity = new ExpressionEntity
            {
                Expression = "Slope*x+Intercept",
                Variable = "x",
                Parameters = new List<ExpressionParameterEntity>(),
                Bounds = new ExpressionBoundsEntity
                {
                    XMin = double.NaN, XMax = double.NaN
                },
                Chi2 = double.NaN,
                NoIterations = -1,
                Message = ExpressionMessageDal.NoFitPerformed
            };

            // Each curve index adds a Slope (FitGlobal) and then an Intercept (FitLocal). So
            // curveCount 3 yields six parameters ordered Slope0, Intercept0, Slope1 and so on, and
            // zero leaves the list empty.
            for (int i = 0; i < curveCount; i++)
            {
                expressionEntity.Parameters.AddRange(new[]
                {
                    ParameterEntityFactory.CreateParameterEntity(
                        i,
                        "Slope",
                        ParameterFitTypeDal.FitGlobal,
                        false,
                        "(YAtXMax-YAtXMin)/(XMax-XMin)"),

                    ParameterEntityFactory.CreateParameterEntity(
                        i,
                        "Intercept",
                        ParameterFitTypeDal.FitLocal,
                        false,
                        "YAverage")
                });
            }

            return expressionEntity;
        }

        public static double[] CalculateLinearRegressionExpression(
            Func<double, double, double, double> calculator,
            IReadOnlyCollection<ExpressionParameterEntity> parameters,
            int curveIndex,
            IReadOnlyList<double> xValues)
        {
            // Both lookups run even when xValues is empty; that case returns an empty array.
            double slope = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "Slope");
            double intercept = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "Intercept");

            var result = new double[xValues.Count];
            for (int i = 0; i < xValues.Count; i++)
            {
                // The calculator gets slope, intercept and x in that order. With slope 2,
                // intercept 1 and a calculator computing s*x+i, x values 0 and 3 give 1 and 7.
                result[i] = calculator(slope, intercept, xValues[i]);
            }

            return result;
        }

        #endregion
    }
}
