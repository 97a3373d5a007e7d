/*
 * Returns the single distinct projected value of a sequence; Single throws when the sequence is
 * empty or the projections differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers
{
    internal static class LinqExtensions
    {
        public static TResult Unique<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
        {
            return source.Select(selector).Distinct().Single();
        }
    }
}
