/*
 * Bundles one filter expression per entity type into a single search criteria object.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.DAL.Entity.Models;


namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public sealed class SearchPredicates
    {
        /// <summary>
        /// Expression trees, not delegates, so a LINQ provider can translate each filter.
        /// </summary>
        public Expression<Func<Run, bool>> RunPredicate { get; set; }
        public Expression<Func<MethodTemplate, bool>> MethodPredicate { get; set; }
        public Expression<Func<Evaluation, bool>> EvalPredicate { get; set; }
        public Expression<Func<EvaluationTemplate, bool>> EvalMethodPredicate { get; set; }
    }
}
