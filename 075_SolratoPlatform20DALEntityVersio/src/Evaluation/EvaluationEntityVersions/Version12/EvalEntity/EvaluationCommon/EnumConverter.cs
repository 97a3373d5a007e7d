using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// A helper for converting between enums
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public static class EnumConverter
    {
        #region Static members

        /// <summary>
        /// Cache of one EnumMapper per target enum type, stored as object because each mapper is a
        /// different closed generic type. It is a plain Dictionary, so it is read and filled under
        /// a lock.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();

        #endregion

        #region Static methods

        /// <summary>
        /// Maps an enum to another, based on their names.
        /// </summary>
        /// <typeparam name="TAfter">The enum to map to</typeparam>
        /// <param name="before">The enum to conver</param>
        /// <returns>An instance of <typeparamref name="TAfter"/> representing the value of <paramref name="before"/></returns>
        /// <remarks>Added in version 12.0</remarks>
        public static TAfter MapByName<TAfter>(this IConvertible before)
            where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }
            // Matches by the member name of the source, not by its numeric value. A name missing
            // from TAfter throws ArgumentException. A source without a defined name formats as a
            // number, and Enum.Parse then accepts that number as the target value.
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Converts an enum to another enum, assuming they both have the same values.
        /// </summary>
        /// <typeparam name="TAfter">The enum type to convert to</typeparam>
        /// <param name="before">An instance of the enum to convert</param>
        /// <returns>An instance of <typeparamref name="TAfter"/> based on the value of <paramref name="before"/></returns>
        /// <remarks>Added in version 12.0</remarks>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }
            Type targetType = typeof(TAfter);
            object mapper;
            // The first call for a target type builds and stores its mapper; later calls reuse it,
            // so the reflection and parsing are paid only once per type pair.
            lock (Mappers)
            {
                if (!Mappers.TryGetValue(targetType, out mapper))
                {
                    mapper = new EnumMapper<TAfter>();
                    Mappers.Add(targetType, mapper);
                }
            }
            // The cast always succeeds because entries are only ever added under typeof(TAfter)
            // paired with an EnumMapper<TAfter>.
            return ((EnumMapper<TAfter>)mapper).Map(before);
        }

        #endregion

        #region Nested classes

        private class EnumMapper<TTargetType>
        {
            #region Members

            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();

            #endregion

            #region Methods

            /// <summary>
            /// Mappes an enum value of one enum type to the corresponding value of another enum type
            /// </summary>
            /// <param name="source">The enum to map</param>
            /// <returns>An enum of type <typeparamref name="TTargetType"/> corresponding to the value of <paramref name="source"/>.</returns>
            /// <remarks>Added in version 12.0</remarks>
            public TTargetType Map(IConvertible source)
            {
                Type sourceType = source.GetType();
                object existingMapping;
                // Mappings are cached per source enum type, so a single target type can be mapped
                // from several different source enums.
                lock (_mappings)
                {
                    if (!_mappings.TryGetValue(sourceType, out existingMapping))
                    {
                        existingMapping = CreateMapping(source);
                        _mappings.Add(sourceType, existingMapping);
                    }
                }
                return ((EnumMapping<TTargetType>)existingMapping).ValueFor(source);
            }

            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                // Builds the whole table at once, leaving out any source name that is missing from
                // the target.
                List<IConvertible> values = Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();
                // The targets array runs in parallel with values: targets[i] is the mapping of
                // values[i]. For example, a source enum {A, B} becomes values [A, B] and targets
                // [target.A, target.B].
                TTargetType[] targets = values.Select(ConvertByName).ToArray();
                return new EnumMapping<TTargetType>(values, targets);
            }

            private static TTargetType ConvertByName(IConvertible source)
            {
                return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
            }

            #endregion
        }

        private class EnumMapping<TTarget>
        {
            #region Members

            private readonly List<IConvertible> _values;
            private readonly TTarget[] _targets;

            #endregion

            #region Constructors

            /// <summary>
            /// Constructs a new <see cref="EnumMapping{TTarget}"/>.
            /// </summary>
            /// <param name="values">The source values</param>
            /// <param name="targets">The corresponding target values</param>
            /// <remarks>Added in version 12.0</remarks>
            public EnumMapping(List<IConvertible> values, TTarget[] targets)
            {
                _values = values;
                _targets = targets;
            }

            #endregion

            #region Methods

            /// <summary>
            /// Maps a given value of one enum to the corresponding value of another enum
            /// </summary>
            /// <param name="source">The source enum to map</param>
            /// <returns>The corresponding value of enum <typeparamref name="TTarget"/></returns>
            /// <remarks>Added in version 12.0</remarks>
            public TTarget ValueFor(IConvertible source)
            {
                // IndexOf relies on the boxed enum's Equals, which matches on type and value. A
                // value that is not a defined member of the source enum gives -1 here, and the
                // array index then throws IndexOutOfRangeException. Enums with duplicate values
                // map to the first member found.
                return _targets[_values.IndexOf(source)];
            }

            #endregion
        }

        #endregion
    }
}
