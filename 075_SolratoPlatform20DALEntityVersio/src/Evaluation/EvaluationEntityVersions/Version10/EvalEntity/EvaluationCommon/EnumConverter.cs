using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Extension helpers that convert an enum value of one version into the same-named member of
    /// another enum, so that the numeric values of the two enums never need to match.
    /// </summary>
    public static class EnumConverter
    {
        // as enums are simple structs so we can cache the whole catalog aka mapping
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException(nameof(before));
            }

            // The source is formatted with invariant culture, which gives the member name, and
            // Enum.Parse then looks that name up in the target. A name missing from the target
            // makes Enum.Parse throw instead of silently mapping to another value.
            return (TAfter) Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Holds one EnumMapper per target type. The dictionary is a plain Dictionary, so it is
        /// read and filled under a lock.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();

        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException(nameof(before));
            }

            // lookup the correct mapper for the target type
            var beforeType = typeof(TAfter);
            object mapper;
            // The first call for a target type builds its mapper, and later calls reuse it.
            lock (Mappers)
            {
                if (!Mappers.TryGetValue(beforeType, out mapper))
                {
                    mapper = new EnumMapper<TAfter>();
                    Mappers.Add(beforeType, mapper);
                }
            }

            // The cast holds because each key stores only an EnumMapper of that same target type.
            return ((EnumMapper<TAfter>) mapper).Map(before);
        }

        // this class makes sure only a #types mappings are kept
        private class EnumMapper<TTargetType>
        {
            /// <summary>
            /// Holds one mapping per source enum type, so each source and target pair is built
            /// once.
            /// </summary>
            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();

            public TTargetType Map(IConvertible source)
            {
                // lookup the mapping by passed in source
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

                return ((EnumMapping<TTargetType>) mapping).ValueFor(source);
            }

            /// <summary>
            /// Every member of the source enum that has a target counterpart is converted up front;
            /// the others are left out.
            /// </summary>
            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                // create a new mapping
                var values = Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();
                // The targets array follows the order of the values list, so an index into one
                // matches the same index in the other.
                var targets = values.Select(ConvertByName).ToArray();
                return new EnumMapping<TTargetType>(values, targets);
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
                // IndexOf compares boxed enum values by equality. A value that is not a declared
                // member, such as a combination of flags, gives -1 and throws
                // IndexOutOfRangeException.
                return _targets[_values.IndexOf(source)];
            }
        }
    }
}
