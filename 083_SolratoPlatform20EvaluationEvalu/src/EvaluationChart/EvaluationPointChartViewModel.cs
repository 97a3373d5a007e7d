/*
 * Chart view model for points, with curves and a crosshair, that keeps its selection in a shared
 * selection model. The selected points are worked out on each read from the selectable points and
 * the injected converter. So replacing Points, or a selection change in the model, re-raises
 * Selected and MenuItems; replacing Curves does not. The constructor attaches the selection
 * handler and Dispose removes it. ClearChart resets points, curves, boundary lines and calculated
 * curves by assigning new empty lists.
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
    public class EvaluationPointChartViewModel : EvaluationChartBaseViewModel
    {
        private readonly ISelectionModel _selectionModel;
        private readonly IChartMenuCreator _menuCreator;
        private readonly Func<IChartPoint, object> _chartPointToSelectionPointConverter;
        private List<IChartCurve> _curves = new List<IChartCurve>();
        private List<IChartPoint> _points = new List<IChartPoint>();
        private ChartCrosshair _crosshair = new ChartCrosshair();

        public EvaluationPointChartViewModel(
            ChartSettingsViewModel chartSettings, 
            ChartCaptionViewModel captionViewModel,
            ISelectionModel selectionModel,
            IChartMenuCreator menuCreator,
            Func<IChartPoint, object> chartPointToSelectionPointConverter)
            : base(chartSettings, captionViewModel)
        {
            _selectionModel = selectionModel;
            _menuCreator = menuCreator;
            _chartPointToSelectionPointConverter = chartPointToSelectionPointConverter;

            _selectionModel.SelectionChanged += OnCurvesOnSelectionChanged;
        }

        /// <summary>
        /// Built anew from ChartClipboard on every read.
        /// </summary>
        public List<IMenuItemViewModel> MenuItems => _menuCreator.CreateContextMenu(ChartClipboard);

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public List<IChartCurve> Curves
        {
            get => _curves;
            set => SetAndRaise(value, () => Curves, ref _curves);
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public virtual List<IChartPoint> Points
        {
            get => _points;
            set
            {
                // Selected, the menu and the legend are raised only after the new list is stored,
                // so they read the new points.
                SetAndRaise(value, () => Points, ref _points);
                RaisePropertyChanged(() => Selected);
                RaisePropertyChanged(() => MenuItems);
                RaisePropertyChanged(() => Legend);
            }
        }

        public ChartCrosshair Crosshair
        {
            get => _crosshair;
            set => SetAndRaise(value, () => Crosshair, ref _crosshair);
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public virtual List<IChartPoint> Selected
        {
            // Example: with points P and Q selectable and R not, and only Q selected in the model,
            // the result is [Q].
            get => Points.Where(p => p.IsSelectable).Where(p => _selectionModel.IsSelected(_chartPointToSelectionPointConverter(p))).ToList();
            // Points that are not selectable are filtered out before conversion, so they never
            // reach the model.
            set => _selectionModel.SetSelected(value.Where(p => p.IsSelectable).Select(p => _chartPointToSelectionPointConverter(p)));
        }

        private void OnCurvesOnSelectionChanged(Object sender, EventArgs e)
        {
            RaisePropertyChanged(() => Selected);
            RaisePropertyChanged(() => MenuItems);
        }

        public void ClearChart()
        {
            // Each property gets a new empty list so that its setter runs and notifies the view.
            Points = new List<IChartPoint>();
            Curves = new List<IChartCurve>();
            BoundaryLines = new List<IChartBoundary>();
            CalculatedCurves = new List<ICalculatedCurve>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the handler so the selection model no longer refers to this chart.
                _selectionModel.SelectionChanged -= OnCurvesOnSelectionChanged;
            }

            base.Dispose(disposing);
        }
    }
}
