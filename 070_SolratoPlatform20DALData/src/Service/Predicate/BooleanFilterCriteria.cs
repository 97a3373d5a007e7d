/*
 * Wraps a pair of expressions over T and hands out one of them as a PredicateExpression, depending
 * on Selected, so a filter can be switched on or off inside a larger & or | chain. Every
 * constructor funnels into the last one, and bool arguments become constant lambdas on the way.
 * Selected is read each time Predicate is read, so it must be set before the criterion is
 * converted or combined.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class BooleanFilterCriteria<T> : IBooleanFilterCriteria<T>
    {
        private readonly Expression<Func<T, bool>> _trueExpression;
        private readonly Expression<Func<T, bool>> _falseExpression;
        
        /// <summary>
        /// The true branch becomes a constant. RunSearchCriteria passes true here with r =&gt;
        /// !r.RunType.ServiceModeRequired, so when selected every run passes, and when unselected
        /// only runs that do not require service mode pass.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public BooleanFilterCriteria(bool expression, Expression<Func<T, bool>> defaultResponse) :
            this(x => expression, defaultResponse)
        {
        }

        /// <summary>
        /// Not selected, the criterion is false: it drops out of an | group.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public BooleanFilterCriteria(Expression<Func<T, bool>> expression) :
            this(expression, false)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public BooleanFilterCriteria(Expression<Func<T, bool>> expression, bool defaultResponse) :
            this(expression, x => defaultResponse)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public BooleanFilterCriteria(Expression<Func<T, bool>> expression, Expression<Func<T, bool>> defaultResponse)
        {     
            _trueExpression = expression;
            _falseExpression = defaultResponse;
        }

        public bool Selected { get; set; }

        /// <summary>
        /// Each read builds a new PredicateExpression from whichever expression Selected picks at
        /// that moment.
        /// </summary>
        public PredicateExpression<T> Predicate => new PredicateExpression<T>(Criteria);

        private Expression<Func<T, bool>> Criteria => Selected ? _trueExpression : _falseExpression;

        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates",
             Justification = "We are not using the named alternate")]
        public static implicit operator PredicateExpression<T>(BooleanFilterCriteria<T> c) => c.Predicate;

        /// <summary>
        /// Lets criteria be joined with &amp; and | (the left side may be any criterion or predicate).
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates",
             Justification = "We are not using the named alternate")]
        public static PredicateExpression<T> operator &(PredicateExpression<T> a, BooleanFilterCriteria<T> b) => a & b.Predicate;

        /// <summary>
        /// Selected is resolved when the operator runs, not when the combined predicate is later
        /// evaluated.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates",
             Justification = "We are not using the named alternate")]
        public static PredicateExpression<T> operator |(PredicateExpression<T> a, BooleanFilterCriteria<T> b) => a | b.Predicate;
    }
}
