/*
 * Lets the plot table report column changes with the added point source, the curves selected in
 * the table, group selection changes, and that its rows were updated.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IPlotTableCallback
    {
        void ColumnsChanged(ICurvePointSource formulaPointSourceAdded);

        void SelectedCurvesChangedFromTable(List<ICurveModel> selectedCurves);

        void SelectedGroupsChanged();

        void RowsUpdated();
    }
}
