/*
 * Adapts a ResultTableColumnSelectionViewModel to the column calculator interface and to
 * ISelectedResultColumns by forwarding every call to it. Adding casts the incoming object to
 * FormulaColumn, wraps it in a ResultTableColumnViewModel captioned from the display strings and
 * carrying the formula, and hands it to the selection view model. Renaming only asks that view
 * model to rebuild its column model.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ColumnCalculator
{
    internal class KineticAffinityCalculationColumnProvider : IColumnCalculator, ISelectedResultColumns
    {
        private readonly ResultTableColumnSelectionViewModel _groupChooser;

        public KineticAffinityCalculationColumnProvider(ResultTableColumnSelectionViewModel groupChooser)
        {
            _groupChooser = groupChooser;
        }

        public void AddCalculatedColumn(object formulaColumn)
        {
            // The cast throws InvalidCastException if anything other than a FormulaColumn is
            // passed.
            var kafc = (FormulaColumn) formulaColumn;

            var columnItem = new ResultTableColumnViewModel(ResultTableColumnDisplayStrings.ColumnName((FormulaColumn)formulaColumn), kafc.Formula, kafc);
            _groupChooser.AddFormulaItem(columnItem);
        }

        public void RenameCalculatedColumn(object formulaColumn)
        {
            // The argument is ignored; the whole column model is refreshed instead.
            _groupChooser.UpdateColumnModel();
        }

        public bool DoColumnCaptionExist(string caption)
        {
            return _groupChooser.DoColumnCaptionExist(caption);
        }

        public object TargetSelected => _groupChooser.TargetSelected;

        public void DeleteColumn()
        {
            _groupChooser.DelItem();
        }

        public IEnumerable<ResultTableColumnViewModel> Columns => _groupChooser.SelectedColumns();

        public bool OtherColumnsDependOn(object source)
        {
            return _groupChooser.OtherColumnsDependOn(source);
        }
    }
}
