/*
 * Models the curve Rhi-(Rhi-Rlo)/(1+10^(A2*(x-A1))) in two forms: a text form that is stored in
 * the entity, and a matching C# formula used for evaluation. Both the entity layout and the
 * per-curve evaluation are delegated to CustomFourParameterExpressionFactory.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public class ExponentialFourParameterExpressionModel : CustomExpressionModel
    {
        private const string ExponentialParameterExpressionText = "Rhi-(Rhi-Rlo)/(1+10^(A2*(x-A1)))";

        public ExponentialFourParameterExpressionModel(ExponentialFourParameterExpressionEntity exponentialFourParameterExpressionEntity) : base(exponentialFourParameterExpressionEntity)
        {
        }

        public static ExponentialFourParameterExpressionEntity CreateDefaultEntity()
        {
            // A curve count of 0 gives a default entity that has the expression text but no
            // parameters.
            return new ExponentialFourParameterExpressionEntity { Expression = CreateExpressionEntityStatic(0)};
        }

        protected override ExpressionEntity CreateExpressionEntity(int curveCount)
        {
            return CreateExpressionEntityStatic(curveCount);
        }

        protected override double[] Calculate(IReadOnlyCollection<ExpressionParameterEntity> parameters, int curveIndex, IReadOnlyList<double> xValues)
        {
            // The static five-argument Calculate below is passed in as the formula delegate.
            return CustomFourParameterExpressionFactory.CalculateFourParameterExpression(Calculate, parameters, curveIndex, xValues);
        }

        private static ExpressionEntity CreateExpressionEntityStatic(int curveCount)
        {
            // For this curve, A1 is not forced positive.
            return CustomFourParameterExpressionFactory.CreateFourParameterExpressionEntity(ExponentialParameterExpressionText, curveCount, false);
        }

        /// <summary>
        /// Must stay identical to ExponentialParameterExpressionText. At x = A1 the power is 10^0 =
        /// 1, so y is the midpoint; for example, Rhi = 10 and Rlo = 2 give 10 - 8/2 = 6.
        /// </summary>
        private static double Calculate(double rhi, double rlo, double a1, double a2, double x)
        {
            return rhi - (rhi - rlo) / (1 + Math.Pow(10, a2 * (x - a1)));
        }
    }
}
