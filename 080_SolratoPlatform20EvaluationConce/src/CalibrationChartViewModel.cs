/*
 * Builds the calibration chart. Each Update sets the axis captions, flattens every group's
 * calibration curves into chart points and calculated curve lines, and rebuilds the legend. Points
 * put expected concentration on X and the measured value for the chosen channel normalization on
 * Y. Colors for points, lines and legend entries all come from one color map keyed by curve
 * number, so the three stay consistent. The zoomer works on the same chart settings, and the
 * static point helpers are reused for thumbnails with no data labels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class CalibrationChartViewModel : EvaluationPointChartViewModel, ICalibrationOrTrendChartViewModel
    {
        private readonly ConcentrationChartModel _model;
        private readonly IMarkersGuiState _guiState;
        private readonly ConcentrationColorMap _colorMap;
        private readonly ConcentrationTooltip _curveTooltip;
        private readonly CalibrationCurveLegend _legend;
        private readonly ChartZoomer _zoom;

        public CalibrationChartViewModel(ConcentrationChartModel model,
            ChartSettingsViewModel chartSettings,
            ChartCaptionViewModel captionViewModel,
            ISelectionModel selectionModel,
            IChartMenuCreator menuCreator,
            Func<IChartPoint, object> chartPointToSelectionPointConverter,
            IMarkersGuiState guiState,
            ConcentrationColorMap colorMap)
            : base(chartSettings, captionViewModel, selectionModel, menuCreator, chartPointToSelectionPointConverter)
        {
            _model = model;
            _guiState = guiState;
            _colorMap = colorMap;
            // One tooltip is created from the model's provider and passed to every point of the
            // main chart.
            _curveTooltip = ConcentrationTooltip.Create(_model.CurveTooltipInjectionDataProvider);
            _legend = new CalibrationCurveLegend(colorMap);
            // The zoomer wraps the same chartSettings that Update edits, so both act on the same
            // axes.
            _zoom = new ChartZoomer(chartSettings);

            SelectionMode = ChartSelectionMode.ToggleOnClick;
        }

        /// <summary>
        /// This only resets the zoomer's state; the rescale takes effect through the zoom call at
        /// the end of the next Update.
        /// </summary>
        public void ZoomOutAfterNextUpdate()
        {
            _zoom.ResetZoom();
        }

        /// <summary>
        /// Points, curves and legend are replaced wholesale on each call. Axes are set first, then
        /// the data, then the zoom step, so zooming sees the new data.
        /// </summary>
        public void Update(IReadOnlyCollection<ConcentrationThumbnailGroupModel> groups, string concentrationUnitText, string reportPointName, MeasuredValueType measuredValueType, ChannelNormalizationMode channelNormalizationMode, bool isSingleRun)
        {
            ChartSettings.XAxis.Text = "Concentration";
            ChartSettings.XAxis.Unit = concentrationUnitText;
            ChartSettings.XAxis.MajorTickLabelProvider = new EvaluationChartLabelProvider(false, CultureInfo.CurrentCulture);

            // The caption is the report point name, a space, then the measured value type's name;
            // the unit comes separately from the same type.
            ChartSettings.YAxis.Text = reportPointName + " " + MeasuredValueTypeHelper.ToName(measuredValueType);
            ChartSettings.YAxis.Unit = MeasuredValueTypeHelper.ToUnit(measuredValueType);

            // A group contributes the points of all its curves, and a group with no curves adds
            // nothing.
            Points = groups.SelectMany(g => CreatePoints(g, channelNormalizationMode)).ToList();
            CalculatedCurves = groups.SelectMany(g => CreateCalculatedCurves(g, channelNormalizationMode)).ToList();
            Legend.LegendItems = _legend.CreateLegendItems(groups);

            _zoom.ZoomOutIfNotZoomed();
        }

        /// <summary>
        /// Builds a legend for a single group, reusing the main legend's title.
        /// </summary>
        public LegendViewModel CreateLegendViewModel(ConcentrationThumbnailGroupModel groupModel)
        {
            return new LegendViewModel
            {
                Title = Legend.Title, 
                LegendItems = _legend.CreateLegendItems(new[] { groupModel })
            };
        }

        private IEnumerable<IChartPoint> CreatePoints(ConcentrationThumbnailGroupModel group, ChannelNormalizationMode channelNormalizationMode)
        {
            return CreatePoints(group, _guiState, _model.DataLabels, channelNormalizationMode, _colorMap, false, _curveTooltip);
        }

        /// <summary>
        /// Thumbnails pass null data labels and thumbnail=true, and otherwise use the same path as
        /// the main chart.
        /// </summary>
        public static List<IChartPoint> CreateThumbnailPoints(ConcentrationThumbnailGroupModel group, IMarkersGuiState guiState, ChannelNormalizationMode channelNormalizationMode, ConcentrationColorMap colorMap, ConcentrationTooltip tooltip)
        {
            return CreatePoints(group, guiState, null, channelNormalizationMode, colorMap, true, tooltip);
        }

        /// <summary>
        /// Both included and excluded calibration points are passed on. Coordinates come from
        /// ToCalibrationPoint, and each point's color is resolved per point through PointColor.
        /// </summary>
        public static List<IChartPoint> CreatePoints(ConcentrationThumbnailGroupModel group, IMarkersGuiState guiState, DataLabelsModel dataLabels, ChannelNormalizationMode channelNormalizationMode, ConcentrationColorMap colorMap, bool thumbnail, ConcentrationTooltip tooltip)
        {
            return ConcentrationChartPoints.CreatePoints(
                group.CalibrationCurves.SelectMany(c => c.IncludedAndExcludedCalibrationPoints),
                guiState, dataLabels, channelNormalizationMode, ToCalibrationPoint, p => PointColor(p, colorMap), ConcentrationChartControlType.NotControl, 
                thumbnail, tooltip);
        }

        /// <summary>
        /// A point with no curve number takes its color from CreateBlackPoints. Otherwise the color
        /// is looked up by number, so curve 2's points match curve 2's line and legend entry.
        /// </summary>
        public static ChartColor PointColor(PointModel point, ConcentrationColorMap colorMap)
        {
            if (!point.CalibrationCurveNumber.HasValue)
                return ConcentrationChartPoints.CreateBlackPoints(point);
            return colorMap.FindColor(point.CalibrationCurveNumber.Value);
        }

        /// <summary>
        /// For example, expected 5.0 and response 1200 give (5.0, 1200). If either value is missing
        /// the result is null, and the float concentration is widened to double.
        /// </summary>
        public static Point? ToCalibrationPoint(PointModel point, ChannelNormalizationMode channelNormalizationMode)
        {
            float? expected = point.ExpectedConcentration;
            double? response = point.GetMeasuredValue(channelNormalizationMode);

            if (!expected.HasValue || !response.HasValue)
                return null;

            return new Point(expected.Value, response.Value);
        }

        /// <summary>
        /// Curve lines use the same color map as the points, so each line matches its points.
        /// </summary>
        private IEnumerable<ICalculatedCurve> CreateCalculatedCurves(ConcentrationThumbnailGroupModel group, ChannelNormalizationMode channelNormalizationMode)
        {
            return ConcentrationChartCurves.CreateCalibrationCurves(group.CalibrationCurves, channelNormalizationMode, _colorMap);
        }

        //explicit interface implementation to hide them from rest of view model
        ChartSelectionMode ICalibrationOrTrendChartViewModel.SelectionMode { get { return SelectionMode; } set { SelectionMode = value; } }
        ChartClipboardViewModel ICalibrationOrTrendChartViewModel.ChartClipboardViewModel { get { return ChartClipboardViewModel; } }
    }
}
