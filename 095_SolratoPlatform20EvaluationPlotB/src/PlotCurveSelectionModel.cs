using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    /// <summary>
    /// Contains information regarding curve selection and provides method to change selection
    /// </summary>
    public class PlotCurveSelectionModel
    {
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;

        /// <summary>
        /// Must be set before any call that updates the raw-signal curves, since
        /// UpdateSensorgramCurves dereferences it without a check.
        /// </summary>
        public CurveAdjustmentModelHandler CurveAdjustmentModelHandler { get; set; }
        public PlotGroupingModel GroupingModel { get; }
        // updated whenever curve selection changes
        public SelectableCurves TableCurves { get; }

        // updated when updatechartcurves is invoked
        public SelectableCurves ChartCurves { get; }

        public SensorgramChartModel SensorgramChartModel { get; }

        public CurveMarkerAssignmentModel SensorgramChartMarkerAssignmentModel { get; }

        // updated when updatechartcurves is invoked
        public SelectableCurves SensorgramCurves { get; }

        public IReferenceCurveProvider ReferenceCurveProvider { get; }

        public PlotCurveSelectionModel(PlotGroupingModel groupingModel, CurveMarkerAssignmentModel sensorgramChartMarkerAssignmentModel, SensorgramChartModel sensorgramChartModel,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, SelectableCurves tableCurves,
            SelectableCurves chartCurves, SelectableCurves sensorgramCurves, IReferenceCurveProvider referenceCurveProvider)
        {
            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            GroupingModel = groupingModel;

            TableCurves = tableCurves;
            ChartCurves = chartCurves;
            SensorgramCurves = sensorgramCurves;
            SensorgramChartMarkerAssignmentModel = sensorgramChartMarkerAssignmentModel;
            SensorgramChartModel = sensorgramChartModel;
            ReferenceCurveProvider = referenceCurveProvider;
        }

        /// <summary>
        /// Gets the selected channels by channel combined models. If the plot is currently in channel by channel mode
        /// 2 models are returned
        /// </summary>
        public List<PlotCurveModel> SelectedTablePlotCurveModels => TableCurves.Selected.Select(sel => new { sel, pcm = new PlotCurveModel(sel, null, _variableAndResponseInjectionProvider) }).Where(a => a.pcm != null).Select(a => a.pcm).ToList();

        /// <summary>
        /// Gets the combines channel by channel models of all curves chart curves. If chart is currently in channel by channel mode, pairs of 2 models are returned
        /// </summary>
        public List<PlotCurveModel> AllChartPlotCurveModels => ChartCurves.Values.Select(sel => new { sel, com = sel as PlotCurveModel }).Where(a => a.com != null).Select(a => a.com).ToList();
        /// <summary>
        /// Deselects all current values
        /// </summary>
        public void DeselectAllCurves()
        {
            // The chart and table are cleared before the raw-signal curves are rebuilt, so that
            // rebuild sees an empty table selection.
            ChartCurves.DeselectAllCurves();
            TableCurves.DeselectAllCurves();
            UpdateSensorgramCurves();
        }

        /// <summary>
        /// Deselects all sensorgram chart curves, used when the sensorgram chart is something changed to deselect all sensorgram curves
        /// </summary>
        public void DeselectAllSensorgramChartCurves()
        {
            SensorgramCurves.DeselectAllCurves();
        }

        /// <summary>
        /// Updates the table values after the grouping model changed
        /// </summary>
        public void UpdateTableCurves()
        {
            TableCurves.SetValues(GroupingModel.Curves);
        }

        /// <summary>
        /// Updates the chart values from the selected groups after the grouping model changed. The method also adjusts the table selection
        /// to indicate new selected curves in the currently selected chart groups
        /// </summary>
        public void UpdateChartCurvesFromGroups()
        {
            // Chart values are replaced first, then the chart selection is rebuilt from the table
            // selection, so that curves selected in the table stay selected when they fall within
            // a newly selected group.
            ChartCurves.SetValues(GroupingModel.PlotCurveGroups.Where(g => g.IsSelected).SelectMany(g => g.PlotCurves));
            ChartCurves.SetSelected(CurvesInSelectedGroups(TableCurves.Selected));
            UpdateSensorgramCurves();
        }

        /// <summary>
        /// Sets the selection from clicking on the chart
        /// </summary>
        /// <param name="newSelection"></param>
        public void SetSelectionFromChart(IEnumerable<ICurveModel> newSelection)
        {
            // The chart selection is pushed back to the table as leaf curves, with both curves of
            // each pair included, so the table and the raw-signal chart show the same curves as
            // the chart.
            ChartCurves.SetSelected(newSelection);
            TableCurves.SetSelectedFromModel(SelectedCurveModelsInChart);
            UpdateSensorgramCurves();
        }

        /// <summary>
        /// Sets the selection from clicking on the table (or using the curve selector ui)
        /// </summary>
        /// <param name="newSelection"></param>
        public void SetSelectionFromTable(List<ICurveModel> newSelection)
        {
            TableCurves.SetSelected(newSelection);
            // Table curves are mapped to the plot curves of the selected groups that match them.
            // Curves in unselected groups get no chart selection.
            ChartCurves.SetSelected(CurvesInSelectedGroups(newSelection));
            UpdateSensorgramCurves();
        }

        private IEnumerable<PlotCurveModel> CurvesInSelectedGroups(List<ICurveModel> newSelection)
        {
            return GroupingModel.PlotCurveGroups.Where(g => g.IsSelected).SelectMany(g => g.GetMatchingPlotCurves(newSelection));
        }

        /// <summary>
        /// Updates the curves in the sensorgram with respect to the selected curves and the checkbox indicating weather 
        /// chart curves are shown as chart in sensorgram
        /// </summary>
        public void UpdateSensorgramCurves()
        {
            // When the checkbox is off, an empty list still runs through the rebuild, which clears
            // the raw-signal curves instead of leaving stale ones.
            if (SensorgramChartModel.IsSelectedCurvesInChartVisible())
                UpdateSensorgramCurves(TableCurves.Selected);
            else
                UpdateSensorgramCurves(new List<ICurveModel>());
        }

        private void UpdateSensorgramCurves(List<ICurveModel> curves)
        {
            var newCurves = CurveAdjustmentModelHandler.CreateAdjustedCurves(curves);
            // The current raw-signal selection is copied before new values are set, so that it is
            // captured before SetValuesAndSelection runs and can be passed back as the selection
            // to keep.
            var currentSelection = SensorgramCurves.Selected.ToList();

            SensorgramCurves.SetValuesAndSelection(newCurves, currentSelection);
        }

        public List<ICurveModel> SelectedCurveModelsInChart => GetCurveModelsFromPlotCurveList(ChartCurves.Selected);

        // gets the curve models of a mixed list of curvemodels or plotcurvemodels
        private static List<ICurveModel> GetCurveModelsFromPlotCurveList(IReadOnlyCollection<ICurveModel> curves)
        {
            // All first curves come first, then the second curves of the pairs, so paired curves
            // are not next to each other in the result. Entries that are not PlotCurveModel are
            // dropped.
            return curves.Select(sel => new {sel, com = sel as PlotCurveModel}).Where(a => a.com != null)
                .Select(a => a.com.FirstCurve)
                .Concat(curves.Select(sel => new {sel, com = sel as PlotCurveModel}).Where(a => a.com != null && a.com.ChByChActive)
                    .Select(a => a.com.SecondCurve)).ToList();
        }
    }
}
