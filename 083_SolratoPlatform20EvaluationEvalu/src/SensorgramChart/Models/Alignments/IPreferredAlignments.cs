/*
 * Supplies the current curves and, for alignment, both preferred and available targets: report
 * point keys and inject descriptors. A caller can take the preferred value and offer the available
 * ones as alternatives.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    /// <summary>
    /// Provides preferred and available report points and injects for alignment.
    /// </summary>
    public interface IPreferredAlignments
    {
        IEnumerable<ICurveModel> CurrentCurves();

        ReportPointDataModelKey PreferredReportPoint();

        /// <summary>
        /// Returns a preferred report point for normalizing; the caller passes the key it does not
        /// want returned.
        /// </summary>
        ReportPointDataModelKey PreferredReportPointForNormalize(ReportPointDataModelKey reportPointToAvoid);

        IEnumerable<ReportPointDataModelKey> AvailableReportPoints();

        /// <summary>
        /// Preferred inject as a type, index and sub-index model; AvailableInjects lists the
        /// choices.
        /// </summary>
        InjectionTypeAndIndexAndSubIndexModel PreferredInject();

        IEnumerable<InjectionTypeAndIndexAndSubIndexModel> AvailableInjects();
    }
}
