/*
 * Bundles the sensorgram model and view models that export needs behind one object. The
 * constructor only stores references. Most properties return them as given, while the grouping and
 * excluded-data properties read through to the grouping view model and the model's GUI state each
 * time they are accessed, so they report current values. Curve colours are passed to the
 * ColorByViewModel, which is how the class meets ICurveColorProvider.
 */
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
	public class SensorgramExportDataProvider : ICurveColorProvider
	{
		/// <summary>
		/// The grouping view model stays private, and only its mode and display strings are
		/// exposed.
		/// </summary>
		private readonly SensorgramGroupingViewModel _sensorgramGroupingViewModel;
		private readonly ColorByViewModel _colorByViewModel;

		public SensorgramExportDataProvider(SensorgramModel sensorgramModel, SensorgramGroupingViewModel sensorgramGroupingViewModel, SensorgramChartViewModel sensorgramChartViewModel, ColorByViewModel colorByViewModel, SingleChartThumbnailListViewModel thumbnailListViewModel, DashboardTableViewModel dashboardTableViewModel, IImageViewModelCollectionCreator imageViewModelCollectionCreator)
		{
			_sensorgramGroupingViewModel = sensorgramGroupingViewModel;
			_colorByViewModel = colorByViewModel;
			SensorgramModel = sensorgramModel;
			SensorgramChartViewModel = sensorgramChartViewModel;
			ThumbnailListViewModel = thumbnailListViewModel;
			DashboardTableViewModel = dashboardTableViewModel;
			ImageViewModelCollectionCreator = imageViewModelCollectionCreator;
		}

		public SensorgramModel SensorgramModel { get; }
		public SensorgramChartViewModel SensorgramChartViewModel { get; }
		public SingleChartThumbnailListViewModel ThumbnailListViewModel { get; }
		public DashboardTableViewModel DashboardTableViewModel { get; }
		public IImageViewModelCollectionCreator ImageViewModelCollectionCreator { get; }
		/// <summary>
		/// This is evaluated on every access, so later changes to the GUI state show up here.
		/// </summary>
		public bool IsExcludedDataShown => SensorgramModel.GuiState.IsExcludedDataShown;

		public string GroupingModeDisplayString => _sensorgramGroupingViewModel.GroupingModeDisplayString;
		public string GroupingChoicesDisplayString => _sensorgramGroupingViewModel.GroupingChoicesDisplayString;
		public SensorgramCurveGroupingMode GroupingMode => _sensorgramGroupingViewModel.GroupingMode;

		public ChartColor GetColorForCurve(ICurveModel curve)
		{
			return _colorByViewModel.GetColorForCurve(curve);
		}
	}
}
