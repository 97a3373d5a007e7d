/*
 * Converts an enum-like value into the TAfter enum by rendering it as an invariant-culture string
 * and parsing that string as a TAfter member. MapByName parses on every call. MapByNameFast keeps
 * a per-thread dictionary keyed on source value and target type, so each pair is parsed once per
 * thread and then read back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon;

public static class EnumConverter
{
    /// <summary>
    /// ThreadStatic gives each thread its own dictionary, so the cache needs no locking; it is null
    /// on every new thread and created on first use.
    /// </summary>
    [ThreadStatic]
    private static Dictionary<MappingKey, object> _allMappings;
    
    public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter: struct, IConvertible
    {
        if (before == null)
        {
            throw new ArgumentNullException(nameof(before));
        }
        // An enum source whose name is "Active" becomes the TAfter member named "Active"; an int 2
        // becomes "2", which Enum.Parse reads as the numeric value 2. Enum.Parse throws when no
        // member matches.
        return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
    }

    public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter: struct, IConvertible
    {
        if (before == null)
        {
            throw new ArgumentNullException(nameof(before));
        }

        var storage = _allMappings;
        if (storage == null)
        {
            storage = new Dictionary<MappingKey, object>();
            _allMappings = storage;
        }

        var key = new MappingKey(before, typeof(TAfter));
        if (!storage.TryGetValue(key, out var value))
        {
            // A failed parse throws before the store below, so failures are never cached and are
            // retried on the next call.
            value = ConvertByName<TAfter>(before);
            storage[key] = value;
        }
        
        return (TAfter)value;
    }

    private static TTargetType ConvertByName<TTargetType>(IConvertible source)
    {
        return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
    }
    
    private struct MappingKey: IEquatable<MappingKey>
    {
        public MappingKey(IConvertible before, Type after)
        {
            Before = before;
            After = after;
        }

        private IConvertible Before { get; }
        private Type After { get; }

        public override bool Equals(object? obj) => obj is MappingKey key && Equals(key);

        /// <summary>
        /// Boxed enum equality also compares types, so equal numbers from two different source
        /// enums get separate cache entries.
        /// </summary>
        public bool Equals(MappingKey other) => EqualityComparer<IConvertible>.Default.Equals(Before, other.Before) && EqualityComparer<Type>.Default.Equals(After, other.After);

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 771794551;
                hashCode = hashCode * -1521134295 + EqualityComparer<IConvertible>.Default.GetHashCode(Before);
                hashCode = hashCode * -1521134295 + EqualityComparer<Type>.Default.GetHashCode(After);
                return hashCode;
            }
        }

        public static bool operator ==(MappingKey key1, MappingKey key2) => key1.Equals(key2);
        public static bool operator !=(MappingKey key1, MappingKey key2) => !(key1 == key2);
    }
}
