/*
 * Receives two kinds of grouping notification, a grouping-mode change and a grouping-inclusion
 * change. Both go to one shared refresh, so the model and the thumbnails react the same way
 * whichever one fires.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CallbackHandlers
{
    public sealed class SensorgramGroupingViewModelCallbackHandler : ISensorgramGroupingViewModelCallback, IParentGroupingViewModel
    {
        private readonly SensorgramModel _sensorgramModel;
        private readonly IThumbnailUpdater _thumbnailUpdater;
        public SensorgramGroupingViewModelCallbackHandler(SensorgramModel sensorgramModel, IThumbnailUpdater thumbnailUpdater)
        {
            _sensorgramModel = sensorgramModel;
            _thumbnailUpdater = thumbnailUpdater;
        }
        void ISensorgramGroupingViewModelCallback.GroupingModeChanged()
        {
            UpdateAtGroupingChanged();
        }

        void IParentGroupingViewModel.GroupingIncludedChanged()
        {
            UpdateAtGroupingChanged();
        }
        /// <summary>
        /// The model's subtracted curve groups are recomputed first, and the thumbnails are then
        /// told that the grouping changed. Thumbnail handling therefore always runs after the model
        /// update within the same call.
        /// </summary>
        private void UpdateAtGroupingChanged()
        {
            _sensorgramModel.UpdateSubtractedCurveGroups();
            _thumbnailUpdater.ThumbnailsGroupingChanged();
        }
    }
}
