using System;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    /// <summary>
    ///     Helper class to act as a common way for predicate based search to be performed
    /// </summary>
    /// <typeparam name="T">Type of item to search for</typeparam>
    public class PredicateBuilder<T>
    {
        /// <summary>
        /// The function is stored rather than its result so the predicate is rebuilt on each Build
        /// call, picking up current criteria state.
        /// </summary>
        private readonly Func<PredicateExpression<T>> _expression;

        /// <summary>
        ///     Helper for constructing search predicates
        /// </summary>
        /// <param name="searchExpression">Function producing the search predicate</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public PredicateBuilder(Func<PredicateExpression<T>> searchExpression)
        {
            this._expression = searchExpression;
        }

        /// <summary>
        ///     Helper method to convert back to normal expression
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public Expression<Func<T, bool>> Build() => this._expression();
    }
}
