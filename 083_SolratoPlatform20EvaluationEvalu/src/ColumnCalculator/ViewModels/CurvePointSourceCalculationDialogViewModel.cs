/*
 * Calculation dialog for curve point sources. It lists one column entry per alias in the model's
 * alias table. On Create column it builds a formula point source from the caption, the model's
 * variable table and the captions of the columns the formula uses.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

#pragma warning disable 1591

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    public class CurvePointSourceCalculationDialogViewModel : CalculationDialogViewModel
    {
        private readonly CurvePointSourceDialogModel _model;
        private readonly ICurvePointSourceDisplayNames _displayNames;

        public CurvePointSourceCalculationDialogViewModel(CurvePointSourceDialogModel model, IColumnCalculator tableViewModel, 
                                                          IDialogService dialogService, ICurvePointSourceDisplayNames displayNames)
            : base(model, tableViewModel, dialogService)
        {
            _model = model;
            _displayNames = displayNames;
        }

        /// <summary>
        /// Relies on _model, which is set only after the base constructor has run, so
        /// ColumnViewModels must first be read after construction.
        /// </summary>
        protected override List<ICalculationColViewModel> InitializeColumnViewModels()
        {
            List<ICalculationColViewModel> tmpColumnViewModels = new List<ICalculationColViewModel>();
            foreach (KeyValuePair<string, EvaluationManagement.CurvePointSource.ICurvePointSource> keyValuePair in _model.ColumnAliasTable)
            {
                string columnCaption = keyValuePair.Key;
                CalculationColViewModel tmp = new CalculationColViewModel(keyValuePair.Value, columnCaption, _displayNames, this);
                tmpColumnViewModels.Add(tmp);
            }
            return tmpColumnViewModels;
        }

        protected override object CreateFormulaColumn()
        {
            var variableTable = _model.CreateVariableTable();
            // A column counts as used when its alias is a key of the variable table; the captions
            // keep the order of the column list.
            var columnsInFormula = ColumnViewModels.Where(cvm => variableTable.ContainsKey(cvm.ColumnAlias));
            return _model.CreateFormulaPointSource(ColumnCaption, variableTable, columnsInFormula.Select(cvm => cvm.Caption).ToList());
        }
    }
}
