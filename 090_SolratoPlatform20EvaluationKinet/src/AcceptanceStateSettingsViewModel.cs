/*
 * Provides the accept, reject and clear-acceptance commands for the currently selected series,
 * plus a show-rejected toggle and lock flags. Each command reads SelectedSeriesModels from the
 * shared SeriesModelSelection when it runs and hands that selection to AcceptanceModel. Enablement
 * comes from static AcceptanceModel checks on the same selection. Because the selection and
 * acceptance states change outside this class, the owner must call
 * UpdateAcceptAndRejectCommandsCanExecuteState after such changes so bound buttons re-query their
 * enabled state. ShowRejected is stored in the callback, not here.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class AcceptanceStateSettingsViewModel : PropertyChangedNotifier
    {
        private readonly IAcceptanceStateSettingsCallback _callback;
        private readonly AcceptanceModel _acceptanceModel;
        private readonly SeriesModelSelection _seriesSelection;

        private DelegateCommand _acceptSelectedCommand;

        /// <summary>
        /// Created on first access and then reused; CanExecuteAcceptSelectedCommand runs only when
        /// the command is queried, for example after RaiseCanExecuteChanged.
        /// </summary>
        public DelegateCommand AcceptSelectedCommand =>
            _acceptSelectedCommand ?? (_acceptSelectedCommand = new DelegateCommand(AcceptSelectedCommandExecute, CanExecuteAcceptSelectedCommand));

        private readonly IGxPFeature _gxPFeature;

        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        internal AcceptanceStateSettingsViewModel(IAcceptanceStateSettingsCallback callback, AcceptanceModel acceptanceModel, SeriesModelSelection seriesSelection, IGxPFeature gxPFeature)
        {
            _callback = callback;
            _acceptanceModel = acceptanceModel;
            _seriesSelection = seriesSelection;
            _gxPFeature = gxPFeature;
        }

        private void AcceptSelectedCommandExecute()
        {
            // The selection is read at execution time rather than captured at construction, so the
            // command acts on whatever is selected when it is invoked.
            _acceptanceModel.AcceptSeries(_seriesSelection.SelectedSeriesModels);
        }

        private bool CanExecuteAcceptSelectedCommand()
        {
            // A static predicate, so enablement depends only on the current selection passed in.
            return AcceptanceModel.CanAnyBeAccepted(_seriesSelection.SelectedSeriesModels);
        }

        private DelegateCommand _rejectSelectedCommand;

        public DelegateCommand RejectSelectedCommand =>
            _rejectSelectedCommand ?? (_rejectSelectedCommand = new DelegateCommand(RejectSelectedCommandExecute, CanExecuteRejectSelectedCommand));

        private void RejectSelectedCommandExecute()
        {
            _acceptanceModel.RejectSeries(_seriesSelection.SelectedSeriesModels);
        }

        private bool CanExecuteRejectSelectedCommand()
        {
            return AcceptanceModel.CanAnyBeRejected(_seriesSelection.SelectedSeriesModels);
        }

        private DelegateCommand _clearAcceptanceStateCommand;

        public DelegateCommand ClearAcceptanceStateCommand =>
            _clearAcceptanceStateCommand ?? (_clearAcceptanceStateCommand = new DelegateCommand(ClearAcceptanceStateCommandExecute, CanExecuteClearAcceptanceStateCommand));

        private void ClearAcceptanceStateCommandExecute()
        {
            _acceptanceModel.ClearAcceptanceState(_seriesSelection.SelectedSeriesModels);
        }

        private bool CanExecuteClearAcceptanceStateCommand()
        {
            return AcceptanceModel.CanAnyBeCleared(_seriesSelection.SelectedSeriesModels);
        }

        public bool ShowRejected
        {
            get
            {
                // The callback holds the value, so the getter reflects changes made there even
                // without a notification from this class.
                return _callback.ShowRejected;
            }
            set
            {
                if (_callback.ShowRejected == value)
                {
                    // Setting the current value returns here, so no busy cursor is shown and no
                    // notification is raised.
                    return;
                }

                // The cursor is shown before the callback assignment so it is visible while that
                // assignment runs.
                BusyMouseCursor.Show();
                _callback.ShowRejected = value;
                RaisePropertyChanged(() => ShowRejected);
            }
        }

        /// <summary>
        /// Uses the command properties rather than the fields, so any command not yet created is
        /// created before its CanExecuteChanged is raised.
        /// </summary>
        public void UpdateAcceptAndRejectCommandsCanExecuteState()
        {
            AcceptSelectedCommand.RaiseCanExecuteChanged();
            RejectSelectedCommand.RaiseCanExecuteChanged();
            ClearAcceptanceStateCommand.RaiseCanExecuteChanged();
        }
    }
}
