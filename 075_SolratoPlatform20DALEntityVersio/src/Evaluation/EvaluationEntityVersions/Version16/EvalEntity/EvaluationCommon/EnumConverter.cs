/*
 * Converts a value into the member of an enum type that has the same name: the value is formatted
 * with the invariant culture and the text goes to Enum.Parse. MapByName parses on every call.
 * MapByNameFast keeps a per-thread dictionary keyed by the source value and the target type, so
 * each pair is parsed only once per thread. Both extension methods throw ArgumentNullException for
 * a null source, and Enum.Parse throws when the text matches no member.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon
{

    public static class EnumConverter
    {
        /// <summary>
        /// Because of ThreadStatic, each thread has its own dictionary and starts with null. That
        /// is why MapByNameFast creates it lazily instead of relying on a field initializer.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<MappingKey, object> _allMappings;

        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null) throw new ArgumentNullException(nameof(before));
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Example: the first call that maps a source member Red to TAfter stores the boxed
        /// TAfter.Red under that pair, and later calls on the same thread return it without
        /// parsing. A failed parse throws before anything is stored.
        /// </summary>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null) throw new ArgumentNullException(nameof(before));

            if (_allMappings == null) _allMappings = new Dictionary<MappingKey, object>();

            var key = new MappingKey(before, typeof(TAfter));

            if (!_allMappings.TryGetValue(key, out object after))
            {
                after = ConvertByName<TAfter>(before);
                _allMappings[key] = after;
            }

            return (TAfter)after;
        }

        // Converts a value to the target enum type by parsing the source value's name.
        private static TTargetType ConvertByName<TTargetType>(IConvertible source)
        {
            return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Two keys are equal only when the boxed source values are equal by their own Equals and
        /// the target types are the same.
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

            public override bool Equals(object obj)
            {
                return obj is MappingKey && this.Equals((MappingKey)obj);
            }

            public bool Equals(MappingKey other)
            {
                return EqualityComparer<IConvertible>.Default.Equals(this.Before, other.Before) &&
                       EqualityComparer<Type>.Default.Equals(this.After, other.After);
            }

            public override int GetHashCode()
            {
                var hashCode = 771794551;
                hashCode = hashCode * -1521134295 + EqualityComparer<IConvertible>.Default.GetHashCode(this.Before);
                hashCode = hashCode * -1521134295 + EqualityComparer<Type>.Default.GetHashCode(this.After);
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
