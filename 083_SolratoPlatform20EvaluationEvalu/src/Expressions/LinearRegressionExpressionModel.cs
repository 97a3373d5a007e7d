/*
 * Binds a linear regression expression to its entity and needs two distinct x values to fit.
 * Intercept, slope, R2 and the standard deviations are all read from the live expression, so after
 * a Reset they reflect the new default expression until the next successful fit. UpdateEntity
 * copies the results into the entity after a fit; its exact-fit flag is ignored here.
 */
using Solrato.BelbeZo.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public class LinearRegressionExpressionModel : ExpressionModel
    {
        private readonly LinearRegressionExpressionEntity _linearRegressionExpressionEntity;
        /// <summary>
        /// Not readonly because Reset replaces it; it is kept as the same object as the base
        /// Expression.
        /// </summary>
        private LinearRegressionExpression _linearRegressionExpression;

        public double R2
        {
            get { return _linearRegressionExpression.R2; }
        }

        public double Intercept
        {
            get { return _linearRegressionExpression.Intercept; }
        }

        public double Slope
        {
            get { return _linearRegressionExpression.Slope; }
        }

        public double Lrsd
        {
            get { return _linearRegressionExpression.LRSD; }
        }

        public double InterceptSd
        {
            get { return _linearRegressionExpression.InterceptSD; }
        }

        public double SlopeSd
        {
            get { return _linearRegressionExpression.SlopeSD; }
        }

        /// <summary>
        /// The private constructor receives the expression built from the entity so the base can
        /// hold it; the entity field is set after the base constructor has run.
        /// </summary>
        public LinearRegressionExpressionModel(LinearRegressionExpressionEntity linearRegressionExpressionEntity)
            : this(ExpressionFactory.CreateExpression(linearRegressionExpressionEntity), linearRegressionExpressionEntity)
        {
            _linearRegressionExpressionEntity = linearRegressionExpressionEntity;
        }

        private LinearRegressionExpressionModel(LinearRegressionExpression linearRegressionExpression, ExpressionBaseEntity expressionBaseEntity)
            : base(linearRegressionExpression, expressionBaseEntity, 2, ExpressionMessage.TwoUniqueValuesRequired)
        {
            _linearRegressionExpression = linearRegressionExpression;
        }

        public static LinearRegressionExpressionEntity CreateDefaultEntity()
        {
            return ExpressionFactory.CreateDefaultLinearRegressionExpressionEntity();
        }

        protected override void Reset()
        {
            ExpressionFactory.Reset(_linearRegressionExpressionEntity);

            // Both references are updated together so base calls and the statistics properties use
            // the same new expression.
            Expression = _linearRegressionExpression = ExpressionFactory.CreateExpression(_linearRegressionExpressionEntity);
        }

        /// <summary>
        /// Unlike the polynomial and four-parameter models, this model does not clear any statistic
        /// for an exact two-point fit.
        /// </summary>
        protected override void UpdateEntity(bool pointCountEqualsParameterCount)
        {
            ExpressionFactory.Copy(_linearRegressionExpression, _linearRegressionExpressionEntity);
        }
    }
}
