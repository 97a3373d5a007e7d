using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Maps a value from one enum to the member of another enum that has the same name.
    /// </summary>
    public static class EnumConverter
    {
        /// <summary>
        /// TAfter.MapByName(before) maps an enum value in one enum type to an enum value in another enum type 
        /// where the member names are the same. 
        /// </summary>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            // A null value has no name to map, so it is rejected early.
            if (before == null)
                throw new ArgumentNullException("before");

            // The value is read by name in the invariant culture. If the target enum has no member
            // of that name, Enum.Parse throws ArgumentException.
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// One EnumMapper per target type, kept for the life of the process. It is read and filled
        /// under a lock.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();

        /// <summary>
        /// Keeps, for one target enum, one mapping table per source enum type.
        /// </summary>
        private class EnumMapper<TTargetType>
        {
            public TTargetType Map(IConvertible source)
            {
                var sourceType = source.GetType();
                object mappingObj;

                // The first value seen from a source type builds the table for every member of
                // that type that the target names, and later calls reuse it.
                lock (_mappings)
                {
                    if (!_mappings.TryGetValue(sourceType, out mappingObj))
                    {
                        mappingObj = CreateMapping(source);
                        _mappings.Add(sourceType, mappingObj);
                    }
                }

                return ((EnumMapping<TTargetType>) mappingObj).ValueFor(source);
            }

            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                // Every member of the source type that has a match in the target is converted at
                // once; the others are left out of the table.
                List<IConvertible> sourceTypes = Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();
                TTargetType[] targetTypes =
                    sourceTypes.Select(ConvertByName).ToArray();

                return new EnumMapping<TTargetType>(sourceTypes, targetTypes);
            }

            private static TTargetType ConvertByName(IConvertible source)
            {
                return (TTargetType) Enum.Parse(typeof (TTargetType), source.ToString(CultureInfo.InvariantCulture));
            }

            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();
        }

        /// <summary>
        /// A source value and its target share an index: _targets[i] is the target for _values[i].
        /// </summary>
        private class EnumMapping<TTarget>
        {
            private readonly List<IConvertible> _values;
            private readonly TTarget[] _targets;

            public EnumMapping(List<IConvertible> values, TTarget[] targets)
            {
                _values = values;
                _targets = targets;
            }

            /// <summary>
            /// IndexOf compares the boxed values by Equals. A value that is not a declared member,
            /// such as a cast number, gives -1 and this throws IndexOutOfRangeException.
            /// </summary>
            public TTarget ValueFor(IConvertible source)
            {
                // When two source members share a value, IndexOf finds the first one, so both map
                // by that member's name.
                return _targets[_values.IndexOf(source)];
            }
        }


        /// <summary>
        /// TAfter.MapByNameFast(before) maps an enum value in one enum type to an enum value in another enum type 
        /// where the member names are the same, caching the mapping per enum type pair.
        /// </summary>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
                throw new ArgumentNullException("before");

            Type type = typeof(TAfter);
            // The cache is keyed by target type only, and each mapper keeps its own per-source
            // tables. Together they cache each pair of enum types.
            object mapper;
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
    }
}
