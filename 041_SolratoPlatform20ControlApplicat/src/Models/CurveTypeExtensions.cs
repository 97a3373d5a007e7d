using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models
{
    public static class CurveTypeExtensions
    {
        private const string CurveTypeNoneDisplayName = "None";
        private const string CurveTypeSensorgramDisplayName = "Sensorgram";
        private const string CurveTypeSensorgramRefSubDisplayName = "Reference subtracted";
        private const string CurveTypeSensorgramOtherDisplayName = "Other";
        private const string CurveTypeTemperatureDisplayName = "Temperature";
        private const string CurveTypeRminDisplayName = "RMin";
        private const string CurveTypeGenericDisplayName = "Generic";
        private const string CurveTypeDipDisplayName = "Dip";

        /// <summary>
        /// The returned strings are matched against curve-type filter item display names, so
        /// changing one breaks existing filter selections for that type.
        /// </summary>
        public static string ToDisplayName(this CurveType curveType)
        {
            switch (curveType)
            {
                case CurveType.SENSORGRAM:
                    return CurveTypeSensorgramDisplayName;

                case CurveType.SENSORGRAM_REF_SUBTRACTED:
                    return CurveTypeSensorgramRefSubDisplayName;

                case CurveType.SENSORGRAM_OTHER:
                    return CurveTypeSensorgramOtherDisplayName;

                case CurveType.TEMPERATURE:
                    return CurveTypeTemperatureDisplayName;

                case CurveType.RMIN:
                    return CurveTypeRminDisplayName;

                case CurveType.GENERIC:
                    return CurveTypeGenericDisplayName;

                case CurveType.DIP:
                    return CurveTypeDipDisplayName;

                // Any unlisted value, including none, maps to "None".
                default:
                    return CurveTypeNoneDisplayName;
            }
        }
    }
}
