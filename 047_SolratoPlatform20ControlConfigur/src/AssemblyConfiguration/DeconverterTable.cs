/*
 * Mirrors ConverterTable with the roles swapped: the output type TOut is fixed, and converters are
 * grouped by the input type TBase. Each group is a SortedConverterDictionary that TryConvert
 * delegates to.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
    public class DeconverterTable<TOut>
    {
        /// <summary>
        /// Keyed by typeof(TBase). Each value is the SortedConverterDictionary&lt;TBase, TOut&gt;
        /// created for that key, and the casts depend on that.
        /// </summary>
        private readonly IDictionary<Type, object> _converter = new Dictionary<Type, object>();

        // Try to convert given value based
        public bool TryConvert<TBase>(TBase value, out TOut result)
        {
            Type targetType = typeof (TBase);

            // The lookup uses the static type argument, not the runtime type of value. A derived
            // instance passed with its base type as TBase therefore finds the base-type
            // converters.
            if (!_converter.ContainsKey(targetType))
            {
                result = default(TOut);
                return false;
            }

            return ((SortedConverterDictionary<TBase, TOut>) _converter[targetType]).TryConvert(value, out result);
        }

        public void Add<TBase>(Func<TBase, TOut> func)
        {
            GetOrCreateConverterCollection<TBase>().Add(func);
        }

        public void Add<TBase>(int precedence, Func<TBase, TOut> func)
        {
            GetOrCreateConverterCollection<TBase>().Add(precedence, func);
        }

        private SortedConverterDictionary<TBase, TOut> GetOrCreateConverterCollection<TBase>()
        {
            Type targetType = typeof (TBase);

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
