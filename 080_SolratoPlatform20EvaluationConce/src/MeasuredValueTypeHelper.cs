/*
 * Extension methods that give the display name and unit for a measured value type.
 * RelativeResponse maps to "Relative" and "RU", and Slope maps to "Slope" and "RU/s". Any other
 * value throws ArgumentOutOfRangeException with that value, so a new enum member needs a case in
 * both methods.
 */
using System;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public static class MeasuredValueTypeHelper
    {
        public static string ToName(this MeasuredValueType measuredValueType)
        {
            switch (measuredValueType)
            {
                case MeasuredValueType.RelativeResponse:
                    return "Relative";

                case MeasuredValueType.Slope:
                    return "Slope";

                default:
                    throw new ArgumentOutOfRangeException(nameof(measuredValueType), measuredValueType, null);
            }
        }

        public static string ToUnit(this MeasuredValueType measuredValueType)
        {
            switch (measuredValueType)
            {
                case MeasuredValueType.RelativeResponse:
                    return "RU";

                case MeasuredValueType.Slope:
                    return "RU/s";

                default:
                    throw new ArgumentOutOfRangeException(nameof(measuredValueType), measuredValueType, null);
            }
        }
    }
}
