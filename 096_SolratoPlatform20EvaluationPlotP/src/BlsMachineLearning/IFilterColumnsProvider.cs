/*
 * Exposes all plot table rows as an observable collection and the list of machine learning columns
 * available for filtering.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public interface IFilterColumnsProvider
    {
        ObservableCollection<PlotTableRowViewModel> AllRows { get; }

        List<FilteredCurvePointSourceTableColumnViewModel> GetMachineLearningColumns();
    }
}
