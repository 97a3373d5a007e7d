/*
 * Builds the concentration dashboard's plot area and keeps its charts in step with one shared
 * ConcentrationModel. There are three chart groups: calibration and trend charts that share one
 * curve adaptor, settings and caption, a control-sample chart, and a sample chart. Each group gets
 * its own settings view model and marker assignment view model. The constructor builds every group
 * from the model, then exposes either the calibration or the trend chart through
 * CalibrationOrTrendChart, depending on the model's curve type. Model events for curve selection,
 * markers and excludes are subscribed during construction. They are forwarded to the marker view
 * models or to the injected callback, and the public update methods fan each call out to the three
 * charts or the three marker view models.
 */
using System.Windows;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
	public class DashboardPlotsViewModel : DashboardElementContentViewModelBase
	{
		private readonly ConcentrationColorMap _colorMap;
		private readonly IShowHideMarkersCallback _showHideMarkersCallback;
		private readonly IMarkersUpdatedCallback _markersUpdatedCallback;

		/// <summary>
		/// Holds whichever of the calibration or trend chart is shown; after construction it always
		/// refers to one of the two fields below.
		/// </summary>
		private ICalibrationOrTrendChartViewModel _calibrationOrTrendChartViewModel;
		private CalibrationChartViewModel _calibrationChartViewModel;
		private TrendChartViewModel _trendChartViewModel;
		private bool _disposed;

		public ConcentrationModel Model { get; set; }

		public CalibrationCurveType CalibrationCurveType => Model.CalibrationCurveType;
		public bool IsCalibrationChartSettingsExpanded { get; set; }
		public bool IsControlSampleChartSettingsExpanded { get; set; }
		public bool IsSampleChartSettingsExpanded { get; set; }

		/// <summary>
		/// The setter ignores reassignment of the same instance, so switching to the chart that is
		/// already shown raises no notification and requests no zoom-out.
		/// </summary>
		public ICalibrationOrTrendChartViewModel CalibrationOrTrendChart
		{
			get => _calibrationOrTrendChartViewModel;
			private set
			{
				if (value == _calibrationOrTrendChartViewModel)
				{
					return;
				}

				_calibrationOrTrendChartViewModel = value;
				RaisePropertyChanged(() => CalibrationOrTrendChart);

				// Runs only after a real switch, so the newly shown chart resets its zoom on its
				// next Update instead of keeping its earlier view.
				CalibrationOrTrendChart.ZoomOutAfterNextUpdate();
			}
		}

		public ControlSampleChartViewModel ControlSampleChart { get; private set; }
		public SampleChartViewModel SampleChart { get; private set; }

		public MarkerAssignmentViewModel ControlMarkerAssignmentViewModel { get; private set; }
		public MarkerAssignmentViewModel CalibrationMarkerAssignmentViewModel { get; private set; }
		public MarkerAssignmentViewModel SampleMarkerAssignmentViewModel { get; private set; }
		public ConcentrationChartSettingsViewModel CalibrationChartSettingsViewModel { get; private set; }
		public ConcentrationChartSettingsViewModel ControlSampleChartSettingsViewModel { get; private set; }
		public ConcentrationChartSettingsViewModel SampleChartSettingsViewModel { get; private set; }

		/// <summary>
		/// Fields are assigned before the Create methods because those methods read _colorMap and
		/// both callbacks. SwitchBetweenCalibrationAndTrendChart runs last because it needs both
		/// the calibration and the trend chart fields.
		/// </summary>
		public DashboardPlotsViewModel(DashboardElementGuiStateModel guiState, ConcentrationModel model,
			ConcentrationColorMap colorMap, LogScaleSynchronizer logScaleScaleSynchronizer,
			DataLabelSelectedCallback dataLabelSelectedCallback,
			IShowHideMarkersCallback showHideMarkersCallback, IMarkersUpdatedCallback markersUpdatedCallback, string evalItemName, IHelpManager help) :
			base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
		{
			_colorMap = colorMap;
			_showHideMarkersCallback = showHideMarkersCallback;
			_markersUpdatedCallback = markersUpdatedCallback;

			Model = model;
			CreateCalibrationAndTrendCharts(logScaleScaleSynchronizer, dataLabelSelectedCallback);
			CreateControlSampleChart();
			CreateSampleChart(logScaleScaleSynchronizer, dataLabelSelectedCallback);
			SwitchBetweenCalibrationAndTrendChart();
		}

		/// <summary>
		/// Each chart derives its concentration unit from the current SelectedGroups. The
		/// calibration or trend chart gets IsSingleRun, the sample chart gets the curve type
		/// instead, and the control chart ignores the report point and measured value type.
		/// </summary>
		public void UpdateCharts(string selectedReportPointName, MeasuredValueType measuredValueType)
		{
			CalibrationOrTrendChart.Update(Model.SelectedGroups, ConcentrationUnitHelper.ConcentrationUnitFor(Model.SelectedGroups),
				selectedReportPointName, measuredValueType, Model.BestChannelNormalizationMode, Model.IsSingleRun);

			UpdateControlSampleChart();
			SampleChart.Update(Model.SelectedGroups, ConcentrationUnitHelper.ConcentrationUnitFor(Model.SelectedGroups),
				selectedReportPointName, measuredValueType, Model.BestChannelNormalizationMode, CalibrationCurveType);
		}

		/// <summary>
		/// Also serves as the control chart's data-label callback, so a data-label change there
		/// redraws this chart alone, with no report point or measured value type.
		/// </summary>
		private void UpdateControlSampleChart()
		{
			ControlSampleChart.Update(Model.SelectedGroups, ConcentrationUnitHelper.ConcentrationUnitFor(Model.SelectedGroups),
				Model.BestChannelNormalizationMode, Model.IsSingleRun);
		}

		public void ZoomOutChartsAfterNextUpdate()
		{
			CalibrationOrTrendChart.ZoomOutAfterNextUpdate();
			ControlSampleChart.ZoomOutAfterNextUpdate();
			SampleChart.ZoomOutAfterNextUpdate();
		}

		/// <summary>
		/// This method and the four after it each call one method on the calibration, control and
		/// sample marker assignment view models, in that order.
		/// </summary>
		public void UpdateExcludeStates()
		{
			CalibrationMarkerAssignmentViewModel.UpdateExcludeStates();
			ControlMarkerAssignmentViewModel.UpdateExcludeStates();
			SampleMarkerAssignmentViewModel.UpdateExcludeStates();
		}

		public void UpdateMarkerStates()
		{
			CalibrationMarkerAssignmentViewModel.UpdateMarkerStates();
			ControlMarkerAssignmentViewModel.UpdateMarkerStates();
			SampleMarkerAssignmentViewModel.UpdateMarkerStates();
		}

		public void ExcludeDataUpdated()
		{
			CalibrationMarkerAssignmentViewModel.ExcludeDataUpdated();
			ControlMarkerAssignmentViewModel.ExcludeDataUpdated();
			SampleMarkerAssignmentViewModel.ExcludeDataUpdated();
		}

		public void CurveMarkersUpdated()
		{
			CalibrationMarkerAssignmentViewModel.CurveMarkersUpdated();
			ControlMarkerAssignmentViewModel.CurveMarkersUpdated();
			SampleMarkerAssignmentViewModel.CurveMarkersUpdated();
		}

		public void RecreateMarkersList()
		{
			CalibrationMarkerAssignmentViewModel.RecreateMarkersList();
			ControlMarkerAssignmentViewModel.RecreateMarkersList();
			SampleMarkerAssignmentViewModel.RecreateMarkersList();
		}

		/// <summary>
		/// Any curve type other than Trends selects the calibration chart. The zoom-out request
		/// below covers all three charts even when the property setter skipped an unchanged chart.
		/// </summary>
		public void SwitchBetweenCalibrationAndTrendChart()
		{
			CalibrationOrTrendChart = Model.CalibrationCurveType != CalibrationCurveType.Trends ? _calibrationChartViewModel : _trendChartViewModel;
			ZoomOutChartsAfterNextUpdate();
		}

		/// <summary>
		/// The null-conditional skips a settings view model whose DataLabels is null.
		/// </summary>
		public void ColumnsChanged()
		{
			CalibrationChartSettingsViewModel.DataLabels?.AvailableSelectionsChanged();
			ControlSampleChartSettingsViewModel.DataLabels?.AvailableSelectionsChanged();
			SampleChartSettingsViewModel.DataLabels?.AvailableSelectionsChanged();
		}

		/// <summary>
		/// The calibration and trend charts share Model.CalibrationChart, one
		/// SelectableCurvesAdaptor, the same settings and caption view models, and the same marker
		/// assignments. They differ only in chart type and export, so a single marker assignment
		/// view model serves both.
		/// </summary>
		private void CreateCalibrationAndTrendCharts(LogScaleSynchronizer logScaleScaleSynchronizer,
			DataLabelSelectedCallback dataLabelSelectedCallback)
		{
			var calibrationChartCurves = new SelectableCurvesAdaptor(Model.CalibrationChartCurves);
			var concentrationColumnDisplayNames = new ConcentrationColumnDisplayNames(Model);
			// The log scale synchronizer goes to this chart's settings and to the sample chart's,
			// but not to the control chart's.
			CalibrationChartSettingsViewModel = new ConcentrationChartSettingsViewModel
			{
				SettingsViewModel = new ChartSettingsViewModel(Model.CalibrationChart.Settings,
					Model.CalibrationChartCurves,
					logScaleScaleSynchronizer, Model.GxPFeature),
				CaptionViewModel = new ChartCaptionViewModel(Model.CalibrationChart.Caption, true, Model.GxPFeature),
				DataLabels = new DataLabelsViewModel(Model.CalibrationChart.DataLabels, concentrationColumnDisplayNames,
					dataLabelSelectedCallback, Model.GxPFeature)
			};

			// Builds the context menu with exclude and marker entries over the calibration marker
			// assignments, exporting through CalibrationSampleChartExport.
			var calibrationChartMenuCreator = ChartContextMenu.CreateChartMenuCreatorWithExcludeAndMarkers(
				Model.CalibrationChartMarkerAssignments, calibrationChartCurves,
				new CalibrationSampleChartExport(Model));
			// The lambda maps a chart point back to its curve. The cast throws
			// InvalidCastException for any item that is not a PointViewModel.
			_calibrationChartViewModel = new CalibrationChartViewModel(Model.CalibrationChart,
				CalibrationChartSettingsViewModel.SettingsViewModel,
				CalibrationChartSettingsViewModel.CaptionViewModel,
				calibrationChartCurves,
				calibrationChartMenuCreator,
				c => ((PointViewModel) c).Curve,
				Model.GuiState, _colorMap);

			// Uses the same marker assignments and curve adaptor as the calibration menu; only the
			// export differs.
			var trendChartMenuCreator = ChartContextMenu.CreateChartMenuCreatorWithExcludeAndMarkers(Model.CalibrationChartMarkerAssignments,
				calibrationChartCurves,
				new TrendChartExport(Model));
			_trendChartViewModel = new TrendChartViewModel(Model.CalibrationChart,
				CalibrationChartSettingsViewModel.SettingsViewModel,
				CalibrationChartSettingsViewModel.CaptionViewModel,
				calibrationChartCurves,
				trendChartMenuCreator,
				c => ((PointViewModel) c).Curve,
				Model.GuiState, _colorMap);

			CalibrationMarkerAssignmentViewModel = new MarkerAssignmentViewModel(Model.CalibrationChartMarkerAssignments,
				_showHideMarkersCallback, Model.GxPFeature);

			// A selection change in the calibration curves refreshes the shared calibration and
			// trend marker assignment view model.
			Model.CalibrationChartCurves.SelectionChanged += (s, a) =>
			{
				CalibrationMarkerAssignmentViewModel.UpdateSelectionChanged();
			};
			// Marker changes and exclude changes both go to the injected callback; exclude changes
			// use its plots-or-table entry point.
			Model.CalibrationChartMarkerAssignments.MarkersUpdated += _markersUpdatedCallback.MarkersUpdated;

			Model.CalibrationChartMarkerAssignments.ExcludeUpdated +=
				_markersUpdatedCallback.ExcludeUpdatedFromPlotsOrTable;
		}

		/// <summary>
		/// Unlike the other two groups, this settings view model gets no log scale synchronizer,
		/// and the chart gets no color map. Its data-label callback redraws only this chart.
		/// </summary>
		private void CreateControlSampleChart()
		{
			var controlSampleChartCurves = new SelectableCurvesAdaptor(Model.ControlSampleChartCurves);
			var controlSampleChartMenuCreator = ChartContextMenu.CreateChartMenuCreatorWithExcludeAndMarkers(
				Model.ControlSampleChartMarkerAssignments, controlSampleChartCurves,
				new ControlSampleChartExport(Model));
			var concentrationColumnDisplayNames = new ConcentrationColumnDisplayNames(Model);
			ControlSampleChartSettingsViewModel = new ConcentrationChartSettingsViewModel
			{
				SettingsViewModel = new ChartSettingsViewModel(Model.ControlSampleChart.Settings,
					Model.ControlSampleChartCurves, Model.GxPFeature),
				CaptionViewModel = new ChartCaptionViewModel(Model.ControlSampleChart.Caption, true, Model.GxPFeature),
				DataLabels = new DataLabelsViewModel(Model.ControlSampleChart.DataLabels, concentrationColumnDisplayNames,
					UpdateControlSampleChart, Model.GxPFeature)
			};
			// The chart receives the settings and caption view models built just above, so both
			// must exist first.
			ControlSampleChart = new ControlSampleChartViewModel(Model.ControlSampleChart,
				ControlSampleChartSettingsViewModel.SettingsViewModel,
				ControlSampleChartSettingsViewModel.CaptionViewModel,
				controlSampleChartCurves,
				controlSampleChartMenuCreator,
				c => ((PointViewModel) c).Curve, Model.GuiState);

			ControlMarkerAssignmentViewModel = new MarkerAssignmentViewModel(Model.ControlSampleChartMarkerAssignments,
				_showHideMarkersCallback,
				Model.GxPFeature);

			Model.ControlSampleChartCurves.SelectionChanged += (s, a) =>
			{
				ControlMarkerAssignmentViewModel.UpdateSelectionChanged();
			};
			Model.ControlSampleChartMarkerAssignments.MarkersUpdated += _markersUpdatedCallback.MarkersUpdated;
			Model.ControlSampleChartMarkerAssignments.ExcludeUpdated +=
				_markersUpdatedCallback.ExcludeUpdatedFromPlotsOrTable;
		}

		/// <summary>
		/// Shares the log scale synchronizer and data-label callback with the calibration chart,
		/// and the color map with the calibration and trend charts.
		/// </summary>
		private void CreateSampleChart(LogScaleSynchronizer logScaleScaleSynchronizer,
			DataLabelSelectedCallback dataLabelSelectedCallback)
		{
			var sampleChartCurves = new SelectableCurvesAdaptor(Model.SampleChartCurves);
			var sampleChartMenuCreator = ChartContextMenu.CreateChartMenuCreatorWithExcludeAndMarkers(
				Model.SampleChartMarkerAssignments, sampleChartCurves, new SampleChartExport(Model));
			var concentrationColumnDisplayNames = new ConcentrationColumnDisplayNames(Model);
			SampleChartSettingsViewModel = new ConcentrationChartSettingsViewModel
			{
				SettingsViewModel = new ChartSettingsViewModel(Model.SampleChart.Settings,
					Model.SampleChartCurves, logScaleScaleSynchronizer, Model.GxPFeature),
				CaptionViewModel = new ChartCaptionViewModel(Model.SampleChart.Caption, true, Model.GxPFeature),
				DataLabels = new DataLabelsViewModel(Model.SampleChart.DataLabels, concentrationColumnDisplayNames,
					dataLabelSelectedCallback, Model.GxPFeature)
			};
			SampleChart = new SampleChartViewModel(Model.SampleChart,
				SampleChartSettingsViewModel.SettingsViewModel,
				SampleChartSettingsViewModel.CaptionViewModel,
				sampleChartCurves,
				sampleChartMenuCreator,
				c => ((PointViewModel) c).Curve,
				_colorMap, Model.GuiState);

			SampleMarkerAssignmentViewModel = new MarkerAssignmentViewModel(Model.SampleChartMarkerAssignments,
				_showHideMarkersCallback,
				Model.GxPFeature);

			// Uses a named handler because sample selection changes also update trend curves and
			// the crosshair, not just markers.
			Model.SampleChartCurves.SelectionChanged += OnSampleCurvesSelectionChanged;
			Model.SampleChartMarkerAssignments.MarkersUpdated += _markersUpdatedCallback.MarkersUpdated;
			Model.SampleChartMarkerAssignments.ExcludeUpdated +=
				_markersUpdatedCallback.ExcludeUpdatedFromPlotsOrTable;
		}

		/// <summary>
		/// Reads the current SelectedGroups and normalization mode once for both chart calls. Trend
		/// curves are refreshed only for the Trends curve type; the crosshair is refreshed on every
		/// selection change.
		/// </summary>
		private void OnSampleCurvesSelectionChanged(object s, CurveSetChangedEventArgs a)
		{
			SampleMarkerAssignmentViewModel.UpdateSelectionChanged();

			var groups = Model.SelectedGroups;
			var bestChannelNormalizationMode = Model.BestChannelNormalizationMode;
			if (CalibrationCurveType == CalibrationCurveType.Trends)
			{
				SampleChart.UpdateTrendCurves(groups, bestChannelNormalizationMode);
			}
			SampleChart.UpdateCrosshair(groups, bestChannelNormalizationMode);
		}

		/// <summary>
		/// Both the calibration and the trend chart are disposed whichever is shown. The shared
		/// calibration settings view model is disposed once. Caption, data-label and marker view
		/// models are not disposed here, and _disposed makes a second call skip straight to the
		/// base.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					_calibrationChartViewModel.Dispose();
					_trendChartViewModel.Dispose();
					CalibrationChartSettingsViewModel.SettingsViewModel.Dispose();
					ControlSampleChart.Dispose();
					ControlSampleChartSettingsViewModel.SettingsViewModel.Dispose();
					SampleChart.Dispose();
					SampleChartSettingsViewModel.SettingsViewModel.Dispose();
				}
				_disposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
