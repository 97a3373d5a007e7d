/*
 * Builds the stored form of a four-parameter curve expression and evaluates it one curve at a
 * time. CreateFourParameterExpressionEntity starts an entity in an unfitted state and appends one
 * block of four parameters (Rhi, Rlo, A1 and A2) for each curve. CalculateFourParameterExpression
 * later reads back the four values of one curve by its curve index. It then feeds them, together
 * with each x, to a formula supplied by the caller.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public static class CustomFourParameterExpressionFactory
    {
        public static ExpressionEntity CreateFourParameterExpressionEntity(string expressionText, int curveCount, bool positiveA1)
        {
            // NaN bounds and Chi2, NoIterations of -1 and the NoFitPerformed message together mark
            // the entity as not yet fitted.
            var expressionEntity = new ExpressionEntity
            {
                Expression = expressionText,
                Variable = "x",
                Parameters = new List<ExpressionParameterEntity>(),
                Bounds = new ExpressionBoundsEntity { XMin = double.NaN, XMax = double.NaN },
                Chi2 = double.NaN,
                NoIterations = -1,
                Message = ExpressionMessageDal.NoFitPerformed
            };
            // Parameters are laid out in curve order, four per curve, so a curveCount of 3 yields
            // 12 entries; a curveCount of 0 or less leaves the list empty.
            for (var curveIndex = 0; curveIndex < curveCount; curveIndex++)
            {
                // Only A1 is marked FitLocal and only A1 takes the positiveA1 flag; the other three
                // keep FitGlobal fit and are never forced positive.
                expressionEntity.Parameters.AddRange(new[]
                {
                    ParameterEntityFactory.CreateParameterEntity(curveIndex, "Rhi", ParameterFitTypeDal.FitGlobal, false, "YAtXMax"),
                    ParameterEntityFactory.CreateParameterEntity(curveIndex, "Rlo", ParameterFitTypeDal.FitGlobal, false, "YAtXMin"),
                    ParameterEntityFactory.CreateParameterEntity(curveIndex, "A1", ParameterFitTypeDal.FitLocal, positiveA1, "XMedian"),
                    ParameterEntityFactory.CreateParameterEntity(curveIndex, "A2", ParameterFitTypeDal.FitGlobal, false, "1")
                });
            }
            return expressionEntity;
        }

        public static double[] CalculateFourParameterExpression(Func<double, double, double, double, double, double> calculator, IReadOnlyCollection<ExpressionParameterEntity> parameters, int curveIndex, IReadOnlyList<double> xValues)
        {
            var rhi = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "Rhi");
            var rlo = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "Rlo");
            var a1 = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "A1");
            var a2 = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "A2");
            // The result holds one y per x in the same order; an empty xValues gives an empty
            // array, although the four parameter lookups above still run.
            var ys = new double[xValues.Count];
            for (var xIndex = 0; xIndex < xValues.Count; xIndex++)
            {
                // Arguments reach calculator in the order rhi, rlo, a1, a2, x, and the formula
                // passed in must take them in that order.
                ys[xIndex] = calculator(rhi, rlo, a1, a2, xValues[xIndex]);
            }
            return ys;
        }
    }
}
