/*
 * Binds a report-point picker to an AxisViewModel. It reads and writes the axis view model's
 * SelectedReportPoint, gives a read-only list of the available points, and takes its lock state
 * from the GxP feature.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class ReportPointSelectionViewModel : PropertyChangedNotifier
    {
        private readonly AxisViewModel _viewViewModel;

        private readonly IGxPFeature _gxPFeature;

        public ReadOnlyCollection<ReportPointDataModelKey> ReportPoints { get; }

        public ReportPointDataModelKey SelectedReportPoint
        {
            // With no axis view model the selection reads as null.
            get => _viewViewModel?.SelectedReportPoint;
            [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "WPF Binding, not prepared for analyzing this")]
            set
            {
                // Writes are ignored when there is no axis view model or when the value equals the
                // current one, so no busy cursor or change notification comes out.
                if (_viewViewModel == null) return;
                if (Equals(value, _viewViewModel.SelectedReportPoint)) return;
                // The busy cursor is shown before the assignment, so it is already up while the
                // axis view model handles the new selection.
                BusyMouseCursor.Show();
                _viewViewModel.SelectedReportPoint = value;
                RaisePropertyChanged(() => SelectedReportPoint);
            }
        }

        /// <summary>
        /// Raises the notification again so bindings read the selection anew after it was changed
        /// on the axis view model directly.
        /// </summary>
        public void UpdateSelectedReportPoint()
        {
            RaisePropertyChanged(() => SelectedReportPoint);
        }

        /// <summary>
        /// This variant has no axis view model and no report points, so the selection is always
        /// null and writes do nothing.
        /// </summary>
        internal ReportPointSelectionViewModel(IGxPFeature gxPFeature): this(null, new List<ReportPointDataModelKey>(), gxPFeature)
        {
        }

        /// <summary>
        /// Both lock flags are read from the feature on every access; no value is cached here.
        /// </summary>
        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        internal ReportPointSelectionViewModel(AxisViewModel viewModel, 
            List<ReportPointDataModelKey> reportPoints, 
            IGxPFeature gxPFeature)
        {
            _viewViewModel = viewModel;
            _gxPFeature = gxPFeature;
            // AsReadOnly wraps the given list rather than copying it, so later changes to that
            // list show through ReportPoints.
            ReportPoints = reportPoints.AsReadOnly();
        }
    }
}
