/*
 * Maps a value, usually an enum, to the enum type TAfter by parsing its invariant-culture string,
 * so enums that share member names convert into each other. MapByName parses on every call.
 * MapByNameFast first looks in a per-thread dictionary keyed by MappingKey, parses through
 * ConvertByName only on a miss, and stores the boxed result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon
{
    public static class EnumConverter
    {
        /// <summary>
        /// Dictionary key that pairs the source value with the target type, so one value mapped to
        /// two enum types gets two entries.
        /// </summary>
        private struct MappingKey : IEquatable<MappingKey>
        {
            public MappingKey(IConvertible before, Type after)
            {
                this.Before = before;
                this.After = after;
            }

            private IConvertible Before { get; }

            private Type After { get; }

            public override bool Equals(object obj) => obj is MappingKey && this.Equals((MappingKey)obj);

            /// <summary>
            /// Both parts must match, and the source is compared with its own Equals, so a boxed
            /// int 1 and an enum member with value 1 are different keys.
            /// </summary>
            public bool Equals(MappingKey other) => (!EqualityComparer<IConvertible>.Default.Equals(this.Before, other.Before)) ? false : EqualityComparer<Type>.Default.Equals(this.After, other.After);

            public override int GetHashCode() => (unchecked(771794551 * -1521134295) + EqualityComparer<IConvertible>.Default.GetHashCode(this.Before)) * -1521134295 + EqualityComparer<Type>.Default.GetHashCode(this.After);


            public static bool operator ==(MappingKey key1, MappingKey key2) => key1.Equals(key2);

            public static bool operator !=(MappingKey key1, MappingKey key2) => !(key1 == key2);
        }

        /// <summary>
        /// By design, the ToString of IConvertible is not culture sensitive -> no burden for bulky performance sensitive 
        /// calls.
        /// </summary>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter: struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException(nameof(before));
            }

            // Enum.Parse also accepts a numeric string, so an int 3 becomes TAfter value 3 even if
            // no member has that value; an unknown name, or a TAfter that is not an enum, throws
            // ArgumentException.
            return (TAfter)Enum.Parse(
                typeof(TAfter),
                before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Each thread has its own cache, so no locking is needed. A field initializer would run
        /// only on the first thread, so the dictionary is created lazily below instead.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<MappingKey, object> _allMappings;

        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
                throw new ArgumentNullException(nameof(before));

            Dictionary<MappingKey, object> allMappings = _allMappings ?? (_allMappings = new Dictionary<MappingKey, object>());

            MappingKey mappingKey = new MappingKey(before, typeof(TAfter));

            // On a miss, a failed parse throws before anything is stored, so a bad input is parsed
            // again on every call.
            if (!allMappings.TryGetValue(mappingKey, out object after))
            {
                after = ConvertByName<TAfter>(before);
                allMappings[mappingKey] = after;
            }

            return (TAfter)after;
        }

        private static TTargetType ConvertByName<TTargetType>(IConvertible source)
        {
            return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
        }
    }
}
