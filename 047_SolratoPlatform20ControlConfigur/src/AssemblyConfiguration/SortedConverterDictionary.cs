using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
    /// <summary>
    /// Sorted dictionary of converters, that performs iterative conversion protocol to Set
    /// </summary>
    /// <typeparam name="TIn">The base type for which the set value can be converted from</typeparam>
    /// <typeparam name="TOut">The base type for which the sequence of equally typed setters Set contained within</typeparam>
    public class SortedConverterDictionary<TIn, TOut> : SortedDictionary<int, Func<TIn, TOut>>
    {
        /// <summary>
        /// Iterative converting given object to type specified.
        /// </summary>
        /// <param name="value">object to be converted</param>
        /// <param name="result">specified converted object</param>
        /// <returns>true if object can be converted to type; otherwise, it is false.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool TryConvert(TIn value, out TOut result)
        {
            // Values come out in ascending key order, so the lowest priority number is tried first
            // and the first converter that does not throw wins.
            foreach (var converter in Values)
            {
                try
                {
                    // Any exception counts as "cannot convert" and moves on to the next converter.
                    // When every converter throws, the result is default and the method returns
                    // false.
                    result = converter(value);
                    return true;
                }
                catch (Exception)
                {
                }
            }

            result = default(TOut);
            return false;
        }

        /// <summary>
        /// Registers a converter.
        /// </summary>
        /// <param name="converter">converter to be added</param>
        /// <returns>Priority number for the converter added</returns>
        public int Add(Func<TIn, TOut> converter)
        {
            // The new key is one above the current maximum, so added converters run after all
            // existing ones. With an empty table the first key is 1; after keys {3, 7} it is 8.
            var priority = Keys.Count == 0 ? 0 : Keys.Max();
            priority++;
            Add(priority, converter);
            return priority;
        }
    }
}
