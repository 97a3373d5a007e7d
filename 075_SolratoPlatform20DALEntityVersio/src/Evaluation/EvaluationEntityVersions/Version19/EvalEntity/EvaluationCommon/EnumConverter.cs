/*
 * Converts a value of one enum type to another enum type by matching the source's
 * invariant-culture name against the target's member names. MapByName parses on every call.
 * MapByNameFast first looks in a per-thread dictionary keyed by the source value and the target
 * type, and only on a miss calls ConvertByName and stores the boxed result. Because each thread
 * gets its own dictionary, the cache needs no locking, but entries are never removed and every
 * thread fills its own copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon
{
    public static class EnumConverter
    {
        /// <summary>
        /// ThreadStatic fields get no per-thread initializer, so this starts null on each thread
        /// and MapByNameFast creates it on first use.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<MappingKey, object> _allMappings;

        public static TAfter MapByName<TAfter>(this IConvertible before)
            where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            // Enum.Parse is case-sensitive here and throws ArgumentException when the name is not
            // a member of TAfter. A source value with no name renders as digits, which Parse
            // accepts as the numeric value.
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        public static TAfter MapByNameFast<TAfter>(this IConvertible before)
            where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            Dictionary<MappingKey, object> mapping = _allMappings;
            if (mapping == null)
            {
                mapping = new Dictionary<MappingKey, object>();
                _allMappings = mapping;
            }

            var key = new MappingKey(before, typeof(TAfter));
            if (mapping.TryGetValue(key, out var after))
            {
                return (TAfter)after;
            }
            else
            {
                // A failed parse throws before this store, so bad inputs are never cached and fail
                // again on the next call.
                after = ConvertByName<TAfter>(before);
                mapping[key] = after;
                return (TAfter)after;
            }
        }

        private static TTargetType ConvertByName<TTargetType>(IConvertible source)
        {
            return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
        }

        private struct MappingKey : IEquatable<MappingKey>
        {
            public MappingKey(IConvertible before, Type after)
            {
                this.Before = before;
                this.After = after;
            }

            private IConvertible Before { get; }
            private Type After { get; }

            public override bool Equals(object obj)
            {
                return obj is MappingKey && this.Equals((MappingKey)obj);
            }

            public bool Equals(MappingKey other)
            {
                // Boxed enum values compare by type and value, so equal numbers from different
                // source enums form different keys.
                return EqualityComparer<IConvertible>.Default.Equals(this.Before, other.Before) &&
                       EqualityComparer<Type>.Default.Equals(this.After, other.After);
            }

            public override int GetHashCode()
            {
                var hashCode = 771794551;
                hashCode = (hashCode * -1521134295) + EqualityComparer<IConvertible>.Default.GetHashCode(this.Before);
                hashCode = (hashCode * -1521134295) + EqualityComparer<Type>.Default.GetHashCode(this.After);
                return hashCode;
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
