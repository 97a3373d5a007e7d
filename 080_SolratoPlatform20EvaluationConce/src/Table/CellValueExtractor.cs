/*
 * Delegate that yields a table cell view model from a given concentration row.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table
{
    public delegate DynamicTableCellViewModel CellValueExtractor(ConcentrationRowViewModel row);
}
