/*
 * Binds a four-parameter expression (Rhi, Rlo, A1, A2) to its entity and requires four distinct x
 * values to fit. Parameter values come from the live expression, while Chi2 and the standard
 * errors come from the entity, which UpdateEntity refreshes after each successful fit.
 */
using System;
using System.Linq;
using Solrato.BelbeZo;
using Solrato.BelbeZo.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public class FourParameterExpressionModel : ExpressionModel
    {
        private readonly FourParameterExpressionEntity _fourParameterExpressionEntity;
        /// <summary>
        /// Not readonly because Reset replaces it; it always refers to the same object as the base
        /// Expression.
        /// </summary>
        private FourParameterExpressionFast _fourParameterExpression;

        public double? Chi2
        {
            // The NaN that UpdateEntity stores for an exact fit is exposed as null.
            get { return GetValueOrNull(_fourParameterExpressionEntity.Chi2); }
        }

        public double Rhi { get { return _fourParameterExpression.Rhi; } }

        public double Rlo { get { return _fourParameterExpression.Rlo; } }

        public double A1 { get { return _fourParameterExpression.A1; } }

        public double A2 { get { return _fourParameterExpression.A2; } }

        /// <summary>
        /// Standard errors are looked up by exact, case-sensitive parameter name in the entity;
        /// First throws if the entity has no parameter with that name.
        /// </summary>
        public double RhiStandardError { get { return GetStandardError("Rhi"); } }

        public double RloStandardError { get { return GetStandardError("Rlo"); } }

        public double A1StandardError { get { return GetStandardError("A1"); } }

        public double A2StandardError { get { return GetStandardError("A2"); } }

        /// <summary>
        /// Chains through the private constructor so the expression built from the entity reaches
        /// the base constructor; the entity field can only be set after that call returns.
        /// </summary>
        public FourParameterExpressionModel(FourParameterExpressionEntity fourParameterExpressionEntity)
            : this(ExpressionFactory.CreateExpression(fourParameterExpressionEntity), fourParameterExpressionEntity)
        {
            _fourParameterExpressionEntity = fourParameterExpressionEntity;
        }

        private FourParameterExpressionModel(FourParameterExpressionFast fourParameterExpression, ExpressionBaseEntity expressionBaseEntity)
            : base(fourParameterExpression, expressionBaseEntity, 4, ExpressionMessage.FourUniqueValuesRequired)
        {
            _fourParameterExpression = fourParameterExpression;
        }

        private static double? GetValueOrNull(double value)
        {
            return Double.IsNaN(value)
                ? null
                : value;
        }

        private double GetStandardError(string name)
        {
            return _fourParameterExpressionEntity.Parameters.First(p => string.Equals(p.Name, name, StringComparison.Ordinal)).StandardError;
        }

        public static FourParameterExpressionEntity CreateDefaultEntity()
        {
            return ExpressionFactory.CreateDefaultFourParameterExpressionEntity();
        }

        protected override void Reset()
        {
            ExpressionFactory.Reset(_fourParameterExpressionEntity);
            // Assigns the new expression to both the base property and the typed field so they
            // stay the same object.
            Expression = _fourParameterExpression = ExpressionFactory.CreateExpression(_fourParameterExpressionEntity);
        }

        protected override void UpdateEntity(bool pointCountEqualsParameterCount)
        {
            ExpressionFactory.Copy(_fourParameterExpression, _fourParameterExpressionEntity);

            // With exactly four points, Chi2 is stored as NaN and therefore reads as null.
            if (pointCountEqualsParameterCount)
            {
                _fourParameterExpressionEntity.Chi2 = Double.NaN;
            }
        }
    }
}
