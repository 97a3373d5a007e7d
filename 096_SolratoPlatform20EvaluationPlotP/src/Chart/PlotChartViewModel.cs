/*
 * View model for a scatter plot whose points come from curves, with a left and an optional right Y
 * axis. Update pulls chart data for the curves in the selected groups, fills the left and right
 * point lists, and sets axis labels, units, visibility and tick labels before raising change
 * notifications. Point selection is mapped to curve selection through a shared selection model,
 * and changes in that model refresh the menu and the selection. The legend is rebuilt from the
 * curves that are included and have values on the current axes. Dispose unsubscribes from the
 * selection model's event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart
{
    public class PlotChartViewModel : EvaluationPointChartViewModel
    {
        private readonly PlotModel _model;
        private readonly ColorByLegend _legend;
        private readonly ISelectionModel _chartSelectionModel;
        private readonly PlotChartDataCreator _plotChartDataCreator;
        /// <summary>
        /// A curve plotted on both axes has two points, so the getter can return two points for one
        /// selected curve.
        /// </summary>
        public override List<IChartPoint> Selected
        {
            get
            {
                return Points.Concat(RightPoints).Where(p => p.IsSelectable).Where(p => _chartSelectionModel.IsSelected(((PlotPointViewModel)p).Curve)).ToList();
            }
            set
            {
                // With the right axis shown, a curve that appears twice in the value (left and
                // right point) is selected. A curve that appears only once is kept only if the
                // selection model does not report it as selected. Example: the value holds A twice
                // and B once, with B currently selected; the new selection is {A}.
                if (ChartSettings.RightAxis.Visible)
                {
                    List<IGrouping<ICurveModel, ICurveModel>> grouped = value.Where(p => p.IsSelectable).Select(p => ((PlotPointViewModel)p).Curve).GroupBy(p => p).ToList();
                    IEnumerable<ICurveModel> duplicatedCurves = grouped.Where(l => l.Count() >= 2).Select(p => p.First());
                    IEnumerable<ICurveModel> notDuplicated = grouped.Where(l => l.Count() == 1).Select(p => p.First()).ToList().Where(p => !_chartSelectionModel.IsSelected(p));
                    _chartSelectionModel.SetSelected(duplicatedCurves.Concat(notDuplicated));
                    return;
                }
                // Without a right axis, the selectable points' curves replace the selection
                // directly.
                _chartSelectionModel.SetSelected(value.Where(p => p.IsSelectable).Select(p => ((PlotPointViewModel)p).Curve));
            }
        }
        public override LegendViewModel Legend => _legend.CreateLegendItems(ShownCurves());

        public List<IChartPoint> RightPoints { get; private set; } = new List<IChartPoint>();

        /// <summary>
        /// The base class gets a function that maps a point to its curve, and this instance
        /// subscribes to SelectionChanged until Dispose.
        /// </summary>
        public PlotChartViewModel(PlotModel model, PlotChartDataCreator plotChartDataCreator, ChartSettingsViewModel chartSettings, ColorByLegend legend,
            ChartCaptionViewModel captionViewModel, ISelectionModel chartSelectionModel)
            : base(chartSettings, captionViewModel, chartSelectionModel, ChartContextMenu.CreateChartMenuCreatorWithExcludeAndMarkers(model.ChartMarkerAssignmentModel, chartSelectionModel, new PlotChartExport(model)), p => ((PlotPointViewModel)p).Curve)
        {
            _model = model;
            _legend = legend;
            _chartSelectionModel = chartSelectionModel;
            _plotChartDataCreator = plotChartDataCreator;
            _chartSelectionModel.SelectionChanged += OnCurvesOnSelectionChanged;
        }

        private List<ICurveModel> ShownCurves()
        {
            ICurvePointSource leftYColumn = _model.LeftAxis.CurrentSource;

            ICurvePointSource rightYColumn = _model.RightAxis.CurrentSource;

            ICurvePointSource xColumn = _model.BottomAxis.CurrentSource;

            // Excluded curves are kept only while excluded data is shown, and every kept curve
            // must also pass HaveValue.
            return _model.ChartCurves.Values.Where(c => c.Markers.Included || _model.IsExcludedDataShown).Where(c => HaveValue(c, leftYColumn, rightYColumn, xColumn)).ToList();
        }

        /// <summary>
        /// A curve needs an X value. If it has no left Y value, it counts only when the model plots
        /// the right Y column and that column has a value for it. Example: X present, left Y null,
        /// right Y present, PlotRightYaxisColumn true gives true.
        /// </summary>
        private bool HaveValue(ICurveModel curve, ICurvePointSource leftYColumn, ICurvePointSource rightYColumn, ICurvePointSource xColumn)
        {
            if (xColumn == null || xColumn.ValueFor(curve) == null)
            {
                return false;
            }

            if (leftYColumn == null || leftYColumn.ValueFor(curve) == null)
            {
                return _model.PlotRightYaxisColumn && rightYColumn?.ValueFor(curve) != null;
            }

            return true;
        }

        private void OnCurvesOnSelectionChanged(object sender, EventArgs eventArgs)
        {
            // Both MenuItems and Selected depend on the selection, so each is re-raised.
            RaisePropertyChanged(() => MenuItems);
            RaisePropertyChanged(() => Selected);
        }

        public void Update()
        {
            PlotChartData data = _plotChartDataCreator.CreateChartData(_model.CurvesInSelectedGroups());

            // An axis with no column gets an empty label and unit.
            ChartSettings.YAxis.Text = data.LeftYColumn?.AxisLabel ?? "";
            ChartSettings.YAxis.Unit = data.LeftYColumn?.Unit ?? "";
            ChartSettings.XAxis.Text = data.XColumn?.AxisLabel ?? "";
            ChartSettings.XAxis.Unit = data.XColumn?.Unit ?? "";
            ChartSettings.RightAxis.Text = data.RightYColumn?.AxisLabel ?? "";
            ChartSettings.RightAxis.Unit = data.RightYColumn?.Unit ?? "";

            Points = data.LeftPoints(false);
            RaisePropertyChanged(() => Points);

            RightPoints = data.RightPoints(false);
            RaisePropertyChanged(() => RightPoints);

            // The right axis is shown or hidden from the data, which also changes how the Selected
            // setter treats duplicate curves.
            ChartSettings.RightAxis.Visible = data.IsRightPointsVisible;

            ChartSettings.XAxis.MajorTickLabelProvider = LabelProvider(data.XColumn);
            ChartSettings.YAxis.MajorTickLabelProvider = LabelProvider(data.LeftYColumn);
            ChartSettings.RightAxis.MajorTickLabelProvider = LabelProvider(data.RightYColumn);

            // Zoom-out runs after the new point lists are assigned, so it covers the new data.
            ChartSettings.ZoomOutIfNotZoomed();
            ChartSettings.PropertiesUpdated();

            RaisePropertyChanged(() => Selected);
            RaisePropertyChanged(() => MenuItems);
            RaisePropertyChanged(() => Legend);
        }

        private static IMajorTickLabelProvider LabelProvider(IChartAxisData axisData)
        {
            if (axisData != null)
            {
                return axisData.LabelProvider;
            }

            // Without axis data, a default culture-aware provider is created for the tick labels.
            IMajorTickLabelProvider xLabelProvider = new EvaluationChartLabelProvider(true, CultureInfo.CurrentCulture);
            return xLabelProvider;
        }

        public void ChartColorsChanged()
        {
            // Both point lists are cast to PlotPointViewModel, so every point must be of that
            // type.
            foreach (PlotPointViewModel point in Points.Concat(RightPoints).Cast<PlotPointViewModel>())
            {
                point.UpdateColor();
            }
            RaisePropertyChanged(() => Legend);
        }

        public void UpdateMarkers()
        {
            foreach (PlotPointViewModel point in Points.Concat(RightPoints).Cast<PlotPointViewModel>())
            {
                point.UpdateMarkers();
            }

            ChartSettings.ZoomOutIfNotZoomed();

            RaisePropertyChanged(() => Legend);
            RaisePropertyChanged(() => MenuItems);
        }


        /// <summary>
        /// A new list is assigned instead of adding to the existing one, so CalculatedCurves
        /// receives a new instance.
        /// </summary>
        public void AddCalculatedCurve(ICalculatedCurve curve)
        {
            List<ICalculatedCurve> calculatedCurves = new List<ICalculatedCurve>(CalculatedCurves);
            calculatedCurves.Add(curve);
            CalculatedCurves = calculatedCurves;
        }

        public void RemoveAllCalculatedCurves()
        {
            CalculatedCurves = new List<ICalculatedCurve>();
        }

        public void RemoveAllCurves()
        {
            Curves = new List<IChartCurve>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the handler here lets the selection model stop referencing this view
                // model.
                _chartSelectionModel.SelectionChanged -= OnCurvesOnSelectionChanged;
            }
            base.Dispose(disposing);
        }
    }
}
