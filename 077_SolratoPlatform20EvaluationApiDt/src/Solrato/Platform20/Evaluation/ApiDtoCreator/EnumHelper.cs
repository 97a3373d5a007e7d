using System;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator
{
    public static class EnumHelper
    {
        // https://stackoverflow.com/questions/16100/how-should-i-convert-a-string-to-an-enum-in-c
        // this function tries to parse an enum with the same name as the string and will throw exception if any problem e.g. the string does not exist as 
        // an enum value or the TEnum is not an enum
        public static TAfter MapByName<TAfter>(this IConvertible before)
            where TAfter : struct, IConvertible
        {
            // Only reference-type callers can be null here; a boxed null is rejected before
            // ToString is called.
            if (before == null)
            {
                throw new ArgumentNullException(nameof(before));
            }

            // Parsing is by name, not by numeric value, so the source and target enums must share
            // member names. An unknown name or a non-enum target throws.
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }
    }
}
