/*
 * Chart view model for curves that keeps its selection in a shared selection model instead of a
 * local list. The selected curves are computed on each read by passing each selectable curve
 * through the injected converter and asking the selection model; writes go the other way. So both
 * replacing the curves and a selection change in the model re-raise Selected and MenuItems. The
 * handler attached in the constructor is removed in Dispose. ClearChart resets the curve,
 * calculated curve, range and boundary collections by assigning new empty lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart
{
    public class EvaluationCurveChartViewModel : EvaluationChartBaseViewModel
    {
        private readonly ISelectionModel _selectionModel;
        private readonly IChartMenuCreator _menuCreator;
        private readonly Func<IChartCurve, object> _chartCurveToSelectionCurveConverter;
        private List<IChartCurve> _curves = new List<IChartCurve>();
        private List<ICurveRange> _curveRanges = new List<ICurveRange>();
        private IList<IChartReportPoint> _reportPointMarkers = new List<IChartReportPoint>();

        public EvaluationCurveChartViewModel(
            ChartSettingsViewModel chartSettings, 
            ChartCaptionViewModel captionViewModel, 
            ISelectionModel selectionModel,
            IChartMenuCreator menuCreator,
            Func<IChartCurve, object> chartCurveToSelectionCurveConverter)
            : base(chartSettings, captionViewModel)
        {
            _selectionModel = selectionModel;
            _menuCreator = menuCreator;
            _chartCurveToSelectionCurveConverter = chartCurveToSelectionCurveConverter;

            _selectionModel.SelectionChanged += OnCurvesOnSelectionChanged;
        }

        /// <summary>
        /// A new menu is built from ChartClipboard on every read, so raising this property makes
        /// the view fetch a fresh one.
        /// </summary>
        public List<IMenuItemViewModel> MenuItems => _menuCreator.CreateContextMenu(ChartClipboard);

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public List<IChartCurve> Curves
        {
            get => _curves;
            // Selected, the menu and the legend are raised only after the new list is stored, so
            // anything reading them sees the new curves.
            set
            {
                SetAndRaise(value, () => Curves, ref _curves);
                RaisePropertyChanged(() => Selected);
                RaisePropertyChanged(() => MenuItems);
                RaisePropertyChanged(() => Legend);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public List<IChartCurve> Selected
        {
            // Example: curves A and B are selectable and C is not; if the model reports A as
            // selected, the result is [A], and C is never passed to the converter.
            get => Curves.Where(c => c.IsSelectable).Where(c => _selectionModel.IsSelected(_chartCurveToSelectionCurveConverter(c))).ToList();
            // Curves that are not selectable are dropped before conversion, so setting [A, C]
            // hands only A's converted object to the model.
            set => _selectionModel.SetSelected(value.Where(c => c.IsSelectable).Select(c => _chartCurveToSelectionCurveConverter(c)));
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public List<ICurveRange> CurveRanges
        {
            get => _curveRanges;
            set => SetAndRaise(value, () => CurveRanges, ref _curveRanges);
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public IList<IChartReportPoint> ReportPointMarkers
        {
            get => _reportPointMarkers;
            set => SetAndRaise(value, () => ReportPointMarkers, ref _reportPointMarkers);
        }

        private void OnCurvesOnSelectionChanged(Object sender, EventArgs e)
        {
            RaisePropertyChanged(() => Selected);
            RaisePropertyChanged(() => MenuItems);
        }

        public void ClearChart()
        {
            // New empty lists are assigned instead of clearing the current ones, so each property
            // setter runs and the view is notified.
            Curves = new List<IChartCurve>();
            CalculatedCurves = new List<ICalculatedCurve>();

            CurveRanges = new List<ICurveRange>();
            BoundaryLines = new List<IChartBoundary>();                 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching the handler stops the selection model from holding a reference to this
                // chart after disposal.
                _selectionModel.SelectionChanged -= OnCurvesOnSelectionChanged;
            }

            base.Dispose(disposing);
        }
    }
}
