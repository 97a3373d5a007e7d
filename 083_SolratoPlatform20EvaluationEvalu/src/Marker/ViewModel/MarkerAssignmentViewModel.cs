/*
 * Drives the marker assignment panel by wrapping a curve marker assignment model. It builds one
 * selection row per curve marker definition, plus fixed rows for the global and local exclude
 * markers. The show/hide flags are not stored here; they are read from and forwarded to the
 * show/hide callback. A model ExcludeUpdated event only refreshes the rows, while MarkersUpdated
 * rebuilds the marker list first. Dispose detaches both handlers; until then the model's events
 * keep this instance reachable.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel
{
    public class MarkerAssignmentViewModel : ValidatingViewModel
    {
        private readonly CurveMarkerAssignmentModel _model;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;
        private readonly IGxPFeature _gxPFeature;
        private Visibility _showCurveMarkersVisibility;
        private ObservableCollection<MarkerSelectionViewModel> _availableMarkers;
        private bool _disposed;

        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        public bool IsExcludedDataShown
        {
            get => _showHideMarkersCallback.IsExcludedDataShown;
            set
            {
                // The getter reads back from the callback, so after the change it reports whatever
                // the callback now holds. An unchanged value skips both the busy cursor and the
                // notification.
                if (_showHideMarkersCallback.IsExcludedDataShown == value) return;

                BusyMouseCursor.Show();
                _showHideMarkersCallback.ExcludedDataVisible(value);
                RaisePropertyChanged(() => IsExcludedDataShown);
            }
        }

        public bool IsCurveMarkersShown
        {
            get => _showHideMarkersCallback.IsCurveMarkersShown;
            set
            {
                if (_showHideMarkersCallback.IsCurveMarkersShown == value) return;

                BusyMouseCursor.Show();
                _showHideMarkersCallback.CurveMarkersVisible(value);
                RaisePropertyChanged(() => IsCurveMarkersShown);
            }
        }

        public Visibility ShowCurveMarkersVisibility
        {
            get => _showCurveMarkersVisibility;

            set
            {
                // Visible is the enum's zero value and so the field's initial value. When the
                // constructor passes Visible, the setter returns here without showing the busy
                // cursor.
                if (_showCurveMarkersVisibility == value) return;

                BusyMouseCursor.Show();
                _showCurveMarkersVisibility = value;
                RaisePropertyChanged(() => ShowCurveMarkersVisibility);
            }
        }

        public Visibility ShowExcludedDataVisibility { get; }
        public MarkerSelectionViewModel ExcludeLocal { get; }
        public MarkerSelectionViewModel ExcludeGlobal { get; }

        /// <summary>
        /// Every read of this property builds a new command around the model's
        /// EditMarkerDefinitions.
        /// </summary>
        public ICommand EditMarkersCommand => new DelegateCommand(() => _model.EditMarkerDefinitions());

        public ObservableCollection<MarkerSelectionViewModel> AvailableMarkers
        {
            get => _availableMarkers;
            private set => SetAndRaise(value, () => AvailableMarkers, ref _availableMarkers);
        }

        public MarkerAssignmentViewModel(
            CurveMarkerAssignmentModel model,
            IShowHideMarkersCallback showHideMarkersCallback,
            IGxPFeature gxPFeature,
            Visibility showCurveMarkersVisibility,
            Visibility showExcludedDataVisibility)
        {
            // The model is needed at once, because the exclude rows and the marker list below are
            // built from it.
            _model = model ?? throw new ArgumentNullException(nameof(model));
            _showHideMarkersCallback = showHideMarkersCallback;
            _gxPFeature = gxPFeature;

            // Both exclude rows and the marker list must exist before the handlers are attached,
            // because RaiseFlagsChanged touches each of them. The local row passes isExcludeLocal
            // true, which ties its enabled state to the global exclude marker.
            ExcludeGlobal = new MarkerSelectionViewModel(_model.MarkerDefinitions.GetExcludeGlobalMarkerDefinition, model);
            ExcludeLocal = new MarkerSelectionViewModel(_model.MarkerDefinitions.GetExcludeLocalMarkerDefinition, model, true);
            RecreateMarkersList();
            ShowCurveMarkersVisibility = showCurveMarkersVisibility;
            ShowExcludedDataVisibility = showExcludedDataVisibility;

            model.ExcludeUpdated += HandleExcludeUpdated;
            model.MarkersUpdated += HandleMarkersUpdated;
        }

        /// <summary>
        /// Defaults the excluded-data visibility to Visible.
        /// </summary>
        public MarkerAssignmentViewModel(
            CurveMarkerAssignmentModel model,
            IShowHideMarkersCallback showHideMarkersCallback,
            IGxPFeature gxPFeature,
            Visibility showCurveMarkersVisibility)
            : this(
                model,
                showHideMarkersCallback,
                gxPFeature,
                showCurveMarkersVisibility,
                Visibility.Visible)
        {
        }

        /// <summary>
        /// Defaults both visibilities to Visible.
        /// </summary>
        public MarkerAssignmentViewModel(
            CurveMarkerAssignmentModel model,
            IShowHideMarkersCallback showHideMarkersCallback,
            IGxPFeature gxPFeature)
            : this(
                model,
                showHideMarkersCallback,
                gxPFeature,
                Visibility.Visible,
                Visibility.Visible)
        {
        }

        /// <summary>
        /// Refreshes every row's applied and enabled state without rebuilding the list.
        /// </summary>
        public void UpdateSelectionChanged()
        {
            RaiseFlagsChanged();
        }

        private void HandleExcludeUpdated(object sender, CurveMarkerUpdateEventArgs e)
        {
            UpdateExcludeStates();
        }

        public void UpdateExcludeStates()
        {
            RaiseFlagsChanged();
        }

        private void HandleMarkersUpdated(object sender, CurveMarkerUpdateEventArgs e)
        {
            UpdateMarkerStates();
        }
        /// <summary>
        /// Rebuilds before notifying, so the notifications reach the new rows; the old rows go with
        /// the replaced collection.
        /// </summary>
        public void UpdateMarkerStates()
        {
            RecreateMarkersList();
            RaiseFlagsChanged();
        }

        public void RecreateMarkersList()
        {
            // Only CurveMarker definitions are listed, sorted by Name with the default string
            // ordering; for example, "Peak" and "Base" come out as Base, Peak. The setter replaces
            // the whole collection and raises AvailableMarkers, so bindings get a new list rather
            // than item changes.
            AvailableMarkers = new ObservableCollection<MarkerSelectionViewModel>(_model
                .MarkerDefinitions
                .MarkerDefinitionsByType(MarkerDefinitions.MarkerDefinitionType.CurveMarker)
                .OrderBy(x => x.Name)
                .Select(m => new MarkerSelectionViewModel(m, _model)));
        }

        /// <summary>
        /// Unlike the property setter, this neither calls the callback nor shows the busy cursor.
        /// It only makes bindings re-read the callback's current value.
        /// </summary>
        public void ExcludeDataUpdated()
        {
            RaisePropertyChanged(() => IsExcludedDataShown);
        }

        public void CurveMarkersUpdated()
        {
            RaisePropertyChanged(() => IsCurveMarkersShown);
        }

        /// <summary>
        /// Each row raises IsAppliedToCurrentSelection and IsEnabled, so bindings query the model
        /// again.
        /// </summary>
        private void RaiseFlagsChanged()
        {
            ExcludeGlobal.MarkerStateUpdated();
            ExcludeLocal.MarkerStateUpdated();
            foreach (var marker in AvailableMarkers)
            {
                marker.MarkerStateUpdated();
            }
        }

        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            // The flag lets repeated calls detach the handlers only once, while base.Dispose still
            // runs on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    _model.ExcludeUpdated -= HandleExcludeUpdated;
                    _model.MarkersUpdated -= HandleMarkersUpdated;
                }

                _disposed = true;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
