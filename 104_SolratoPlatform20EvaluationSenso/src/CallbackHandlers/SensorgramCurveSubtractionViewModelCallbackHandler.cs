/*
 * Responds to a change of the selected blank definition by having the curve subtraction updater
 * rebuild subtracted curve groups and blank subtraction columns, then repopulating thumbnails; the
 * handler holds no state beyond the two injected updaters.
 */
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CurveSubtraction;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CallbackHandlers
{
	public sealed class SensorgramCurveSubtractionViewModelCallbackHandler :
		ISensorgramCurveSubtractionViewModelCallback
	{
		private readonly ICurveSubtractionUpdater _curveSubtractionUpdater;
		private readonly IThumbnailUpdater _thumbnailUpdater;

		public SensorgramCurveSubtractionViewModelCallbackHandler(
			ICurveSubtractionUpdater curveSubtractionUpdater,
			IThumbnailUpdater thumbnailUpdater)
		{
			_curveSubtractionUpdater = curveSubtractionUpdater;
			_thumbnailUpdater = thumbnailUpdater;
		}

		/// <summary>
		/// Explicit interface implementation, so the method is reachable only through the callback
		/// interface; thumbnails are repopulated only after both subtraction updates have run.
		/// </summary>
		void ISensorgramCurveSubtractionViewModelCallback.SelectedBlankDefinitionChanged()
		{
			_curveSubtractionUpdater.UpdateSubtractedCurveGroupsAndSetCurrentCurves();
			_curveSubtractionUpdater.UpdateBlankSubtractionColumns();
			_thumbnailUpdater.PopulateThumbnails();
		}
	}
}
