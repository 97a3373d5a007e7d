/*
 * Drives a chart of sample points plotted as measured concentration against measured value, shown
 * with either calibration curves or, in trend mode, the trend curves of selected samples. Update
 * is the main entry: it stores the curve type, sets the axis texts, then rebuilds points, curves,
 * crosshair and legend from the groups, and finally calls the zoomer. UpdateTrendCurves and
 * CreateLegendViewModel reuse the curve type stored by the last Update, so they follow whichever
 * mode Update last set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using ChartColor = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon.ChartColor;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
	public class SampleChartViewModel : EvaluationPointChartViewModel
	{
		private readonly ConcentrationChartModel _model;
		private readonly ISelectionModel _selectionModel;
		private readonly ConcentrationColorMap _colorMap;
		private readonly IMarkersGuiState _guiState;
		/// <summary>
		/// Shares the color map given to the constructor, which CalibrationCurves also passes on
		/// when building curves.
		/// </summary>
		private readonly CalibrationCurveLegend _legend;
		private readonly ChartZoomer _zoom;
		private readonly ConcentrationTooltip _curveTooltip;

		/// <summary>
		/// Written at the start of each Update and read by CreateLegendItems and
		/// CreateCalculatedCurves; before the first Update it holds the enum's default value.
		/// </summary>
		private CalibrationCurveType CurrentCalibrationCurveType { get; set; }

		public SampleChartViewModel(ConcentrationChartModel model, ChartSettingsViewModel chartSettings, ChartCaptionViewModel captionViewModel,
			ISelectionModel selectionModel, IChartMenuCreator menuCreator, System.Func<IChartPoint, object> chartPointToSelectionPointConverter, ConcentrationColorMap colorMap, 
			IMarkersGuiState guiState)
			: base(chartSettings, captionViewModel, selectionModel, menuCreator, chartPointToSelectionPointConverter)
		{
			this._model = model;
			this._selectionModel = selectionModel;
			this._colorMap = colorMap;
			this._guiState = guiState;
			this._legend = new CalibrationCurveLegend(colorMap);
			this._zoom = new ChartZoomer(chartSettings);
			// One tooltip built from the model's provider and handed to every point this instance
			// creates.
			this._curveTooltip = ConcentrationTooltip.Create(this._model.CurveTooltipInjectionDataProvider);
			
			// The X axis text is fixed here; its unit changes with each Update.
			this.ChartSettings.XAxis.Text = "Measured concentration";
			this.SelectionMode = ChartSelectionMode.LastClicked;
		}

		/// <summary>
		/// Only resets the zoomer's state; nothing is redrawn here, and the ZoomOutIfNotZoomed call
		/// at the end of the next Update acts on it.
		/// </summary>
		public void ZoomOutAfterNextUpdate()
		{
			this._zoom.ResetZoom();
		}

		public void Update(IReadOnlyCollection<ConcentrationThumbnailGroupModel> groups, string concentrationUnitText, string reportPointName, MeasuredValueType measuredValueType, ChannelNormalizationMode channelNormalizationMode, CalibrationCurveType calibrationCurveType)
		{
			// Stored before anything else because the point, curve and legend helpers below read
			// it; setting it later would build them for the previous mode.
			this.CurrentCalibrationCurveType = calibrationCurveType;
			this.ChartSettings.XAxis.Unit = concentrationUnitText;
			this.ChartSettings.YAxis.Text = $"{reportPointName} {measuredValueType.ToName()}";
			this.ChartSettings.YAxis.Unit = measuredValueType.ToUnit();

			// Points and curves from all groups are flattened into single lists that replace the
			// previous ones.
			this.Points = groups.SelectMany(g => this.CreatePoints(g, channelNormalizationMode)).ToList();
			this.CalculatedCurves = groups.SelectMany(g => this.CreateCalculatedCurves(g, channelNormalizationMode)).ToList();

			this.UpdateCrosshair(groups, channelNormalizationMode);

			this.Legend.LegendItems = this.CreateLegendItems(groups);

			this._zoom.ZoomOutIfNotZoomed();
		}

		/// <summary>
		/// Builds a legend for a single group with the main legend's title; in trend mode its item
		/// list is empty, like the main legend.
		/// </summary>
		public LegendViewModel CreateLegendViewModel(ConcentrationThumbnailGroupModel groupModel)
		{
			return new LegendViewModel
			{
				Title = this.Legend.Title,
				LegendItems = this.CreateLegendItems(new[] { groupModel }),
			};
		}

		private List<ILegendItem> CreateLegendItems(IReadOnlyCollection<ConcentrationThumbnailGroupModel> groups)
		{
			// Trend mode shows no legend entries; every other curve type gets calibration legend
			// items.
			return this.CurrentCalibrationCurveType == CalibrationCurveType.Trends 
				? new List<ILegendItem>() 
				: this._legend.CreateLegendItems(groups);
		}

		/// <summary>
		/// Rebuilds only the curves, using the curve type from the last Update; points, axes,
		/// crosshair and legend keep their current state.
		/// </summary>
		public void UpdateTrendCurves(IReadOnlyCollection<ConcentrationThumbnailGroupModel> groups, ChannelNormalizationMode channelNormalizationMode)
		{
			this.CalculatedCurves = groups.SelectMany(g => this.CreateCalculatedCurves(g, channelNormalizationMode)).ToList();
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
		/// Common path for chart and thumbnail points: included and excluded sample points are
		/// placed by ToSamplePoint, built with the black point creator and marked as non-control.
		/// </summary>
		private static List<IChartPoint> CreatePoints(ConcentrationThumbnailGroupModel group, IMarkersGuiState guiState, DataLabelsModel dataLabels,
			ChannelNormalizationMode channelNormalizationMode, bool thumbnail, ConcentrationTooltip curveTooltip)
		{
			return ConcentrationChartPoints.CreatePoints(
				group.IncludedAndExcludedSamplePoints, guiState, dataLabels, channelNormalizationMode,
				ToSamplePoint, ConcentrationChartPoints.CreateBlackPoints, ConcentrationChartControlType.NotControl, thumbnail, 
				curveTooltip);
		}

		private IEnumerable<ICalculatedCurve> CreateCalculatedCurves(ConcentrationThumbnailGroupModel group, ChannelNormalizationMode channelNormalizationMode)
		{
			return this.CurrentCalibrationCurveType == CalibrationCurveType.Trends 
				? this.SelectedTrendCurves(group, channelNormalizationMode) 
				: this.CalibrationCurves(group, channelNormalizationMode);
		}

		/// <summary>
		/// Keeps only points whose curve is selected and yields one green trend curve per such
		/// point, taken from the group's CalibrationTrendCurves; with nothing selected it yields no
		/// curves.
		/// </summary>
		private IEnumerable<ICalculatedCurve> SelectedTrendCurves(ConcentrationThumbnailGroupModel group, ChannelNormalizationMode channelNormalizationMode)
		{
			return group.IncludedAndExcludedSamplePoints
				.Where(p => this._selectionModel.IsSelected(p.Curve))
				.Select(p => group.CalibrationTrendCurves.FindCurve(p))
				.Select(c => new CalibrationTrendCurveViewModel(c, c.TrendPoints, ChartColor.Green, channelNormalizationMode));
		}

		private IEnumerable<ICalculatedCurve> CalibrationCurves(ConcentrationThumbnailGroupModel group, ChannelNormalizationMode channelNormalizationMode)
		{
			return ConcentrationChartCurves.CreateCalibrationCurves(group.CalibrationCurves, channelNormalizationMode, this._colorMap);
		}

		/// <summary>
		/// Places a point at (measured concentration, measured value) for the given normalization,
		/// e.g. concentration 2.5 and value 0.8 give (2.5, 0.8); if either value is missing it
		/// returns null.
		/// </summary>
		public static Point? ToSamplePoint(PointModel point, ChannelNormalizationMode channelNormalizationMode)
		{
			var concentration = point.GetMeasuredConcentrationEqualToValue(channelNormalizationMode);
			var measuredValue = point.GetMeasuredValue(channelNormalizationMode);

			if (concentration == null || measuredValue == null)
			{
				return null;
			}

			return new Point(concentration.Value, measuredValue.Value);
		}

		/// <summary>
		/// Shows the crosshair only when exactly one sample point across all groups belongs to a
		/// selected curve and that point has a position; zero points, two or more, or a null
		/// position hide it.
		/// </summary>
		public void UpdateCrosshair(IReadOnlyCollection<ConcentrationThumbnailGroupModel> groups, ChannelNormalizationMode channelNormalizationMode)
		{
			var selectedPoints = groups
				.SelectMany(g => g.IncludedAndExcludedSamplePoints)
				.Where(p => this._selectionModel.IsSelected(p.Curve))
				.ToList();

			// A selected curve with two points gives a count of 2 here, so the crosshair is
			// hidden.
			if (selectedPoints.Count == 1)
			{
				var crosshairPosition = ToSamplePoint(selectedPoints.Single(), channelNormalizationMode);
				if (crosshairPosition != null)
				{
					this.Crosshair.Visible = true;
					this.Crosshair.Position = crosshairPosition.Value;
					return;
				}
			}

			this.Crosshair.Visible = false;
		}
	}
}
