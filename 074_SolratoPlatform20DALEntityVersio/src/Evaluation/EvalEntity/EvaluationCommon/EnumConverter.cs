using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Enum Converter class. Handles converting between enum values.
    /// </summary>
    public static class EnumConverter
    {
        /// <summary>
        /// All Mappings. Handles kvp of MappingKeys and objects
        /// </summary>
        [ThreadStatic]
        private static Dictionary<MappingKey, object> _allMappings;

        /// <summary>
        /// Map enum along their identical names
        /// </summary>
        /// <typeparam name="TAfter">Target enum type</typeparam>
        /// <param name="before">Source enum convertible</param>
        /// <returns>Enum from column TAfter</returns>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            // Only a reference-typed IConvertible can be null here, so a boxed enum is rejected
            // before Enum.Parse would fail with a less clear error.
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            // The source's invariant-culture string is parsed as a member name of TAfter. A name
            // missing from TAfter makes Enum.Parse throw ArgumentException, so both enums must
            // keep matching member names.
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Faster to find enum types that relies on statics mapping rather than parsing
        /// </summary>
        /// <typeparam name="TAfter">Target enum type</typeparam>
        /// <param name="before">Source enum convertible</param>
        /// <returns>Enum from column TAfter</returns>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            // The cache is ThreadStatic, and a field initializer would run only on the first
            // thread, so every thread creates its own dictionary lazily here. Because no
            // dictionary is shared between threads, no locking is needed.
            if (_allMappings == null)
            {
                _allMappings = new Dictionary<MappingKey, object>();
            }

            // The key pairs the boxed source value with the target type, so the same source value
            // can map to several target enums without collisions.
            var key = new MappingKey(before, typeof(TAfter));

            object mappingConverter;
            if (!_allMappings.TryGetValue(key, out mappingConverter))
            {
                // A failed parse throws before anything is stored, so invalid names are never
                // cached and are parsed again on every call.
                mappingConverter = ConvertByName<TAfter>(before);
                _allMappings[key] = mappingConverter;
            }

            return (TAfter)mappingConverter;
        }

        /// <summary>
        /// Convert between enums types based on names
        /// </summary>
        /// <typeparam name="TTargetType">Target type to convert to</typeparam>
        /// <param name="source">Source type to convert to</param>
        /// <returns>Converted enum</returns>
        private static TTargetType ConvertByName<TTargetType>(IConvertible source)
        {
            return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Struct that handles MappingKey Equals
        /// </summary>
        private struct MappingKey : IEquatable<MappingKey>
        {
            public MappingKey(IConvertible before, Type after)
            {
                Before = before;
                After = after;
            }

            private IConvertible Before { get; }

            private Type After { get; }

            public override bool Equals(object obj) => obj is MappingKey && Equals((MappingKey)obj);
            public bool Equals(MappingKey other) => EqualityComparer<IConvertible>.Default.Equals(Before, other.Before) && EqualityComparer<Type>.Default.Equals(After, other.After);
            /// <summary>
            /// Hash combine with fixed multipliers. unchecked lets the multiplication wrap around
            /// instead of throwing when checked arithmetic is on.
            /// </summary>
            public override int GetHashCode() => unchecked((771794551 * -1521134295 + EqualityComparer<IConvertible>.Default.GetHashCode(Before)) * -1521134295 + EqualityComparer<Type>.Default.GetHashCode(After));
            public static bool operator ==(MappingKey key1, MappingKey key2) => key1.Equals(key2);
            public static bool operator !=(MappingKey key1, MappingKey key2) => !(key1 == key2);
        }
    }
}
