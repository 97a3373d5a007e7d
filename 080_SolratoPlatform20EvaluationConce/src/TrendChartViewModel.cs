/*
 * Drives a trend chart that plots the included and excluded calibration points of every group's
 * calibration trends, placing each at its cumulative cycle number on the X axis and its measured
 * value on the Y axis, with trend curves and a trend legend. Update sets the axes, rebuilds
 * points, curves and legend, then calls the zoomer; CreateThumbnailPoints uses the same point path
 * for thumbnails. The explicit ICalibrationOrTrendChartViewModel members forward to the base
 * class's SelectionMode and ChartClipboardViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
	public class TrendChartViewModel : EvaluationPointChartViewModel, ICalibrationOrTrendChartViewModel
	{
		private readonly ConcentrationChartModel _model;
		private readonly IMarkersGuiState _guiState;
		private readonly ConcentrationColorMap _colorMap;
		private readonly TrendCurveLegend _legend;
		private readonly ChartZoomer _zoom;
		private readonly ConcentrationTooltip _curveTooltip;

		public TrendChartViewModel(ConcentrationChartModel model, ChartSettingsViewModel chartSettings, ChartCaptionViewModel captionViewModel, 
			ISelectionModel selectionModel, IChartMenuCreator menuCreator, System.Func<IChartPoint, object> chartPointToSelectionPointConverter, 
			IMarkersGuiState guiState, ConcentrationColorMap colorMap)
			: base(chartSettings, captionViewModel, selectionModel, menuCreator, chartPointToSelectionPointConverter)
		{
			this._model = model;
			this._guiState = guiState;
			this._colorMap = colorMap;
			// Shares the color map with CreateTrendCurves so that legend and curves use the same
			// map.
			this._legend = new TrendCurveLegend(colorMap);
			this._zoom = new ChartZoomer(chartSettings);
			// One tooltip built from the model's provider and handed to every point this instance
			// creates.
			this._curveTooltip = ConcentrationTooltip.Create(this._model.CurveTooltipInjectionDataProvider);

			this.SelectionMode = ChartSelectionMode.LastClicked;
		}

		/// <summary>
		/// Only resets the zoomer's state; the ZoomOutIfNotZoomed call at the end of the next
		/// Update acts on it.
		/// </summary>
		public void ZoomOutAfterNextUpdate()
		{
			this._zoom.ResetZoom();
		}

		public void Update(IReadOnlyCollection<ConcentrationThumbnailGroupModel> groups, string concentrationUnitText, string reportPointName, MeasuredValueType measuredValueType, ChannelNormalizationMode channelNormalizationMode, bool isSingleRun)
		{
			// The X axis shows cycle numbers, so its text depends only on whether a single run is
			// shown and its unit is cleared.
			this.ChartSettings.XAxis.Text = isSingleRun ? "Cycle" : "Run, Cycle";
			this.ChartSettings.XAxis.Unit = string.Empty;
			// A new label provider is assigned on every Update, taking the current culture at that
			// moment.
			this.ChartSettings.XAxis.MajorTickLabelProvider = new EvaluationChartLabelProvider(true, System.Globalization.CultureInfo.CurrentCulture);

			this.ChartSettings.YAxis.Text = $"{reportPointName} {measuredValueType.ToName()}";
			this.ChartSettings.YAxis.Unit = measuredValueType.ToUnit();

			// Points and curves from all groups are flattened into single lists that replace the
			// previous ones.
			this.Points = groups.SelectMany(g => this.CreatePoints(g, channelNormalizationMode)).ToList();
			this.CalculatedCurves = groups.SelectMany(g => this.CreateCalculatedCurves(g, channelNormalizationMode)).ToList();

			// Unlike the sample chart, legend items are built on every Update with no curve-type
			// check.
			this.Legend.LegendItems = this._legend.CreateLegendItems(groups);

			this._zoom.ZoomOutIfNotZoomed();
		}

		/// <summary>
		/// Builds a legend for one group with the main legend's title.
		/// </summary>
		public LegendViewModel CreateLegendViewModel(ConcentrationThumbnailGroupModel groupModel)
		{
			return new LegendViewModel
			{
				Title = this.Legend.Title,
				LegendItems = this._legend.CreateLegendItems(new[] {groupModel}),
			};
		}

		private IEnumerable<IChartPoint> CreatePoints(ConcentrationThumbnailGroupModel group, ChannelNormalizationMode channelNormalizationMode)
		{
			return CreatePoints(group, this._guiState, this._model.DataLabels, channelNormalizationMode, false, this._curveTooltip);
		}

		/// <summary>
		/// Thumbnail variant: passes no data labels and sets the thumbnail flag, and is static so
		/// it needs no chart instance.
		/// </summary>
		public static List<IChartPoint> CreateThumbnailPoints(ConcentrationThumbnailGroupModel group, IMarkersGuiState guiState, ChannelNormalizationMode channelNormalizationMode, ConcentrationTooltip curveTooltip)
		{
			return CreatePoints(group, guiState, null, channelNormalizationMode, true, curveTooltip);
		}

		/// <summary>
		/// Flattens the included and excluded calibration points of all trends in the group into
		/// one input sequence, placed by ToTrendPoint and marked as non-control.
		/// </summary>
		private static List<IChartPoint> CreatePoints(ConcentrationThumbnailGroupModel group, IMarkersGuiState guiState, DataLabelsModel dataLabels,
			ChannelNormalizationMode channelNormalizationMode, bool thumbnail, ConcentrationTooltip curveTooltip)
		{
			return ConcentrationChartPoints.CreatePoints(
				group.CalibrationTrends.SelectMany(c => c.IncludedAndExcludedCalibrationPoints), guiState, dataLabels, channelNormalizationMode,
				ToTrendPoint, ConcentrationChartPoints.CreateBlackPoints, ConcentrationChartControlType.NotControl, thumbnail, 
				curveTooltip);
		}

		/// <summary>
		/// Only the measured value can be missing, so null is returned just when it is, e.g.
		/// cumulative cycle 12 with measured value 340 gives (12, 340).
		/// </summary>
		public static Point? ToTrendPoint(PointModel point, ChannelNormalizationMode channelNormalizationMode)
		{
			var x = point.CumulativeCycleNumber;
			var y = point.GetMeasuredValue(channelNormalizationMode);

			if (y == null)
			{
				return null;
			}

			return new Point(x, y.Value);
		}

		/// <summary>
		/// Draws every trend curve of the group, with no selection filter, unlike the sample
		/// chart's trend mode.
		/// </summary>
		private IEnumerable<ICalculatedCurve> CreateCalculatedCurves(ConcentrationThumbnailGroupModel group, ChannelNormalizationMode channelNormalizationMode)
		{
			return ConcentrationChartCurves.CreateTrendCurves(group.CalibrationTrends, channelNormalizationMode, this._colorMap);
		}

		#region ICalibrationOrTrendChartViewModel 

		/// <summary>
		/// Explicit implementation that reads and writes the base class's SelectionMode, so both
		/// views share one value.
		/// </summary>
		ChartSelectionMode ICalibrationOrTrendChartViewModel.SelectionMode
		{
			get => this.SelectionMode;
			set => this.SelectionMode = value;
		}

		/// <summary>
		/// Exposes the base class's clipboard view model through the interface.
		/// </summary>
		ChartClipboardViewModel ICalibrationOrTrendChartViewModel.ChartClipboardViewModel => this.ChartClipboardViewModel;

		#endregion
	}
}
