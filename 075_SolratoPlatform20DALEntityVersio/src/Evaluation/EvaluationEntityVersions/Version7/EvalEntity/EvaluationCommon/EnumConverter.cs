/*
 * Converts a value into an enum type by matching member names, either with Enum.Parse on every
 * call or through a cache. The cache is a static dictionary from target type to an EnumMapper.
 * Each EnumMapper holds a dictionary from source enum type to an EnumMapping. Both dictionaries
 * fill lazily under their own lock, and an EnumMapping answers by a linear search over paired
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon
{
    public static class EnumConverter
    {
        /// <summary>
        /// Each value is the EnumMapper&lt;T&gt; for its key type T, stored as object because T
        /// differs per entry; the cast in MapByNameFast depends on this pairing.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();

        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            // Names are matched case-sensitively; a name missing from TAfter throws
            // ArgumentException, but a numeric source such as the int 3 parses to value 3 even if
            // undefined.
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Cached form of MapByName. The first call for each pair of source and target types builds
        /// a table for every defined source member that has a target member of the same name.
        /// Later calls only look up that table.
        /// </summary>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            Type targetType = typeof(TAfter);
            object mapper;
            // Only the lookup and insert are locked; Map runs after the lock is released and takes
            // the mapper's own lock.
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

        private class EnumMapper<TTargetType>
        {
            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();

            public TTargetType Map(IConvertible source)
            {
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

            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                // Enum.GetValues throws ArgumentException for a non-enum source, so unlike
                // MapByName this path rejects plain numbers. Example: source {X=0,Y=1,Z=2} and
                // target {Y=5,X=7} keep [X,Y], paired with [7,5].
                List<IConvertible> values = Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();
                TTargetType[] targets = values.Select(ConvertByName).ToArray();
                return new EnumMapping<TTargetType>(values, targets);
            }

            private static TTargetType ConvertByName(IConvertible source)
            {
                return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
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
                // IndexOf compares boxed values with Equals; Z from the example above gives -1, so
                // the array access throws IndexOutOfRangeException.
                return _targets[_values.IndexOf(source)];
            }
        }
    }
}
