/*
 * Binds a second-degree polynomial expression (A, B, C) to its entity and requires three distinct
 * x values for a fit. Coefficients come from the live expression, while Chi2 comes from the
 * entity. UpdateEntity copies results into the entity after a fit and marks Chi2 as NaN when the
 * fit is exact.
 */
using System;
using Solrato.BelbeZo;
using Solrato.BelbeZo.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public class SecondDegreePolynomialModel : ExpressionModel
    {
        private readonly SecondDegreePolynomialEntity _secondDegreePolynomialEntity;
        /// <summary>
        /// Replaced by Reset and kept as the same object as the base Expression, which is why it is
        /// not readonly.
        /// </summary>
        private SecondDegreePolynomialFast _secondDegreePolynomial;

        public double? Chi2
        {
            // Null when the entity holds NaN, which UpdateEntity stores after a fit using exactly
            // three points.
            get { return GetValueOrNull(_secondDegreePolynomialEntity.Chi2); }
        }

        public double A { get { return _secondDegreePolynomial.A; } }

        public double B { get { return _secondDegreePolynomial.B; } }

        public double C { get { return _secondDegreePolynomial.C; } }

        public SecondDegreePolynomialModel(SecondDegreePolynomialEntity secondDegreePolynomialEntity)
            : this(ExpressionFactory.CreateExpression(secondDegreePolynomialEntity), secondDegreePolynomialEntity)
        {
            _secondDegreePolynomialEntity = secondDegreePolynomialEntity;
        }

        /// <summary>
        /// The base gets 3 as the required count, so ValidatePointCount rejects inputs with fewer
        /// than three distinct x values.
        /// </summary>
        private SecondDegreePolynomialModel(SecondDegreePolynomialFast secondDegreePolynomial, ExpressionBaseEntity expressionBaseEntity)
            : base(secondDegreePolynomial, expressionBaseEntity, 3, ExpressionMessage.ThreeUniqueValuesRequired)
        {
            _secondDegreePolynomial = secondDegreePolynomial;
        }

        private static double? GetValueOrNull(double value)
        {
            return Double.IsNaN(value)
                ? null
                : value;
        }

        public static SecondDegreePolynomialEntity CreateDefaultEntity()
        {
            return ExpressionFactory.CreateDefaultSecondDegreePolynomialEntity();
        }

        protected override void Reset()
        {
            ExpressionFactory.Reset(_secondDegreePolynomialEntity);
            // The entity is reset first, so the new expression starts from the reset entity
            // values.
            Expression = _secondDegreePolynomial = ExpressionFactory.CreateExpression(_secondDegreePolynomialEntity);
        }

        protected override void UpdateEntity(bool pointCountEqualsParameterCount)
        {
            ExpressionFactory.Copy(_secondDegreePolynomial, _secondDegreePolynomialEntity);

            // An exact three-point fit leaves no residual degrees of freedom, so Chi2 is set to
            // NaN.
            if (pointCountEqualsParameterCount)
            {
                _secondDegreePolynomialEntity.Chi2 = Double.NaN;
            }
        }
    }
}
