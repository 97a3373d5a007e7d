/*
 * Holds an existing heat map view model, set once in the constructor, inside a
 * PropertyChangedNotifier-derived view model for the spreadsheet export.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.HeatMap;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    public class EvaluationExportHeatMapViewModel : PropertyChangedNotifier
    {
        public HeatMapViewModel HeatMapViewModel { get; }

        public EvaluationExportHeatMapViewModel(HeatMapViewModel heatMapViewModel)
        {
            HeatMapViewModel = heatMapViewModel;
        }
    }
}
