/*
 * Drives the full-size control sample chart and also supplies the points for the control sample
 * thumbnail. Update sets the axis titles, replaces Points with the control sample points of every
 * group, and then asks the zoomer to zoom out only if it is not zoomed. ZoomOutAfterNextUpdate
 * resets that zoomer beforehand. The chart and the thumbnail both build points through
 * CreatePoints, which passes the included and excluded control sample points to
 * ConcentrationChartPoints with ToControlSamplePoint as the position mapping, black point styling
 * and the Control chart type. The two paths differ only in data labels, the thumbnail flag and
 * where the tooltip comes from.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Common.Resources.Styles;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class ControlSampleChartViewModel : EvaluationPointChartViewModel
    {
        private readonly ConcentrationChartModel _model;
        private readonly ConcentrationTooltip _curveTooltip;
        private readonly ChartZoomer _zoom;
        private readonly IMarkersGuiState _guiState;

        public ControlSampleChartViewModel(ConcentrationChartModel model,
                ChartSettingsViewModel chartSettings, ChartCaptionViewModel captionViewModel,
                ISelectionModel selectionModel,
                IChartMenuCreator menuCreator,
                Func<IChartPoint, object> chartPointToSelectionPointConverter,
                IMarkersGuiState guiState)
            : base(chartSettings, captionViewModel, selectionModel, menuCreator,
                chartPointToSelectionPointConverter)
        {
            _model = model;
            // The tooltip is built here from the model's injection data provider. The thumbnail
            // path instead receives a tooltip from its caller.
            _curveTooltip = ConcentrationTooltip.Create(_model.CurveTooltipInjectionDataProvider);
            _guiState = guiState;
            _zoom = new ChartZoomer(chartSettings);
            // Overrides the X axis label provider on the settings passed to the base class,
            // formatting with the current culture.
            ChartSettings.XAxis.MajorTickLabelProvider = new EvaluationChartLabelProvider(true, CultureInfo.CurrentCulture);
            // Clicking a point toggles its selection.
            SelectionMode = ChartSelectionMode.ToggleOnClick;
        }

        #region Zoom (only for this module)

        /// <summary>
        /// Only calls ResetZoom; nothing else happens until the next Update ends with
        /// ZoomOutIfNotZoomed on the same zoomer.
        /// </summary>
        public void ZoomOutAfterNextUpdate()
        {
            _zoom.ResetZoom();
        }

        #endregion

        #region Create charts

        public void Update(IReadOnlyCollection<ConcentrationThumbnailGroupModel> groups, string concentrationUnitText,
            ChannelNormalizationMode channelNormalizationMode, bool isSingleRun)
        {
            // Each point's X value is its cumulative cycle number, so when there are several runs
            // the title names both run and cycle.
            ChartSettings.XAxis.Text = isSingleRun ? "Cycle" : "Run, Cycle"; 
            ChartSettings.YAxis.Text = "Calculated concentration";
            ChartSettings.YAxis.Unit = concentrationUnitText;
            // Each call builds a new list that replaces all earlier points, and groups contribute
            // in collection order.
            Points = groups.SelectMany(g => CreateControlSamplePoints(g, channelNormalizationMode)).ToList();
            _zoom.ZoomOutIfNotZoomed();
        }

        public LegendViewModel CreateLegendViewModel()
        {
            // The legend keeps the base chart's title but has no items.
            return new LegendViewModel
            {
                Title = Legend.Title,
                LegendItems = new List<ILegendItem>()
            };
        }

#region Points

        private IEnumerable<IChartPoint> CreateControlSamplePoints(ConcentrationThumbnailGroupModel group,
            ChannelNormalizationMode channelNormalizationMode)
        {
            // The full chart passes the model's data labels, with the thumbnail flag false.
            return CreatePoints(group, _guiState, _model.DataLabels, channelNormalizationMode, false, _curveTooltip);
        }

        public static List<IChartPoint> CreateThumbnailPoints(ConcentrationThumbnailGroupModel group,
            IMarkersGuiState guiState,
            ChannelNormalizationMode channelNormalizationMode,
            ConcentrationTooltip tooltip)
        {
            // Thumbnails get no data labels, and the thumbnail flag is set.
            return CreatePoints(group, guiState, null, channelNormalizationMode, true, tooltip);
        }

        private static List<IChartPoint> CreatePoints(ConcentrationThumbnailGroupModel group,
            IMarkersGuiState guiState, DataLabelsModel dataLabels,
            ChannelNormalizationMode channelNormalizationMode,
            bool thumbnail, ConcentrationTooltip tooltip)
        {
            return ConcentrationChartPoints.CreatePoints(
                group.IncludedAndExcludedControlSamplePoints, guiState, dataLabels,
                channelNormalizationMode, ToControlSamplePoint,
                ConcentrationChartPoints.CreateBlackPoints, ConcentrationChartControlType.Control,
                thumbnail, tooltip);
        }

        [CanBeNull]
        public static Point? ToControlSamplePoint(PointModel point, ChannelNormalizationMode channelNormalizationMode)
        {
            // A point at cumulative cycle 12 with an equal-to value of 3.5 maps to (12, 3.5). If
            // there is no equal-to value for this mode, the method returns null instead of a
            // position.
            var x = point.CumulativeCycleNumber;
            var concentrationEqualTo = point.GetCalculatedConcentrationEqualToValue(channelNormalizationMode);
            if (concentrationEqualTo == null)
            {
                return null;
            }
            return new Point(x, concentrationEqualTo.Value);
        }

#endregion

        #endregion
    }
}
