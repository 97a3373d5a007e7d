/*
 * Passes a logarithmic-scale change on the axis settings to the thumbnail updater, which rescales
 * the thumbnails. The handler keeps no state beyond that injected updater.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CallbackHandlers
{
	public sealed class AxisSettingCallbackHandler : IAxisSettingCallback
	{
		private readonly IThumbnailUpdater _thumbnailUpdater;

		public AxisSettingCallbackHandler(IThumbnailUpdater thumbnailUpdater)
		{
			_thumbnailUpdater = thumbnailUpdater;
		}
		void IAxisSettingCallback.LogscaleChanged()
		{
			_thumbnailUpdater.RescaleThumbnails();
		}
	}
}
