/*
 * Specializes the custom expression model for a straight line. The expression entity and the
 * evaluation over x values come from CustomLinearRegressionExpressionFactory, and this class
 * supplies the formula slope * x + intercept. CreateDefaultEntity builds an entity holding an
 * expression created for zero curves.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public class CustomLinearRegressionExpressionModel : CustomExpressionModel
    {
        public CustomLinearRegressionExpressionModel(CustomLinearRegressionExpressionEntity standardFourParameterExpressionEntity)
            :base(standardFourParameterExpressionEntity)
        {
        }

        public static CustomLinearRegressionExpressionEntity CreateDefaultEntity()
        {
            CustomLinearRegressionExpressionEntity customFourParameterExpressionEntity = new CustomLinearRegressionExpressionEntity();
            customFourParameterExpressionEntity.Expression = CreateExpressionEntityStatic(0);
            return customFourParameterExpressionEntity;
        }

        protected override ExpressionEntity CreateExpressionEntity(int curveCount)
        {
            return CreateExpressionEntityStatic(curveCount);
        }

        protected override double[] Calculate(
            IReadOnlyCollection<ExpressionParameterEntity> parameters,
            int curveIndex,
            IReadOnlyList<double> xValues)
        {
            // The private three-argument Calculate is passed in as the formula for each point;
            // with slope 2 and intercept 1, x = 3 gives 7.
            return CustomLinearRegressionExpressionFactory.CalculateLinearRegressionExpression(
                Calculate, parameters, curveIndex, xValues);
        }

        /// <summary>
        /// Shared by CreateDefaultEntity and by Fit, so both build the expression the same way.
        /// </summary>
        private static ExpressionEntity CreateExpressionEntityStatic(int curveCount)
        {
            return CustomLinearRegressionExpressionFactory.CreateLinearRegressionExpressionEntity(curveCount);
        }

        private static double Calculate(double slope, double intercept, double x)
        {
            return slope * x + intercept;
        }
    }
}
