/*
 * Backs a dashboard element that shows series results in a table split into Accepted, Rejected,
 * Uncertain and All tabs. The chosen tab is stored as the VisibleAcceptanceState of the shared
 * kinetics/affinity model, and the four header view models count series through the shared series
 * provider. Most public update methods pass straight through to the wrapped ResultTableViewModel.
 * Those that change which rows are shown also call TableContentsChanged, which recounts the
 * headers and recomputes whether the reset-filter command is offered. After an acceptance change,
 * the tabs that previously selected series moved into can be highlighted until that tab is opened
 * or the selection changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class DashboardResultTableViewModel : DashboardElementContentViewModelBase
    {
        private readonly KineticsAffinityModel _model;
        private readonly IDashboardResultTableViewModelCallback _callback;
        private readonly ISeriesModelProvider _seriesModelProvider;
        private readonly AcceptanceModel _acceptanceModel;
        /// <summary>
        /// Guards Dispose so the owned ResultTableViewModel is disposed at most once, however often
        /// Dispose is called.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Backing field for IsResetFilterAvailable; it is recomputed only by
        /// UpdateIsResetFilterAvailable.
        /// </summary>
        private bool _isResetFilterAvailable;

        public bool IsResultTableTabsAvailable { get; }


        /// <summary>
        /// The index and the VisibleAcceptanceState enum convert by a plain integer cast, so index
        /// values must equal the enum's numeric values.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)_model.VisibleAcceptanceState; }
            set
            {
                var newAcceptanceState = (VisibleAcceptanceState)value;
                // Setting the current value returns early: no busy cursor, no callback and no
                // change to the selection.
                if (newAcceptanceState == _model.VisibleAcceptanceState)
                    return;
                BusyMouseCursor.Show();
                // Set for the whole switch and cleared in the finally block, so it is reset even
                // if the callback or the selection throws.
                _acceptanceModel.FreezePreviouslyChangedSeriesList = true;
                try
                {
                    // The model is updated before the callback runs, so the callback reads the new
                    // state.
                    _model.VisibleAcceptanceState = newAcceptanceState;
                    _callback.VisibleAcceptanceStateChanged();
                    RaisePropertyChanged(() => SelectedIndex);
                    // Opening a single-state tab clears its own highlight and selects the
                    // previously changed series that now have that state.
                    if (newAcceptanceState == VisibleAcceptanceState.Accepted)
                    {
                        AcceptedHeader.IsHighlighted = false;
                        SelectPreviouslyChanged(AcceptanceState.Accepted);
                    }

                    if (newAcceptanceState == VisibleAcceptanceState.Rejected)
                    {
                        RejectedHeader.IsHighlighted = false;
                        SelectPreviouslyChanged(AcceptanceState.Rejected);
                    }

                    if (newAcceptanceState == VisibleAcceptanceState.Uncertain)
                    {
                        UncertainHeader.IsHighlighted = false;
                        SelectPreviouslyChanged(AcceptanceState.Uncertain);
                    }

                    // The All tab selects the whole previously changed list, whatever each series'
                    // state is, and touches no highlight.
                    if (newAcceptanceState == VisibleAcceptanceState.All)
                        SelectPreviouslyChangedAll();

                    TableContentsChanged();
                }
                finally
                {
                    _acceptanceModel.FreezePreviouslyChangedSeriesList = false;
                }
            }
        }

        /// <summary>
        /// If no previously changed series has the given state, the current selection is left as it
        /// is rather than cleared.
        /// </summary>
        private void SelectPreviouslyChanged(AcceptanceState acceptanceState)
        {
            var previouslyChangedSeriesModels =
                _acceptanceModel.PreviouslyChangedSeriesList.Where(s => s.AcceptanceState == acceptanceState).ToList();
            if (previouslyChangedSeriesModels.Any()) _model.SeriesSelection.SelectAll(previouslyChangedSeriesModels);
        }
        private void SelectPreviouslyChangedAll()
        {
            var previouslyChangedSeriesModels = _acceptanceModel.PreviouslyChangedSeriesList;
            if (previouslyChangedSeriesModels.Any())
                _model.SeriesSelection.SelectAll(previouslyChangedSeriesModels);
        }

        /// <summary>
        /// The setter goes through SelectedIndex, so the same busy cursor, callback and selection
        /// steps run.
        /// </summary>
        public VisibleAcceptanceState VisibleAcceptanceState
        {
            get { return _model.VisibleAcceptanceState; }
            set { SelectedIndex = (int)value; }
        }

        public ResultTableHeaderViewModel AcceptedHeader { get; }

        public ResultTableHeaderViewModel RejectedHeader { get; }

        public ResultTableHeaderViewModel UncertainHeader { get; }

        public ResultTableHeaderViewModel AllHeader { get; }

        /// <summary>
        /// Each header counts again through the series provider; this runs after table contents
        /// change and after selection updates.
        /// </summary>
        private void RefreshHeaderCounts()
        {
            AcceptedHeader.RefreshCount();
            RejectedHeader.RefreshCount();
            UncertainHeader.RefreshCount();
            AllHeader.RefreshCount();
        }

        /// <summary>
        /// Only the three single-state headers are cleared, because HighlightHeaders never sets the
        /// All header.
        /// </summary>
        private void RemoveHeaderHighlighting()
        {
            AcceptedHeader.IsHighlighted = false;
            RejectedHeader.IsHighlighted = false;
            UncertainHeader.IsHighlighted = false;
        }

        public ResultTableViewModel ResultTableViewModel { get; }

        public AcceptanceStateSettingsViewModel AcceptanceStateSettingsViewModel { get; }

        public bool IsTableSettingsExpanded { get; set; }

        public int SelectedResultTableSettingTab { get; set; }

        public IComparer<SeriesModel> TableColumnSorters
        {
            get { return ResultTableViewModel.TableColumnSorters; }
        }

        /// <summary>
        /// The command is owned by the callback; this property only exposes it for binding.
        /// </summary>
        public ICommand SelectAllCommand
        {
            get { return _callback.SelectAllCommand; }
        }

        public ICommand ResetFilterCommand { get; }

        public bool IsResetFilterAvailable
        {
            get { return _isResetFilterAvailable; }
            private set
            {
                // Change notification is raised only on a real change, so repeated recomputation
                // with the same result stays silent.
                if (Equals(_isResetFilterAvailable, value))
                    return;
                _isResetFilterAvailable = value;
                RaisePropertyChanged(() => IsResetFilterAvailable);
            }
        }


        /// <summary>
        /// The element's display name comes from the GUI state identifier. Each header gets the
        /// shared series provider and its fixed acceptance state, and the reset command is wired to
        /// the busy-cursor variant.
        /// </summary>
        public DashboardResultTableViewModel(DashboardElementGuiStateModel guiState, KineticsAffinityModel model,
            ResultTableViewModel resultTableViewModel, AcceptanceStateSettingsViewModel acceptanceStateSettingsViewModel,
            AcceptanceModel acceptanceModel, IDashboardResultTableViewModelCallback callback, string evalItemName,
            IHelpManager help, ISeriesModelProvider seriesModelProvider, bool isResultTableTabsAvailable) 
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            _model = model;
            AcceptanceStateSettingsViewModel = acceptanceStateSettingsViewModel;
            _acceptanceModel = acceptanceModel;
            _callback = callback;
            _seriesModelProvider = seriesModelProvider;

            ResultTableViewModel = resultTableViewModel;
            ResetFilterCommand = new DelegateCommand(ResetFilterWithBusyMouseCursor);
            AcceptedHeader = new ResultTableHeaderViewModel(_seriesModelProvider, VisibleAcceptanceState.Accepted,
                    "Accepted");
            RejectedHeader = new ResultTableHeaderViewModel(_seriesModelProvider, VisibleAcceptanceState.Rejected,
                "Rejected");
            UncertainHeader = new ResultTableHeaderViewModel(_seriesModelProvider, VisibleAcceptanceState.Uncertain,
                "Uncertain");
            AllHeader = new ResultTableHeaderViewModel(_seriesModelProvider, VisibleAcceptanceState.All, "All");
            IsResultTableTabsAvailable = isResultTableTabsAvailable;
        }

        /// <summary>
        /// Runs after series acceptance states change. Rows of the given series are refreshed
        /// first, then headers are highlighted or cleared and recounted. On any tab but All,
        /// SeriesVisibilityChanged also runs, because changed series may have left or joined the
        /// shown tab; this recounts the headers a second time.
        /// </summary>
        public void UpdateAtAcceptanceStateChanged(IReadOnlyList<SeriesModel> previousSelectedSeriesModels,
            bool highlightHeaders)
        {
            ResultTableViewModel.SeriesValuesUpdated(previousSelectedSeriesModels);
            if (highlightHeaders)
                HighlightHeaders(previousSelectedSeriesModels);
            else
                RemoveHeaderHighlighting();
            TableContentsChanged();
            if (_model.VisibleAcceptanceState != VisibleAcceptanceState.All)
                SeriesVisibilityChanged();
        }

        /// <summary>
        /// The header of the open tab is skipped. Example: on the Rejected tab, with one previously
        /// selected series now Accepted and one now Uncertain, the Accepted and Uncertain headers
        /// become highlighted and the Rejected header keeps its old value.
        /// </summary>
        private void HighlightHeaders(IReadOnlyList<SeriesModel> previousSelectedSeriesModels)
        {
            if (VisibleAcceptanceState != VisibleAcceptanceState.Accepted)
                AcceptedHeader.IsHighlighted =
                    previousSelectedSeriesModels.Any(s => s.AcceptanceState == AcceptanceState.Accepted);
            if (VisibleAcceptanceState != VisibleAcceptanceState.Rejected)
                RejectedHeader.IsHighlighted =
                    previousSelectedSeriesModels.Any(s => s.AcceptanceState == AcceptanceState.Rejected);
            if (VisibleAcceptanceState != VisibleAcceptanceState.Uncertain)
                UncertainHeader.IsHighlighted =
                    previousSelectedSeriesModels.Any(s => s.AcceptanceState == AcceptanceState.Uncertain);
        }

        /// <summary>
        /// Headers and reset availability are refreshed before the table itself is told about
        /// visibility.
        /// </summary>
        public void SeriesVisibilityChanged()
        {
            TableContentsChanged();
            ResultTableViewModel.SeriesVisibilityChanged();
        }

        /// <summary>
        /// Passes the response injection's type and index (ignoring a named sub-injection) and a
        /// read-only snapshot of both visible and hidden series.
        /// </summary>
        public void AddDefaultLigandColumns()
        {
            ResultTableViewModel.AddDefaultLigandColumns(_model.VariableAndResponseInjections.ResponseInjection.ToTypeAndIndexIgnoreNamedSubInjection(),
                _model.VisibleAndHiddenSeriesModels.ToList().AsReadOnly());
        }

        public void SeriesUpdated()
        {
            TableContentsChanged();
            ResultTableViewModel.SeriesUpdated();
        }

        /// <summary>
        /// Any selection change clears all header highlights, so a highlight lasts only until the
        /// user selects something.
        /// </summary>
        public void SelectionUpdated()
        {
            RemoveHeaderHighlighting();
            RefreshHeaderCounts();
            ResultTableViewModel.SelectionUpdated();
        }

        public void ScrollSelectionIntoView()
        {
            ResultTableViewModel.ScrollSelectionIntoView();
        }

        public void UpdateResultTableFitCells()
        {
            ResultTableViewModel.FitModelsUpdated();
        }

        public void UpdateResultTableMachineLearningCells()
        {
            ResultTableViewModel.MachineLearningUpdated();
        }

        public void UpdateKdFittedRmaxDividedByKdConstantRmaxCells(ReadOnlyCollection<SeriesModel> seriesModels)
        {
            ResultTableViewModel.KdFittedRmaxDividedByKdConstantRmaxUpdated(seriesModels);
        }

        /// <summary>
        /// Columns are chosen from the fit models actually in use, together with the callback's
        /// least common purpose.
        /// </summary>
        internal void UpdateResultTableFitColumns()
        {
            ResultTableViewModel.UpdateResultTableFitColumns(UsedFittingModels(), _callback.LeastCommonPurpose());
        }

        private void TableContentsChanged()
        {
            RefreshHeaderCounts();
            UpdateIsResetFilterAvailable();
        }

        private void UpdateIsResetFilterAvailable()
        {
           // True only when a classification filter hides something and no series is visible at
           // all. For example, if all classifications are visible but nothing is shown, the value
           // is false; if one classification is hidden and zero series remain visible, it is true.
           IsResetFilterAvailable = !_model.ResultTableModel.IsAllClassificationsVisible && !_seriesModelProvider.VisibleSeriesModels.Any();
        }

        private IEnumerable<FitModel> UsedFittingModels()
        {
            // Kinetics and KineticsAffinity series add their kinetics fit model, and Affinity and
            // KineticsAffinity series add their affinity fit model. OfType drops null entries, and
            // Distinct applies within each sequence only; the concatenation is lazy and is not
            // deduplicated again.
            var kineticFitModels =
                _model.VisibleAndHiddenSeriesModels.Where(
                        s => s.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics ||
                             s.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity)
                    .Select(s => s.CurrentFitModelKinetics).OfType<FitModel>().Distinct();
            var affinityFitModels =
                _model.VisibleAndHiddenSeriesModels.Where(
                        s => s.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity ||
                             s.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity)
                    .Select(s => s.CurrentFitModelAffinity).OfType<FitModel>().Distinct();
            return kineticFitModels.Concat(affinityFitModels);
        }

        /// <summary>
        /// The command path shows the busy cursor first; the public ResetFilter below does not.
        /// </summary>
        private void ResetFilterWithBusyMouseCursor()
        {
            BusyMouseCursor.Show();
            ResultTableViewModel.ResetFilter();
        }

        public void ResetFilter()
        {
            ResultTableViewModel.ResetFilter();
        }

        /// <summary>
        /// Fit columns are rebuilt before the fit cells are refreshed.
        /// </summary>
        public void UpdateResultTableFitting()
        {
            UpdateResultTableFitColumns();
            UpdateResultTableFitCells();
        }


        /// <summary>
        /// Fit cells are refreshed first, then the constant-Rmax columns.
        /// </summary>
        public void UpdateAtConstantRmaxUpdated()
        {
            UpdateResultTableFitCells();
            ResultTableViewModel.ConstantRmaxColumnsUpdated();
        }

        public void SeriesValuesUpdated(ReadOnlyCollection<SeriesModel> seriesModels)
        {
            ResultTableViewModel.SeriesValuesUpdated(seriesModels);
        }

        public void MarkersUpdated(List<IKey> changedCurves)
        {
            ResultTableViewModel.MarkersUpdated(changedCurves);
        }


        public void ClassificationUpdated(List<SeriesModel> changedSeries)
        {
            ResultTableViewModel.ClassificationUpdated(changedSeries);
        }

        public void AcceptanceCertaintyUpdated(List<SeriesModel> changedSeries)
        {
            ResultTableViewModel.AcceptanceCertaintyUpdated(changedSeries);
        }


        /// <summary>
        /// The owned result table is disposed only on an explicit dispose, not on a finalizer call,
        /// and the base class is always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                    ResultTableViewModel.Dispose();

                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
