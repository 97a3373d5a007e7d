/*
 * Converts a value of one enum type to the member with the same name in another enum type.
 * MapByName parses the name on every call. MapByNameFast uses a static cache from target type to
 * an EnumMapper, and each mapper caches, per source type, an EnumMapping of precomputed value
 * pairs. Both cache levels are filled lazily under locks and are only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon
{
    public static class EnumConverter
    {
        /// <summary>
        /// The invariant string of an enum value is its member name, which Enum.Parse looks up in
        /// TAfter case-sensitively; a name TAfter lacks throws ArgumentException.
        /// </summary>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The source must itself be an enum, because the mapping is built from Enum.GetValues on
        /// its runtime type.
        /// </summary>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null) { throw new ArgumentNullException("before"); }

            var enumMapper = GetOrCreateEnumMapper<TAfter>();

            return enumMapper.Map(before);
        }

        /// <summary>
        /// Keyed by target type; each value is an EnumMapper of that type. Static, so it is read
        /// and filled under a lock.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();

        private static EnumMapper<TAfter> GetOrCreateEnumMapper<TAfter>()
        {
            var target = typeof(TAfter);
            object mapper;

            lock (Mappers)
            {
                if (!Mappers.TryGetValue(target, out mapper))
                {
                    mapper = new EnumMapper<TAfter>();
                    Mappers.Add(target, mapper);
                }
            }
            // The cast holds because each entry is keyed by typeof(TAfter) and was created as
            // EnumMapper<TAfter>.
            return (EnumMapper<TAfter>) mapper;
        }

        private class EnumMapper<TTargetType>
        {
            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();

            public TTargetType Map(IConvertible source)
            {
                var sourceType = source.GetType();

                object mappingAsObject;
                // Builds the table of all source values with a matching target name once per
                // source type.
                lock (_mappings)
                {
                    if (!_mappings.TryGetValue(sourceType, out mappingAsObject))
                    {
                        mappingAsObject = CreateMapping(source);
                        _mappings.Add(sourceType, mappingAsObject);
                    }
                }

                var mapping = (EnumMapping<TTargetType>) mappingAsObject;
                return mapping.ValueFor(source);
            }

            /// <summary>
            /// Pairs each source value whose name the target defines with its parsed target value
            /// at the same index. For example, source {X=0, Y=1, Z=2} and target {Y=5, X=7} give
            /// values [X, Y] and targets [7, 5], and Z is dropped.
            /// </summary>
            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                var sourceValues = Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();

                var targetValues = sourceValues.Select(ConvertByName).ToArray();

                return new EnumMapping<TTargetType>(sourceValues, targetValues);
            }

            private static TTargetType ConvertByName(IConvertible source)
            {
                return (TTargetType) Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
            }
        }

        private class EnumMapping<TTarget>
        {
            private readonly List<IConvertible> _values;
            private readonly TTarget[] _targets;

            public EnumMapping(List<IConvertible> values, TTarget[] targets)
            {
                _values = values;
                _targets = targets;
            }

            public TTarget ValueFor(IConvertible source)
            {
                // IndexOf matches boxed enum values by Equals, so Y in the example finds index 1
                // and returns 5; a dropped value such as Z gives -1, and the array access throws
                // IndexOutOfRangeException.
                return _targets[_values.IndexOf(source)];
            }
        }
    }
}
