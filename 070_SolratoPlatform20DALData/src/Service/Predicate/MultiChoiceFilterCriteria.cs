/*
 * Picks one predicate over TInput from a fixed table keyed by a choice value. Data holds the
 * current choice, and Predicate looks that choice up on each read. The constructor copies the
 * supplied dictionary, so later changes to the caller's dictionary do not reach this instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class MultiChoiceFilterCriteria<TChoice, TInput> : ISingleDataFilterCriteria<TInput, TChoice>
    {
        private Dictionary<TChoice, Expression<System.Func<TInput, bool>>> _expressions;

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public MultiChoiceFilterCriteria(Dictionary<TChoice, Expression<Func<TInput, bool>>> expresions)
        {
            _expressions = new Dictionary<TChoice, Expression<Func<TInput, bool>>>(expresions);
        }   

        public bool Selected { get; set;}

        public TChoice Data { get; set; }
        
        /// <summary>
        /// When Data has no entry in the table, the indexer throws KeyNotFoundException as
        /// Predicate is read.
        /// </summary>
        private Expression<Func<TInput, bool>> Criteria => _expressions[Data];

        public PredicateExpression<TInput> Predicate => new PredicateExpression<TInput>(Criteria);

        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates",
            Justification = "We are not using the named alternate")]
        public static implicit operator PredicateExpression<TInput>(MultiChoiceFilterCriteria<TChoice,TInput> c) =>
            c.Predicate;
    }
}
