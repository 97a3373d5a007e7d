/*
 * Holds the eight sensorgram updaters in one object and wires them together in two steps.
 * Construction only stores the instances. Initialize then gives each updater the models and view
 * models it works on, plus references to the sibling updaters it calls. Callers must run
 * Initialize before using the updaters; ThumbnailUpdater, for example, has null fields until then.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CurveSubtraction;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
	public class SensorgramUpdater
	{
		/// <summary>
		/// The properties are get-only, so the set of updater instances is fixed at construction,
		/// and Initialize wires exactly those instances.
		/// </summary>
		public CurrentCurvesUpdater CurrentCurvesUpdater { get; }

		public CurveSubtractionUpdater CurveSubtractionUpdater { get; }

		public ChartUpdater ChartUpdater { get; }

		public ThumbnailUpdater ThumbnailUpdater { get; }

		public ChartRangesUpdater ChartRangesUpdater { get; }

		public MarkerChangesUpdater MarkerChangesUpdater { get; }

		public VariableAndResponseInjectionChangeUpdater VariableAndResponseInjectionChangeUpdater { get; }

		public ExternalChangesUpdater ExternalChangesUpdater { get; }

		/// <summary>
		/// Creates a fresh, uninitialised instance of each updater. The public constructor lets
		/// callers supply their own instances instead.
		/// </summary>
		public static SensorgramUpdater Create()
		{
			return new SensorgramUpdater(
				new CurrentCurvesUpdater(),
				new CurveSubtractionUpdater(),
				new ChartUpdater(),
				new ThumbnailUpdater(),
				new ChartRangesUpdater(),
				new MarkerChangesUpdater(),
				new VariableAndResponseInjectionChangeUpdater(),
				new ExternalChangesUpdater());
		}

		public SensorgramUpdater(
			CurrentCurvesUpdater currentCurvesUpdater,
			CurveSubtractionUpdater curveSubtractionUpdater,
			ChartUpdater chartUpdater,
			ThumbnailUpdater thumbnailUpdater,
			ChartRangesUpdater chartRangesUpdater,
			MarkerChangesUpdater markerChangesUpdater,
			VariableAndResponseInjectionChangeUpdater variableAndResponseInjectionChangeUpdater,
			ExternalChangesUpdater externalChangesUpdater)
		{
			CurrentCurvesUpdater = currentCurvesUpdater;
			CurveSubtractionUpdater = curveSubtractionUpdater;
			ChartUpdater = chartUpdater;
			ThumbnailUpdater = thumbnailUpdater;
			ChartRangesUpdater = chartRangesUpdater;
			MarkerChangesUpdater = markerChangesUpdater;
			VariableAndResponseInjectionChangeUpdater = variableAndResponseInjectionChangeUpdater;
			ExternalChangesUpdater = externalChangesUpdater;
		}

		/// <summary>
		/// CurrentCurvesUpdater is the hub: it is passed to the curve-subtraction, thumbnail,
		/// chart-ranges and external-changes updaters. ChartUpdater and ThumbnailUpdater also feed
		/// ChartRangesUpdater, and CurveSubtractionUpdater feeds the marker and external-changes
		/// updaters. All references are the instances held in this object's properties, so an
		/// instance supplied through the constructor is shared by every updater that uses it. The
		/// injections view model reaches only ExternalChangesUpdater, and the analysable-data flag
		/// reaches only CurrentCurvesUpdater.
		/// </summary>
		public void Initialize(SensorgramModel sensorgramModel,
			SensorgramCurveSubtractionViewModel curveSubtractionViewModel,
			SensorgramGroupingViewModel sensorgramGroupingViewModel,
			InjectionsViewModel injectionsViewModel,
			ColorByViewModel colorByViewModel,
			DashboardChartViewModel dashboardChartViewModel,
			DashboardTableViewModel dashboardTableViewModel,
			DashboardThumbnailsViewModel dashboardThumbnailsViewModel,
			IAnalysableDataAvailable analysableDataAvailable)
		{
			CurrentCurvesUpdater.Initialize(sensorgramModel,
				sensorgramGroupingViewModel,
				colorByViewModel,
				dashboardChartViewModel,
				dashboardTableViewModel,
				dashboardThumbnailsViewModel,
				analysableDataAvailable);
			CurveSubtractionUpdater.Initialize(sensorgramModel, curveSubtractionViewModel, dashboardTableViewModel, CurrentCurvesUpdater);
			ChartUpdater.Initialize(dashboardChartViewModel);
			ThumbnailUpdater.Initialize(dashboardThumbnailsViewModel, CurrentCurvesUpdater);
			ChartRangesUpdater.Initialize(sensorgramModel, CurrentCurvesUpdater, ChartUpdater, ThumbnailUpdater);
			MarkerChangesUpdater.Initialize(sensorgramModel, colorByViewModel, dashboardChartViewModel, dashboardTableViewModel, dashboardThumbnailsViewModel, CurveSubtractionUpdater);
			VariableAndResponseInjectionChangeUpdater.Initialize(sensorgramModel, sensorgramGroupingViewModel, curveSubtractionViewModel, dashboardChartViewModel, dashboardTableViewModel, dashboardThumbnailsViewModel);
			ExternalChangesUpdater.Initialize(sensorgramModel, curveSubtractionViewModel, sensorgramGroupingViewModel, injectionsViewModel, colorByViewModel, dashboardChartViewModel, dashboardTableViewModel, dashboardThumbnailsViewModel, CurrentCurvesUpdater, CurveSubtractionUpdater);
		}
	}
}
