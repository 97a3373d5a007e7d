/*
 * Converts an enum value to the member of enum TAfter that has the same name. MapByName parses the
 * invariant-culture string again on every call. MapByNameFast instead uses two levels of locked
 * caches: Mappers holds one EnumMapper per target type, and each EnumMapper holds one EnumMapping
 * per source type. An EnumMapping is built on the first call for a source/target pair. It converts
 * every defined source value whose name the target also defines, and later calls only search that
 * prebuilt list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon
{
    public static class EnumConverter
    {
        /// <summary>
        /// Parses the source's invariant string as a TAfter name, so a name TAfter lacks makes
        /// Enum.Parse throw ArgumentException. A numeric source such as int 3 becomes the string
        /// "3", which Enum.Parse accepts as the value 3.
        /// </summary>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            return (TAfter) Enum.Parse(typeof (TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// One EnumMapper per target type. This is a plain Dictionary, so it is read and filled
        /// under a lock.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            var targetType = typeof (TAfter);
            object mapperAsObject;
            // Lookup and insert share one lock, so two threads cannot both add a mapper for the
            // same target type.
            lock (Mappers)
            {
                if (!Mappers.TryGetValue(targetType, out mapperAsObject))
                {
                    mapperAsObject = new EnumMapper<TAfter>();
                    Mappers.Add(targetType, mapperAsObject);
                }
            }
            // The mapper is used outside this lock because it guards its own dictionary.
            return ((EnumMapper<TAfter>) mapperAsObject).Map(before);
        }


        private class EnumMapper<TTargetType>
        {
            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();

            public TTargetType Map(IConvertible source)
            {
                var sourceType = source.GetType();
                object mappingObject;
                lock (_mappings)
                {
                    if (!_mappings.TryGetValue(sourceType, out mappingObject))
                    {
                        mappingObject = CreateMapping(source);
                        _mappings.Add(sourceType, mappingObject);
                    }
                }
                return ((EnumMapping<TTargetType>) mappingObject).ValueFor(source);
            }

            /// <summary>
            /// Converts up front every defined source value whose name also exists in the target;
            /// source values without a matching target name are left out of the mapping.
            /// </summary>
            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                // Enum.GetValues throws ArgumentException unless the source is an enum type, and
                // IsDefined with a string compares names case-sensitively.
                var sourceValues = Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => Enum.IsDefined(typeof (TTargetType), v.ToString(CultureInfo.InvariantCulture)))
                    .ToList();
                var resultArray = sourceValues.Select(ConvertByName).ToArray();
                return new EnumMapping<TTargetType>(sourceValues, resultArray);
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

            public EnumMapping(List<IConvertible> values, TTarget[] targets)
            {
                _values = values;
                _targets = targets;
            }

            public TTarget ValueFor(IConvertible source)
            {
                // IndexOf compares with Equals, so the boxed source must equal a stored value of
                // the same enum type. A value left out of the mapping gives index -1, and the
                // array access then throws IndexOutOfRangeException.
                return _targets[_values.IndexOf(source)];
            }
        }
    }
}
