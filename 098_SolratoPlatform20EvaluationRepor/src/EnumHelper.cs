using System;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.ReportDataExport
{
    /// <summary>
    /// Contains helper methods for converting from one enum with values of type A to another with values of type B. The conversion
    /// is defined by comparing the two enum value names. Converting from A[name] to B results in the A[name] value being set on B.
    /// </summary>
    internal static class EnumHelper
    {
        /// <summary>
        /// Maps an enum value to the member of TAfter with the same name, independent of the
        /// numeric values.
        /// </summary>
        public static TAfter MapByName<TAfter>(this IConvertible before)
            where TAfter : struct, IConvertible
        {
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }
            else
            {
                // Enum.Parse throws ArgumentException when TAfter has no member of that name, so
                // both enums must keep matching names.
                return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
