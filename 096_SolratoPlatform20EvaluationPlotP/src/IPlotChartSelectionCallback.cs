/*
 * Passes the curves selected in the chart to the owner and asks whether a given item, or any item,
 * is currently selected.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IPlotChartSelectionCallback
    {
        void SelectedCurvesChangedFromChart(List<ICurveModel> selectedCurves);

        bool IsChartCurveSelected(object item);

        bool IsAnyChartCurveSelected();
    }
}
