/*
 * Supplies a fixed four-parameter formula to CustomExpressionModel, both as expression text for
 * the entity and as a closed-form evaluator for calculation. The overrides route entity creation
 * and calculation through CustomFourParameterExpressionFactory; the default entity is created with
 * a curve count of 0.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public class StandardFourParameterExpressionModel : CustomExpressionModel
    {
        /// <summary>
        /// Must stay consistent with the static Calculate below, which evaluates the same formula
        /// directly.
        /// </summary>
        private const string StandardFourParameterExpressionText = "Rhi-(Rhi-Rlo)/(1+((x/A1)^A2))";

        public StandardFourParameterExpressionModel(StandardFourParameterExpressionEntity standardFourParameterExpressionEntity)
            : base(standardFourParameterExpressionEntity)
        {
        }

        public static StandardFourParameterExpressionEntity CreateDefaultEntity()
        {
            return new StandardFourParameterExpressionEntity
            {
                Expression = CreateExpressionEntityStatic(0),
            };
        }

        protected override ExpressionEntity CreateExpressionEntity(int curveCount)
        {
            return CreateExpressionEntityStatic(curveCount);
        }

        protected override double[] Calculate(IReadOnlyCollection<ExpressionParameterEntity> parameters, int curveIndex, IReadOnlyList<double> xValues)
        {
            // Passes the static formula as a delegate, so the factory handles the parameter lookup
            // for the curve index and applies it to each x.
            return CustomFourParameterExpressionFactory.CalculateFourParameterExpression(Calculate, parameters, curveIndex, xValues);
        }

        private static ExpressionEntity CreateExpressionEntityStatic(int curveCount)
        {
            return CustomFourParameterExpressionFactory.CreateFourParameterExpressionEntity(StandardFourParameterExpressionText, curveCount, true);
        }

        /// <summary>
        /// Example: with rhi=10, rlo=0, a1=2 and a2=1, x=2 gives 10-10/(1+1)=5, the midpoint, while
        /// x=0 gives 10-10/1=0, which equals rlo.
        /// </summary>
        private static double Calculate(double rhi, double rlo, double a1, double a2, double x)
        {
            return rhi - (rhi - rlo) / (1 + Math.Pow(x / a1, a2));
        }
    }
}
