/*
 * Converts one enum value to another enum type by member name: the value is formatted with the
 * invariant culture and parsed as TAfter.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Common.AssayManagement.Enums {
    public static class EnumConverter {
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible {
            if (before == null) {
                throw new ArgumentNullException("before");
            }
            // Enum.Parse throws ArgumentException when TAfter has no member with that name.
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }
    }
}
