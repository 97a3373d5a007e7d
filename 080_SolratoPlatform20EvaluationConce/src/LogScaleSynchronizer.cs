/*
 * Passes a log-scale change from the chart axis settings on to the thumbnails. It reads whether
 * the calibration and sample charts' X axes are logarithmic and hands both flags to the thumbnail
 * settings, which forward them to the thumbnail groups.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class LogScaleSynchronizer : IAxisSettingCallback
    {
        private readonly ConcentrationModel _model;
        private readonly ConcentrationViewModel _viewModel;

        public LogScaleSynchronizer(ConcentrationModel model, ConcentrationViewModel viewModel)
        {
            _model = model;
            _viewModel = viewModel;
        }

        public void LogscaleChanged()
        {
            _viewModel.DashboardThumbnailsViewModel.ThumbnailSettings.UpdateLogScale(_model.CalibrationChart
                    .Settings.XAxisScale.IsLogarithmic,
                _model.SampleChart.Settings.XAxisScale.IsLogarithmic);
        }
    }
}
