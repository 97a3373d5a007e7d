using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Provides mapping of enumeration values from one enumeration type to another.
    /// </summary>
    public static class EnumConverter
    {
        /// <summary>
        /// The result from MapFast is cached per target type so that when the same mapping is requested again later,
        /// the mapper instance is obtained from the cache and applied.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();

        /// <summary>
        /// Maps the specified value from its enumeration type to type <typeparamref name="TAfter"/>.
        /// </summary>
        /// <typeparam name="TAfter">Enumeration type to map the value supplied in <paramref name="before"/> to.</typeparam>
        /// <param name="before">Value to map.</param>
        /// <returns>A value of type TAfter, equal in name to the value supplied as <paramref name="before"/>.</returns>
        /// <remarks>
        /// Any modification to the enum values, such as insertions in the middle of the list, will require re-mapping.
        /// </remarks>
        /// <exception cref="ArgumentNullException">
        /// If the <paramref name="before"/> parameter is null.
        /// </exception>
        public static TAfter MapByName<TAfter>(this IConvertible before)
            where TAfter : struct, IConvertible // This is not expressible but required for the mapping
        {
            // Maps through the name text. Enum.Parse throws an ArgumentException when the target
            // enum has no member of that name. Numeric text is also accepted and maps by value.
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Maps the specified value from its enumeration type to type <typeparamref name="TAfter"/>.
        /// This performs the same mapping as <see cref="MapByName{TAfter}(System.IConvertible)"/> but is faster than that method
        /// by using a caching algorithm.
        /// </summary>
        /// <typeparam name="TAfter">Enumeration type to map the value supplied in <paramref name="before"/> to.</typeparam>
        /// <param name="before">Value to map.</param>
        /// <returns>A value of type TAfter, equal in name to the value supplied as <paramref name="before"/>.</returns>
        /// <remarks>
        /// Any modification to the enum values, such as insertions in the middle of the list, will require re-mapping.
        /// </remarks>
        /// <exception cref="ArgumentNullException">
        /// If the <paramref name="before"/> parameter is null.
        /// </exception>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before)
            where TAfter : struct, IConvertible // This is not expressible but required for the mapping
        {
            // Caches one mapper per target type in a static Dictionary guarded by a lock.
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            Type type = typeof(TAfter);
            object mapper;
            // The first call for a target type creates and stores its mapper. Later calls reuse
            // it.
            lock (Mappers)
            {
                if (!Mappers.TryGetValue(type, out mapper))
                {
                    mapper = new EnumMapper<TAfter>();
                    Mappers.Add(type, mapper);
                }
            }

            return ((EnumMapper<TAfter>)mapper).Map(before);
        }

        /// <summary>
        /// A mapper keeps a dictonary of mappings that are used to convert from any enumeration values
        /// to the target enumeration type supplied at construction time.
        /// </summary>
        /// <typeparam name="TTargetType">Target enumeration type to convert to.</typeparam>
        private class EnumMapper<TTargetType>
        {
            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();

            /// <summary>
            /// Compares the specified value against known mappings. If no existing mapping exists, then one is
            /// created on the fly. The created mapping will be cached for later use.
            /// </summary>
            /// <param name="source">Value to compare against known mappings.</param>
            /// <returns>Value converted to a value of enumeration type TTargetType.</returns>
            public TTargetType Map(IConvertible source)
            {
                // Each source enum type gets its own mapping table, built the first time that type
                // is seen.
                Type sourceType = source.GetType();
                object mapping;
                lock (_mappings)
                {
                    if (!_mappings.TryGetValue(sourceType, out mapping))
                    {
                        mapping = CreateMapping(source);
                        _mappings.Add(sourceType, mapping);
                    }
                }

                return ((EnumMapping<TTargetType>)mapping).ValueFor(source);
            }

            /// <summary>
            /// Every value of the source enum whose name exists in the target is converted up front.
            /// Source names missing from the target are left out of the mapping.
            /// </summary>
            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                List<IConvertible> values = Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();
                TTargetType[] targets = values.Select(ConvertByName).ToArray();
                return new EnumMapping<TTargetType>(values, targets);
            }

            private static TTargetType ConvertByName(IConvertible source)
            {
                // The source value is turned into its name text using the invariant culture, so
                // the name maps the same way under any culture.
                return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Represents a mapping between values in a source enumeration type and a given target enumeration type.
        /// </summary>
        /// <typeparam name="TTarget">
        /// The type of enumeration type to map to.
        /// </typeparam>
        private class EnumMapping<TTarget>
        {
            /// <summary>
            /// Parallel lists: _targets[i] is the mapping of _values[i].
            /// </summary>
            private readonly List<IConvertible> _values;
            private readonly TTarget[] _targets;

            public EnumMapping(List<IConvertible> values, TTarget[] targets)
            {
                _values = values;
                _targets = targets;
            }

            public TTarget ValueFor(IConvertible source)
            {                
                // IndexOf compares boxed enum values. A source value that is not a defined member
                // returns -1, and indexing with it throws IndexOutOfRangeException.
                return _targets[_values.IndexOf(source)];
            }
        }
    }
}
