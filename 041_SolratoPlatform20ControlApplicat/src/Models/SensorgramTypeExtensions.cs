/*
 * Turns a sensorgram type into a fixed English label using a switch over six cases. The labels are
 * string constants in this class. Any value the switch doesn't list, such as an integer cast to
 * the enum, gets the same label as None, so the method never returns null.
 */
using Resources = Solrato.Platform20.Control.ApplicationManagement.Properties.Resources;
namespace Solrato.Platform20.Control.ApplicationManagement.Models
{
    public static class SensorgramTypeExtensions
    {
        private const string SensorgramTypeNoneDisplayName = "None";
        private const string SensorgramTypeActDisplayName = "Active";
        private const string SensorgramTypeRefDisplayName = "Reference";
        private const string SensorgramTypeRefsubDisplayName = "Reference subtracted";
        private const string SensorgramTypeRefsubcontrolDisplayName = "Reference subtracted (Control SW)";
        private const string SensorgramTypeRawDisplayName = "Raw";

        public static string ToDisplayName(this SensorgramType sensorgramType)
        {
            switch (sensorgramType)
            {
                case SensorgramType.None:
                    return SensorgramTypeNoneDisplayName;
                case SensorgramType.Act:
                    return SensorgramTypeActDisplayName;
                case SensorgramType.Ref:
                    return SensorgramTypeRefDisplayName;
                case SensorgramType.RefSub:
                    return SensorgramTypeRefsubDisplayName;
                case SensorgramType.RefSubControl:
                    return SensorgramTypeRefsubcontrolDisplayName;
                case SensorgramType.Raw:
                    return SensorgramTypeRawDisplayName;
            }

            // Reached only by values outside the six listed cases.
            return SensorgramTypeNoneDisplayName;
        }
    }
}
