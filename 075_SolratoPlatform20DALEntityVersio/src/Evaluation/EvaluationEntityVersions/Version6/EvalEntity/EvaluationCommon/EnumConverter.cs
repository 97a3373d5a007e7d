/*
 * Converts one enum value into another enum type by matching member names, not numeric values.
 * MapByName parses the source's invariant-culture text into TAfter on every call. MapByNameFast
 * goes through a two-level cache: the static Mappers table holds one EnumMapper per target type,
 * and each mapper holds one EnumMapping per source type. An EnumMapping keeps the matching source
 * members and their converted targets in two lists aligned by index. Both cache levels are filled
 * lazily under their own lock, so concurrent first calls build each entry once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon
{
    public static class EnumConverter
    {
        /// <summary>
        /// For an enum, ToString gives the member name, so Source.Red with value 1 becomes
        /// Target.Red even if that member's value is 5. A name that TAfter lacks makes Enum.Parse
        /// throw ArgumentException. A numeric text is parsed as a number instead.
        /// </summary>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException(nameof(before));
            }

            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// One mapper per target type. A plain Dictionary, so it is read and filled under a lock.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();

        /// <summary>
        /// Cached variant. On the first use of a source type it converts at once every member of
        /// that type that has a match in TAfter; members without one are left out.
        /// </summary>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException(nameof(before));
            }
            // The outer cache is keyed by target type only, so one EnumMapper<TAfter> serves every
            // source enum converted into TAfter.
            var key = typeof(TAfter);
            object converter;
            lock (Mappers)
            {
                if (!Mappers.TryGetValue(key, out converter))
                {
                    converter = new EnumMapper<TAfter>();
                    Mappers.Add(key, converter);
                }
            }

            // The cast holds because the entry stored under typeof(TAfter) is only ever created as
            // an EnumMapper<TAfter>.
            return ((EnumMapper<TAfter>)converter).Map(before);
        }

        /// <summary>
        /// Caches one name-based EnumMapping per source enum type for a single target type. Its
        /// dictionary is guarded by locking on the dictionary itself.
        /// </summary>
        private class EnumMapper<TTargetType>
        {
            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();
            public TTargetType Map(IConvertible source)
            {
                // The runtime type of the boxed value selects the mapping. A source that is not an
                // enum makes Enum.GetValues in CreateMapping throw ArgumentException.
                var key = source.GetType();
                object conversion;
                lock (_mappings)
                {
                    if (!_mappings.TryGetValue(key, out conversion))
                    {
                        // The mapping is built while the lock is held, so each source type is
                        // scanned only once, even under concurrent first use.
                        conversion = CreateMapping(source);
                        _mappings.Add(key, conversion);
                    }
                }

                return ((EnumMapping<TTargetType>)conversion).ValueFor(source);
            }

            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                // Only members whose names are defined in the target enum are kept. For a source
                // {A, B, C} and a target {C, A}, values becomes [A, C].
                var values = System.Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => System.Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();
                // The targets array is aligned index for index with values, so in that example
                // targets is [Target.A, Target.C].
                var targets = values.Select(ConvertByName).ToArray();
                return new EnumMapping<TTargetType>(values, targets);
            }

            private static TTargetType ConvertByName(IConvertible source)
            {
                return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Holds two aligned sequences: the source members that have a counterpart, and the
        /// converted target value at the same index.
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

            public TTarget ValueFor(IConvertible source)
            {
                // IndexOf scans the list linearly and compares the boxed enums with Equals, which
                // matches on both type and value. The found position then picks the target at the
                // same index.
                return _targets[_values.IndexOf(source)];
            }
        }
    }
}
