using System;

using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService
{
    public static class CurveFactory
    {
        public static Curve CreateCurve(CurveType curveType)
        {
            return CreateCurve(curveType, null);
        }

        public static Curve CreateCurve(CurveType curveType, string curveKey)
        {
            // Only sensorgram curves require a key; the parameterless overload passes null and
            // therefore works only for general curves.
            if (curveKey == null && curveType == CurveType.Sensorgram)
            {
                throw new ArgumentNullException(nameof(curveKey), $"CurveKey must be given for the curve type {nameof(CurveType.Sensorgram)}.");
            }

            var curve = new Curve
            {
                CurveType = EnumDataConverter.ToEnumData(curveType),
                CurveKey = curveKey,
                DisplayProperties = new DisplayProperties()
            };

            // Only the two listed curve types are supported; any other value throws, so a new
            // curve type needs a case here.
            switch (curveType)
            {
                case CurveType.General: // curve has no sensorgram properties
                    break;
                case CurveType.Sensorgram:
                    // Sensorgram curves carry sensorgram properties; general curves leave them
                    // null.
                    curve.SensorgramProperties = new SensorgramProperties();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(curveType), curveType, null);
            }
            return curve;
        }
    }
}
