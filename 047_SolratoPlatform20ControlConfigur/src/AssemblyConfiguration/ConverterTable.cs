/*
 * Holds, for each output type, an ordered set of converters from TBase and tries them through
 * SortedConverterDictionary. Add registers a converter under typeof(TOut), optionally with a
 * precedence, and TryConvert looks up the same key.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
    public class ConverterTable<TBase>
    {
        /// <summary>
        /// Each value is always the SortedConverterDictionary&lt;TBase, TOut&gt; for the TOut used
        /// as its key, because only GetOrCreateConverterCollection stores entries. The casts rely
        /// on that.
        /// </summary>
        private readonly IDictionary<Type, object> _converter = new Dictionary<Type, object>();

        // Try to convert given value based
        public bool TryConvert<TOut>(TBase value, out TOut result)
        {
            Type targetType = typeof (TOut);

            // With no converter registered for TOut, this returns false and sets result to its
            // default, e.g. 0 for int.
            if (!_converter.ContainsKey(targetType))
            {
                result = default(TOut);
                return false;
            }

            return ((SortedConverterDictionary<TBase, TOut>) _converter[targetType]).TryConvert(value, out result);
        }

        public void Add<TOut>(Func<TBase, TOut> func)
        {
            GetOrCreateConverterCollection<TOut>().Add(func);
        }

        public void Add<TOut>(int precedence, Func<TBase, TOut> func)
        {
            GetOrCreateConverterCollection<TOut>().Add(precedence, func);
        }

        private SortedConverterDictionary<TBase, TOut> GetOrCreateConverterCollection<TOut>()
        {
            Type targetType = typeof (TOut);

            if (!_converter.ContainsKey(targetType))
            {
                _converter[targetType] = new SortedConverterDictionary<TBase, TOut>();
            }

            return (SortedConverterDictionary<TBase, TOut>)_converter[targetType];
        }

        public bool Has(Type targetType)
        {
            return _converter.ContainsKey(targetType);
        }
    }
}
