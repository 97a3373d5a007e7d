/*
 * Handles two thumbnail events through one injected updater. A change in the thumbnail groups is
 * passed to the thumbnail list. A change in thumbnail selection triggers an update of the selected
 * curve group.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CallbackHandlers
{
	public sealed class ThumbnailGroupParentCallbackHandler : IThumbnailGroupParentCallback, IThumbnailSelectionCallback
	{
		private readonly IThumbnailUpdater _thumbnailUpdater;

		public ThumbnailGroupParentCallbackHandler(IThumbnailUpdater thumbnailUpdater)
		{
			_thumbnailUpdater = thumbnailUpdater;
		}
		void IThumbnailGroupParentCallback.HandleGroupsChanged()
		{
			_thumbnailUpdater.ThumbnailListHandleGroupsChanged();
		}
		void IThumbnailSelectionCallback.SelectedThumbnailsChanged()
		{
			_thumbnailUpdater.UpdateSelectedCurveGroup();
		}
	}
}
