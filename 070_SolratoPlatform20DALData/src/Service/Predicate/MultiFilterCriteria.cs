/*
 * Turns a two-argument filter and a list of strings into one predicate over TInput that matches
 * when the filter holds for any of the strings. When the criterion is unselected or has no list,
 * it falls back to a fixed one-argument filter instead.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class MultiFilterCriteria<TInput, TData> : ISingleDataFilterCriteria<TInput, string[]>
    {
        private readonly Expression<Func<TInput, TData, bool>> _predicate;
        private readonly Expression<Func<TInput, bool>> _falseFilter;
        public bool Selected { get; set; }
        public string[] Data { get; set; }

        /// <summary>
        /// Not selected, the criterion is true: it leaves an &amp; chain unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public MultiFilterCriteria(Expression<Func<TInput, TData, bool>> filter) :
            this(filter, true)
        {
        }

        /// <summary>
        /// falseResponse becomes a constant lambda, used whenever the criterion is not applied.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public MultiFilterCriteria(Expression<Func<TInput, TData, bool>> filter, bool falseResponse ) : 
            this(filter, x => falseResponse)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public MultiFilterCriteria(Expression<Func<TInput, TData, bool>> filter, Expression<Func<TInput, bool>> falseFilter)
        {
            _predicate = filter;
            _falseFilter = falseFilter;
        }

        private Expression<Func<TInput, bool>> Criteria
        {
            get
            {
                // A null Data behaves as unselected. An empty array does not: it yields only the
                // false seed below, so it matches nothing.
                if (!Selected || Data == null)
                    return _falseFilter;

                // Seeding with false makes the OR fold neutral. For Data of ["a", "b"], Aggregate
                // gives (false | f("a")) | f("b").
                PredicateExpression<TInput> a = false;

                var applied = Data.Aggregate(a, Aggregation);

                return applied;
            }
        }

        public PredicateExpression<TInput> Predicate => new PredicateExpression<TInput>(Criteria);
   
        private PredicateExpression<TInput> Aggregation(PredicateExpression<TInput> aggr, string str )
        {
            // Each string is passed to ReplaceParameterWithConstant with index 1, which gives a
            // Func<TInput, bool> expression built from the two-parameter filter, and that
            // expression is ORed onto the accumulator.
            return aggr | PredicateExpression.ReplaceParameterWithConstant<Func<TInput, bool>, Func<TInput, TData, bool >>(_predicate, 1, str);
        }

        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates",
            Justification = "We are not using the named alternate")]
        public static implicit operator PredicateExpression<TInput>(MultiFilterCriteria<TInput, TData> criteria) => criteria.Predicate;
    }
}
