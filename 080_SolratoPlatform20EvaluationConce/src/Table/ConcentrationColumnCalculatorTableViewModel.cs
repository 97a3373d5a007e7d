/*
 * Backs the column calculator for the concentration table. It finds the formula source behind the
 * currently selected column and renames it through a modal dialog, then pushes the new name into
 * the table and refreshes that column.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table
{
    public class ConcentrationColumnCalculatorTableViewModel : ColumnCalculatorTableViewModelBase
    {
        public ConcentrationColumnCalculatorTableViewModel(CurvePointSourceDialogModel model, IGxPFeature gxPFeature, IDialogService dialogService, ICurvePointSourceDisplayNames displayNames)
            : base(model, gxPFeature, dialogService, displayNames)
        {
        }

        protected override FormulaPointSource GetTarget()
        {
            // Yields null when no column is selected or the selected column's source is not a
            // formula; the rename path treats that as nothing to do.
            return SelectedColumn()?.Model.Source as FormulaPointSource;
        }

        private ConcentrationColumnViewModel SelectedColumn()
        {
            return (ConcentrationColumnViewModel)TableModel?.TargetSelected;
        }

        protected override void ShowRenameDialog()
        {
            var source = GetTarget();

            if (source == null)
            {
                return;
            }

            // RenameCalculatedColumn runs once the modal dialog returns, whatever the outcome, and
            // the selected column then re-raises all its bound properties before the dialog view
            // model is disposed.
            using (var vm = new RenameCalculationDialogViewModel(source, TableModel))
            {
                DialogService.ShowModalDialog(vm);
                TableModel?.RenameCalculatedColumn(source);
                SelectedColumn()?.UpdateAllProperties();
            }
        }
    }
}
