/*
 * Base view model for an evaluation item view. It wraps an EvaluationItemModel, mirrors its GxP
 * lock state, and builds a dashboard of element view models from the model's saved GUI states,
 * writing row and column changes back to them. Pending edits are recorded as flags on the model
 * and applied when the view gets focus: UpdateResultsForExternalChanges calls virtual hooks that
 * derived items override and then clears the flags. A model event about pending result updates
 * sets or removes an alert on this dialog and on each dashboard element.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Resources.Components.DashboardView;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

#pragma warning disable 1591

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    /// <summary>
    /// Derived classes that call CreateDashboardViewModel must override
    /// CreateDashboardElementViewModel, because the base version throws.
    /// </summary>
    public abstract class EvaluationItemViewModel :
        DialogViewModelBase,
        IImageViewModelCollectionCreator,
        ICurveFilterCallback,
        IInjectionViewModelCallback
    {
        #region member

        /// <summary>
        /// Guards Dispose so that event unsubscription and dashboard disposal run only once.
        /// </summary>
        private bool _disposed;

        #endregion

        #region AbstractMethods

        public abstract ThumbnailListViewModel ThumbnailListViewModel { get; }
        public abstract bool IsThumbnailsVisible { get; }

        #endregion

        #region Properties

        /// <summary>
        /// Reads through ModelBase on each access, so the value follows the model's GxP feature; no
        /// change notification is raised from this class.
        /// </summary>
        public bool IsLocked => ModelBase.GxPFeature.IsLocked;

        public bool IsLockable => ModelBase.GxPFeature.IsLockable;

        public EvalItemSettingsPanelViewModel EvalItemSettingsPanelViewModel { get; protected set; }

        public DashboardViewModel DashboardViewModel { get; protected set; }

        /// <summary>
        /// Needs CreateDashboardViewModel to have run first. Its change notification is raised by
        /// DashboardViewModelOnLayoutManagerModeChanged.
        /// </summary>
        public bool IsLayoutManagerMode => DashboardViewModel.IsLayoutManagerMode;

        private bool _isAnalysableDataAvailable;

        public bool IsAnalysableDataAvailable
        {
            get
            {
                return _isAnalysableDataAvailable;
            }
            set
            {
                // Returning on an unchanged value avoids pushing the same state to the settings
                // panel and raising notifications again.
                if (_isAnalysableDataAvailable == value)
                {
                    return;
                }

                _isAnalysableDataAvailable = value;
                // The settings panel is assigned by derived classes and can still be null here; in
                // that case the availability is not forwarded.
                if (EvalItemSettingsPanelViewModel != null)
                {
                    EvalItemSettingsPanelViewModel.IsDashboardAvailable = _isAnalysableDataAvailable;
                }

                RaisePropertyChanged(() => IsAnalysableDataAvailable);
                // The text binding is refreshed together with the flag, so views re-read it
                // whenever availability changes.
                RaisePropertyChanged(() => NoAnalysableDataAvailableText);
            }
        }

        /// <summary>
        /// The base version returns an empty string. Derived items can override it to supply the
        /// text shown when no analysable data exists.
        /// </summary>
        public virtual string NoAnalysableDataAvailableText
        {
            get 
            {
                return "";
            }
        }

        public bool IsDialogPanelShown => DialogContent != null;

        private bool _isBusy;

        /// <summary>
        /// Indicates if an EM thread is still running. Causes the Item View to disable editing and causes the MainApplication to not save the data.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            // There is no equality check, so every assignment updates the panel, runs the hook and
            // notifies. This requires EvalItemSettingsPanelViewModel to be set, because settings
            // editing is switched off while busy.
            set
            {
                _isBusy = value;
                EvalItemSettingsPanelViewModel.IsSettingsPartEnabled = !value;
                IsBusyChangedHandler();
                RaisePropertyChanged(() => IsBusy);
            }
        }

        private object _dialogContent;

        /// <summary>
        /// Panel to display a dialog over the EvaluationItemView. View controlled by the DialogOnEvaluationItemView resource object.
        /// </summary>
        public object DialogContent
        {
            get
            {
                return _dialogContent;
            }

            set
            {
                SetAndRaise(value, () => DialogContent, ref _dialogContent);
                // The settings panel is enabled only while no dialog is shown: setting a dialog
                // object disables it, and setting null enables it again.
                if (EvalItemSettingsPanelViewModel != null)
                {
                    EvalItemSettingsPanelViewModel.IsEnabled = _dialogContent == null;
                }

                // IsDialogPanelShown is computed from DialogContent, so it has to be notified here
                // explicitly.
                RaisePropertyChanged(() => IsDialogPanelShown);
            }
        }

        #endregion

        #region Constructor

        protected EvaluationItemViewModel(EvaluationItemModel modelBase)
            : base(modelBase.Name, true)
        {
            ModelBase = modelBase;
            _isBusy = false;
            // This subscription is paired with the unsubscription in Dispose, so the model no
            // longer references this view model once it is disposed.
            modelBase.HasPendingResultUpdatesStatusChanged += ModelBaseOnHasPendingResultUpdatesStatusChanged;
        }

        private void ModelBaseOnHasPendingResultUpdatesStatusChanged(object sender, EventArgs args)
        {
            // Reads the current flag rather than event data. Both alert paths iterate
            // DashboardViewModel.DashboardElements, so the dashboard must exist before the model
            // raises this event.
            if (HasPendingResultUpdates)
            {
                SetUpdatesPendingAlertOnDialogs();
            }
            else
            {
                RemoveUpdatesPendingAlertOnDialogs();
            }
        }

        /// <summary>
        /// Hook that runs on every IsBusy assignment, after the settings panel is updated and
        /// before the property change is raised.
        /// </summary>
        protected virtual void IsBusyChangedHandler()
        {

        }

        #endregion

        public EvaluationItemModel ModelBase { get; }

        #region Methods

        /// <summary>
        /// Updates the results if user makes for example curve exclude changes in the evaluation results table
        /// </summary>
        public void UpdateResultsForExternalChanges()
        {
            BusyMouseCursor.Show();
            // Markers are synchronized first so that the pending curve sets are captured. After
            // that, major edits, exclude updates, marker updates and marker definitions are
            // applied in that order.
            var syncResult = ModelBase.SynchronizeMarkers();

            // Any one of these three flags leads to UpdatePendingMajorChanges, which chooses
            // between the combined update and a single-kind update.
            if (ModelBase.HasPendingReportPointEditUpdates ||
                ModelBase.HasPendingVariableEditUpdates ||
                ModelBase.HasPendingEvaluationRunPropertiesEditUpdates)
            {
                UpdatePendingMajorChanges();
            }

            if (syncResult.IsUpdateResultForCurveExcludeChangesRequired)
            {
                // Both hooks receive the merged, de-duplicated list, not only the set that
                // triggered them. With exclude {A} and marker {B}, each hook gets {A,B}.
                UpdateExcludeForExternalChanges(syncResult.PendingExcludeAndCurveMarkerUpdateCurves);
            }

            // Also true when only exclude changes are pending, so an exclude edit runs both hooks.
            if (syncResult.IsMarkerUpdateRequired)
            {
                UpdateMarkersForExternalChanges(syncResult.PendingExcludeAndCurveMarkerUpdateCurves);
            }

            if (ModelBase.HasPendingMarkerDefinitionsUpdates)
            {
                UpdateMarkerDefinitionsChanges();
            }

            return;
        }

        public override void OnGotFocus()
        {
            // Getting focus is what applies changes recorded while the item was inactive, as the
            // alert text asks the user to activate the item.
            UpdateResultsForExternalChanges();
        }

        public virtual async Task ApplyEvaluationMethod(IEvaluationTemplateLogger evaluationTemplateLogger)
        {
            // The base version finishes at once; Task.FromResult gives an already completed task
            // to await.
            await Task.FromResult(0);
        }

        public virtual IImageViewModelCollection CreateImageViewModelCollection(ThumbnailChartSize chartSize, bool isExcludedDataShown, IDictionary<string, int> groupKeyToNumberMap)
        {
            // The base version returns null, so an image collection only comes from derived items
            // that override this.
            return null;
        }

        #endregion

        #region Updates

        public bool HasPendingResultUpdates => ModelBase.HasPendingResultUpdates;

        /// <summary>
        /// These setters only raise flags on the model; the work happens on the next
        /// UpdateResultsForExternalChanges call.
        /// </summary>
        public void SetHasPendingReportPointEditUpdates()
        {
            ModelBase.HasPendingReportPointEditUpdates = true;
        }

        public void SetHasPendingMarkerDefinitionEditUpdates()
        {
            ModelBase.HasPendingMarkerDefinitionsUpdates = true;
        }

        public void SetHasPendingVariableEditUpdates()
        {
            ModelBase.HasPendingVariableEditUpdates = true;
        }

        public void SetHasPendingEvaluationRunPropertiesEditUpdates()
        {
            ModelBase.HasPendingEvaluationRunPropertiesEditUpdates = true;
        }

        public virtual void UpdatePendingMajorChanges()
        {
            bool reportPointChanges = ModelBase.HasPendingReportPointEditUpdates;
            bool runPropertiesChanges = ModelBase.HasPendingEvaluationRunPropertiesEditUpdates;
            bool variableChanges = ModelBase.HasPendingVariableEditUpdates;

            // Each true flag counts as 1. For example, pending report point and variable edits
            // give 1+0+1 = 2, so the combined update runs instead of either single one.
            var majorChangesTaskCount = Convert.ToInt32(reportPointChanges) + Convert.ToInt32(runPropertiesChanges) + Convert.ToInt32(variableChanges);

            // With exactly one flag set, the else-if chain picks that kind; with none set, nothing
            // runs.
            if (majorChangesTaskCount > 1)
            {
                UpdatePendingMajor();
            }
            else if (reportPointChanges)
            {
                UpdatePendingReportPointEdits();
            }
            else if(variableChanges)
            {
                UpdatePendingVariableEdits();
            }
            else if(runPropertiesChanges)
            {
                UpdatePendingRunPropertiesEdits();
            }
        }

        // Update something major has been changed, at least two minor changes occurred
        public void UpdatePendingMajor()
        {
            // The item-specific work runs before the flags are cleared, and all three flags are
            // cleared even if only two were set.
            UpdatePendingMajorChangeItemSpecific();
            ModelBase.HasPendingReportPointEditUpdates = false;
            ModelBase.HasPendingEvaluationRunPropertiesEditUpdates = false;
            ModelBase.HasPendingVariableEditUpdates = false;
        }
       
        public virtual void UpdatePendingMajorChangeItemSpecific()
        {

        }

        public void UpdatePendingReportPointEdits()
        {
            UpdatePendingReportPointEditsItemSpecific();
            // Clearing the flag after the hook means a hook that throws leaves the flag set, so
            // the edit is tried again on the next focus.
            ModelBase.HasPendingReportPointEditUpdates = false;
        }

        public virtual void UpdatePendingReportPointEditsItemSpecific()
        {

        }

        public void UpdatePendingVariableEdits()
        {
            UpdatePendingVariableEditsItemSpecific();
            ModelBase.HasPendingVariableEditUpdates = false;
        }

        public virtual void UpdatePendingVariableEditsItemSpecific()
        {

        }

        /// <summary>
        /// Update the different QualificationCoefficents
        /// </summary>
        private void UpdatePendingRunPropertiesEdits()
        {
            UpdatePendingRunPropertiesEditsItemSpecific();
            ModelBase.HasPendingEvaluationRunPropertiesEditUpdates = false;
        }

        public virtual void UpdatePendingRunPropertiesEditsItemSpecific()
        {
            
        }


        /// <summary>
        /// Updates the markers after external changes in GraphElementViewModels (i.e. if user placed new markers in CurveImageView or HeaderView)
        /// </summary>
        public virtual void UpdateMarkersForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
        }

        /// <summary>
        /// Updates the exclude after external changes in GraphElementViewModels (i.e. if user changes exclude in EvaluationResultsView)
        /// </summary>
        public virtual void UpdateExcludeForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
        }

        private void UpdateMarkerDefinitionsChanges()
        {
            UpdateMarkerDefinitionsForExternalChanges();
            // As with the other updates, the flag is cleared only after the hook returns.
            ModelBase.HasPendingMarkerDefinitionsUpdates = false;
        }

        public virtual void UpdateMarkerDefinitionsForExternalChanges()
        {
        }

        public virtual void UpdateSelections()
        {
        }

        public virtual void UpdateDatabaseQueries()
        {
        }

        public void UpdateWorkInitialized()
        {
            // Marks the item busy; DisableEditWhileWaiting then schedules the busy state to clear
            // once the dispatcher is idle.
            DisableEditWhileWaiting(true);
        }

        public virtual void UpdateAfterFilterChanged()
        {
        }

        public virtual void UpdateAfterSelectedResponseChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            
        }

        public virtual void UpdateAfterSelectedVariableChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            
        }

        #endregion

        #region Helper Method

        /// <summary>
        /// Initialize the DashboardViewModel with the DashboardElementGuiStates from teh ModelBase.
        /// </summary>
        /// <param name="model"></param>
        protected void CreateDashboardViewModel(EvaluationItemModel model, bool isScrollingDashboard, IDialogService dialogService)
        {
            // Creates one element view model per saved GUI state, in the states' order.
            // Identifiers for which CreateDashboardElementViewModel returns null are dropped.
            var dashboardElementViewModels = new ObservableCollection<DashboardElementViewModel>
                (model.GuiStateBase.DashboardElementGuiStates.Select(s => CreateDashboardElementViewModel(s.Identifier))
                .Where(vm => vm != null));

            DashboardViewModel = new DashboardViewModel(dashboardElementViewModels, isScrollingDashboard, dialogService);
            // Both subscriptions are removed in Dispose before the dashboard is disposed.
            DashboardViewModel.ElementOrderChanged += DashboardElementOrderChanged;
            DashboardViewModel.LayoutManagerModeChanged += DashboardViewModelOnLayoutManagerModeChanged;
        }

        private void DashboardViewModelOnLayoutManagerModeChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => IsLayoutManagerMode);
        }

        protected virtual DashboardElementViewModel CreateDashboardElementViewModel(string dashboardElementIdentifier)
        {
           // Any derived class that builds a dashboard must override this; the base version throws
           // InvalidOperationException.
           throw new InvalidOperationException("Base class implementation should not be called");
        }

        /// <summary>
        /// Updates the row and column indices in the model object whenever the element order changes.
        /// </summary>
        private void DashboardElementOrderChanged(object sender, EventArgs e)
        {
            foreach (var dashboardElementViewModel in DashboardViewModel.DashboardElements)
            {
                // Single needs exactly one GUI state per element identifier; no match or a
                // duplicate match throws InvalidOperationException.
                var s = ModelBase.GuiStateBase.DashboardElementGuiStates.Single(state => state.Identifier.Equals(dashboardElementViewModel.ElementIdentifier));
                s.RowIndex = dashboardElementViewModel.RowIndex;
                s.ColumnIndex = dashboardElementViewModel.ColumnIndex;
            }
        }

        /// <summary>
        /// Disable edit fields while EM ins busy
        /// </summary>
        /// <param name="isBusy"></param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Windows.Threading.DispatcherTimer")]
        private void DisableEditWhileWaiting(bool isBusy)
        {
            // Returning on an unchanged state keeps repeated busy requests from starting more
            // timers.
            if (isBusy == IsBusy)
            {
                return;
            }
            IsBusy = isBusy;

            // The DispatcherTimer constructor that takes a callback starts the timer at once. A
            // zero interval at ApplicationIdle priority makes it fire after the dispatcher has
            // finished pending higher-priority work. The instance is not stored, so the tick
            // handler gets it only as sender.
            if (isBusy)
                new DispatcherTimer(TimeSpan.FromSeconds(0), DispatcherPriority.ApplicationIdle,
                    dispatcherTimer_Tick, Dispatcher.CurrentDispatcher);
        }

        /// <summary>
        /// Enbales edit fields again
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void dispatcherTimer_Tick(object sender, EventArgs eventArgs)
        {
            if (!(sender is DispatcherTimer timer)) return;
            // Busy state is cleared first, which re-enables settings editing.
            DisableEditWhileWaiting(false);
            // Stopping the timer makes it fire once instead of repeating every idle cycle.
            timer.Stop();
        }

        #endregion

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">true if both managed and unmanaged resources can be disposed; false if only unmanaged resources can be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // Repeated calls skip the cleanup but are still forwarded to the base Dispose.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Handlers are removed before the dashboard is disposed and nulled, so neither
                    // the model nor the dashboard still references this view model.
                    ModelBase.HasPendingResultUpdatesStatusChanged -= ModelBaseOnHasPendingResultUpdatesStatusChanged;
                    if (DashboardViewModel != null)
                    {
                        DashboardViewModel.ElementOrderChanged -= DashboardElementOrderChanged;
                        DashboardViewModel.LayoutManagerModeChanged -= DashboardViewModelOnLayoutManagerModeChanged;
                    }
                    DashboardViewModel?.Dispose();
                    DashboardViewModel = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        public void LockDialogs(bool isLocked)
        {
            // The lock is applied to this dialog and to each dashboard element's content, so the
            // dashboard must already exist.
            IsContentLocked = isLocked;

            foreach (var vm in DashboardViewModel.DashboardElements)
            {
                vm.Content.IsContentLocked = isLocked;
            }
        }

        private void SetUpdatesPendingAlertOnDialogs()
        {
            // The same alert is shown on this dialog and on each dashboard element's content,
            // prompting the user to activate the item; activation triggers OnGotFocus and the
            // update.
            SetAlert("Pending changes requires your attention", "Activate the evaluation item to update");

            foreach (var vm in DashboardViewModel.DashboardElements)
            {
                vm.Content.SetAlert("Pending changes requires your attention", "Activate the evaluation item to update");
            }
        }

        private void RemoveUpdatesPendingAlertOnDialogs()
        {
            // Runs when the model reports that no result updates are pending, and clears the alert
            // from this dialog and from each element.
            RemoveAlert();

            foreach (var vm in DashboardViewModel.DashboardElements)
            {
                vm.Content.RemoveAlert();
            }
        }
    }

    #pragma warning restore 1591
}
