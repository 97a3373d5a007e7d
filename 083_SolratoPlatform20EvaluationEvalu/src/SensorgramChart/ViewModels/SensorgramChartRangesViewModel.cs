/*
 * Drives the remove-ranges tool on the sensorgram chart. Two range lines mark a time span, and
 * commands remove that span from the selected curves (optionally also from curves with a matching
 * cycle or channel) or restore removed data. The tool is active only while it is both selected and
 * expanded. Activation shows the range lines, publishes them as boundary lines, refreshes the
 * command states and notifies the ranges callback. Model events for selection and value changes
 * keep the enabled state, lines and commands current, and Dispose detaches from them.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    public sealed class SensorgramChartRangesViewModel : PropertyChangedNotifier, IChartRangesViewModel, IDisposable, IBoundaryLine
    {
        private readonly SensorgramChartRangesModel _model;
        private readonly ISensorgramChartRangesCallback _callback;
        private readonly RangeLinesViewModel _rangeLineStart;
        private readonly RangeLinesViewModel _rangeLineEnd;
        private readonly IEpitopeBinningSensorgramCallback _epitopeBinningSensorgramCallback;
        private readonly IGxPFeature _gxPFeature;

        public IReadOnlyCollection<IChartBoundary> BoundaryLines
        {
            get => _boundaryLines;
            private set
            {
                // The comparison is by reference only. UpdateLines always assigns a new list, so
                // each call while active raises the notification and informs the epitope binning
                // callback.
                if (value == _boundaryLines)
                {
                    return;
                }
                _boundaryLines = value;
                RaisePropertyChanged(() => BoundaryLines);
                _epitopeBinningSensorgramCallback?.BoundaryLineChanged();
            }
        }

        private IReadOnlyCollection<IChartBoundary> _boundaryLines = new List<IChartBoundary>();

        public DelegateCommand RemoveCommand { get; }
        public DelegateCommand DistributeRemovalCommand { get; }
        public DelegateCommand RestoreCommand { get; }

        /// <summary>
        /// The lock state is read from the feature object on each access; it is not cached or
        /// announced here.
        /// </summary>
        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        public bool IsEnabled
        {
            get => _isEnabled;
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

        private bool _isEnabled;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (value == _isSelected)
                {
                    return;
                }

                _isSelected = value;
                // Selection and expansion raise no notification of their own; their only effect is
                // recomputing IsActive. For example, selected but collapsed gives inactive.
                IsActive = _isSelected && _isExpanded;
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (value == _isExpanded)
                {
                    return;
                }

                _isExpanded = value;
                IsActive = _isSelected && _isExpanded;
            }
        }

        private bool _isSelected;
        private bool _isExpanded;

        private bool IsActive
        {
            // The activity flag is stored in the model, so the model and this view model share one
            // value.
            get => _model.IsActive;
            set
            {
                if (value == _model.IsActive)
                {
                    return;
                }

                _model.IsActive = value;
                _rangeLineStart.Visible = value;
                _rangeLineEnd.Visible = value;
                // The lines are updated after the visibility change. Deactivating leaves the last
                // published list in place with both lines hidden.
                UpdateLines();
                UpdateButtons();
                _callback.RemoveRangesActivatedOrDeactivated();
            }
        }

        public bool IsAnyCurveSelected => _model.IsAnyCurveSelected;

        public bool MatchCycle
        {
            get => _model.MatchCycle;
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
            get => _model.MatchChannel;
            set
            {
                if (value == _model.MatchChannel)
                {
                    return;
                }

                _model.MatchChannel = value;
                RaisePropertyChanged(() => MatchChannel);
                UpdateButtons();
            }
        }

        public bool RemoveRangeAroundInject
        {
            get => _model.RemoveRangeAroundInject;
            set
            {
                if (value == _model.RemoveRangeAroundInject)
                {
                    return;
                }

                _model.RemoveRangeAroundInject = value;
                RaisePropertyChanged(() => RemoveRangeAroundInject);

                // The model recomputes the removed ranges for the new setting and returns the
                // affected curves, which are passed to the callback.
                var curvesChanged = _model.UpdateRemoveRangeAroundInject();
                _callback.RemoveRangesChanged(curvesChanged);
            }
        }

        public SensorgramChartRangesViewModel(SensorgramChartRangesModel model, ISensorgramChartRangesCallback callback, IGxPFeature gxPFeature, IEpitopeBinningSensorgramCallback boundaryCallback)
        {
            _model = model;
            _model.SelectionChanged += OnSelectionChanged;
            _model.ValuesChanged += OnValuesChanged;

            // The start and end lines begin at positions 0 and 30, and start visible only if the
            // model is already active.
            _rangeLineStart = new RangeLinesViewModel(0, _model.IsActive);
            _rangeLineEnd = new RangeLinesViewModel(30, _model.IsActive);

            _callback = callback;
            _gxPFeature = gxPFeature;
            _epitopeBinningSensorgramCallback = boundaryCallback;

            // Remove needs an active tool and a selected curve. Distributing the removal also
            // needs cycle or channel matching. Restore needs at least one removed range in the
            // model.
            RemoveCommand = new DelegateCommand(Remove, () => IsActive && IsAnyCurveSelected);
            DistributeRemovalCommand = new DelegateCommand(DistributeRemoval, () => IsActive && IsAnyCurveSelected && (MatchCycle || MatchChannel));
            RestoreCommand = new DelegateCommand(Restore, () => !_model.IsRangesEmpty());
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
            // The span runs from the start line's position to the end line's position as they
            // stand when the command executes. The changed curves go to the callback before the
            // command states are refreshed, because a removal can make Restore executable.
            var curvesChanged = _model.Remove(_rangeLineStart.Position, _rangeLineEnd.Position, includeMatchingCyclesAndChannels);
            _callback.RemoveRangesChanged(curvesChanged);
            UpdateButtons();
        }

        private void Restore()
        {
            var curvesChanged = _model.Restore();
            _callback.RemoveRangesChanged(curvesChanged);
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
            if (IsActive)
            {
                BoundaryLines = new List<IChartBoundary> {_rangeLineStart, _rangeLineEnd};
            }
        }

        private void OnSelectionChanged(object sender, CurveSetChangedEventArgs curveSetChangedEventArgs)
        {
            // A selection change needs the same refresh as a value change, so it is forwarded.
            OnValuesChanged(sender, curveSetChangedEventArgs);
        }

        private void OnValuesChanged(object sender, EventArgs eventArgs)
        {
            // The tool is enabled whenever the model has any curve available, regardless of
            // selection.
            IsEnabled = _model.IsAnyCurveAvailable;
            UpdateLines();
            UpdateButtons();
        }

        public void Dispose()
        {
            // Detaching the handlers stops the model from holding and calling this view model
            // after disposal.
            _model.SelectionChanged -= OnSelectionChanged;
            _model.ValuesChanged -= OnValuesChanged;
        }
    }
}
