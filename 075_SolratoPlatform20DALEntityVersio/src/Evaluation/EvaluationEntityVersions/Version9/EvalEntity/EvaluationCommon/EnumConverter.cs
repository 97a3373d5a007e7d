using System; 
using System.Collections.Generic; 
using System.Globalization; 
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Converts between enum types that share member names. It is used to map between
    /// version-specific enum types.
    /// </summary>
    public static class EnumConverter
    {

        /// <summary>
        /// This cache has one mapper per target type. It is a plain Dictionary, so it is read and
        /// filled under a lock.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();

        /// <summary>
        /// Parses by name each time it is called. It throws ArgumentException if the target enum
        /// has no member with the source member's name.
        /// </summary>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }
            // For an enum, ToString gives the member name, so the mapping works on names and not
            // on numbers. A source value with no defined member produces a number string, which is
            // then parsed as a numeric value.
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// This is the cached form of MapByName. The first use of a source/target pair builds a
        /// lookup table covering every member of the source enum whose name the target enum has.
        /// </summary>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }
            // This key is the target type, despite the name beforeType.
            Type beforeType = typeof(TAfter);
            object mapper;
            lock (Mappers)
            {
                if (!Mappers.TryGetValue(beforeType, out mapper))
                {
                    // A table is built eagerly here, skipping any source member whose name is missing
                    // from the target.
                    mapper = new EnumMapper<TAfter>();
                    Mappers.Add(beforeType, mapper);
                }
            }
            return ((EnumMapper<TAfter>)mapper).Map(before);
        }

        /// <summary>
        /// Holds one mapping table for each source enum type that maps into TTargetType.
        /// </summary>
        private class EnumMapper<TTargetType>
        {
            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();

            public TTargetType Map(IConvertible source)
            {
                Type sourceType = source.GetType();
                object o;
                lock (_mappings)
                {
                    if (!_mappings.TryGetValue(sourceType, out o))
                    {
                        o = CreateMapping(source);
                        _mappings.Add(sourceType, o);
                    }
                }
                return ((EnumMapping<TTargetType>)o).ValueFor(source);
            }

            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                // Enum.GetValues returns the values sorted by unsigned magnitude. The targets
                // below are built in that same order, so an index into one list lines up with the
                // other.
                List<IConvertible> sourceValues = Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();
                TTargetType[] targetValues = sourceValues.Select(ConvertByName).ToArray();
                return new EnumMapping<TTargetType>(sourceValues, targetValues);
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

            /// <summary>
            /// This is a linear search that matches by Equals on the boxed enum value. A value the
            /// source enum does not define returns -1, and indexing with it throws
            /// IndexOutOfRangeException.
            /// </summary>
            public TTarget ValueFor(IConvertible source)
            {
                return _targets[_values.IndexOf(source)];
            }
        }
    }
}
