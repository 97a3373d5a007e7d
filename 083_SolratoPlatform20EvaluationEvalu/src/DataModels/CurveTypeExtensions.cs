/*
 * Maps each curve type to the fixed label shown for it, with one text constant per label.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public static class CurveTypeExtensions
    {
        private const string CurveTypeNoneDisplayName = "None";
        private const string CurveTypeSensorgramDisplayName = "Sensorgram";
        private const string CurveTypeTemperatureDisplayName = "Temperature";
        private const string CurveTypeGenericDisplayName = "Generic";
        private const string CurveTypeRminDisplayName = "Rmin";
        private const string CurveTypeDipDisplayName = "Dip";
        private const string CurveTypeSensorgramReferenceSubtractedDisplayName = "Sensorgram (ref. sub. by Control)";
        private const string CurveTypeOtherDisplayName = "Other";

        /// <summary>
        /// Each named case has its own label. Any value outside them falls to the default and shows
        /// as "None", the same as CurveType.None, so a new enum member needs its own case here to
        /// get a different label.
        /// </summary>
        public static string ToDisplayName(this CurveType curveType)
        {
            switch (curveType)
            {
                case CurveType.None:
                    return CurveTypeNoneDisplayName;

                case CurveType.Sensorgram:
                    return CurveTypeSensorgramDisplayName;

                case CurveType.Temperature:
                    return CurveTypeTemperatureDisplayName;

                case CurveType.Generic:
                    return CurveTypeGenericDisplayName;

                case CurveType.Rmin:
                    return CurveTypeRminDisplayName;

                case CurveType.Dip:
                    return CurveTypeDipDisplayName;

                case CurveType.SensorgramReferenceSubtracted:
                    return CurveTypeSensorgramReferenceSubtractedDisplayName;

                // The label is just "Other", without the Sensorgram prefix that the enum name
                // carries.
                case CurveType.SensorgramOther:
                    return CurveTypeOtherDisplayName;

                default:
                    return CurveTypeNoneDisplayName;
            }
        }
    }
}
