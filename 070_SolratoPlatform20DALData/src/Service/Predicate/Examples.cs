/*
 * Shows the criteria cast to PredicateExpression and grouped as (empty or contains "!") and
 * ends-with, then handed to a PredicateBuilder, with the built expression run against "hello".
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public static class Examples
    {
        public static void Example()
        {
            var emptyCriterion = new BooleanFilterCriteria<string>(s => string.IsNullOrEmpty(s), false);
            var hasExclamation = new BooleanFilterCriteria<string>(s => s.Contains("!"), false);
            var endsWith = new SingleDataPointFilterCriteria<string,string>(( s, data) => s.EndsWith(data), true);

            var builder = new PredicateBuilder<string>(() => ((PredicateExpression<string>)emptyCriterion | (PredicateExpression<string>)hasExclamation) & (PredicateExpression<string>)endsWith);
            var predicate = builder.Build();
            Evaluate(predicate, "hello");
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static bool Evaluate(Expression<System.Func<string, bool>> expr, string data)
        {
            // Compiles the expression into a delegate on every call and invokes it on the single
            // input.
            return expr.Compile().Invoke(data);
        }
    }
}
