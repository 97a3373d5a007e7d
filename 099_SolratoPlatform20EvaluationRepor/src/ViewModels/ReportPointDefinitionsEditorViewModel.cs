/*
 * Drives the report point editor. On construction it begins an edit on the model, so everything
 * shown and changed is the working copy until apply or close. The row list is rebuilt from the
 * used definitions after each add, update or remove, and each row gets this class's remove and
 * select methods as its actions. Selecting a row or requesting a new definition puts a detail view
 * model in SelectedDetail, and that view model receives this instance and with it the public add,
 * update, name-check and close methods. Apply commits and notifies the callback; close, and
 * dispose of an edit still open, roll back.
 */
namespace Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Comparer;
    using Solrato.Platform20.Common.ViewModels;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
    using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
    using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.Models;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

    public class ReportPointDefinitionsEditorViewModel : EvaluationToolViewModelBase
    {
        /// <summary>
        /// Optional; notified only after a commit, and may be null.
        /// </summary>
        private readonly IReportPointDefinitionsEditorViewModelCallback _reportPointDefinitionsEditorViewModelCallback;
        private bool _isAddEditReportPointActive;
        private object _selectedDetail;
        /// <summary>
        /// When true, baseline definitions are shown read-only; solvent correction rows, and all
        /// rows while locked, are read-only regardless.
        /// </summary>
        private readonly bool _isBaselineReportPointsReadOnly;
        private readonly IDialogService _dialogService;
        private bool _disposed;

        private ReportPointDefinitionsEditorModel Model { get; }

        /// <summary>
        /// Built once in the constructor from the model's available types and passed to every
        /// detail view model.
        /// </summary>
        private IList<InjectionTypeAndSubInjectionViewModel> InjectionTypesAndSubInjections { get; }

        public override ICommand CloseCommand { get; }

        public ICommand AddDefinition => new DelegateCommand(AddNewDefinitionRequested);

        public DelegateCommand ApplyAndCloseCommand { get; set; }

        /// <summary>
        /// Apply and Cancel are hidden while locked.
        /// </summary>
        public bool ApplyAndCloseVisible => !IsLocked;

        public bool ShowCancelButton => !IsLocked;

        /// <summary>
        /// Replaced as a whole on each refresh, not edited in place, and a property change is
        /// raised so bindings pick up the new collection.
        /// </summary>
        public ObservableCollection<ReportPointDefinitionViewModel> CustomReportPointDefinitions { get; private set; }

        public object SelectedDetail
        {
            get
            {
                return _selectedDetail;
            }

            private set
            {
                // Reference comparison; assigning the same object raises no notification.
                if (_selectedDetail == value)
                {
                    return;
                }

                _selectedDetail = value;
                RaisePropertyChanged(() => SelectedDetail);
            }
        }

        public bool IsAddEditReportPointActive
        {
            get
            {
                return _isAddEditReportPointActive;
            }

            set
            {
                if (_isAddEditReportPointActive == value)
                {
                    return;
                }

                _isAddEditReportPointActive = value;
                RaisePropertyChanged(() => IsAddEditReportPointActive);
            }
        }

        public ReportPointDefinitionsEditorViewModel(
            ReportPointDefinitionsEditorModel model,
            bool isBaselineReportPointsReadOnly,
            IDialogService dialogService,
            IReportPointDefinitionsEditorViewModelCallback reportPointDefinitionsEditorViewModelCallback,
            IGxPFeature gxPFeature)
            : base("Report points", EvaluationItemType.ReportPoints, gxPFeature)
        {
            Model = model;
            // The edit starts before the list is built, so the rows read the model's working copy.
            Model.BeginDefinitionsEdits();
            // Must be set before PopulateCustomReportPoints, which reads it through IsReadOnly.
            _isBaselineReportPointsReadOnly = isBaselineReportPointsReadOnly;
            _dialogService = dialogService;
            _reportPointDefinitionsEditorViewModelCallback = reportPointDefinitionsEditorViewModelCallback;
            
            PopulateCustomReportPoints();
            
            // ToList runs the model's deferred filter once here; entries are sorted by display
            // name with natural ordering.
            InjectionTypesAndSubInjections =
                Model.AvailableInjectionTypesAndSubInjections.Select(i => new InjectionTypeAndSubInjectionViewModel(i.InjectionTypeAndSubInjection, i.IsDissociationAvailable))
                    .OrderBy(v => v.DisplayName, NaturalSortComparer.Default).ToList();
            CloseCommand = new DelegateCommand(CloseCommandHandler);
            ApplyAndCloseCommand = new DelegateCommand(ApplyAndCloseCommandHandler, CanExecuteApplyAndClose);
        }

        /// <summary>
        /// Edit action given to each row. A null selection clears the detail, a solvent correction
        /// row shows the row itself, and any other row gets a detail view model for an existing
        /// definition together with its possible relative definitions. The add/edit panel is marked
        /// active in every case, including null.
        /// </summary>
        private void Selected(ReportPointDefinitionViewModel customselection)
        {
            if (customselection == null)
            {
                SelectedDetail = null;
            }
            else if (IsReportPointDefinitionSolventCorrection(customselection.Model))
            {
                SelectedDetail = customselection;
            }
            else
            {
                SelectedDetail = new ReportPointDefinitionsEditorDetailViewModel(
                    this, 
                    customselection.Model, 
                    InjectionTypesAndSubInjections,
                    Model.GetPossibleRelativeReportPointDefinitions(customselection.Model), 
                    false,
                    _isBaselineReportPointsReadOnly);
            }

            IsAddEditReportPointActive = true;
        }

        private static bool IsReportPointDefinitionSolventCorrection(ReportPointDefinitionModel q)
        {
            // Both conditions must hold: the classic solvent correction type and one of the two
            // exact, case-sensitive names. Example: a definition of that type named Solvent Level
            // with a capital L is not matched.
            return (q.InjectionType == InjectionDataModelType.SolventCorrectionClassic) &&
                   (q.Name == "Solvent level" || q.Name == "Solvent baseline");
        }

        private void AddNewDefinitionRequested()
        {
            // Clears any current detail; this also marks the panel active, and the new detail then
            // replaces the null.
            Selected(null);
            // A blank-named definition with no injection type and no sub-injection, used as the
            // starting values for the new detail.
            var newdefinition = new ReportPointDefinitionModel("", 10, 5, false, InjectionDataModelType.None, NamedSubInjectionType.None, RelativePosition.AfterStart, "");
            // Unlike editing an existing row, all used definitions are passed instead of the
            // filtered relative choices, and the flag is true where Selected passes false.
            SelectedDetail = new ReportPointDefinitionsEditorDetailViewModel(this, newdefinition, InjectionTypesAndSubInjections, Model.UsedReportPointDefinitions, true, _isBaselineReportPointsReadOnly);
        }

        public void CloseAddEdit()
        {
            IsAddEditReportPointActive = false;
        }

        public bool NameExists(string name)
        {
            return Model.NameExists(name);
        }

        /// <summary>Adds given report point definition to the list of definitions and sets it to active.</summary>
        /// <param name="reportPointDefinition">The report point definition to add.</param>
        /// <exception cref="ArgumentNullException">If parameter is null.</exception>
        public void DefinitionAdd(ReportPointDefinitionModel reportPointDefinition)
        {
            if (reportPointDefinition == null)
            {
                throw new ArgumentNullException(nameof(reportPointDefinition));
            }

            // Marked used before it goes to the model; the preview counts and lists only used
            // definitions.
            reportPointDefinition.IsUsed = true;
            Model.AddReportPointDefinition(reportPointDefinition);
            IsAddEditReportPointActive = false;
            RefreshAfterEdit();
        }

        public void UpdateDefinition(ReportPointDefinitionModel original, ReportPointDefinitionModel newDefinition)
        {
            Model.UpdateReportPointDefinition(original, newDefinition);
            // Unlike DefinitionAdd, the used flag is set after the model update and on the new
            // definition, and no null check is made.
            newDefinition.IsUsed = true;
            IsAddEditReportPointActive = false;
            RefreshAfterEdit();
        }

        public void DefinitionRemove(ReportPointDefinitionViewModel reportPointDefinition)
        {
            if (reportPointDefinition == null)
            {
                throw new ArgumentNullException(nameof(reportPointDefinition));
            }

            // The Cancel button carries DialogResponse.YES and Remove carries NO, so a YES result
            // means cancel; any other result, including NO from Remove, goes on to the removal.
            if ( _dialogService.ShowMessageBox(
                "Do you really want to remove the report point definition?",
                new DialogCommandButtonViewModel[]
                { 
                    new DialogCommandButtonViewModel(
                        "_Remove",
                        DialogResponse.NO,
                        false,
                        false),

                    new DialogCommandButtonViewModel(
                        "_Cancel",
                        DialogResponse.YES,
                        true,
                        true)
                },
                DialogImage.Question) == DialogResponse.YES)
            {
                return;
            }

            // The row's model is passed, and the edit model matches it by name.
            Model.RemoveReportPointDefinition(reportPointDefinition.Model);
            RefreshAfterEdit();
        }

        private void PopulateCustomReportPoints()
        {
            // Rows are sorted through ReportPointDefinitionViewModel.CompareTo; each row gets
            // DefinitionRemove and Selected as its actions and a read-only flag from IsReadOnly.
            CustomReportPointDefinitions = new ObservableCollection<ReportPointDefinitionViewModel>(
                Model.UsedReportPointDefinitions
                    .Select(rp => new ReportPointDefinitionViewModel(rp, IsReadOnly(rp), DefinitionRemove, Selected))
                    .OrderBy(rp => rp));
            RaisePropertyChanged(() => CustomReportPointDefinitions);
        }

        /// <summary>
        /// Check if a report point definition is read-only
        /// </summary>
        private bool IsReadOnly(ReportPointDefinitionModel rp)
        {
            //always read-only if locked
            if (IsLocked)
            {
                // Locking overrides every other rule.
                return true;
            }

            // As a special virtual report point, Solvent corrections should always be read-only
            if (IsReportPointDefinitionSolventCorrection(rp))
            {
                return true;
            }
            
            // Example: a baseline definition is read-only only when the flag given at construction
            // is true; non-baseline definitions stay editable.
            return rp.Baseline && _isBaselineReportPointsReadOnly;
        }

        private void RefreshAfterEdit()
        {
            // Rebuilds the rows, then refreshes HasChanges and the apply command's can-execute
            // state so Apply follows the model's edit state.
            PopulateCustomReportPoints();
            RaisePropertyChanged(() => HasChanges);
            ApplyAndCloseCommand.RaiseCanExecuteChanged();
        }

        private void RaiseReportPointEditsComitted()
        {
            _reportPointDefinitionsEditorViewModelCallback?.ReportPointEditsCommitted();
        }

        #region CloseableViewModel

        private bool CanExecuteApplyAndClose()
        {
            // Apply is enabled only when the model reports edits.
            return HasChanges;
        }

        public override bool HasChanges => Model.HasEdits;

        public override void CloseAndDiscardEdits()
        {
            CloseCommandHandler();
        }

        private void ApplyAndCloseCommandHandler()
        {
            // Without edits the edit is ended with a rollback instead of a commit; in both cases a
            // close is requested afterwards.
            if (Model.HasEdits)
            {
                // The commit also recreates report points for all runs, and only after that is the
                // callback told.
                Model.CommitDefinitionsEdits();
                RaiseReportPointEditsComitted();
            }
            else
            {
                Model.RollbackDefinitionsEdits();
            }

            OnCloseRequested();
        }

        private void CloseCommandHandler()
        {
            // Discards edits whether or not any were made.
            Model.RollbackDefinitionsEdits();
            OnCloseRequested();
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    //if the model has not been commited, rollback
                    if (Model.IsEditing)
                    {
                        Model.RollbackDefinitionsEdits();
                    }
                }

                // The guard makes repeated calls do nothing here, but base.Dispose is still called
                // every time.
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
