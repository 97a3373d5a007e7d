/*
 * Connects chart selection to the plot view model: every query and change is passed to the
 * IPlotChartSelectionCallback, and no selection state is kept here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class PlotChartSelectionModel : ISelectionModel
    {
        private readonly IPlotChartSelectionCallback _plotViewModelCurveSelectionCallback;
        public bool IsAnythingSelected => _plotViewModelCurveSelectionCallback.IsAnyChartCurveSelected();
        public event EventHandler SelectionChanged;

        public PlotChartSelectionModel(IPlotChartSelectionCallback plotViewModel)
        {
            _plotViewModelCurveSelectionCallback = plotViewModel;
        }

        public void DeselectAll()
        {
            // Clearing is sent as a selection change to an empty list, so the callback handles it
            // like any other new selection.
            SetSelected(new List<EvaluationManagement.CurveLogic.ICurveModel>());
        }

        public void SetSelected(IEnumerable<object> newSelection)
        {
            // Every item must be an ICurveModel; Cast throws InvalidCastException otherwise,
            // before the callback is reached.
            var newSelectedCurves = newSelection.Cast<EvaluationManagement.CurveLogic.ICurveModel>().ToList();
            _plotViewModelCurveSelectionCallback.SelectedCurvesChangedFromChart(newSelectedCurves);
        }

        public bool IsSelected(object item)
        {
            return _plotViewModelCurveSelectionCallback.IsChartCurveSelected(item);
        }
    }
}
