/*
 * Backs the result-table toolbar that adds, renames and deletes calculated formula columns.
 * TableModel and SelectedColumns are set after construction and must be assigned before ToolTip or
 * the add dialog is used, since both dereference them without a null check. Delete and rename are
 * enabled only when the selected column is a FormulaColumn that no other column depends on. Add,
 * delete and TargetSelectionChanged end in UpdateFormulaButtons, so both commands and the tooltip
 * re-evaluate.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ColumnCalculator
{
    public class ResultColumnCalculatorTableViewModel : PropertyChangedNotifier
    {
        private readonly ResultTableCalculationDialogModel _model;
        private readonly IGxPFeature _gxPFeature;

        public ResultColumnCalculatorTableViewModel(ResultTableCalculationDialogModel model, IGxPFeature gxPFeature,
            IDialogService dialogService)
        {
            _model = model;
            _gxPFeature = gxPFeature;
            DialogService = dialogService;
            // Both commands share one can-execute predicate, so they are always enabled or
            // disabled together.
            DeleteCalculatedCommand = new DelegateCommand(DeleteColumn, IsFormulaSelectedAndNoDependencies);
            RenameCalculatedCommand = new DelegateCommand(ShowRenameDialog, IsFormulaSelectedAndNoDependencies);
        }

        protected IDialogService DialogService { get; }

        public IColumnCalculator TableModel { get; set; }

        public ISelectedResultColumns SelectedColumns { get; set; }

        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        /// <summary>
        /// A new command object is created on each read of this property.
        /// </summary>
        public ICommand AddCalculatedColumnCommand => new DelegateCommand(ShowCalculatedColumnDialog);

        public DelegateCommand DeleteCalculatedCommand { get; }

        public DelegateCommand RenameCalculatedCommand { get; }

        /// <summary>
        /// With no formula column selected, GetTarget returns null, and that null is passed on to
        /// OtherColumnsDependOn.
        /// </summary>
        public string ToolTip => ColumnCalculatorTableViewModelBase.Tooltip(TableModel.OtherColumnsDependOn(GetTarget()));

        private void DeleteColumn()
        {
            TableModel.DeleteColumn();
            UpdateFormulaButtons();
        }

        private void ShowCalculatedColumnDialog()
        {
            var vm = new ResultTableCalculationDialogViewModel(_model, TableModel, DialogService, SelectedColumns);
            DialogService.ShowModalDialog(vm);
            UpdateFormulaButtons();
        }

        /// <summary>
        /// Checks the selection first, so OtherColumnsDependOn is only asked about an actual
        /// formula column.
        /// </summary>
        private bool IsFormulaSelectedAndNoDependencies()
        {
            if (!IsCalculatedColumnSelected())
            {
                return false;
            }
            return !TableModel.OtherColumnsDependOn(GetTarget());
        }

        public bool IsCalculatedColumnSelected()
        {
            return GetTarget() != null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        protected FormulaColumn GetTarget()
        {
            // Null when nothing is selected or the selection is not a ResultTableColumnViewModel;
            // a selected column whose Column is not a FormulaColumn also yields null.
            var rtcvm = SelectedColumn()?.Column;
            return rtcvm as FormulaColumn;
        }

        private ResultTableColumnViewModel SelectedColumn()
        {
            return TableModel?.TargetSelected as ResultTableColumnViewModel;
        }

        protected void ShowRenameDialog()
        {
            var rce = SelectedColumn()?.Column as FormulaColumn;
            if (rce == null)
            {
                return;
            }
            // The rename dialog is disposed after the modal dialog closes, and the table is
            // refreshed whether or not the name changed.
            using (var dlg = new RenameCalculationDialogViewModel(rce, TableModel))
            {
                DialogService.ShowModalDialog(dlg);
                TableModel?.RenameCalculatedColumn(rce);
            }
        }

        public void TargetSelectionChanged()
        {
            UpdateFormulaButtons();
        }

        private void UpdateFormulaButtons()
        {
            // Raising can-execute-changed makes bound buttons re-query
            // IsFormulaSelectedAndNoDependencies.
            DeleteCalculatedCommand.RaiseCanExecuteChanged();
            RenameCalculatedCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => ToolTip);
        }
    }
}
