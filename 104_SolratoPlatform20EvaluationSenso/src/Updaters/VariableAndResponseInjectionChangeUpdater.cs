/*
 * Responds to a changed variable or response injection by first updating the sensorgram model and
 * then refreshing the dependent views in a fixed sequence. Initialize stores the six collaborators
 * and must run before either update method.
 */
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CurveSubtraction;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
	public sealed class VariableAndResponseInjectionChangeUpdater
	{
		private SensorgramModel _sensorgramModel;
		private SensorgramGroupingViewModel _sensorgramGroupingViewModel;
		private SensorgramCurveSubtractionViewModel _curveSubtractionViewModel;
		private DashboardChartViewModel _dashboardChartViewModel;
		private DashboardTableViewModel _dashboardTableViewModel;
		private DashboardThumbnailsViewModel _dashboardThumbnailsViewModel;

		public void Initialize(SensorgramModel sensorgramModel,
			SensorgramGroupingViewModel sensorgramGroupingViewModel,
			SensorgramCurveSubtractionViewModel curveSubtractionViewModel,
			DashboardChartViewModel dashboardChartViewModel,
			DashboardTableViewModel dashboardTableViewModel,
			DashboardThumbnailsViewModel dashboardThumbnailsViewModel)
		{
			_sensorgramModel = sensorgramModel;
			_sensorgramGroupingViewModel = sensorgramGroupingViewModel;
			_curveSubtractionViewModel = curveSubtractionViewModel;
			_dashboardChartViewModel = dashboardChartViewModel;
			_dashboardTableViewModel = dashboardTableViewModel;
			_dashboardThumbnailsViewModel = dashboardThumbnailsViewModel;
		}

		/// <summary>
		/// Unlike the response path, this tells the table which variable injection is now selected,
		/// reading it from the model after the model's update. It does not touch alignments or
		/// curve subtraction.
		/// </summary>
		public void UpdateAfterSelectedVariableChanged()
		{
			var model = _sensorgramModel;
			model.UpdateAtVariableInjectionChanged();
			_sensorgramGroupingViewModel.Refresh();
			model.UpdateSubtractedCurveGroups();
			_dashboardThumbnailsViewModel.PopulateThumbnails();
			_dashboardTableViewModel.SelectedVariableInjectChanged(model.VariableAndResponseInjections.VariableInjection);
		}

		/// <summary>
		/// The response path also realigns the chart and rebuilds the curve subtraction's blank
		/// definitions. Both happen before the subtracted curve groups are recomputed and the
		/// thumbnails repopulated. The table is not notified here.
		/// </summary>
		public void UpdateAfterSelectedResponseChanged()
		{
			var model = _sensorgramModel;
			model.UpdateAtResponseInjectionChanged();
			_dashboardChartViewModel.AlignmentsViewModel.UpdateAlignments();
			_sensorgramGroupingViewModel.Refresh();
			_curveSubtractionViewModel.UpdateAtResponseInjectionChanged();
			model.UpdateSubtractedCurveGroups();
			_dashboardThumbnailsViewModel.PopulateThumbnails();
		}
	}
}
