/*
 * Converts a value to a target enum by matching member names, either by parsing the name on every
 * call or through a cached lookup built once per target and source type. MapByNameFast takes or
 * creates an EnumMapper for the target type, and that mapper takes or creates an EnumMapping for
 * the source type. Each mapping pairs every source value whose name the target shares with the
 * parsed target value. Both caches are filled under locks; a finished mapping is only read
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon
{
    public static class EnumConverter
    {
        /// <summary>
        /// Caches one mapper per target type. A plain Dictionary, so it is read and filled under a
        /// lock.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers =
            new Dictionary<Type, object>();

        /// <summary>
        /// Parses the invariant-culture string form, so both an enum value and a string holding a
        /// name are accepted; this Enum.Parse overload is case-sensitive and throws when the target
        /// has no such name.
        /// </summary>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException(nameof(before));
            }
            return (TAfter) Enum.Parse(typeof (TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException(nameof(before));
            }
            var targetType = typeof (TAfter);
            object mapper;
            lock (Mappers)
            {
                if (!Mappers.TryGetValue(targetType, out mapper))
                {
                    mapper = new EnumMapper<TAfter>();
                    Mappers.Add(targetType,mapper);
                }
            }
            // The cast holds because the Mappers entry for typeof(TAfter) is always created as an
            // EnumMapper<TAfter>.
            return ((EnumMapper<TAfter>)mapper).Map(before);
        }

        private class EnumMapper<TTargetType>
        {
            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();

            public TTargetType Map(IConvertible source)
            {
                var sourceType = source.GetType();
                object mapping;
                lock (_mappings)
                {
                    if (!_mappings.TryGetValue(sourceType, out mapping))
                    {
                        mapping = CreateMapping(source);
                        _mappings.Add(sourceType, mapping);
                    }
                }
                // Example: source {X=0, Y=1} and target {Y=5, Z=6} give values [Y] and targets
                // [Y=5], so source Y is found at index 0 and target Y is returned.
                return ((EnumMapping<TTargetType>) mapping).ValueFor(source);
            }

            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                // Maps up front every source value whose name the target also has; a source name
                // missing from the target is left out.
                var sourceList = Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();
                var targetArray = sourceList.Select(ConvertByName).ToArray();
                return new EnumMapping<TTargetType>(sourceList, targetArray);
            }

            private static TTargetType ConvertByName(IConvertible source)
            {
                return (TTargetType) Enum.Parse(typeof (TTargetType), source.ToString(CultureInfo.InvariantCulture));
            }
        }

        private class EnumMapping<TTarget>
        {
            private readonly List<IConvertible> _values;
            private readonly TTarget[] _targets;

            public EnumMapping(List<IConvertible> values,  TTarget[] targets)
            {
                _values = values;
                _targets = targets;
            }

            public TTarget ValueFor(IConvertible source)
            {
                // IndexOf compares boxed values with Equals, which matches type and value; a value
                // left out of the mapping gives -1, and the array access then throws
                // IndexOutOfRangeException.
                return _targets[_values.IndexOf(source)];
            }
        }
    }
}
