/*
 * Holds an existing bin chart view model, set once in the constructor, inside a
 * PropertyChangedNotifier-derived view model for the spreadsheet export.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    public class EvaluationExportBinChartViewModel : PropertyChangedNotifier
    {
        public BinChartViewModel BinChartViewModel { get; }

        public EvaluationExportBinChartViewModel(BinChartViewModel binChartViewModel)
        {
            BinChartViewModel = binChartViewModel;
        }
    }
}
