/*
 * Holds the lists drawn against one chart axis: curves, selected curves, segments, markers,
 * ranges, report points and boundary lines. Each setter stores the list and raises PropertyChanged
 * through SetAndRaise. Curves and SelectedCurves are coupled. Replacing Curves filters the
 * selection down to curves that are still present, and that re-runs the SelectedCurves setter.
 * That setter restyles line widths and notifies SelectionCallback, so one Curves assignment
 * produces change events for both properties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Chart.Enums;

namespace Solrato.Platform20.Control.Chart.ViewModels
{
    public class AxisData : PropertyChangedNotifier
    {
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="View model (despite not being labeled as one)")]
        public List<IXyCurve> Curves
        {
            get { return _curves; }
            set
            {
                SetAndRaise(value, () => Curves, ref _curves);
                // This runs after the new list is stored, so the filter tests against the new
                // curves. It always reassigns SelectedCurves, so widths are reset and
                // SelectionChanged fires even when the selection stays the same.
                UpdateSelectedCurves();
            }
        }

        private void UpdateSelectedCurves()
        {
            // Contains compares with Equals. For example, with Curves {A, B} and selection {A, C},
            // the selection becomes {A}. Where throws if SelectedCurves has been set to null.
            SelectedCurves = SelectedCurves.Where(s => Curves.Contains(s)).ToList();
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="View model (despite not being labeled as one)")]
        public List<IXyCurve> SelectedCurves
        {
            get { return _selectedCurves; }
            set
            {
                // Unlike the other properties, the new list is stored without an equality check,
                // so every assignment restyles the curves and notifies listeners.
                _selectedCurves = value;
                // Widths are set only on curves in Curves. A selected curve that is not in Curves
                // keeps its width.
                // IXyCurve exposes LineWidth read-only; the program's curves have a setter.
                foreach (var curve in Curves)
                    ((dynamic)curve).LineWidth = _selectedCurves.Contains(curve) ? 3 : 1;

                // SelectionCallback is optional; when it is null, only PropertyChanged is raised.
                SelectionCallback?.SelectionChanged();
                RaisePropertyChanged(() => SelectedCurves);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="View model (despite not being labeled as one)")]
        public List<IXyCurve> BadCurveSegments
        {
            get { return _badCurveSegments; }
            set { SetAndRaise(value, () => BadCurveSegments, ref _badCurveSegments); }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model (despite not being labeled as one)")]
        public List<IXyCurve> InjectCurveSegments
        {
            get { return _fieldName; }
            set { SetAndRaise(value, () => InjectCurveSegments, ref _fieldName); }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="View model (despite not being labeled as one)")]
        public List<IChartPoint> InjectMarkers
        {
            get { return _injectMarkers; }
            set { SetAndRaise(value, () => InjectMarkers, ref _injectMarkers); }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="View model (despite not being labeled as one)")]
        public List<ICurveRange> CurveRanges
        {
            get { return _curveRanges; }
            set { SetAndRaise(value, () => CurveRanges, ref _curveRanges); }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="View model (despite not being labeled as one)")]
        public List<IChartReportPoint> ReportPointMarkers
        {
            get { return _reportPointMarkers; }
            set { SetAndRaise(value, () => ReportPointMarkers, ref _reportPointMarkers); }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="View model (despite not being labeled as one)")]
        public List<IChartBoundary> BoundaryLines
        {
            get { return _boundaryLines; }
            set { SetAndRaise(value, () => BoundaryLines, ref _boundaryLines); }
        }

        /// <summary>
        /// The owner assigns this; it is called after the line widths are updated, so a handler
        /// sees the new styling.
        /// </summary>
        public ICurveSelectionCallback SelectionCallback { get; set; }

        #region private

        /// <summary>
        /// Every list starts empty, so the getters return null only after a caller assigns null.
        /// </summary>
        private List<IXyCurve> _curves = new List<IXyCurve>();
        private List<IXyCurve> _selectedCurves = new List<IXyCurve>();
        private List<IXyCurve> _badCurveSegments = new List<IXyCurve>();
        private List<IXyCurve> _fieldName = new List<IXyCurve>();
        private List<IChartPoint> _injectMarkers = new List<IChartPoint>();
        private List<ICurveRange> _curveRanges = new List<ICurveRange>();
        private List<IChartReportPoint> _reportPointMarkers = new List<IChartReportPoint>();
        private List<IChartBoundary> _boundaryLines = new List<IChartBoundary>();

        #endregion
    }
}
