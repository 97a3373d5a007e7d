/*
 * Helpers that wrap single items and messages as error sequences, plus an eager merge. The merge
 * runs a selector per source item, reads each result once, and collects all errors into one list.
 * It returns the shared NoErrors instance whenever nothing was collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public static class ValidationExtensionMethods
    {
        public static IEnumerable<T> AsEnumerable<T>(this T item)
        {
            return new[] { item };
        }

        public static IEnumerable<ValidationError> AsErrorEnumerable(this string? error)
        {
            // The string constructor is chosen, so a null error throws ArgumentNullException.
            return new[] { new ValidationError(error) };
        }

        public static IEnumerable<ValidationError> AsError(this FormattableString error)
        {
            return new[] { new ValidationError(error) };
        }

        public static IEnumerable<ValidationError> AggregateErrorsEfficiently<T>(
            this IEnumerable<T> source,
            Func<T, IEnumerable<ValidationError>> selector)
        {
            return source
                .Select(selector)
                .Where(e => !ReferenceEquals(e, ValidationErrors.NoErrors))
                .AggregateErrorsEfficiently();
        }

        private static IEnumerable<ValidationError> AggregateErrorsEfficiently(
            this IEnumerable<IEnumerable<ValidationError>> source)
        {
            using (var enumerator = source.GetEnumerator())
            {
                while (true)
                {
                    if (!enumerator.MoveNext())
                    {
                        return ValidationErrors.NoErrors;
                    }

                    if (!ReferenceEquals(enumerator.Current, ValidationErrors.NoErrors))
                    {
                        break;
                    }
                }

                // The list starts from the first kept sequence and appends the later ones in
                // order; the results NoErrors, [a], a new empty list and [b, c] become [a, b, c].
                var resultList = new List<ValidationError>(enumerator.Current);
                while (enumerator.MoveNext())
                {
                    if (!ReferenceEquals(enumerator.Current, ValidationErrors.NoErrors))
                    {
                        resultList.AddRange(enumerator.Current);
                    }
                }

                // If every kept sequence was empty, the shared NoErrors is returned so that
                // callers can skip it by reference.
                return resultList.Count == 0 ? ValidationErrors.NoErrors : resultList;
            }
        }
    }
}
