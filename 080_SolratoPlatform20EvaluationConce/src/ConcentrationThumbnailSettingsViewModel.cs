/*
 * Exposes the thumbnail axis settings to the view by reading and writing the X and Y scale modes
 * stored in the shared ThumbnailSettingsModel. When a mode actually changes, it rescales the
 * shared ConcentrationThumbnailGroups. Lock state is read from the IGxPFeature on each access, and
 * log-scale flags are passed unchanged to the thumbnail groups. Only code in the same assembly can
 * construct it.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class ConcentrationThumbnailSettingsViewModel : PropertyChangedNotifier
    {
        private readonly ThumbnailSettingsModel _model;
        private readonly ConcentrationThumbnailGroups _thumbnailGroups;
        private readonly IGxPFeature _gxPFeature;

        public ScaleMode XScaleMode
        {
            get => _model.XSettings.ScaleMode;
            set
            {
                // Assigning the current mode returns early, so a no-op set causes no rescale and
                // no change notification.
                if (_model.XSettings.ScaleMode == value)
                    return;
                // The model is written first, then the groups are rescaled, and bindings are
                // notified last.
                _model.XSettings.ScaleMode = value;
                _thumbnailGroups.RescaleX();
                RaisePropertyChanged(() => XScaleMode);
            }
        }

        public ScaleMode YScaleMode
        {
            get => _model.YSettings.ScaleMode;
            set
            {
                // Same guard and order as XScaleMode, but for the Y axis.
                if (_model.YSettings.ScaleMode == value)
                    return;
                _model.YSettings.ScaleMode = value;
                _thumbnailGroups.RescaleY();
                RaisePropertyChanged(() => YScaleMode);
            }
        }

        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        public void UpdateLogScale(bool isCalibrationLogarithmic, bool isSampleLogarithmic)
        {
            _thumbnailGroups.UpdateLogScale(isCalibrationLogarithmic, isSampleLogarithmic);
        }

        internal ConcentrationThumbnailSettingsViewModel(ThumbnailSettingsModel model,
            ConcentrationThumbnailGroups thumbnailGroups, IGxPFeature gxPFeature)
        {
            _model = model;
            _thumbnailGroups = thumbnailGroups;
            _gxPFeature = gxPFeature;
        }
    }
}
