/*
 * Turns a concentration and its unit into display text such as "2.5 " followed by the unit's
 * label. The label comes from EnumFormatter, which receives the enum type and the member name.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Enumerations;

namespace Solrato.Platform20.Control.Common.Formatters
{
    public static class ConcentrationFormatter
    {
        public static string Format(double value, ConcentrationUnit unit)
        {
            // The number uses the current culture's default formatting.
            return value.ToString() + " " + TypeToString(unit);
        }

        public static string TypeToString(ConcentrationUnit type)
        {
            return EnumFormatter.TypeToString(typeof(ConcentrationUnit), type.ToString());
        }
    }
}
