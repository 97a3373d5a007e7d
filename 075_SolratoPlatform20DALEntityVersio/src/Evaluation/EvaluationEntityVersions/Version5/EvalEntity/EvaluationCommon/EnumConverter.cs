using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Maps different Enum-types to each other through matching on name.
    /// </summary>
    public static class EnumConverter
    {
        /// <summary>
        /// One mapper per target enum type, created on first use; the dictionary is read and
        /// filled under a lock.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();
        /// <summary>
        /// Caches, per source enum type, the name-based mapping to TTargetType.
        /// </summary>
        private class EnumMapper<TTargetType>
        {
            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();
            /// <summary>
            /// Maps one source enum to the enum given as type parameter.
            /// </summary>
            /// <param name="source">The enum value we want to map to the target enum type.</param>
            /// <returns>The matching enum value in the target enum type.</returns>
            public TTargetType Map(IConvertible source)
            {
                var sourceType = source.GetType();
                // The mapping for a source type is built once, then reused for every later value
                // of that type.
                object mapping;
                lock (this._mappings)
                {
                    if (!this._mappings.TryGetValue(sourceType, out mapping))
                    {
                        mapping = CreateMapping(source);
                        this._mappings.Add(sourceType, mapping);
                    }
                }

                return ((EnumMapping<TTargetType>)mapping).ValueFor(source);
            }

            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                // Maps at once every source value whose name the target also has; other source
                // names are left out.
                var sourceValues = System.Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => System.Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();
                var targetValues = sourceValues.Select(ConvertByName).ToArray();
                return new EnumMapping<TTargetType>(sourceValues, targetValues);
            }

            private static TTargetType ConvertByName(IConvertible source)
            {
                // Parse by the invariant-culture name of the value; a value with no name of its
                // own gives a number string, and it is parsed as that number.
                return (TTargetType)System.Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Pairs source values with their target values by the same index.
        /// </summary>
        private class EnumMapping<TTarget>
        {
            private readonly List<IConvertible> _values;
            private readonly TTarget[] _targets;

            public EnumMapping(List<IConvertible> values, TTarget[] targets)
            {
                this._values = values;
                this._targets = targets;
            }

            public TTarget ValueFor(IConvertible source)
            {
                // IndexOf compares boxed enum values by Equals, so it finds the value of the same
                // type and number.
                return this._targets[this._values.IndexOf(source)];
            }
        }

        /// <summary>
        /// Maps the before to another value.
        /// </summary>
        /// <typeparam name="TAfter">The type of the converted value.</typeparam>
        /// <param name="before">The before.</param>
        /// <returns>The converted value.</returns>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            // Null cannot be parsed by name, so it is refused before the lookup.
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            // Parses again on every call; MapByNameFast gives the same result using cached tables.
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Maps the before to another value.
        /// </summary>
        /// <typeparam name="TAfter">The type of the converted value.</typeparam>
        /// <param name="before">The before.</param>
        /// <returns>The converted value.</returns>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            var targetType = typeof(TAfter);
            // The mapper for TAfter is made on first call and kept for the life of the process.
            object mapper;
            lock (Mappers)
            {
                if (!Mappers.TryGetValue(targetType, out mapper))
                {
                    mapper = new EnumMapper<TAfter>();
                    Mappers.Add(targetType, mapper);
                }
            }
            return ((EnumMapper<TAfter>)mapper).Map(before);
        }
    }
}
