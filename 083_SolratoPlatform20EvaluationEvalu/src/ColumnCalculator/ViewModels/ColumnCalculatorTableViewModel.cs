/*
 * Table-side view models for calculated columns. The base class owns the Add, Delete and Rename
 * commands for the table bound through TableModel, and the concrete class picks the target by
 * reading the table's selected column. Delete and Rename are enabled only while the target is a
 * formula column that no other column depends on. The owner must call TargetSelectionChanged when
 * the selection moves so that the commands and tooltip are re-evaluated. Adding opens the
 * calculation dialog modally and refreshes the same state afterwards.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    public class ColumnCalculatorTableViewModel : ColumnCalculatorTableViewModelBase
    {
        public ColumnCalculatorTableViewModel(CurvePointSourceDialogModel model, IGxPFeature gxPFeature,
                                              IDialogService dialogService,
                                              ICurvePointSourceDisplayNames displayNames)
            : base(model, gxPFeature, dialogService, displayNames)
        {
        }

        /// <summary>
        /// Null when no table is set, nothing is selected, or the selected column is not a formula
        /// column; a null result also keeps TableModel from being read later in
        /// IsFormulaSelectedAndNoDependencies.
        /// </summary>
        protected override FormulaPointSource GetTarget()
        {
            return (SelectedColumn()?.PointSource as FormulaPointSource);
        }

        private CurvePointSourceTableColumnViewModel SelectedColumn()
        {
            return (CurvePointSourceTableColumnViewModel)TableModel?.TargetSelected;
        }

        /// <summary>
        /// After the modal rename dialog closes, the table is told to apply the new name and the
        /// column refreshes its headings; the dialog view model is disposed when the using block
        /// ends.
        /// </summary>
        protected override void ShowRenameDialog()
        {
            CurvePointSourceTableColumnViewModel selected = SelectedColumn();
            if (selected?.PointSource is FormulaPointSource formulaPointSource)
            {
                using (RenameCalculationDialogViewModel dialogVm = new RenameCalculationDialogViewModel(formulaPointSource, TableModel))
                {
                    DialogService.ShowModalDialog(dialogVm);
                    TableModel?.RenameCalculatedColumn(formulaPointSource);
                    selected.UpdateHeadings();
                }
            }
        }
    }

    public abstract class ColumnCalculatorTableViewModelBase : PropertyChangedNotifier
    {
        private readonly ICurvePointSourceDisplayNames _displayNames;
        private readonly CurvePointSourceDialogModel _model;
        private readonly IGxPFeature _gxPFeature;

        protected ColumnCalculatorTableViewModelBase(CurvePointSourceDialogModel curvePointSourceDialogModel,
                                                     IGxPFeature gxPFeature,
                                                     IDialogService dialogService,
                                                     ICurvePointSourceDisplayNames displayNames)
        {
            _model = curvePointSourceDialogModel;
            _gxPFeature = gxPFeature;
            DialogService = dialogService;
            _displayNames = displayNames;
            DeleteCalculatedCommand = new DelegateCommand(DeleteColumn, IsFormulaSelectedAndNoDependencies);
            RenameCalculatedCommand = new DelegateCommand(ShowRenameDialog, IsFormulaSelectedAndNoDependencies);
        }

        protected IDialogService DialogService { get; }
        /// <summary>
        /// Set after construction; ToolTip returns null until it is set.
        /// </summary>
        public IColumnCalculator TableModel { get; set; }

        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;
        /// <summary>
        /// Returns a new command object on every read, with no CanExecute condition.
        /// </summary>
        public ICommand AddCalculatedColumnCommand => new DelegateCommand(ShowCalculatedColumnDialog);
        public DelegateCommand DeleteCalculatedCommand { get; }
        public DelegateCommand RenameCalculatedCommand { get; }

        /// <summary>
        /// Shows the dependency message when other columns depend on the target, otherwise null.
        /// </summary>
        public string ToolTip
            => TableModel == null ? null : Tooltip(TableModel.OtherColumnsDependOn(GetTarget()));

        public static string Tooltip(bool otherColumnsDependsOnThisColumn)
        {
            return otherColumnsDependsOnThisColumn ? "Other columns depend on selected column" : null;
        }

        private void DeleteColumn()
        {
            TableModel.DeleteColumn();
            UpdateDeleteAndRenameButtons();
        }

        private void ShowCalculatedColumnDialog()
        {
            CurvePointSourceCalculationDialogViewModel dialogVm
                = new CurvePointSourceCalculationDialogViewModel(_model, TableModel, DialogService, _displayNames);
            DialogService.ShowModalDialog(dialogVm);
            UpdateDeleteAndRenameButtons();
        }

        /// <summary>
        /// Re-queries both command conditions and re-reads the tooltip; it runs after every add,
        /// delete and selection change.
        /// </summary>
        private void UpdateDeleteAndRenameButtons()
        {
            DeleteCalculatedCommand.RaiseCanExecuteChanged();
            RenameCalculatedCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => ToolTip);
        }

        // ReSharper disable once MemberCanBePrivate.Global
        public bool IsCalculatedColumnSelected()
        {
            return (GetTarget() != null);
        }

        /// <summary>
        /// Shared CanExecute for Delete and Rename; the base GetTarget returns null, so without an
        /// override both commands stay disabled.
        /// </summary>
        private bool IsFormulaSelectedAndNoDependencies()
        {
            if (IsCalculatedColumnSelected() == false)
            {
                return false;
            }

            return (TableModel.OtherColumnsDependOn(GetTarget()) == false);
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method makes code clearer.")]
        protected virtual FormulaPointSource GetTarget()
        {
            // overridden in certain child calculators
            return null;
        }

        public void TargetSelectionChanged()
        {
            UpdateDeleteAndRenameButtons();
        }

        protected virtual void ShowRenameDialog()
        {
        }
    }
}
