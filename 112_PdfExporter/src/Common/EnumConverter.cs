namespace PdfExporter.Common
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public static class EnumConverter
    {
        /// <summary>
        /// One cache per thread, so no locking is needed; each thread fills its own copy on first
        /// use.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<MappingKey, object> _allMappings;

        /// <summary>
        /// Converts an enum by converting its value to a string and
        /// then trying to parse the target enumeration based on that string
        /// If there is not an enum value that maps to that string than it will throw an argument exception
        /// </summary>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
                throw new ArgumentNullException("before");
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }


        /// <summary>
        /// Converts an enum into the other enum type using the default Enum Name to String conversion.
        /// This is exactly like the non-fast version except that it caches the conversion method so as to
        /// prevent reflection calls.  It is useful in tight loops where the conversion happens often.
        /// </summary>
        /// <typeparam name="TAfter">Type of Enum to convert to from the "before" enum of type TBefore</typeparam>
        /// <param name="before">The enum to convert from into TAfter</param>
        /// <returns>An enum of type after representing the before value 
        /// using the generic ConvertByName method.</returns>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            if (before == null)
                throw new ArgumentNullException("before");
            
            var map = _allMappings;
            if (map == null)
            {
                map =  new Dictionary<MappingKey, object>();
                _allMappings = map;
            }
            // Keyed by the boxed source value and the target type, so equal values of one enum
            // share an entry.
            var key = new MappingKey(before: before, after: typeof (TAfter));
            if (!map.TryGetValue(key, out var result))
            {
                // Throws ArgumentException when TAfter has no member with the same name; failures
                // are not cached.
                result = ConvertByName<TAfter>(before);
                map[key] = result;
            }
            return (TAfter)result;
        }

        /// <summary>
        /// Tries to parse the string equivalent of the given source into the equivalent target enum type.  
        /// If it fails it will throw an <see cref="ArgumentException"/>
        /// ex: ConvertByName&lt;System.Net.HttpStatusCode&gt;(System.Net.HttpStatusCode.OK) returns HttpStatusCode.OK
        /// </summary>
        /// <typeparam name="TTargetType">The Enum type to convert to</typeparam>
        /// <param name="source">The source to convert into the target enum TTargetType</param>
        /// <returns>The equivalent target enum for the given source enum</returns>
        private static TTargetType ConvertByName<TTargetType>(IConvertible source)
        {
            return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
        }
        
        
        /// <summary>
        /// Compares the source value and the target type; the hash combines both with the usual
        /// multiply-and-add pattern.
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

            public override bool Equals(object obj) => obj is MappingKey && Equals((MappingKey) obj);

            public bool Equals(MappingKey other) => EqualityComparer<IConvertible>.Default.Equals(Before, other.Before)
                                                    && EqualityComparer<Type>.Default.Equals(After, other.After);

            public override int GetHashCode() 
                => unchecked((771794551 * -1521134295 + 
                              EqualityComparer<IConvertible>.Default.GetHashCode(Before)) * -1521134295 +
                             EqualityComparer<Type>.Default.GetHashCode(After));

            public static bool operator ==(MappingKey key1, MappingKey key2) => key1.Equals(key2);
            public static bool operator !=(MappingKey key1, MappingKey key2) => !(key1 == key2);
        }
    }
}
