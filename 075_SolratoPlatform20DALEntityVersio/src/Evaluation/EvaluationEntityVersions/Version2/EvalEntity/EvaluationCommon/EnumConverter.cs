using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Converts a value of one enum type to the member of another enum type with the same name.
    /// </summary>
    public static class EnumConverter
    {
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();

        /// <summary>
        /// Parses the member name of the source into TAfter; a name TAfter does not have throws
        /// ArgumentException.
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
        /// Same result as MapByName, but caches a name table per target and source type. The static
        /// caches are read and filled under a lock.
        /// </summary>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            Type targetType = typeof(TAfter);
            object mapper;
            lock (Mappers)
            {
                if (!Mappers.TryGetValue(targetType, out mapper))
                {
                    // Built on first use of this target type, then reused.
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
                        // The table for the whole source enum is built on the first lookup; source
                        // members with no match by name are left out of it.
                        mapping = CreateMapping(source);
                        _mappings.Add(sourceType, mapping);
                    }
                }

                return ((EnumMapping<TTargetType>)mapping).ValueFor(source);
            }

            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                // Every member of the source enum that the target also names, in declared order;
                // targets[i] belongs to sources[i].
                List<IConvertible> sources = Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(s => Enum.IsDefined(typeof(TTargetType), s.ToString(CultureInfo.InvariantCulture))).ToList();
                TTargetType[] targets = sources.Select(ConvertByName).ToArray();
                return new EnumMapping<TTargetType>(sources, targets);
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
                // Found by linear search through Equals. A source value that is not in the table
                // gives -1 and throws IndexOutOfRangeException.
                return _targets[_values.IndexOf(source)];
            }

        }
    }
}
