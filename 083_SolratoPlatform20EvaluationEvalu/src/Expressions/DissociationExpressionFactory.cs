/*
 * Builds and evaluates the three-parameter dissociation expression shared across curves. Creation
 * yields an expression entity holding one set of d1, d2 and d3 parameters per curve. Evaluation
 * reads one curve's set back by its index and applies a caller-supplied formula to each x value.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public static class DissociationExpressionFactory
    {
        public static ExpressionEntity CreateDissociationExpressionEntity(string expressionText, int curveCount)
        {
            var expressionEntity = new ExpressionEntity
            {
                Expression = expressionText,
                Variable = "x",
                Parameters = new List<ExpressionParameterEntity>(),
                Bounds = new ExpressionBoundsEntity { XMin = double.NaN, XMax = double.NaN },
                Chi2 = double.NaN,
                NoIterations = -1,
                Message = ExpressionMessageDal.FitSuccessful
            };

            var expressionModel = expressionEntity;

            // Adds three parameters per curve, each tagged with the curve index. A curveCount of 2
            // gives six parameters: d1, d2, d3 for curve 0, then the same for curve 1. A count of
            // zero leaves the list empty.
            for (var i = 0; i < curveCount; i++)
            {
                // d1 and d2 are fitted from start values 1 and 0.01 and kept positive; the d3
                // offset starts at 0.
                expressionModel.Parameters.AddRange(new[]
                {
                    ParameterEntityFactory.CreateParameterEntity(i, "d1", ParameterFitTypeDal.FitLocal, positive: true, "1"),
                    ParameterEntityFactory.CreateParameterEntity(i, "d2", ParameterFitTypeDal.FitLocal, positive: true, "0.01"),
                    ParameterEntityFactory.CreateParameterEntity(i, "d3", ParameterFitTypeDal.FitLocal, positive: false, "0")
                });
            }

            return expressionModel;
        }

        /// <summary>
        /// The three values are looked up once for curveIndex, and then the calculator runs for
        /// each x. The result array matches xValues in length and order, and an empty xValues gives
        /// an empty array.
        /// </summary>
        public static double[] CalculateDissociationExpression(Func<double, double, double, double, double> calculator, IReadOnlyCollection<ExpressionParameterEntity> parameters, int curveIndex, IReadOnlyList<double> xValues)
        {
            var d1 = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "d1");
            var d2 = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "d2");
            var d3 = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "d3");

            var result = new double[xValues.Count];

            for (var i = 0; i < xValues.Count; i++)
            {
                result[i] = calculator(d1, d2, d3, xValues[i]);
            }

            return result;
        }
    }
}
