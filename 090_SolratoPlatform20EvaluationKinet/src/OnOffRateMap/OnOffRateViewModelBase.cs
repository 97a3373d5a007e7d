/*
 * Serves as the abstract base for an on/off rate map chart with one point per series that has a
 * fit. Subclasses supply the fit check, coordinates, tooltip, units, legend and caption.
 * DisplaySamples rebuilds the Points list from the model. UpdateCurves and OnMarkersUpdated
 * instead restyle the existing points in place, using the color-by callback together with
 * FindColor and FindShape. The constructor subscribes to marker, exclusion and selection events,
 * and Dispose unsubscribes from them. A selection change only raises a MenuItems change, and the
 * menu creator then rebuilds the context menu from the current selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.SeriesMenus;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    public abstract class OnOffRateViewModelBase : EvaluationPointChartViewModel, ILegendsUpdateCallback,
        IDataLabelsViewModelCallback
    {
        protected OnOffRateModel Model { get; }
        private readonly SeriesModelSelection _seriesSelection;
        private readonly IOnOffColorByBaseCallback _callback;
        private readonly CurveMarkerAssignmentModel _curveMarkerAssignmentModel;
        private readonly ISeriesModelProvider _seriesModelProvider;
        public OnOffColorByViewModel ColorByViewModel { get; }
        public DataLabelsViewModel DataLabels { get; }
        /// <summary>
        /// Hidden points are also in Points, so this can be true even when ShowNoDataLabel is also
        /// true.
        /// </summary>
        public bool ContainsPoints => Points.Any();

        private bool _isCurveMarkersShown;

        public bool IsCurveMarkersShown
        {
            get => _isCurveMarkersShown;
            // There is no equality check, so every assignment restyles all existing points. Points
            // are not rebuilt here.
            set
            {
                _isCurveMarkersShown = value;
                UpdateCurves();
            }
        }

        public int SelectedSettingTab { get; set; }

        public bool IsPointSelectable { get; set; } = true;

        /// <summary>
        /// The menu creator lambda captures the constructor arguments, so each menu request reads
        /// the selection as it is at that moment. Points are mapped to their series by casting to
        /// ChartPoint.
        /// </summary>
        protected OnOffRateViewModelBase(OnOffRateModel model, DataLabelsModel dataLabelsModel,
            CurveMarkerAssignmentModel curveMarkerAssignmentModel, SeriesModelSelection seriesSelection,
            AcceptanceModel acceptanceModel, OnOffColorByViewModel colorByViewModel,
            ChartSettingsModel chartSettingsModel, ChartCaptionModel captionModel, IDataExport dataExport,
            IGxPFeature gxPFeature, ISeriesModelProvider seriesModelProvider)
            : base(
                new ChartSettingsViewModel(chartSettingsModel, seriesSelection, gxPFeature),
                new ChartCaptionViewModel(captionModel, true, gxPFeature), seriesSelection, new ChartMenuCreator(
                    cp => CreateMarkerDefinitionsContextMenuItemViewModels(seriesSelection, curveMarkerAssignmentModel,
                        acceptanceModel, cp, dataExport)), p => ((ChartPoint) p).Series)
        {
            Model = model;
            _curveMarkerAssignmentModel = curveMarkerAssignmentModel;
            _seriesSelection = seriesSelection;
            // The same object as ColorByViewModel, used through its callback interface to get a
            // color-by value and then a color for each series.
            _callback = colorByViewModel;
            // Both events go to the same handler. Dispose must remove both, or the model keeps
            // this view model alive.
            _curveMarkerAssignmentModel.MarkersUpdated += OnMarkersUpdated;
            _curveMarkerAssignmentModel.ExcludeUpdated += OnMarkersUpdated;
            _seriesModelProvider = seriesModelProvider;
            ColorByViewModel = colorByViewModel;
            // Passing this lets a data label change call back into DataLabelSelectionChanged.
            DataLabels = new DataLabelsViewModel(dataLabelsModel, this, gxPFeature);
            UpdateChartContextMenu();
            _seriesSelection.SelectionChanged += OnSelectionChanged;
        }

        public void UpdateLegends(LegendViewModel legends)
        {
            Legend = legends;
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            UpdateChartContextMenu();
        }

        public void UpdateChartContextMenu()
        {
            RaisePropertyChanged(() => MenuItems);
        }

        private static ContextMenuItems CreateMarkerDefinitionsContextMenuItemViewModels(
            SeriesModelSelection seriesSelection, CurveMarkerAssignmentModel curveMarkerAssignmentModel,
            AcceptanceModel acceptanceModel, ClipboardActions clipboard, IDataExport dataExport)
        {
            // Menu order is: "deselect all" (only when something is selected), then the series
            // items, then clipboard and export items.
            var viewModelCollection = new List<IMenuItemViewModel>();
            if (seriesSelection.SelectedSeriesModels.Any())
                viewModelCollection.Add(ChartContextMenu.CreateDeselectAllCurvesMenuItem(seriesSelection));
            viewModelCollection.AddRange(SeriesMenuItems.CreateMenuItemsForSelection(curveMarkerAssignmentModel,
                seriesSelection.SelectedSeriesModels.ToList(), acceptanceModel));
            viewModelCollection.AddRange(CreateChartMenuItems(clipboard, dataExport));
            return new ContextMenuItems(viewModelCollection);
        }

        private static IEnumerable<IMenuItemViewModel>
            CreateChartMenuItems(ClipboardActions clipboard, IDataExport dataExport) =>
            ChartContextMenu.ClipboardMenuItems(clipboard).Concat(ChartContextMenu.ExportMenuItems(dataExport));

        private void OnMarkersUpdated(object sender, EventArgs e)
        {
            // series assignment may be updated, so we need to update the association between values and colors
            ColorByViewModel.SynchronizeDistinctItemsAndValues();
            UpdateLegend();
            // Unlike UpdateCurves, this loop does not refresh Visible.
            foreach (var point in Points.Cast<ChartPoint>())
            {
                var hasMarker = IsCurveMarkersShown && point.Series.AssignedCurveMarkerNames.Any();
                var isIncluded = point.Series.AcceptanceState != AcceptanceState.Rejected;
                var value = _callback.ValueFor(point.Series);
                var chartColor = _callback.ColorFor(value);
                point.Color = FindColor(chartColor, isIncluded);
                point.Shape = FindShape(isIncluded, hasMarker, point.Series.AcceptanceState == AcceptanceState.Accepted);
            }

            UpdateChartContextMenu();
        }

        public void UpdateSelection()
        {
            RaisePropertyChanged(() => Selected);
        }

        private IEnumerable<IChartPoint> CreatePointCurves(bool isCurveMarkersShown)
        {
            var list = new List<IChartPoint>();
            // Numbering is 1-based and counts every series, including those without a fit. For
            // example, if series 2 has no fit, the third series still gets number 3.
            var seriesNumber = 1;
            foreach (var series in Model.VisibleAndHiddenSeriesModels)
            {
                TryAddPointCurve(list, seriesNumber, series, isCurveMarkersShown);
                seriesNumber++;
            }

            return list;
        }

        private void TryAddPointCurve(ICollection<IChartPoint> chartPoints, int seriesNumber, SeriesModel series,
            bool isCurveMarkersShown)
        {
            // A null result means either the series has no fit or the subclass produced no point;
            // in both cases nothing is added.
            var point = CreatePointIfFitExists(seriesNumber, series);
            if (point == null)
                return;
            chartPoints.Add(CreateChartPoint(series, point.Value, isCurveMarkersShown));
        }

        protected Point? CreatePointIfFitExists(int seriesNumber, SeriesModel series)
        {
            // FitExists gates the call, so CreatePoint is only ever called for fitted series.
            if (!FitExists(series))
                return null;
            return CreatePoint(seriesNumber, series);
        }

        private bool IsSeriesVisible(SeriesModel series) => _seriesModelProvider.IsSeriesModelVisible(series);

        /// <summary>
        /// A series counts as visible only if it has a fit and the provider reports it as visible.
        /// </summary>
        internal bool IsVisible(SeriesModel series) => FitExists(series) && IsSeriesVisible(series);

        /// <summary>
        /// Hidden series still get a point, with Visible set to false, so a later UpdateCurves can
        /// show them without a rebuild.
        /// </summary>
        private IChartPoint CreateChartPoint(SeriesModel series, Point point, bool isCurveMarkersShown)
        {
            var hasMarker = isCurveMarkersShown && series.AssignedCurveMarkerNames.Any();
            var tooltip = CreateToolTip(series);
            var isIncluded = series.AcceptanceState != AcceptanceState.Rejected;
            var value = _callback.ValueFor(series);
            var chartColor = _callback.ColorFor(value);
            string labelText = LabelText(series);
            return new ChartPoint
            {
                Series = series,
                Tooltip = tooltip,
                IsSelectable = IsPointSelectable,
                Visible = IsSeriesVisible(series),
                Color = FindColor(chartColor, isIncluded),
                Shape = FindShape(isIncluded, hasMarker, series.AcceptanceState == AcceptanceState.Accepted),
                Point = point,
                Label = new EvaluationPointLabel(labelText),
            };
        }

        /// <summary>
        /// With no label column selected, the label text is empty.
        /// </summary>
        private string LabelText(SeriesModel series)
        {
            var column = DataLabels.Selected;
            if (column == null)
                return "";
            return ValueFormatter.Format(column.GetValue(series), column.ContentType(series));
        }

        /// <summary>
        /// Any rejected series gets the excluded brush, whatever its color-by value.
        /// </summary>
        private static SolidColorBrush FindColor(ChartColor color, bool isIncluded) =>
            isIncluded
                ? ChartColors.GetBrushFromColor(color)
                : ChartColors.GetBrushFromColor(PresentationConstants.PointCurveBrushExcluded);


        /// <summary>
        /// Check order matters: rejection wins over acceptance. Examples: rejected with a marker
        /// gives PlotPointExcludedWithMarker; accepted without a marker gives PlotPointAccepted;
        /// neither accepted nor rejected, without a marker, gives PlotPoint.
        /// </summary>
        private static ChartPointShape FindShape(bool isIncluded, bool hasVisibleMarker, bool isAccepted)
        {
            if (!isIncluded && hasVisibleMarker)
                return ChartPointShape.PlotPointExcludedWithMarker;
            if (!isIncluded)
                return ChartPointShape.PlotPointExcluded;
            if (hasVisibleMarker && isAccepted)
                return ChartPointShape.PlotPointAcceptedWithMarker;
            if (hasVisibleMarker)
                return ChartPointShape.PlotPointWithMarker;
            if (isAccepted)
                return ChartPointShape.PlotPointAccepted;
            return ChartPointShape.PlotPoint;
        }

        /// <summary>
        /// True when no point is visible, including when Points is empty.
        /// </summary>
        public bool ShowNoDataLabel => !Points.Cast<ChartPoint>().Any(p => p.Visible);

        /// <summary>
        /// Points are rebuilt first, then the no-data flag is raised, then the legend is updated
        /// from the new points.
        /// </summary>
        public void DisplaySamples(bool isCurveMarkersShown)
        {
            TryDisplaySamples(isCurveMarkersShown);
            RaisePropertyChanged(() => ShowNoDataLabel);
            UpdateLegend();
        }

        /// <summary>
        /// Restyles and re-evaluates visibility of the current points without recreating them, then
        /// refreshes the menu and the no-data flag.
        /// </summary>
        public void UpdateCurves()
        {
            foreach (var point in Points.Cast<ChartPoint>())
            {
                var series = point.Series;
                var hasMarker = IsCurveMarkersShown && series.AssignedCurveMarkerNames.Any();
                var isIncluded = series.AcceptanceState != AcceptanceState.Rejected;
                var value = _callback.ValueFor(series);
                var chartColor = _callback.ColorFor(value);
                point.Color = FindColor(chartColor, isIncluded);
                point.Shape = FindShape(isIncluded, hasMarker, point.Series.AcceptanceState == AcceptanceState.Accepted);
                point.Visible = IsSeriesVisible(point.Series);
            }

            UpdateChartContextMenu();
            RaisePropertyChanged(() => ShowNoDataLabel);
        }

        private void TryDisplaySamples(bool isCurveMarkersShown)
        {
            // Also true for an empty model, since All over no items is true. In that case Points
            // is cleared and the unit update and zoom are skipped.
            if (Model.VisibleAndHiddenSeriesModels.All(s => !FitExists(s)))
            {
                Points = new List<IChartPoint>();
                return;
            }

            UpdateUnits();
            Points = CreatePointCurves(isCurveMarkersShown).ToList();
            // Zooming runs after Points is replaced, so it sees the new data.
            ChartSettings.ZoomOutIfNotZoomed();
        }

        /// <summary>
        /// Returns null for points that are not ChartPoint.
        /// </summary>
        public static string GroupKeyOfChartPoint(IChartPoint chartPoint) =>
            (chartPoint as ChartPoint)?.Series.GroupKey;

        public static SeriesModel SeriesOfChartPoint(IChartPoint chartPoint) =>
            (chartPoint as ChartPoint)?.Series;

        /// <summary>
        /// A full rebuild is needed because label text is fixed when each ChartPoint is created.
        /// </summary>
        public void DataLabelSelectionChanged()
        {
            DisplaySamples(IsCurveMarkersShown);
        }

        abstract public void UpdateLegend();
        abstract protected void UpdateUnits();
        abstract protected Point? CreatePoint(int seriesNumber, SeriesModel model);
        abstract protected bool FitExists(SeriesModel seriesModel);
        abstract protected string CreateToolTip(SeriesModel series);
        abstract internal void UpdateChartCaption();

        #region IDisposable Support

        private bool _disposed;

        /// <summary>
        /// The _disposed guard makes repeat calls do nothing. Event handlers are removed only when
        /// disposing, but the flag and base call run either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                _curveMarkerAssignmentModel.MarkersUpdated -= OnMarkersUpdated;
                _curveMarkerAssignmentModel.ExcludeUpdated -= OnMarkersUpdated;
                _seriesSelection.SelectionChanged -= OnSelectionChanged;
            }

            _disposed = true;
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Visible, Color, Shape and Label raise change notifications, so restyling in place
        /// updates the chart. Series, Point, IsSelectable and Tooltip do not raise notifications
        /// when changed.
        /// </summary>
        internal class ChartPoint : PropertyChangedNotifier, IChartPoint
        {
            public SeriesModel Series { get; set; }
            public Point Point { get; set; }
            public bool IsSelectable { get; set; }
            public string Tooltip { get; set; }

            private bool _visible;

            public bool Visible
            {
                get => _visible;
                set => SetAndRaise(value, () => Visible, ref _visible);
            }

            private Brush _color;
            public Brush Color
            {
                get => _color;
                set => SetAndRaise(value, () => Color, ref _color);
            }

            private ChartPointShape _shape;

            public ChartPointShape Shape
            {
                get => _shape;
                set => SetAndRaise(value, () => Shape, ref _shape);
            }

            /// <summary>
            /// Starts from the shared NoLabel instance, so a point is never left with a null label.
            /// </summary>
            private IChartLabel _label = NoLabel.NoLabelInstance;

            public IChartLabel Label
            {
                get => _label;
                set => SetAndRaise(value, () => Label, ref _label);
            }
        }
    }
}
