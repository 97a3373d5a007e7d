using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using LinqExpression = System.Linq.Expressions.Expression;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    /// <summary>
    ///     Models a boolean-valued expression predicate (a static mathematical function whose value depends only on the
    ///     values
    ///     of its parameters.)<br />
    ///     may be used while building queries to filter data.
    /// </summary>
    /// <typeparam name="T">The type of object being searched for</typeparam>
    public struct PredicateExpression<T> : IEquatable<PredicateExpression<T>>
    {
        /// <summary>
        ///     The expression backing this predicate
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is needed due to the nature of the code. Usage is very easy.")]
        public Expression<Func<T, bool>> Expression { get; }

        /// <inheritdoc />
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is needed due to the nature of the code. Usage is very easy.")]
        public PredicateExpression(Expression<Func<T, bool>> expression)
        {
            // A default struct value skips this constructor and has a null Expression, so
            // operators on default(PredicateExpression<T>) will fail; only constructed values are
            // guaranteed non-null.
            Expression = expression ?? throw new ArgumentNullException(nameof(expression));
        }

        /// <summary>
        ///     And operation for the predicates
        /// </summary>
        /// <param name="a">Expression 1</param>
        /// <param name="b">Expression 2</param>
        /// <returns>New predicate expression that encapsulates the operation </returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "We are not using the named alternate")]
        public static PredicateExpression<T> operator &(PredicateExpression<T> a, PredicateExpression<T> b)
        {
            return new PredicateExpression<T>(And(a.Expression, b.Expression));
        }

        /// <summary>
        ///     Or operation for the predicates
        /// </summary>
        /// <param name="a">Expression 1</param>
        /// <param name="b">Expression 2</param>
        /// <returns>New predicate expression that encapsulates the operation </returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "We are not using the named alternate")]
        public static PredicateExpression<T> operator |(PredicateExpression<T> a, PredicateExpression<T> b)
        {
            return new PredicateExpression<T>(Or(a.Expression, b.Expression));
        }

        /// <summary>
        ///     NOT operation for the predicates
        /// </summary>
        /// <param name="a">Expression </param>
        /// <returns>New predicate expression that encapsulates the operation </returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "We are not using the named alternate")]
        public static PredicateExpression<T> operator !(PredicateExpression<T> a) => new PredicateExpression<T>(Not(a.Expression));

        /// <summary>
        ///     Implicit cast  from boolean to predicate
        /// </summary>
        /// <param name="b">B expression </param>
        /// <returns>New predicate expression</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "We are not using the named alternate")]
        public static implicit operator PredicateExpression<T>(bool b) => new PredicateExpression<T>(t => b);

        /// <summary>
        ///     Implicit conversion from func property to compatible predicate
        /// </summary>
        /// <param name="func">The function</param>
        /// <returns>New predicate expression</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "We are not using the named alternate")]
        public static implicit operator PredicateExpression<T>(Func<T, bool> func)
        {
            var parameter = LinqExpression.Parameter(typeof(T), "x");
            // The delegate is held in a field of a constant object so the lambda can invoke it; a
            // provider that translates to SQL cannot translate this invocation, so such predicates
            // only work when evaluated in memory.
            return new PredicateExpression<T>(LinqExpression.Lambda<Func<T, bool>>(LinqExpression.Invoke(LinqExpression.Field(LinqExpression.Constant(new FunctionHolder { func = func }), typeof(FunctionHolder).GetField(nameof(func))), parameter), parameter));
        }

        /// <summary>
        ///     Implicit cast to compatible predicate
        /// </summary>
        /// <param name="expression">
        ///     Expression to convert to a predicate, this must be an expression that can be translated to
        ///     SQL
        /// </param>
        /// <returns>instance of <see cref="PredicateExpression{T}" /></returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "We are not using the named alternate")]
        public static implicit operator PredicateExpression<T>(Expression<Func<T, bool>> expression) => new PredicateExpression<T>(expression);

        /// <summary>
        ///     Conversion operator to convert back to just an expression without any context
        /// </summary>
        /// <param name="expression">PredicateExpression to convert back to expression</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is needed due to the nature of the code. Usage is very easy.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "We are not using the named alternate")]
        public static implicit operator Expression<Func<T,bool>>(PredicateExpression<T> expression)
        {
            return expression.Expression;
        }

        /// <inheritdoc />
        public static bool operator ==(PredicateExpression<T> expression1,PredicateExpression<T> expression2)
        {
            return expression1.Equals(expression2);
        }

        /// <inheritdoc />
        public static bool operator !=(PredicateExpression<T> expression1, PredicateExpression<T> expression2)
        {
            return !(expression1 == expression2);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is PredicateExpression<T> expression && this.Equals(expression);
        }

        /// <inheritdoc />
        public bool Equals(PredicateExpression<T> other)
        {
            // Expression equality is by reference, so two structurally identical predicates built
            // separately compare as unequal.
            return EqualityComparer<Expression<Func<T, bool>>>.Default.Equals(this.Expression, other.Expression);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hash follows the same reference identity as Equals, keeping the two consistent.
            return EqualityComparer<Expression<Func<T, bool>>>.Default.GetHashCode(this.Expression);
        }

        /// <summary>
        /// Swaps parameter references so two separately written lambdas can share one parameter
        /// after composition.
        /// </summary>
        private class ParameterRebinder : ExpressionVisitor
        {
            private readonly Dictionary<ParameterExpression, ParameterExpression> _map;

            private ParameterRebinder(Dictionary<ParameterExpression, ParameterExpression> map)
            {
                this._map = map ?? new Dictionary<ParameterExpression, ParameterExpression>();
            }

            public static Expression ReplaceParameters(Dictionary<ParameterExpression, ParameterExpression> map, Expression exp)
            {
                return new ParameterRebinder(map).Visit(exp);
            }

            protected override Expression VisitParameter(ParameterExpression p)
            {
                // Parameters not in the map are left untouched, which keeps any nested lambda
                // parameters intact.
                if (this._map.TryGetValue(p, out var replacement))
                {
                    p = replacement;
                }

                return base.VisitParameter(p);
            }
        }

        private sealed class FunctionHolder
        {
            public Func<T, bool> func;
        }

        /// <summary>
        /// Reuses the original parameter, so the negated lambda stays bound to the same
        /// ParameterExpression as its body.
        /// </summary>
        private static Expression<Func<T, bool>> Not(Expression<Func<T, bool>> expr) =>
            LinqExpression.Lambda<Func<T, bool>>(LinqExpression.Not(expr.Body), expr.Parameters[0]);

        /// <summary>
        /// AndAlso short-circuits, so the second predicate is evaluated only when the first is
        /// true.
        /// </summary>
        private static Expression<Func<T, bool>> And(Expression<Func<T, bool>> first, Expression<Func<T, bool>> second) =>
            Compose(first, second, LinqExpression.AndAlso);

        /// <summary>
        /// OrElse short-circuits, so the second predicate is evaluated only when the first is
        /// false.
        /// </summary>
        private static Expression<Func<T, bool>> Or(Expression<Func<T, bool>> first, Expression<Func<T, bool>> second) =>
            Compose(first, second, LinqExpression.OrElse);

        /// <summary>
        /// Both lambdas must have the same parameter count; the map indexes second.Parameters by
        /// the position of each parameter in first.
        /// </summary>
        private static Expression<TParameter> Compose<TParameter>(Expression<TParameter> first, Expression<TParameter> second, Func<Expression, Expression, Expression> merge)
        {
            // build parameter map (from parameters of second to parameters of first)
            var map = first.Parameters.Select((f, i) => new { f, s = second.Parameters[i] })
                           .ToDictionary(p => p.s, p => p.f);

            // replace parameters in the second lambda expression with parameters from the first
            var secondBody = ParameterRebinder.ReplaceParameters(map, second.Body);

            // apply composition of lambda expression bodies to parameters from the first expression 
            var result = merge(first.Body, secondBody);
            // The result is bound to the first lambda's parameters; without rebinding the second
            // body, it would reference a parameter that is not in scope and fail when compiled or
            // translated.
            return LinqExpression.Lambda<TParameter>(result, first.Parameters);
        }
    }
}
