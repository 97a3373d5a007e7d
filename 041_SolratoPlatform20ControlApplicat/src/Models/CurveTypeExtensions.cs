/*
 * Maps each curve type to the fixed English label used for display and for matching curves against
 * a curve type filter. Any value without its own case, including values outside the listed
 * members, falls back to the None label.
 */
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
        /// The returned labels are compared directly with the curve type section's included item
        /// names, so changing a label changes which curves that filter keeps. For example,
        /// CurveType.Rmin matches only an item named "RMin".
        /// </summary>
        public static string ToDisplayName(this CurveType curveType)
        {
            switch (curveType)
            {
                case CurveType.Sensorgram:
                    return CurveTypeSensorgramDisplayName;

                case CurveType.SensorgramReferenceSubtracted:
                    return CurveTypeSensorgramRefSubDisplayName;

                case CurveType.SensorgramOther:
                    return CurveTypeSensorgramOtherDisplayName;

                case CurveType.Temperature:
                    return CurveTypeTemperatureDisplayName;

                case CurveType.Rmin:
                    return CurveTypeRminDisplayName;

                case CurveType.Generic:
                    return CurveTypeGenericDisplayName;

                case CurveType.Dip:
                    return CurveTypeDipDisplayName;

                default:
                    return CurveTypeNoneDisplayName;
            }
        }
    }
}
