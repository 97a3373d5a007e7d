/*
 * Delegate that picks the dynamic table cell view model to show from an epitope binning row.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table
{
  public delegate DynamicTableCellViewModel CellValueExtractor(EpitopeBinningRowViewModel row);
}
