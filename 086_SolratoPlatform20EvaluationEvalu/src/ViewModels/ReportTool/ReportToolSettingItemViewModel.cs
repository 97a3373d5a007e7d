/*
 * Builds the view model for one report-tool setting item. It wraps the item's chart groups, heat
 * maps, bin charts, tables and optional KD and on-off rate charts into selectable lists, one per
 * tab. Every child view model gets the same ConnectedProperties instance, so a change anywhere
 * runs its registered actions, one of which re-raises SelectAll here. CreateChartSettings turns
 * report chart data into axes, curves, points and boundary lines, and its thumbnail and export
 * flags decide which axis settings, labels and report points are used. The internal methods
 * rebuild thumbnails, charts and legends by index with export enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export.PresentationExport;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using ColorConverter = Solrato.Platform20.Evaluation.ReportToolBusiness.Models.ColorConverter;
using Point = System.Windows.Point;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ReportToolSettingItemViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Selection is kept in this shared model, not in a field here, so IsSelected always reads
        /// the model's current answer.
        /// </summary>
        private readonly IItemSelection _selectionModel;
        private readonly ReportToolSettingItem _item;
        /// <summary>
        /// Handed to every child view model built in the constructor; TriggerUpdate on it runs all
        /// actions registered through RegisterUpdateAction.
        /// </summary>
        private readonly ConnectedProperties _parentSelection;

        public bool IsLockable { get; }
        public bool IsLocked { get; }

        public bool IsSelected
        {
            get => _selectionModel.IsSelected(this);
            set
            {
                // Only true reaches the selection model; false does not deselect and only
                // re-raises the change so the binding rereads the model.
                if (value)
                {
                    _selectionModel.SelectItem(this);
                }

                RaisePropertyChanged(() => IsSelected);
            }
        }

        public string ItemName => _item.Name;

        public List<ReportToolTabItemViewModel> Tabs { get; }
        public ReportToolTabItemViewModel SelectedTab { get; set; }

        public bool? SelectAll
        {
            // AsBool turns the item's current selection state into a nullable bool, so the getter
            // can return null as a third state.
            get => _item.CurrentSelectionState().AsBool();
            set
            {
                // A null value from the binding is ignored, so the item's selection stays as it
                // is.
                if ( value==null )
                {
                    return;
                }

                if ( value.Value )
                {
                    _item.SelectAll();
                }
                else
                {
                    _item.DeselectAll();
                }
                // Notifies every registered listener, including the constructor's action that
                // raises SelectAll, so the checkbox and child lists refresh.
                _parentSelection.TriggerUpdate();
            }
        }

        public ReportToolSettingItemViewModel(IItemSelection selectionModel, ReportToolSettingItem item, ConnectedProperties parentSelection, bool isLockable, bool isLocked)
        {
            IsLockable = isLockable;
            IsLocked = isLocked;
            _selectionModel = selectionModel;
            _item = item;
            _parentSelection = parentSelection;
            // One thumbnail view model per group, built from the thumbnail axis variants
            // (thumbnail = true). The Charts tab below builds another set from the same groups
            // with full-size settings.
            var thumbnailImages = item.Groups.Select(g => new ReportToolSettingThumbnailViewModel(g, parentSelection, g.Group.Charts.Select(c => NamedChart(c, true)).ToList(), isLockable, isLocked)).ToList<ISelectable>();
            var charts = item.Groups.Select(g => new ReportToolSettingChartViewModel(g.ChartSettings, g.Group.MultiThumbnailCaption, parentSelection, g.Group.Charts.Select(c => NamedChart(c, false)).ToList(), isLockable, isLocked)).ToList<ISelectable>();
            // Groups without heat map settings are skipped, so this list can be shorter than
            // Groups or empty; bin charts below follow the same rule.
            var heatMaps = item.Groups.Select(g => g.HeatMapSettings).Where(t => t != null).Select(t => new SelectableImageViewModel(t, t.Image, parentSelection, isLockable, isLocked)).ToList<ISelectable>();
            var binCharts = item.Groups.Select(g => g.BinChartSettings).Where(t => t != null).Select(t => new SelectableImageViewModel(t, t.Image, parentSelection, isLockable, isLocked)).ToList<ISelectable>();

            // Column-count changes get their own ConnectedProperties, separate from the shared
            // parent selection, so they only resize the thumbnail grid.
            var selectColumnModel = new ConnectedProperties();
            var selectColumnCountModel = new SelectColumnCountViewModel(item, selectColumnModel, isLockable, isLocked);
            var thumbnailsSelection = new ReportItemSelectionListViewModel(thumbnailImages, parentSelection, item.ColumnCount, isLockable, isLocked, selectColumnCountModel);
            // Copies item.ColumnCount into the thumbnail list each time the column-count model
            // triggers, so the grid follows the item's current count.
            selectColumnModel.RegisterUpdateAction(() =>
            {
                thumbnailsSelection.ColumnCount = item.ColumnCount;
            });
            Tabs = new List<ReportToolTabItemViewModel>();
            Tabs.Add(new ReportToolTabItemViewModel("Thumbnails", thumbnailsSelection));
            Tabs.Add(new ReportToolTabItemViewModel("Charts", new ReportItemSelectionListViewModel(charts, parentSelection, 4, isLockable, isLocked)));
            // Both image tabs and one combined Tables tab are added when either list has content,
            // even if the other is empty. Otherwise each table gets its own tab named after it.
            // For example, with no images and two tables the tabs are Thumbnails, Charts, then one
            // per table.
            if (heatMaps.Any() || binCharts.Any())
            {
                Tabs.Add(new ReportToolTabItemViewModel("Heat maps", new ReportItemSelectionListViewModel(heatMaps, parentSelection, 2, isLockable, isLocked)));
                Tabs.Add(new ReportToolTabItemViewModel("Bin charts", new ReportItemSelectionListViewModel(binCharts, parentSelection, 2, isLockable, isLocked)));
                Tabs.Add(new ReportToolTabItemViewModel("Tables", new ItemTablesViewModel(item.Tables, parentSelection, isLockable, isLocked)));
            }
            else
            {
                foreach (var tableVm in item.Tables)
                {
                    Tabs.Add(new ReportToolTabItemViewModel(tableVm.Name, new ItemTablesViewModel(new List<ReportToolTable> { tableVm }, parentSelection, isLockable, isLocked)));
                }
            }
            if (item.HaveKdChart)
            {
                var kdChart = new ReportToolSettingChartViewModel(item.KdChart, parentSelection, item.KdChartModels.Select(c => NamedChart(c, false)).ToList(), isLockable, isLocked);
                Tabs.Add(new ReportToolTabItemViewModel("KD chart", new ReportItemSelectionListViewModel(new List<ISelectable> { kdChart }, parentSelection, 4, isLockable, isLocked)));
            }
            if (item.HaveOnOffRateChart)
            {
                var onOffRateChart = new ReportToolSettingChartViewModel(item.OnOffRateChart, parentSelection, item.OnOffRateChartModels.Select(c => NamedChart(c, false)).ToList(), isLockable, isLocked);
                Tabs.Add(new ReportToolTabItemViewModel("On-off rate chart", new ReportItemSelectionListViewModel(new List<ISelectable> { onOffRateChart }, parentSelection, 4, isLockable, isLocked)));
            }
            // Tabs always starts with Thumbnails and Charts, so the first tab is never null here.
            SelectedTab = Tabs.FirstOrDefault();
            // Registered last, after all children exist, so any update through the shared
            // selection re-raises SelectAll.
            _parentSelection.RegisterUpdateAction(() =>
            {
                RaisePropertyChanged(()=>SelectAll);
            });
        }

        private NamedChartViewModel NamedChart(ReportChart c, bool thumbnail, bool export = false)
        {
            var chartViewModel = CreateChartSettings(c, thumbnail, export);
            return new NamedChartViewModel(c, chartViewModel, thumbnail);
        }

        private ThumbnailChartViewModel CreateChartSettings(ReportChart chart, bool thumbnail, bool export = false)
        {
            var vm = new ThumbnailChartViewModel();
            // Range and scale come from the thumbnail axis variant when thumbnail is true, but
            // ConfigureAxis below always reads the full-size settings for label and tick format.
            InitAxis(vm.XAxis, thumbnail? chart.XAxisSettingThumbnail : chart.XAxisSetting, export, thumbnail);
            InitAxis(vm.YAxis, thumbnail ? chart.YAxisSettingThumbnail : chart.YAxisSetting, export, thumbnail);
            // Runs after InitAxis, so for non-thumbnails its label write replaces any text
            // InitAxis set.
            ConfigureAxis(vm.XAxis, chart.XAxisSetting, thumbnail);
            ConfigureAxis(vm.YAxis, chart.YAxisSetting, thumbnail);

            switch (chart.ChartType)
            {
                case ReportChartType.Line:
                    chart.Curves.ForEach(c => AddCurve(vm, c, thumbnail, export));
                    break;
                case ReportChartType.Scatter:
                    // Each scatter curve becomes a single point. The shape uses the affinity mode
                    // only when the item's thumbnail mode is Plots.
                    vm.LeftPoints = chart.Curves.Select(c => CreateReportToolChartPoint(c, thumbnail, export, _item.KineticsAffinityThumbnailMode == KineticsAffinityThumbnailMode.Plots, false)).ToList<IChartPoint>();
                    // The right axis and its points are built only when the chart activates it;
                    // otherwise RightAxis keeps its defaults and IsRightPointsVisible is not set
                    // here.
                    if (chart.YRightAxisIsActive)
                    {
                        vm.IsRightPointsVisible = true;
                        InitAxis(vm.RightAxis, chart.YRightAxisSetting, export, thumbnail);
                        vm.RightPoints = chart.Curves.Select(c => CreateReportToolChartPoint(c, thumbnail, export, _item.KineticsAffinityThumbnailMode == KineticsAffinityThumbnailMode.Plots, true)).ToList<IChartPoint>();
                    }
                    break;
            }

            // Fitted curves are added for every chart type, after the line curves or scatter
            // points.
            chart.FittedCurves.ForEach(c => AddCurve(vm, c, thumbnail, export));

            // Called after all curves and points are in place, so the zoom covers the complete
            // data.
            vm.Zooming.ZoomOutToShowMax();

            if (chart.BoundaryLinesVisible)
            {
                // Each boundary line's web colour string becomes a WPF brush; lines are ignored
                // entirely when BoundaryLinesVisible is false.
                vm.BoundaryLines = chart.BoundaryLines.Select(l => new ReportToolBoundaryLine(l.Position, ColorConverter.WpfBrushFromWeb(l.ColorRgb), l.Horizontal, l.Tooltip, l.DashStyles)).ToList<IChartBoundary>();
            }

            return vm;
        }

        private static ReportToolChartPoint CreateReportToolChartPoint(ReportCurve c, bool thumbnail, bool export, bool isAffinityItem, bool rightAxis)
        {
            // A data label is shown only for full-size export and only when the curve has a
            // non-empty label.
            var chartPointLabel = !thumbnail && export && !string.IsNullOrEmpty(c.DataLabel) ? c.DataLabel : null;
            // Only index 0 of the value arrays is used, so each curve must hold at least one X
            // value and one Y (or right-axis Y) value.
            var position = new Point(c.XValues[0], rightAxis ? c.YRightValues[0] : c.YValues[0]);
            var shape = PointShapeResolver.ShapeForCurve(c, isAffinityItem, rightAxis);
            var fill = PointShapeResolver.BrushForCurve(c);
            return new ReportToolChartPoint(position, fill, shape, chartPointLabel, null);
        }

        private void AddCurve(ThumbnailChartViewModel vm, ReportCurve c, bool thumbnail, bool export)
        {
            // Only ReportCurveRun instances can be marked excluded; any other curve type is added
            // as included.
            vm.XyCurves.Add(new XyCurve(c, (c as ReportCurveRun)?.IsExcluded == true));
            if (c is ReportCurveRun curve)
            {
                if (export && !thumbnail && curve.IsReportPointsVisible)
                {
                    // Each report-enabled curve appends its report points, so when several curves
                    // qualify, the report points of all of them are kept.
                    vm.ReportPoints = (vm.ReportPoints ?? new List<IChartReportPoint>()).Concat(curve.ReportPoints.Select(p => new ReportToolReportPointCurve
                    {
                        Label = p.Label,
                        LabelVisible = curve.IsReportPointLabelsVisible,
                        Color = ColorConverter.WpfBrushFromWeb(p.ColorRgb),
                        StartPoint = new Point(p.StartPointX, p.StartPointY),
                        CenterPoint = new Point(p.CenterPointX, p.CenterPointY),
                        EndPoint = new Point(p.EndPointX, p.EndPointY)
                    })).ToList<IChartReportPoint>();
                }

                if (curve is ReportCurveRunSensorgram sensogram)
                {
                    // Injection markers are added to the left points only in full-size export with
                    // injections visible.
                    if (export && !thumbnail && sensogram.IsInjectionsVisible)
                    {
                        vm.LeftPoints.AddRange(sensogram.Injections.Select(p => new ReportToolChartPoint(p)));
                    }

                    // The epitope binning point is added whatever the export and thumbnail flags
                    // are, and it gets only its three positions, with no label or colour.
                    if (sensogram.EpitopeBinning != null)
                    {
                        vm.ReportPoints.Add(new ReportToolReportPointCurve
                        {
                            StartPoint = new Point(sensogram.EpitopeBinning.StartPointX, sensogram.EpitopeBinning.StartPointY),
                            CenterPoint = new Point(sensogram.EpitopeBinning.CenterPointX, sensogram.EpitopeBinning.CenterPointY),
                            EndPoint = new Point(sensogram.EpitopeBinning.EndPointX, sensogram.EpitopeBinning.EndPointY)
                        });
                    }
                }
            }
        }

        private void InitAxis(ChartAxisViewModel axis, ReportAxisSetting settings, bool chartExport, bool thumbnail)
        {
            // Axis title and unit are set only for full-size export; thumbnails and on-screen
            // charts keep whatever text ConfigureAxis gives them.
            if (!thumbnail && chartExport)
            {
                axis.Text = settings.Label;
                axis.Unit = settings.Unit;
            }

            axis.IsLogarithmic = settings.IsLogarithmic;
            axis.IsAutoScale = settings.IsAutoScale;
            // Manual limits are passed even when auto scale is on, so they are already in place if
            // auto scale is switched off.
            axis.SetManualMinMax(settings.MinimumManual, settings.MaximumManual);
            axis.Visible = true;
        }

        /// <summary>
        /// Builds a fresh thumbnail view model with export enabled, unlike the one made in the
        /// constructor, which uses export = false.
        /// </summary>
        internal ReportToolSettingThumbnailViewModel ThumbnailImageViewModel(int groupIndex)
        {
            return new ReportToolSettingThumbnailViewModel(_item.Groups[groupIndex], _parentSelection, _item.Groups[groupIndex].Group.Charts.Select(c => NamedChart(c, true, true)).ToList(), IsLockable, IsLocked);
        }

        /// <summary>
        /// The flags are checked in order: on-off rate wins over KD. For either of them groupIndex
        /// is ignored and chartIndex indexes that chart's own model list.
        /// </summary>
        internal object ChartViewModel(int groupIndex, int chartIndex, bool isOnOffRateChart, bool isKdChart)
        {
            if (isOnOffRateChart)
            {
                return OnOffRateImage(chartIndex);
            }

            if (isKdChart)
            {
                return KdImage(chartIndex);
            }

            return ChartImage(groupIndex, chartIndex);
        }

        private object ChartImage(int groupIndex, int chartIndex)
        {
            var group = _item.Groups[groupIndex];
            var chart = group.Group.Charts[chartIndex];
            return CreateChartSettings(chart, false, true);
        }        
        
        private void ConfigureAxis(ChartAxisViewModel axis, ReportAxisSetting settings, bool thumbnail)
        {
            if (!thumbnail)
            {
                axis.Text = settings.Label;
            }
     
            // Float and any unlisted format leave the axis's existing tick label provider
            // unchanged.
            switch (settings.TickLabelFormat)
            {

                case ReportAxisTickLabelFormat.NoLabels:
                    axis.MajorTickLabelProvider = new NoTickLabels();
                    break;
                case ReportAxisTickLabelFormat.Integer:
                    axis.MajorTickLabelProvider = new IntegerMajorTickLabelProvider();
                    break;
                case ReportAxisTickLabelFormat.Scientific:
                    axis.MajorTickLabelProvider = new ScientificTickLabelProvider();
                    break;
                case ReportAxisTickLabelFormat.Float:
                default:
                    break;
            }
        }
        
        private object OnOffRateImage(int chartIndex)
        {
            var chart = _item.OnOffRateChartModels[chartIndex];
            return CreateChartSettings(chart, false, true);
        }
        private object KdImage(int chartIndex)
        {
            var chart = _item.KdChartModels[chartIndex];
            return CreateChartSettings(chart, false, true);
        }

        /// <summary>
        /// Uses the same flag priority as ChartViewModel to pick which chart's legend box to lay
        /// out.
        /// </summary>
        internal (object viewModel, int viewHeight) LegendViewModel(int width, int groupIndex, int chartIndex, bool isOnOffRateChart, bool isKdChart)
        {
            if (isOnOffRateChart)
            {
                return LegendBoxViewModel(width, _item.OnOffRateChartModels[chartIndex].LegendBox);
            }

            if (isKdChart)
            {
                return LegendBoxViewModel(width, _item.KdChartModels[chartIndex].LegendBox);
            }

            return LegendBoxViewModel(width, _item.Groups[groupIndex].Group.Charts[chartIndex].LegendBox);
        }

        private (object viewModel, int viewHeight) LegendBoxViewModel(int width, ReportLegendBox legendBox)
        {
            var legends = legendBox.Legends.Select(l => new ReportChartLegendItem(l.Text, ColorConverter.ColorFromWeb(l.ColorRgb))).ToList();
            // A legend box with no legends gives a maximum width of 0.
            var maximumItemWidth = legendBox.Legends.Select(l => this.MeasureWidth(l.Text, "Arial", 12)).DefaultIfEmpty(0f).Max();
            // Columns fit the width with 15 extra units per item, clamped between 1 and the legend
            // count. For example, width 400 with widest text 85 gives 400 / 100 = 4 columns; 10
            // legends then need ceil(10 / 4) = 3 rows and a height of (3 + 1) * 20 = 80.
            var columns = Math.Max(1, Math.Min(legends.Count, Math.Max(1, (int)(width / (maximumItemWidth + 15)))));
            var rowCount = (int)Math.Ceiling(legendBox.Legends.Count / (float)columns);
            // The height counts one 20-unit row more than the legend rows, and the title is shown
            // after the fixed prefix.
            return new ValueTuple<object, int>(new ReportChartLegendViewModel("Color by : " + legendBox.Title, columns, legends), (rowCount + 1) * 20);
        }
        /// <summary>
        /// A single 1x1 bitmap's Graphics is shared by every instance, since MeasureString needs a
        /// Graphics object but no visible surface.
        /// </summary>
        private static readonly Graphics FakeGraphicsForMeasurements =  Graphics.FromImage(new Bitmap(1, 1));

        /// <summary>
        /// Measures the text as drawn in the given font, which LegendBoxViewModel uses to size
        /// legend columns.
        /// </summary>
        private float MeasureWidth(string text, string fontName, int fontSize)
        {
            var f = new Font(fontName, fontSize);
            return FakeGraphicsForMeasurements.MeasureString(text, f).Width;
        }
    }    
}
