/*
 * Supplies two per-curve values for machine-learning curve ranking: a cutoff level taken from the
 * boundaries settings, and the curve's report-point response adjusted against the report point
 * selected on the left axis.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    /// <summary>
    /// Helper class that provides boundary level of a curve.
    /// </summary>
    internal class BoundaryLevelProvider : IBoundaryLevelProvider
    {
        /// <summary>
        /// Given boundariesSettings for ML curve ranking.
        /// </summary>
        private readonly BoundariesSettings _boundariesSettings;
        private readonly IAdjustedReportPointProvider _adjustedReportPointProvider;
        /// <summary>
        /// Not set by the constructor; it must be assigned before AdjustedResponse is called,
        /// because that method reads its LeftAxis.
        /// </summary>
        public PlotChartAxisSettings AxisSettingsModel;

        internal BoundaryLevelProvider(BoundariesSettings boundariesSettings, IAdjustedReportPointProvider adjustedReportPointProvider)
        {
            _boundariesSettings = boundariesSettings;
            _adjustedReportPointProvider = adjustedReportPointProvider;
        }

        public double? BoundaryLevel(ICurveModel model)
        {
            // The null-conditional call returns null when no boundaries settings were supplied.
            return _boundariesSettings?.CutOffLevel(model);
        }

        public double? AdjustedResponse(ICurveModel model)
        {
            return _adjustedReportPointProvider.AdjustReportPoint(model.ReportPoints, AxisSettingsModel.LeftAxis.SelectedReportPoint);
        }
    }
}
