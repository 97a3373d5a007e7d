using Solrato.Platform20.DAL.Data.Service.Predicate;
using System;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Wrapper class for search criteria where you need to have a constructed search expression, that has space for a singular value (ID for example)
    /// </summary>
    /// <typeparam name="TInput">The Type of element the search condition should be applied to, compared against</typeparam>
    /// <typeparam name="TData">The Type of data that we expect to use</typeparam>
    public class SingleDataPointFilterCriteria<TInput, TData> : ISingleDataFilterCriteria<TInput, TData>
    {
        private readonly Expression<Func<TInput, TData, bool>> _func;
        private readonly Expression<Func<TInput, bool>> _falseExpression;

        /// <summary>
        /// Construct an instance of <see cref="SingleDataPointFilterCriteria{TInput,TData}"/>
        /// </summary>
        /// <param name="expression">The expression that contains your parameters and expected data segment</param>
        /// <param name="defaultResponse">What value should be returned on the search, when <see cref="Data"/> is not considered in the search</param>
        /// <summary>
        /// Not selected, the criterion is true: it leaves an &amp; chain unchanged.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public SingleDataPointFilterCriteria(Expression<Func<TInput, TData, bool>> expression) : this(expression, true)
        {
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public SingleDataPointFilterCriteria(Expression<Func<TInput, TData, bool>> expression, bool defaultResponse)
        {
            this._func = expression;
            // Captures defaultResponse as a constant lambda, used when the criterion is not
            // selected, so it neither filters in (true) nor out (false) beyond that setting.
            this._falseExpression = x => defaultResponse;
        }

        /// <inheritdoc />
        public bool Selected { get; set; }

        /// <inheritdoc />
        public TData Data { get; set; }

        private Expression<Func<TInput, bool>> Criteria
        {
            get
            {
                // When not selected, Data is ignored entirely and the default expression is
                // returned.
                if (!this.Selected)
                {
                    return this._falseExpression;
                }

                object value = this.Data;

                // Parameter index 1 is the TData argument; replacing it with the current Data
                // value turns the two-argument expression into a one-argument filter.
                return PredicateExpression.ReplaceParameterWithConstant<Func<TInput, bool>,
                    Func<TInput, TData, bool>>(
                    this._func, 1, value);
            }
        }

        /// <summary>
        /// The current search criteria with all the parameters, values and expected search values
        /// </summary>
        public PredicateExpression<TInput> Predicate => new PredicateExpression<TInput>(this.Criteria);

        /// <summary>
        /// Lets a criteria object be combined directly with &amp; and | on predicate expressions.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "We are not using the named alternate")]
        public static implicit operator PredicateExpression<TInput>(SingleDataPointFilterCriteria<TInput, TData> c) => c.Predicate;
    }
}
