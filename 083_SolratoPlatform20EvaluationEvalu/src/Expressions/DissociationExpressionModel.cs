/*
 * Exponential-decay expression d1·exp(−d2·x)+d3, which creates its parameter set and computes
 * curve values through the dissociation factory.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public class DissociationExpressionModel : CustomExpressionModel
    {
        /// <summary>
        /// This text is stored as the entity's expression, while the static Calculate evaluates the
        /// same formula in code, so the two must be changed together.
        /// </summary>
        private const string ExpressionText = "d1 * exp(-d2 * x)+d3";

        public DissociationExpressionModel() : base(new CustomExpressionEntity())
        {
        }

        protected override ExpressionEntity CreateExpressionEntity(int curveCount)
        {
            return CreateExpressionEntityStatic(curveCount);
        }

        protected override double[] Calculate(IReadOnlyCollection<ExpressionParameterEntity> parameters, int curveIndex, IReadOnlyList<double> xValues)
        {
            return DissociationExpressionFactory.CalculateDissociationExpression(Calculate, parameters, curveIndex, xValues);
        }

        private static ExpressionEntity CreateExpressionEntityStatic(int curveCount)
        {
            return DissociationExpressionFactory.CreateDissociationExpressionEntity(ExpressionText, curveCount);
        }

        /// <summary>
        /// With the default start values d1 = 1, d2 = 0.01 and d3 = 0, x = 100 gives exp(-1), about
        /// 0.368.
        /// </summary>
        private static double Calculate(double d1, double d2, double d3, double x)
        {
            return d1 * Math.Exp(-d2 * x) + d3;
        }
    }
}
