/*
 * Builds the view model for one report item in the report settings screen, turning the item's
 * groups, tables and optional KD and on-off rate charts into a list of tabs of selectable entries.
 * The constructor wraps every entry in a view model tied to the shared parent ConnectedProperties,
 * so that changing any selection can refresh the item's tri-state SelectAll. Chart view models
 * come from CreateChartSettings, which copies axis, curve, point and boundary settings from the
 * report chart model; its thumbnail and export flags decide which labels and extras appear. The
 * internal methods rebuild single thumbnails, charts and legends by index for export, with the
 * export flag set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export.PresentationExport;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    /// <summary>
    /// ViewModel for a report item
    /// </summary>
    public class ReportToolSettingItemViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Decides IsSelected; the setter only ever asks it to select this item, never to deselect.
        /// </summary>
        private readonly IItemSelection _selectionModel;
        private readonly ReportToolSettingItem _item;
        /// <summary>
        /// Shared with every child view model; SelectAll calls TriggerUpdate on it, and the
        /// constructor registers an action on it that re-raises SelectAll.
        /// </summary>
        private readonly ConnectedProperties _parentSelection;

        /// <summary>
        /// Whether the item is lockable, i.e. it can be disabled.
        /// </summary>
        public bool IsLockable { get; }


        /// <summary>
        /// Whether the item is locked, i.e. it is disabled.
        /// </summary>
        public bool IsLocked { get; }

        /// <summary>
        /// Whether the item has any selectable items for the printout.
        /// </summary>
        public bool HasSelectableItems { get; }

        /// <summary>
        /// Whether the item is selected
        /// </summary>
        public bool IsSelected
        {
            get { return _selectionModel.IsSelected(this); }
            // Setting false makes no call on the selection model; it only raises the change
            // notification so the view re-reads the state from the model.
            set
            {
                if (value)
                {
                    _selectionModel.SelectItem(this);
                }
                RaisePropertyChanged(() => IsSelected);
            }
        }

        /// <summary>
        /// The name of the item
        /// </summary>
        public string ItemName => _item.Name;

        /// <summary>
        /// The tabs of the item.
        /// </summary>
        public List<ReportToolTabItemViewModel> Tabs { get; }

        /// <summary>
        /// The selected tab of the item.
        /// </summary>
        public ReportToolTabItemViewModel SelectedTab { get; set; }

        /// <summary>
        /// Whether all items are selected.
        /// </summary>
        public bool? SelectAll
        {
            get { return _item.CurrentSelectionState().AsBool(); }
            // A null value, the indeterminate state of a checkbox, is ignored, so the user can
            // only move the item to all-selected or all-deselected. After the change the shared
            // object is triggered so that every view model bound to it can refresh.
            set
            {
                if (!value.HasValue)
                {
                    return;
                }
                if (value.Value)
                {
                    _item.SelectAll();
                }
                else
                {
                    _item.DeselectAll();
                }
                _parentSelection.TriggerUpdate();
            }
        }

        /// <summary>
        /// Creates the view model for a report item
        /// </summary>
        /// <param name="selectionModel">The selection model to use</param>
        /// <param name="item">The underlying item</param>
        /// <param name="parentSelection">The parent selection.</param>
        /// <param name="isLockable"> Whether the item is lockable, i.e. it can be disabled.</param>
        /// <param name="isLocked"> Whether the item is locked, i.e. it is disabled.</param>
        public ReportToolSettingItemViewModel(IItemSelection selectionModel, ReportToolSettingItem item, ConnectedProperties parentSelection, bool isLockable, bool isLocked)
        {
            // All four of these must be set before the child view models are built, because the
            // tabs and HasSelectableItems depend on them.
            HasSelectableItems = false;
            IsLockable = isLockable;
            IsLocked = isLocked;
            _selectionModel = selectionModel;
            _item = item;
            _parentSelection = parentSelection;
            
            // Each list is built once with ToList, so the Any checks below and the tabs look at
            // the same instances. Thumbnails only cover groups that have thumbnail settings, while
            // charts hold one entry for every group.
            var thumbnails = GetThumbnails(item, parentSelection, isLockable, isLocked).ToList<ISelectable>();
            var charts = GetCharts(item, parentSelection, isLockable, isLocked).ToList<ISelectable>();
            // Heat maps and bin charts only appear for groups whose settings are not null; each
            // becomes an image view model over that settings object's Image.
            var heatMaps = item.Groups
                               .Select(g => g.HeatMapSettings)
                               .Where(t => t != null)
                               .Select(t => new SelectableImageViewModel(t, t.Image, parentSelection, isLockable, isLocked)).ToList<ISelectable>();
            var binCharts = item.Groups
                                .Select(g => g.BinChartSettings)
                                .Where(t => t != null)
                                .Select(t => new SelectableImageViewModel(t, t.Image, parentSelection, isLockable, isLocked)).ToList<ISelectable>();

            // Only thumbnails, charts, heat maps and bin charts count here; tables and KD or
            // on-off rate charts never make this flag true.
            if (thumbnails.Any() || charts.Any() || heatMaps.Any() || binCharts.Any())
            {
                HasSelectableItems = true;
            }

            // A separate ConnectedProperties links the column count selector to the thumbnail
            // list. When it updates, the list takes its column count from item.ColumnCount, which
            // the selector is expected to have changed.
            var columnCountSelection = new ConnectedProperties();
            var columnViewModel = new SelectColumnCountViewModel(item, columnCountSelection, isLockable, isLocked);
            var thumbnailsSelection = new ReportItemSelectionListViewModel(thumbnails, parentSelection, item.ColumnCount, isLockable, isLocked, columnViewModel);
            columnCountSelection.RegisterUpdateAction(
                () => { thumbnailsSelection.ColumnCount = item.ColumnCount; });
            Tabs = new List<ReportToolTabItemViewModel>();
            // The Thumbnails and Charts tabs are always added, even when empty, so Tabs is never
            // empty. Charts use a fixed 4 columns.
            Tabs.Add(new ReportToolTabItemViewModel("Thumbnails", thumbnailsSelection));
            Tabs.Add(new ReportToolTabItemViewModel("Charts",
                new ReportItemSelectionListViewModel(charts, parentSelection, 4, isLockable, isLocked)));

            // When either heat maps or bin charts exist, the heat map and bin chart tabs are both
            // added even if one is empty, along with one Tables tab holding all tables. Otherwise
            // every table gets its own tab named after it; with no tables, no table tab is added
            // at all.
            if (heatMaps.Any() || binCharts.Any())
            {
                Tabs.Add(new ReportToolTabItemViewModel("Heat maps",
                    new ReportItemSelectionListViewModel(heatMaps, parentSelection, 2, isLockable, isLocked)));
                Tabs.Add(new ReportToolTabItemViewModel("Bin charts",
                    new ReportItemSelectionListViewModel(binCharts, parentSelection, 2, isLockable, isLocked)));
                Tabs.Add(new ReportToolTabItemViewModel("Tables",
                    new ItemTablesViewModel(item.Tables, parentSelection, isLockable, isLocked)));
            }
            else
            {
                foreach (var chart in item.Tables)
                {
                    Tabs.Add(new ReportToolTabItemViewModel(chart.Name,
                    new ItemTablesViewModel(new List<ReportToolTable> { chart }, parentSelection, isLockable, isLocked)));
                }
            }

            // Optional tab holding one chart view model, whose chart list is built from every KD
            // chart model without thumbnail or export flags.
            if (item.HaveKdChart)
            {
                var chartViewModel = new ReportToolSettingChartViewModel(item.KdChart, parentSelection,
                    item.KdChartModels.Select(c => NamedChart(c)).ToList(),
                    isLockable, isLocked);
                Tabs.Add(new ReportToolTabItemViewModel("KD chart",
                    new ReportItemSelectionListViewModel(new List<ISelectable> { chartViewModel }, parentSelection, 4, isLockable, isLocked)));
            }

            // Works the same way as the KD chart tab, using the on-off rate chart and its models.
            if (item.HaveOnOffRateChart)
            {
                var chartViewModel = new ReportToolSettingChartViewModel(item.OnOffRateChart, parentSelection,
                    item.OnOffRateChartModels.Select(c => NamedChart(c)).ToList(),
                    isLockable, isLocked);
                Tabs.Add(new ReportToolTabItemViewModel("On-off rate chart",
                    new ReportItemSelectionListViewModel(new List<ISelectable> { chartViewModel }, parentSelection, 4, isLockable, isLocked)));
            }

            // Thumbnails is always the first tab, so this never yields null.
            SelectedTab = Tabs.FirstOrDefault();

            // Registered last, after all children exist, so any selection change reported through
            // the shared object re-raises SelectAll and the header checkbox recomputes its state.
            _parentSelection.RegisterUpdateAction(() => RaisePropertyChanged(() => SelectAll));
        }

        /// <summary>
        /// Lazy query, materialized by the constructor. Thumbnail charts are built with export
        /// false, so axis labels, data labels and injections are left out.
        /// </summary>
        private IEnumerable<ReportToolSettingThumbnailViewModel> GetThumbnails(ReportToolSettingItem item, ConnectedProperties parentSelection, bool isLockable, bool isLocked)
        {
            return item.Groups.Select(g =>
                    new ReportToolSettingThumbnailViewModel(g, parentSelection,
                        GetThumbnailCharts(g, item.KineticsAffinityThumbnailMode, false), isLockable, isLocked))
                .Where(x => x.ThumbnailSettings.Any());
        }

        /// <summary>
        /// Picks the charts for one group by the item's thumbnail mode: None keeps every chart,
        /// Sensorgrams only line charts, Plots only scatter charts. An undefined enum value throws.
        /// Each chart is built in thumbnail mode, which takes axis ranges from the thumbnail axis
        /// settings.
        /// </summary>
        private List<NamedChartViewModel> GetThumbnailCharts(ReportToolGroupSettings groupSettings, KineticsAffinityThumbnailMode kineticsAffinityThumbnailMode, bool export)
        {
            IEnumerable<ReportChart> charts;
            switch (kineticsAffinityThumbnailMode)
            {
                case KineticsAffinityThumbnailMode.None:
                    charts = groupSettings.Group.Charts;
                    break;
                case KineticsAffinityThumbnailMode.Sensorgrams:
                    charts = groupSettings.Group.Charts.Where(c => c.ChartType == ReportChartType.Line);
                    break;
                case KineticsAffinityThumbnailMode.Plots:
                    charts = groupSettings.Group.Charts.Where(c => c.ChartType == ReportChartType.Scatter);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(kineticsAffinityThumbnailMode),
                        kineticsAffinityThumbnailMode, null);
            }

            return charts.Select(
                c => NamedChart(c, true, export)).ToList();
        }

        /// <summary>
        /// One chart view model per group, with nothing filtered out; the caption comes from the
        /// group's MultiThumbnailCaption.
        /// </summary>
        private IEnumerable<ReportToolSettingChartViewModel> GetCharts(ReportToolSettingItem item, ConnectedProperties parentSelection, bool isLockable, bool isLocked)
        {
            return item.Groups.Select(
                g => new ReportToolSettingChartViewModel(g.ChartSettings, g.Group.MultiThumbnailCaption, parentSelection,
                    GetChartsChart(g), isLockable, isLocked)
                );
        }

        /// <summary>
        /// Leaves out charts marked UseAsThumbnailOnly, and builds the rest in full, non-thumbnail,
        /// non-export mode.
        /// </summary>
        private List<NamedChartViewModel> GetChartsChart(ReportToolGroupSettings groupSettings)
        {
            return
                groupSettings.Group.Charts.Where(c => !c.UseAsThumbnailOnly)
                    .Select(c => NamedChart(c))
                    .ToList();
        }

        /// <summary>
        /// Pairs a report chart with a freshly built chart view model; the thumbnail flag is passed
        /// on to both.
        /// </summary>
        private NamedChartViewModel NamedChart(ReportChart c, bool thumbnail = false, bool export = false)
        {
            return new NamedChartViewModel(c,
                CreateChartSettings(c, thumbnail, export),
                thumbnail);
        }

        /// <summary>
        /// InitAxis takes range and scale from the thumbnail axis settings in thumbnail mode, but
        /// ConfigureAxis always reads the regular axis settings for the tick format. Because
        /// ConfigureAxis runs second, its label overrides the one InitAxis set whenever thumbnail
        /// is false.
        /// </summary>
        private ThumbnailChartViewModel CreateChartSettings(ReportChart chart, bool thumbnail, bool export = false)
        {
            var vm = new ThumbnailChartViewModel();
            InitAxis(vm.XAxis, (thumbnail ? chart.XAxisSettingThumbnail : chart.XAxisSetting), export, thumbnail);
            InitAxis(vm.YAxis, (thumbnail ? chart.YAxisSettingThumbnail : chart.YAxisSetting), export, thumbnail);
            ConfigureAxis(vm.XAxis, chart.XAxisSetting, thumbnail);
            ConfigureAxis(vm.YAxis, chart.YAxisSetting, thumbnail);
            // Read from the owning item rather than the chart, and passed to the shape resolver as
            // its affinity flag.
            var isKineticsAffinityThumbnailAsPlots = _item.KineticsAffinityThumbnailMode == KineticsAffinityThumbnailMode.Plots;

            // Line charts add one curve per report curve. Scatter charts add one point per curve,
            // from each curve's first X and Y value. Any other chart type gets only its fitted
            // curves below.
            switch (chart.ChartType)
            {
                case ReportChartType.Line:
                    chart.Curves.ForEach(c => AddCurve(vm, c, thumbnail, export));
                    break;
                case ReportChartType.Scatter:
                    vm.LeftPoints = chart.Curves.Select(c => CreateReportToolChartPoint(c, thumbnail, export, isKineticsAffinityThumbnailAsPlots, false)).ToList<IChartPoint>();
                    // With an active right axis, each curve gives a second point from its first
                    // YRightValues entry, plotted against the right axis; that axis gets the same
                    // InitAxis treatment but no tick format.
                    if (chart.YRightAxisIsActive)
                    {
                        vm.IsRightPointsVisible = true;
                        InitAxis(vm.RightAxis, chart.YRightAxisSetting, export, thumbnail);
                        vm.RightPoints = chart.Curves.Select(c => CreateReportToolChartPoint(c, thumbnail, export, isKineticsAffinityThumbnailAsPlots, true)).ToList<IChartPoint>();
                    }

                    break;
                default:
                    break;
            }

            // Fitted curves are added for every chart type, after the line or scatter data.
            chart.FittedCurves.ForEach(c => AddCurve(vm, c, thumbnail, export));
            // Runs once all curves and points are in place.
            vm.Zooming.ZoomOutToShowMax();
            if (chart.BoundaryLinesVisible)
            {
                // Only done when the chart marks boundary lines as visible; each color is
                // converted from its web string to a WPF brush.
                vm.BoundaryLines = chart.BoundaryLines.Select(l =>
                    (IChartBoundary)new ReportToolBoundaryLine(l.Position, ColorConverter.WpfBrushFromWeb(l.ColorRgb), l.Horizontal, l.Tooltip, l.DashStyles)).ToList();
            }
            return vm;
        }

        /// <summary>
        /// Each curve becomes a single point, so XValues and the chosen Y array must hold at least
        /// one value. A data label is only set for a full export (export true, thumbnail false) and
        /// only if it is not empty; otherwise it is null.
        /// </summary>
        private static ReportToolChartPoint CreateReportToolChartPoint(ReportCurve c, bool thumbnail, bool export, bool isAffinityItem, bool rightAxis)
        {
            var label = !thumbnail && export && !string.IsNullOrEmpty(c.DataLabel) ? c.DataLabel : null;
            var point = new Point(c.XValues[0], rightAxis ? c.YRightValues[0] : c.YValues[0]);
            var shape = PointShapeResolver.ShapeForCurve(c, isAffinityItem, rightAxis);
            var color = PointShapeResolver.BrushForCurve(c);
            return new ReportToolChartPoint(point, color, shape, label, null);
        }

        /// <summary>
        /// Only ReportCurveRun curves carry an excluded flag; any other curve is added as not
        /// excluded and gets none of the extras below.
        /// </summary>
        private void AddCurve(ThumbnailChartViewModel vm, ReportCurve c, bool thumbnail, bool export)
        {
            vm.XyCurves.Add(
                new XyCurve(c, (c as ReportCurveRun)?.IsExcluded ?? false)
            );
            if (c is ReportCurveRun curve)
            {
                // Report points show either when the curve has them and the item is a kinetics
                // affinity item, whatever the mode, or in a full export when the curve marks them
                // as visible. For example, a thumbnail of a kinetics affinity item still shows
                // them when ReportPoints is not null.
                bool showReportPoints = (curve.ReportPoints != null && _item.IsKineticsAffinity()) || (export && !thumbnail && curve.IsReportPointsVisible);
                if (showReportPoints)
                {
                    var reportPoints = curve.ReportPoints
                        .Select(p => new ReportToolReportPointCurve
                        {
                            Label = p.Label,
                            LabelVisible = curve.IsReportPointLabelsVisible,
                            Color = ColorConverter.WpfBrushFromWeb(p.ColorRgb),
                            StartPoint = new Point(p.StartPointX, p.StartPointY),
                            CenterPoint = new Point(p.CenterPointX, p.CenterPointY),
                            EndPoint = new Point(p.EndPointX, p.EndPointY)
                        })
                        .ToList<IChartReportPoint>();
                    // Added one by one onto the chart view model's existing ReportPoints
                    // collection.
                    foreach (var reportPoint in reportPoints)
                    {
                        vm.ReportPoints.Add(reportPoint);
                    }
                }

                if (curve is ReportCurveRunSensorgram sensorgram)
                {
                    // Injection markers are added to LeftPoints only in a full export and only
                    // when the sensorgram shows them.
                    if (export && !thumbnail && sensorgram.IsInjectionsVisible)
                    {
                        vm.LeftPoints.AddRange(
                            sensorgram.Injections.Select(p => new ReportToolChartPoint(p)));
                    }

                    // The epitope binning marker is added in every mode whenever present, as a
                    // report point with no label or color set.
                    if (sensorgram.EpitopeBinning != null)
                    {
                        vm.ReportPoints.Add(new ReportToolReportPointCurve
                        {
                            StartPoint = new Point(sensorgram.EpitopeBinning.StartPointX, sensorgram.EpitopeBinning.StartPointY),
                            CenterPoint = new Point(sensorgram.EpitopeBinning.CenterPointX, sensorgram.EpitopeBinning.CenterPointY),
                            EndPoint = new Point(sensorgram.EpitopeBinning.EndPointX, sensorgram.EpitopeBinning.EndPointY)
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Label and unit are only copied in a full export. Log scale, auto scale and the manual
        /// minimum and maximum are always copied, and the axis is always made visible.
        /// </summary>
        private void InitAxis(ChartAxisViewModel axis, ReportAxisSetting settings, bool chartExport, bool thumbnail)
        {
            if (!thumbnail && chartExport)
            {
                axis.Text = settings.Label;
                axis.Unit = settings.Unit;
            }
            axis.IsLogarithmic = settings.IsLogarithmic;
            axis.IsAutoScale = settings.IsAutoScale;
            axis.SetManualMinMax(settings.MinimumManual, settings.MaximumManual);
            axis.Visible = true;
        }

        /// <summary>
        /// Creates the view model for the selection image of a certain group.
        /// </summary>
        /// <param name="groupIndex">The index of the group.</param>
        /// <returns>The view model.</returns>
        internal ReportToolSettingThumbnailViewModel ThumbnailImageViewModel(int groupIndex)
        {
            // Same as a thumbnail in the settings view, but with export true. groupIndex indexes
            // Groups directly, so it must be in range, and the result is not filtered on
            // ThumbnailSettings.
            return new ReportToolSettingThumbnailViewModel(_item.Groups[groupIndex],
                _parentSelection,
                GetThumbnailCharts(_item.Groups[groupIndex], _item.KineticsAffinityThumbnailMode, true),
                IsLockable, IsLocked);
        }

        /// <summary>
        /// Creates the view for the selection image of a certain group.
        /// </summary>
        /// <param name="groupIndex">The index of the group.</param>
        /// <param name="chartIndex">The index of the chart.</param>
        /// <param name="isOnOffRateChart">Whether the item is an on-off-rate chart</param>
        /// <param name="isKdChart">Whether this item is a Kd chart.</param>
        /// <returns>The view.</returns>
        internal object ChartViewModel(int groupIndex, int chartIndex, bool isOnOffRateChart, bool isKdChart)
        {
            // The on-off rate flag is checked before the KD flag. In both cases groupIndex is
            // ignored, and chartIndex indexes that chart's model list instead of a group's charts.
            if (isOnOffRateChart)
            {
                return OnOffRateImage(chartIndex);
            }
            if(isKdChart)
            {
                return KdImage(chartIndex);
            }
            else return ChartImage(groupIndex, chartIndex);
        }

        private object ChartImage(int groupIndex, int chartIndex)
        {
            // Built as a full export chart: not thumbnail, export true, so labels and injections
            // are included.
            var chart = _item.Groups[groupIndex].Group.Charts[chartIndex];
            return CreateChartSettings(chart, false, true);
        }

        private void ConfigureAxis(ChartAxisViewModel axis, ReportAxisSetting settings, bool thumbnail)
        {
            if (!thumbnail)
            {
                axis.Text = settings.Label;
            }

            // Float leaves the axis's current tick label provider in place. An undefined format
            // returns without change, which here has the same effect as break.
            switch (settings.TickLabelFormat)
            {
                case ReportAxisTickLabelFormat.NoLabels:
                    axis.MajorTickLabelProvider = new NoTickLabels();
                    break;
                case ReportAxisTickLabelFormat.Float:
                    break;
                case ReportAxisTickLabelFormat.Integer:
                    axis.MajorTickLabelProvider = new IntegerMajorTickLabelProvider();
                    break;
                case ReportAxisTickLabelFormat.Scientific:
                    axis.MajorTickLabelProvider = new ScientificTickLabelProvider();
                    break;
                default:
                    return;
            }
        }

        private object OnOffRateImage(int chartIndex)
        {
            // chartIndex must be within OnOffRateChartModels; the chart is built as a full export
            // chart.
            var chart = _item.OnOffRateChartModels[chartIndex];
            return CreateChartSettings(chart, false, true);
        }

        private object KdImage(int chartIndex)
        {
            // chartIndex must be within KdChartModels; the chart is built as a full export chart.
            var chart = _item.KdChartModels[chartIndex];
            return CreateChartSettings(chart, false, true);
        }

        /// <summary>
        /// One static GDI+ graphics from a 1x1 bitmap, shared by all instances, used only to
        /// measure legend text.
        /// </summary>
        private static readonly System.Drawing.Graphics FakeGraphicsForMeasurements = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1, 1));

        /// <summary>
        /// Creates the view for the legend chart of a certain group.
        /// </summary>
        /// <param name="width">The width for the legend box.</param>
        /// <param name="groupIndex">The index of the group.</param>
        /// <param name="chartIndex">The index of the chart.</param>
        /// <param name="isOnOffRateChart">Whether the item is an on-off-rate chart</param>
        /// <param name="isKdChart">Whether this item is a Kd chart.</param>
        /// <returns>The view with the needed height for the legend.</returns>
        internal (object, int) LegendViewModel(int width, int groupIndex, int chartIndex, bool isOnOffRateChart, bool isKdChart)
        {
            // Uses the same precedence as ChartViewModel: on-off rate first, then KD, and only
            // otherwise the group chart at groupIndex.
            if (isOnOffRateChart)
            {
                return LegendBoxViewModel(width, _item.OnOffRateChartModels[chartIndex].LegendBox);
            }
            if(isKdChart)
            {
                return LegendBoxViewModel(width, _item.KdChartModels[chartIndex].LegendBox);
            }
            return LegendBoxViewModel(width, _item.Groups[groupIndex].Group.Charts[chartIndex].LegendBox);
        }

        private (object, int) LegendBoxViewModel(int width, ReportLegendBox legendBox)
        {
            // Legend colors are converted to WPF colors, not brushes as for boundary lines.
            var legendItems = legendBox.Legends.Select(
                l => new ReportChartLegendItem(
                    l.Text,
                    ColorConverter.ColorFromWeb(l.ColorRgb)
                )).ToList();

            // A legend box with no legends gives a maximum width of 0. The width is measured in
            // 12 pt Arial as drawn by the shared one-pixel bitmap graphics, not in WPF units.
            var maxWidth = legendBox.Legends.Select(l => MeasureWidth(l.Text, "Arial", 12)).DefaultIfEmpty(0f).Max();
            // Each legend is given its widest text plus 15, and as many fit in the width as
            // possible, capped by the number of legends, with at least one per row. Example: width
            // 400 and widest text 85 give 400 / 100 = 4, and with 3 legends the result is 3. With
            // no legends the cap is 0, which the outer Max raises to 1.
            var itemsPerRow = Math.Max(1, Math.Min(legendItems.Count,  Math.Max(1, (int)(width / (maxWidth + 15)))));
            // Example: 7 legends at 3 per row give ceil(7 / 3) = 3 lines; no legends give 0 lines.
            var lines = (int) Math.Ceiling(legendBox.Legends.Count /(float) itemsPerRow);
            // The height is one 20-unit row more than the legend lines, so 3 lines give 80 and an
            // empty legend gives 20.
            return (new ReportChartLegendViewModel("Color by : " + legendBox.Title, itemsPerRow, legendItems), (lines + 1) * 20);
        }

        private float MeasureWidth(string text, string fontName, int fontSize)
        {
            // A new font is made for each call; with this constructor the size is in points, and
            // the result is in the shared graphics' units.
            var font = new System.Drawing.Font(fontName, fontSize);
            return FakeGraphicsForMeasurements.MeasureString(text, font).Width;
        }
    }
}
