/*
 * Builds an expression entity whose parameters a1, a2 and a3 repeat once per curve, and evaluates
 * that expression over a series of x values through a function the caller supplies. The two
 * methods share the parameter names, and the lookup in the second must match the names the first
 * creates.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;

public static class AssociationExpressionFactory
{
    public static ExpressionEntity CreateAssociationExpressionEntity(string expressionText, int curveCount)
    {
        var result = new ExpressionEntity
        {
            Expression = expressionText,
            Variable = "x",
            Parameters = new List<ExpressionParameterEntity>(),
            Bounds = new ExpressionBoundsEntity { XMin = double.NaN, XMax = double.NaN },
            Chi2 = double.NaN,
            NoIterations = -1,
            Message = default(ExpressionMessageDal)
        };

        // Each curve gets three parameters in the order a1, a2, a3. A curveCount of 2 gives six
        // entries: a1, a2, a3 for curve 0, then the same three for curve 1. A curveCount of zero
        // or less leaves Parameters empty.
        for (var curveIndex = 0; curveIndex < curveCount; curveIndex++)
            result.Parameters.AddRange(
                    new[]
                    {
                        ParameterEntityFactory.CreateParameterEntity(curveIndex, "a1", ParameterFitTypeDal.Constant, true, "1"),
                        ParameterEntityFactory.CreateParameterEntity(curveIndex, "a2", ParameterFitTypeDal.Constant, true, "0.01"),
                        ParameterEntityFactory.CreateParameterEntity(curveIndex, "a3", ParameterFitTypeDal.Constant, false, "0")
                    });
        return result;
    }

    /// <param name="calculator">calculator(a1, a2, a3, x)</param>
    /// <param name="parameters">Parameters entity including a1, a2 and a3</param>
    /// <param name="curveIndex"></param>
    /// <param name="xValues">Concentrations</param>
    /// <returns>Calculated values, one per x value</returns>
    public static double[] CalculateAssociationExpression(
        Func<double, double, double, double, double> calculator, IReadOnlyCollection<ExpressionParameterEntity> parameters, int curveIndex,
        IReadOnlyList<double> xValues)
    {
        // The three values are read once for the given curve and reused for every x. They reach
        // the calculator in the order a1, a2, a3, then x.
        var ka = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "a1"); 
        var c = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "a2");
        var rmax = ParameterEntityFactory.GetParameterValue(parameters, curveIndex, "a3");
        // The result has one slot per x value, with index i holding the value for xValues[i]. An
        // empty xValues gives an empty array.
        var result = new double[xValues.Count];
        for (int i = 0; i < xValues.Count; i++)
        {
            result[i] = calculator(ka, c, rmax, xValues[i]);
        }
        return result;
    }
}
