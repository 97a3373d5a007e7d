/*
 * Specializes the shared calculation dialog for result-table columns. The constructor snapshots
 * the selected columns into a map from business column to column view model, and
 * InitializeColumnViewModels resolves each alias in the model's alias table through that map into
 * a clickable variable entry. Creating the formula keeps only the variables present in the model's
 * variable table and passes their captions along.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ColumnCalculator
{
    public class ResultTableCalculationDialogViewModel : CalculationDialogViewModel
    {
        private readonly ResultTableCalculationDialogModel _model;
        private Dictionary<IResultTableColumn, ResultTableColumnViewModel> _columnMap;

        private ISelectedResultColumns SelectedColumns { get; }

        public ResultTableCalculationDialogViewModel(ResultTableCalculationDialogModel model, IColumnCalculator tableViewModel, IDialogService dialogService, ISelectedResultColumns selectedColumns)
            : base(model, tableViewModel, dialogService)
        {
            _model = model;
            SelectedColumns = selectedColumns;
            UpdateColumnMap();
        }

        private void UpdateColumnMap()
        {
            _columnMap = new Dictionary<IResultTableColumn, ResultTableColumnViewModel>();
            foreach (var column in SelectedColumns.Columns)
            {
                // Dictionary.Add throws if two selected columns wrap the same business column.
                _columnMap.Add(column.Column, column);
            }
        }

        protected override List<ICalculationColViewModel> InitializeColumnViewModels()
        {
            var list = new List<ICalculationColViewModel>();
            foreach (var pair in _model.ColumnAliasTable)
            {
                var key = pair.Key;
                // The indexer throws KeyNotFoundException when an alias points at a column that is
                // not currently selected.
                var icc = new ResultTableColCalculatorVariableInfoViewModel(_columnMap[pair.Value], this, key);
                list.Add(icc);
            }
            return list;
        }

        protected override object CreateFormulaColumn()
        {
            var variableTable = _model.CreateVariableTable();

            // Drops aliases the variable table lacks; for example, aliases A, B and C with only A
            // and C in the table yield the captions "A : name" and "C : name".
            var trimmedColumnViewModels = ColumnViewModels.Where(cvm => variableTable.ContainsKey(cvm.ColumnAlias));
            return _model.CreateFormulaColumn(ColumnCaption, variableTable, trimmedColumnViewModels.Select(cvm => cvm.Caption).ToList());
        }
    }
}
