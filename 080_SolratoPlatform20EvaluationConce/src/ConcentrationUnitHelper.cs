/*
 * Finds the concentration unit to display for a set of groups. It collects the curve of every
 * calibration point, included and excluded, across all their calibration curves, and hands that
 * sequence to EnumDisplayNames.ConcentrationUnitFor.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public static class ConcentrationUnitHelper
    {
        public static string ConcentrationUnitFor(IEnumerable<ConcentrationThumbnailGroupModel> groups)
        {
            // Control sample and sample points are not considered. The query is lazy, so the
            // groups are only enumerated when the called method reads it.
            var allConcentrationCurveModels = groups
                .SelectMany(g => g.CalibrationCurves)
                .SelectMany(c => c.IncludedAndExcludedCalibrationPoints)
                .Select(p => p.Curve);
            return EnumDisplayNames.ConcentrationUnitFor(allConcentrationCurveModels);
        }
    }
}
