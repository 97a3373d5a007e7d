/*
 * Turns the quality of the fitted ka and kd against instrument limits into a color and a message.
 * The table covers all nine combinations of OK, ApproachingLimits and OutsideLimits. It gives Red
 * when either is outside, Yellow when neither is outside but at least one is approaching, and
 * Green only when both are OK.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;
using static Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models.ParameterQuality;
using static Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models.QualityControlMessage;
using static Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models.QualityControlResultStatus;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Resources
{
    internal static class InstrumentLimitsMap
    {
        private static readonly IReadOnlyDictionary<ParameterQualityPair, ColorMessagePair> Map =
            new Dictionary<ParameterQualityPair, ColorMessagePair>
            {
                { Create(OK, OK), Create(Green, KaAndKdOkay) },
                { Create(ApproachingLimits, OK), Create(Yellow, KaApproaching) },
                { Create(OK, ApproachingLimits), Create(Yellow, KdApproaching) },
                { Create(ApproachingLimits, ApproachingLimits), Create(Yellow, KaAndKdApproaching) },
                { Create(OutsideLimits, OK), Create(Red, KaOutside) },
                { Create(OK, OutsideLimits), Create(Red, KdOutside) },
                { Create(OutsideLimits, OutsideLimits), Create(Red, KaAndKdOutside) },
                { Create(ApproachingLimits, OutsideLimits), Create(Red, KaApproachingKdOutside) },
                { Create(OutsideLimits, ApproachingLimits), Create(Red, KaOutsideKdApproaching) },
            };

        /// <summary>
        /// Lookup depends on the value equality of ParameterQualityPair. A pair not in the table,
        /// such as one holding any other ParameterQuality value, makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public static ColorMessagePair GetColorAndMessage(ParameterQuality kaQuality, ParameterQuality kdQuality) =>
            Map[new ParameterQualityPair(kaQuality, kdQuality)];

        /// <summary>
        /// The two Create overloads differ only in argument types, which keeps the table rows
        /// short.
        /// </summary>
        private static ParameterQualityPair Create(ParameterQuality kaQuality, ParameterQuality kdQuality) =>
            new ParameterQualityPair(kaQuality, kdQuality);

        private static ColorMessagePair Create(QualityControlResultStatus color, QualityControlMessage message) =>
            new ColorMessagePair(color, message);
    }
}
