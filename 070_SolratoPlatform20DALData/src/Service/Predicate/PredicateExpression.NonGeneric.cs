using System;
using System.Linq;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    /// <summary>
    ///     Helper methods for creating and working with predicate expressions
    /// </summary>
    public static class PredicateExpression
    {
        /// <summary>
        ///     Method to provide a mechanism for replacing an argument with a value
        /// </summary>
        /// <typeparam name="TReducedDelegate">The type of the delegate that expression returns</typeparam>
        /// <typeparam name="TDelegate">The type of delegate that represents the expression</typeparam>
        /// <param name="expression">The expression we want to change</param>
        /// <param name="parameterIndex">The parameter we want to replace</param>
        /// <param name="value">The value to replace the parameter with</param>
        /// <returns>Expression</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters",Justification = "This is needed due to the nature of the code. Usage is very easy.")]
        internal static Expression<TReducedDelegate> ReplaceParameterWithConstant<TReducedDelegate, TDelegate>(Expression<TDelegate> expression, int parameterIndex, object value)
            => (Expression<TReducedDelegate>)ParameterSubstitutor.ReplaceParameters(expression.Parameters[parameterIndex], value, expression);

        /// <summary>
        ///     Composes two expressions into x => outer(inner(x)), one expression that a query provider can translate
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        internal static Expression<Func<TInput, TResult>> Bind<TInput, TMiddle, TResult>(Expression<Func<TMiddle, TResult>> outer, Expression<Func<TInput, TMiddle>> inner)
            => Expression.Lambda<Func<TInput, TResult>>(new ParameterReplacer(outer.Parameters[0], inner.Body).Visit(outer.Body), inner.Parameters);

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression _param;
            private readonly Expression _replacement;

            internal ParameterReplacer(ParameterExpression param, Expression replacement)
            {
                _param = param;
                _replacement = replacement;
            }

            protected override Expression VisitParameter(ParameterExpression p) => p == _param ? _replacement : base.VisitParameter(p);
        }

        private class ParameterSubstitutor : ExpressionVisitor
        {
            private readonly ParameterExpression _param;
            private readonly object _value;

            private ParameterSubstitutor(ParameterExpression map, object value)
            {
                this._param = map;
                this._value = value;
            }

            public static Expression ReplaceParameters(ParameterExpression expr, object value, Expression exp)
            {
                return new ParameterSubstitutor(expr, value).Visit(exp);
            }

            /// <summary>
            /// Drops the substituted parameter from every lambda visited, including nested ones, so
            /// the resulting delegate type loses that argument.
            /// </summary>
            protected override Expression VisitLambda<TDelegate>(Expression<TDelegate> node)
            {
                // Keep all parameters except the one that needs replacing
                var prms = node.Parameters.Where(p => p != this._param);

                // The non-generic Lambda infers the delegate type from the remaining parameters;
                // the caller casts it to TReducedDelegate, and the cast throws if the shapes do
                // not match.
                return Expression.Lambda(this.Visit(node.Body), prms);
            }

            protected override Expression VisitParameter(ParameterExpression p)
            {
                if (p != this._param)
                {
                    return base.VisitParameter(p);
                }

                // The constant is typed from the runtime value; a null value becomes an
                // object-typed constant, which can make the rebuilt body fail to type-check.
                return Expression.Constant(this._value);
            }
        }
    }
}
