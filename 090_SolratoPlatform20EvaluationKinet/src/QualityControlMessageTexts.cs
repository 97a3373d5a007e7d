/*
 * Maps each quality-control message to its fixed English display text. The texts cover the
 * instrument limits of the kinetic constants ka and kd, bulk refractive-index contributions, the
 * U-value result and its advice, and curvature and residual advice.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal class QualityControlMessageTexts
    {
        /// <summary>
        /// Built once when the type is first used and only read afterwards. Combined messages such
        /// as one constant outside and the other approaching have their own entries, so each mix of
        /// states maps to a single sentence. None maps to an empty string;
        /// QualityControlItemViewModel skips a None advice before looking it up, but a None message
        /// would give an empty text.
        /// </summary>
        private static readonly Dictionary<QualityControlMessage, string> Messages = new Dictionary<QualityControlMessage, string>
        {
            { QualityControlMessage.None, string.Empty },
            { QualityControlMessage.KaAndKdOkay, "Kinetic constants are within instrument specifications." },
            { QualityControlMessage.KaApproaching, "Kinetic constant ka is approaching the limits that can be measured by the instrument." },
            { QualityControlMessage.KdApproaching, "Kinetic constant kd is approaching the limits that can be measured by the instrument." },
            { QualityControlMessage.KaAndKdApproaching, "Kinetic constants ka and kd are approaching the limits that can be measured by the instrument." },
            { QualityControlMessage.KaOutside, "Kinetic constant ka is outside the limits that can be measured by the instrument." },
            { QualityControlMessage.KdOutside, "Kinetic constant kd is outside the limits that can be measured by the instrument." },
            { QualityControlMessage.KaAndKdOutside, "Kinetic constants ka and kd are outside the limits that can be measured by the instrument." },
            { QualityControlMessage.KaApproachingKdOutside, "Kinetic constant kd is outside and kinetic constant ka is approaching the limits that can be measured by the instrument." },
            { QualityControlMessage.KaOutsideKdApproaching, "Kinetic constant ka is outside and kinetic constant kd is approaching the limits that can be measured by the instrument." },
            { QualityControlMessage.RiOkay, "No significant bulk contributions (RI) found." },
            { QualityControlMessage.RiTooLarge, "High bulk contributions (RI) found." },
            { QualityControlMessage.RiConstant, "Bulk contributions (RI) were not evaluated. The RI parameter is set to constant." },
            { QualityControlMessage.UValueFailed, "Failed to calculate U-value." },
            { QualityControlMessage.UValueUnique, "Kinetic constants appear to be uniquely determined." },
            { QualityControlMessage.UValueDifficult, "Kinetic constants were difficult to determine." },
            { QualityControlMessage.UValueOutside, "Kinetic constants cannot be uniquely determined." },
            { QualityControlMessage.UValueExtendDissociation, "Try to extend the dissociation time." },
            { QualityControlMessage.UValueImmobilizeLessLigand, "Try to immobilize less ligand." },
            { QualityControlMessage.UValueIncreaseAnalyteConcentration, "Try to immobilize less ligand or increase analyte concentration." },
            { QualityControlMessage.CurvatureAdvice, "Check that sensorgrams have sufficient curvature." },
            { QualityControlMessage.ResidualsAdvice, "Examine the residual plot. Pay attention to systematic and non-random deviations." }
        };

        /// <summary>
        /// Indexes the dictionary directly, so a message value without an entry throws
        /// KeyNotFoundException rather than returning a default text.
        /// </summary>
        public static string GetText(QualityControlMessage message)
        {
            return Messages[message];
        }
    }
}
