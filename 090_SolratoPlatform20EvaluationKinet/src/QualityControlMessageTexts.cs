using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    /// <summary>
    /// Display text for each quality-control message.
    /// </summary>
    internal class QualityControlMessageTexts
    {
        /// <summary>
        /// Every message value that can reach GetText needs an entry here, because the indexer
        /// throws KeyNotFoundException for a missing key. None maps to an empty string so an absent
        /// advice adds no text.
        /// </summary>
        private static readonly Dictionary<QualityControlMessage, string> Messages = new Dictionary<QualityControlMessage, string>
        {
            { QualityControlMessage.None, string.Empty },
            { QualityControlMessage.WithinInstrumentSpecification, "Kinetic constants are within instrument specifications." },
            { QualityControlMessage.KaLimitsBorderStudy, "Kinetic constant ka is approaching the limits that can be measured by the instrument." },
            { QualityControlMessage.KdLimitsBorderStudy, "Kinetic constant kd is approaching the limits that can be measured by the instrument." },
            { QualityControlMessage.KaKdLimitsBorderStudy, "Kinetic constants ka and kd are approaching the limits that can be measured by the instrument." },
            { QualityControlMessage.KaOutsideLimits, "Kinetic constant ka is outside the limits that can be measured by the instrument." },
            { QualityControlMessage.KdOutsideLimits, "Kinetic constant kd is outside the limits that can be measured by the instrument." },
            { QualityControlMessage.KaKdOutsideLimits, "Kinetic constants ka and kd are outside the limits that can be measured by the instrument." },
            { QualityControlMessage.KdOutsideKaBorderStudy, "Kinetic constant kd is outside and kinetic constant ka is approaching the limits that can be measured by the instrument." },
            { QualityControlMessage.KaOutsideKdBorderStudy, "Kinetic constant ka is outside and kinetic constant kd is approaching the limits that can be measured by the instrument." },
            { QualityControlMessage.NoSignificantBulkContributions, "No significant bulk contributions (RI) found." },
            { QualityControlMessage.HighBulkContributions, "High bulk contributions (RI) found." },
            { QualityControlMessage.RiNotAvailable, "Bulk contributions (RI) were not evaluated. The RI parameter is set to constant." },
            { QualityControlMessage.FailedUValueCalculation, "Failed to calculate U-value." },
            { QualityControlMessage.UniquelyDetermined, "Kinetic constants appear to be uniquely determined." },
            { QualityControlMessage.Difficult, "Kinetic constants were difficult to determine." },
            { QualityControlMessage.NotUniquelyDetermined, "Kinetic constants cannot be uniquely determined." },
            { QualityControlMessage.TryExtendingDissociationTime, "Try to extend the dissociation time." },
            { QualityControlMessage.TryLesserImmobilisationLevelForUValue, "Try to immobilize less ligand." },
            { QualityControlMessage.TryLesserImmobilisationLevelOrHigherAnalyteConcentration, "Try to immobilize less ligand or increase analyte concentration." },
            { QualityControlMessage.CheckForSufficientCurvature, "Check that sensorgrams have sufficient curvature." },
            { QualityControlMessage.ExamineResiduals, "Examine the residual plot. Pay attention to systematic and non-random deviations." }
        };

        /// <summary>
        /// Throws KeyNotFoundException for a message with no entry.
        /// </summary>
        public static string GetText(QualityControlMessage message)
        {
            return Messages[message];
        }
    }
}
