/*
 * Builds the concentration dashboard's sensorgram panel: one SensorgramChartViewModel over the
 * model's sensorgram chart model, with a report point adorner, color-by, settings, caption,
 * alignments, export and a marker assignment view model. Construction wires model events so that
 * value changes rebuild alignments and redraw. Selection changes refresh marker states, and marker
 * and exclude changes go to the injected callback. The remaining public methods each forward one
 * call to the marker assignment view model.
 */
using System.Windows;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments;
using Solrato.Platform20.Common.Export.File;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
	public class DashboardSensorgramsViewModel : DashboardElementContentViewModelBase
	{
		private readonly IShowHideMarkersCallback _showHideMarkersCallback;
		private readonly IMarkersUpdatedCallback _markersUpdatedCallback;

		public ConcentrationModel Model { get; set; }

		public bool IsSensorgramChartSettingsExpanded { get; set; }
		
		public int SelectedSensorgramSettingTab { get; set; }

		/// <summary>
		/// True when the chart holds at least one curve. The notification is raised after every
		/// values change of the sensorgram curves.
		/// </summary>
		public bool IsAnyPointSelected
		{
			get { return SensorgramChart.Curves.Count > 0; }
		}

		public SensorgramChartViewModel SensorgramChart { get; private set; }
		public MarkerAssignmentViewModel SensorgramMarkerAssignmentViewModel { get; private set; }

		public DashboardSensorgramsViewModel(DashboardElementGuiStateModel guiState, ConcentrationModel model,
			IShowHideMarkersCallback showHideMarkersCallback, IMarkersUpdatedCallback markersUpdatedCallback,
			IDialogService dialogService, string evalItemName, IHelpManager help) :
			base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
		{
			Model = model;
			_showHideMarkersCallback = showHideMarkersCallback;
			_markersUpdatedCallback = markersUpdatedCallback;

			CreateSensorgramChart(dialogService);
		}

		public void UpdateCharts()
		{
			SensorgramChart.Update();
		}

		/// <summary>
		/// Color-by is given a NoCurvesProvider, and the settings get a NullAxisSettingCallback.
		/// The caption flag is false here, where the plot charts pass true. Several optional chart
		/// arguments are passed as null or false.
		/// </summary>
		private void CreateSensorgramChart(IDialogService dialogService)
		{
			SensorgramMarkerAssignmentViewModel = new MarkerAssignmentViewModel(Model.SensorgramChartMarkerAssignments,
				_showHideMarkersCallback, Model.GxPFeature);
			// A single adorner draws the model's report points on the sensorgrams.
			var adorners = new[] { new ConcentrationSensorgramReportPointAdorner(Model) };
			var chartSettingsModel = Model.SensorgramChartSettings.ChartSettingsModel;
			var colorByViewModel =
				ColorByViewModel.Create(chartSettingsModel, new NoCurvesProvider(), Model.GxPFeature);
			var sensorgramChartSettingsViewModel = new ChartSettingsViewModel(chartSettingsModel,
				Model.SensorgramCurves, new NullAxisSettingCallback(), Model.GxPFeature);
			var alignmentsViewModel = new AlignmentsViewModel(Model.SensorgramChartModel.AlignmentsModel, dialogService,
				Model.GxPFeature);
			var sensorgramChartCaptionViewModel = new ChartCaptionViewModel(Model.SensorgramChartSettings.ChartCaptionModel, false, Model.GxPFeature);
			var sensorgramChartExport = new SensorgramChartExport(Model.SensorgramChartModel, _showHideMarkersCallback, Model.VariableAndResponseInjectionProvider);
			SensorgramChart = new SensorgramChartViewModel(Model.SensorgramChartModel, Model.SensorgramChartMarkerAssignments,
				_showHideMarkersCallback, null, adorners, colorByViewModel, null, Model.GxPFeature,
				sensorgramChartSettingsViewModel, sensorgramChartCaptionViewModel, null, null, sensorgramChartExport, alignmentsViewModel, null, false, null);

			// Handlers are added after SensorgramChart is assigned because the values-changed
			// handler uses it.
			AddSensorgramChartEventHandlers();
		}

		private void AddSensorgramChartEventHandlers()
		{
			// The alignment model is updated before its view model and the chart redraw, so both
			// read current alignments; IsAnyPointSelected is then re-read from the updated curves.
			Model.SensorgramCurves.ValuesChanged += (s, a) =>
			{
				Model.SensorgramChartModel.AlignmentsModel.UpdateAlignments();
				SensorgramChart.AlignmentsViewModel.UpdateAlignments();
				SensorgramChart.Update();
				RaisePropertyChanged(() => IsAnyPointSelected);
			};
			Model.SensorgramCurves.SelectionChanged += (s, a) =>
			{
				SensorgramMarkerAssignmentViewModel.UpdateExcludeStates();
				SensorgramMarkerAssignmentViewModel.UpdateMarkerStates();
			};
			Model.SensorgramChartMarkerAssignments.MarkersUpdated += _markersUpdatedCallback.MarkersUpdated;
			// Exclude changes here go to the sensorgram-specific entry point, not the
			// plots-or-table one used by the plot charts.
			Model.SensorgramChartMarkerAssignments.ExcludeUpdated += _markersUpdatedCallback.ExcludeUpdatedFromSensorgrams;
		}

		public void UpdateExcludeStates()
		{
			SensorgramMarkerAssignmentViewModel.UpdateExcludeStates();
		}

		public void UpdateMarkerStates()
		{
			SensorgramMarkerAssignmentViewModel.UpdateMarkerStates();
		}

		public void ExcludeDataUpdated()
		{
			SensorgramMarkerAssignmentViewModel.ExcludeDataUpdated();
		}

		public void CurveMarkersUpdated()
		{
			SensorgramMarkerAssignmentViewModel.CurveMarkersUpdated();
		}
	}
}
