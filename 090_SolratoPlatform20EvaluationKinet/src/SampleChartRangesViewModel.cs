/*
 * Lets the user mark a range on the sample chart with two boundary lines and remove that range
 * from the selected curves. The removal can be extended to series with a matching cycle or
 * channel, and removed ranges can be restored. The range tool counts as active only when the panel
 * is both selected and expanded. Changing that state updates the model, line visibility, the
 * chart's boundary lines and the command states, then notifies the callback. Removal and restore
 * go through the model, and then the callback refreshes the fit and the workspace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class SampleChartRangesViewModel : PropertyChangedNotifier, IChartRangesViewModel
    {
        private readonly SampleChartRangesModel _model;
        private readonly EvaluationCurveChartViewModel _chart;
        private readonly RangeLinesViewModel _rangeLineStart;
        private readonly RangeLinesViewModel _rangeLineEnd;
        private readonly ISampleChartRangesCallback _callback;
        private readonly IGxPFeature _gxPFeature;
        private bool _isEnabled;

        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        /// <summary>
        /// Raises a change notification only when the value actually changes.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (value == _isEnabled)
                {
                    return;
                }

                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set 
            {
                _isSelected = value;
                // Active needs both flags. For example, selected but collapsed stays inactive, and
                // expanding it then activates the tool.
                IsActive = _isSelected && _isExpanded;
            }
        }

        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                IsActive = _isSelected && _isExpanded;
            }
        }

        /// <summary>
        /// Backed by the model rather than a field, so the early return compares against the
        /// model's current state.
        /// </summary>
        private bool IsActive
        {
            get { return _model.IsActive; }
            set
            {
                if (_model.IsActive == value)
                {
                    return;
                }

                _model.IsActive = value;
                // On deactivation the lines are hidden. UpdateLines then returns early, so the
                // chart keeps the same line objects, now invisible.
                _rangeLineStart.Visible = value;
                _rangeLineEnd.Visible = value;
                UpdateLines();
                UpdateButtons();
                // Lets the callback react once the tool has been switched on or off.
                _callback.RemoveRangesActivatedOrDeactivated();
            }
        }

        public bool IsAnyCurveSelected => _callback.SelectedSampleCurves.Any();

        public bool MatchCycle
        {
            get { return _model.MatchCycle; }
            set
            {
                if (value == _model.MatchCycle)
                {
                    return;
                }

                _model.MatchCycle = value;
                RaisePropertyChanged(() => MatchCycle);
                UpdateButtons();
            }
        }

        public bool MatchChannel
        {
            get { return _model.MatchChannel; }
            set
            {
                _model.MatchChannel = value;
                RaisePropertyChanged(() => MatchChannel);
                UpdateButtons();
            }
        }

        /// <summary>
        /// Recomputes the ranges around injections for every series, not just the selected ones,
        /// before refreshing the fit and redrawing the workspace and all thumbnails.
        /// </summary>
        public bool RemoveRangeAroundInject
        {
            get { return _model.RemoveRangeAroundInject; }
            set
            {
                _model.RemoveRangeAroundInject = value;
                _model.UpdateRemoveRangeAroundInject(_callback.AllSeriesModels);
                _callback.FitModelUpdated();
                _callback.UpdateWorkspaceAndAllThumbnails();
                RaisePropertyChanged(() => RemoveRangeAroundInject);
            }
        }

        public DelegateCommand RemoveCommand { get; }

        public DelegateCommand DistributeRemovalCommand { get; }

        public DelegateCommand RestoreCommand { get; }

        public SampleChartRangesViewModel(SampleChartRangesModel model, EvaluationCurveChartViewModel chart, ISampleChartRangesCallback callback, IGxPFeature gxPFeature)
        {
            _model = model ?? throw new ArgumentNullException("model");
            _chart = chart ?? throw new ArgumentNullException("chart");
            _rangeLineStart = new RangeLinesViewModel(0f, _model.IsActive);
            _rangeLineEnd = new RangeLinesViewModel(30f, _model.IsActive);
            _callback = callback ?? throw new ArgumentNullException("callback");
            _gxPFeature = gxPFeature;

            // Remove needs an active tool and at least one selected sample curve.
            RemoveCommand = new DelegateCommand(Remove, () => IsActive && IsAnyCurveSelected);
            // Distributing also needs cycle or channel matching to be on, since otherwise no other
            // series would match.
            DistributeRemovalCommand = new DelegateCommand(DistributeRemoval, () => IsActive && IsAnyCurveSelected && (MatchCycle || MatchChannel));
            // Restore depends only on whether the selected series have any removed ranges, not on
            // the tool being active.
            RestoreCommand = new DelegateCommand(Restore, () => !SampleChartRangesModel.IsRangesEmpty(_callback.SelectedSeriesModels));
            UpdateLines();
        }

        private void Remove()
        {
            Remove(false);
        }

        private void DistributeRemoval()
        {
            Remove(true);
        }

        private void Remove(bool includeMatchingCyclesAndChannels)
        {
            // Uses the current positions of the two lines as the range bounds. The model returns
            // the series it changed, and only those are passed on for the redraw.
            var matchingSeriesModels = _model.Remove(_callback.SelectedSeriesModels, _callback.LastSelectedSeriesModel, _callback.SelectedSampleCurves, _rangeLineStart.Position, _rangeLineEnd.Position, includeMatchingCyclesAndChannels);
            UpdateWorkspaceAndButtons(matchingSeriesModels);
        }

        private void Restore()
        {
            var matchingSeriesModels = _model.Restore(_callback.SelectedSeriesModels);
            UpdateWorkspaceAndButtons(matchingSeriesModels);
        }

        public void Update()
        {
            _model.UpdateRemoveRangeAroundInject(_callback.AllSeriesModels);
            // Editing is enabled only when a last-selected series exists and its acceptance state
            // allows editing.
            IsEnabled = _callback.LastSelectedSeriesModel != null && _callback.LastSelectedSeriesModel.AcceptanceState.IsSeriesEditable();
            UpdateLines();
            UpdateButtons();
        }

        private void UpdateWorkspaceAndButtons(IEnumerable<SeriesModel> matchingSeriesModels)
        {
            // The fit is notified first, then the affected series are redrawn, and finally the
            // commands are re-evaluated, because removed ranges change whether Restore can run.
            _callback.FitModelUpdated();
            _callback.UpdateWorkspaceAndThumbnailsAndRescaleIfNeeded(matchingSeriesModels);
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            RemoveCommand.RaiseCanExecuteChanged();
            DistributeRemovalCommand.RaiseCanExecuteChanged();
            RestoreCommand.RaiseCanExecuteChanged();
        }

        private void UpdateLines()
        {
            if (!IsActive)
            {
                return;
            }

            // A new list is assigned each time so the chart receives the property change with both
            // lines.
            _chart.BoundaryLines = new List<IChartBoundary> { _rangeLineStart, _rangeLineEnd };
        }
    }
}
