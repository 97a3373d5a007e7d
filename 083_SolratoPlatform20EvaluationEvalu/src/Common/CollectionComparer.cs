/*
 * Returns the elements found in exactly one of two sequences; a null sequence counts as empty, and
 * if only one is null the other is returned as given, duplicates included.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    public static class CollectionComparer
    {
        public static IEnumerable<T> NotIntersect<T>(
            this IEnumerable<T> collection1,
            IEnumerable<T> collection2)
        {
            if (collection1 == null && collection2 == null)
            {
                return new List<T>();
            }

            if (collection1 == null)
            {
                return collection2;
            }

            if (collection2 == null)
            {
                return collection1;
            }

            // The set collapses duplicates, so {1,1,2} against {2,3} yields {1,3}, and the result
            // does not keep the input order.
            var intersect = new HashSet<T>(collection1);
            intersect.SymmetricExceptWith(collection2);
            return intersect.Select(x => x);
        }
    }
}
