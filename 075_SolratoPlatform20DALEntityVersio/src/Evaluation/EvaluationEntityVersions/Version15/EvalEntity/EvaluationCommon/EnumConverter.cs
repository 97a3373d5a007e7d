using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Provides extension methods for converting from one enum to another by name. 
    /// If the conversion does not work, an <see cref="ArgumentException"/> is thrown.
    /// </summary>
    public static class EnumConverter
    {
        /// <Summary>
        /// Provides a cache for already converted entries.
        /// This should make the mapping faster so that mapping is not done twice for the same values.
        /// </Summary>
        [ThreadStatic]
        static Dictionary<MappingKey, object> _allMappings;

        /// <summary>
        /// Gets the enum value of type <typeparamref name="TAfter"/> for the given name.
        /// Throws if there is no enum value with the given name.
        /// </summary>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            // The value goes through its invariant-culture string, so an enum maps by member name.
            // Enum.Parse is case-sensitive, so "Low" does not map to "low". A name missing in
            // TAfter throws ArgumentException. A numeric string also parses, even when TAfter has
            // no member with that number.
            if (before == null) throw new ArgumentNullException("before");
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets the enum value of type <typeparamref name="TAfter"/> for the given name.
        /// Throws if there is no enum value with the given name.
        /// <para>
        /// This method is the fast version of the MapByName extension method. Result of conversion is cached.
        /// </para>
        /// </summary>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null) throw new ArgumentNullException("before");
            // The field is ThreadStatic, and a field initializer would run only on the first
            // thread, so each thread creates its own dictionary lazily here. Because no dictionary
            // is shared between threads, no locking is needed.
            _allMappings = _allMappings ?? new Dictionary<MappingKey, object>();

            var key = new MappingKey(before, typeof (TAfter));
            object old;
            // A failed parse throws before anything is stored, so invalid names are never cached
            // and throw again on every call. Valid results stay cached for the life of the thread,
            // since nothing ever removes them.
            if (!_allMappings.TryGetValue(key, out old))
            {
                old = ConvertByName<TAfter>(before);
                // The result is stored boxed as object. The cast on the next line unboxes it,
                // which works because the key includes typeof(TAfter).
                _allMappings[key] = old;
            }

            return (TAfter) old;
        }

        static TTargetType ConvertByName<TTargetType>(IConvertible source)
        {
            return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
        }

        /// <Summary>Key of a mapping.</Summary>
        struct MappingKey : IEquatable<MappingKey>
        {
            /// <Summary>Initializes a new instance of the <see cref="MappingKey"/> class.</Summary>
            /// <param name="before">Before mapping.</param>
            /// <param name="after">After mapping.</param>
            public MappingKey(IConvertible before, Type after) : this()
            {
                Before = before;
                After = after;
            }

            /// <Summary>Gets the Before.</Summary>
            public IConvertible Before { get; private set; }

            /// <Summary>Gets the After.</Summary>
            public Type After { get; private set; }

            public override bool Equals(object obj)
            {
                return obj is MappingKey && Equals((MappingKey)obj);
            }

            public bool Equals(MappingKey other)
            {
                // Before is compared through its own Equals, so boxed values of two different enum
                // types count as different keys even when they share a numeric value. This keeps a
                // mapping cached for one source enum from being reused for another.
                return EqualityComparer<IConvertible>.Default.Equals(Before, other.Before) && EqualityComparer<Type>.Default.Equals(After, other.After);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Combines the hashes of both fields with the usual multiply-and-add scheme.
                    // The unchecked block lets the multiplication wrap around instead of throwing
                    // when overflow checking is turned on.
                    var hashCode = 771794551;
                    hashCode = hashCode * -1521134295 + EqualityComparer<IConvertible>.Default.GetHashCode(Before);
                    hashCode = hashCode * -1521134295 + EqualityComparer<Type>.Default.GetHashCode(After);
                    return hashCode;
                }
            }

            public static bool operator ==(MappingKey key1, MappingKey key2)
            {
                return key1.Equals(key2);
            }

            public static bool operator !=(MappingKey key1, MappingKey key2)
            {
                return !(key1 == key2);
            }
        }
    }
}
