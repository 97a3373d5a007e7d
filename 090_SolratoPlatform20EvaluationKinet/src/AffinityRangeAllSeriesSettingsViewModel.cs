/*
 * Exposes a settings model's affinity-range visibility flag to a view, along with lock state read
 * from a feature object. The view model keeps no visibility state of its own, so reading IsVisible
 * always reflects the model. Setting IsVisible to a new value writes it to the model, raises the
 * change notification, then tells the callback.
 */
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public sealed class AffinityRangeAllSeriesSettingsViewModel : PropertyChangedNotifier
    {
        private readonly AffinityRangeAllSeriesSettingsModel _affinityRangeAllSeriesSettingsModel;
        private readonly IGxPFeature _gxPFeature;
        private readonly IAffinityRangeAllSeriesSettingsViewModelCallback _callback;

        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        public bool IsVisible
        {
            get { return _affinityRangeAllSeriesSettingsModel.IsAffinityRangeVisible; }
            set
            {
                // Returning early on an unchanged value means a binding that writes back the
                // current value triggers neither the change notification nor the callback.
                if (_affinityRangeAllSeriesSettingsModel.IsAffinityRangeVisible == value)
                {
                    return;
                }

                // The model is written before either notification, so listeners that read
                // IsVisible or the model already see the new value.
                _affinityRangeAllSeriesSettingsModel.IsAffinityRangeVisible = value;
                RaisePropertyChanged(() => IsVisible);
                _callback.AffinityRangeVisibleChanged();
            }
        }

        public AffinityRangeAllSeriesSettingsViewModel(AffinityRangeAllSeriesSettingsModel affinityRangeAllSeriesSettingsModel, IGxPFeature gxPFeature, IAffinityRangeAllSeriesSettingsViewModelCallback callback)
        {
            _affinityRangeAllSeriesSettingsModel = affinityRangeAllSeriesSettingsModel;
            _gxPFeature = gxPFeature;
            _callback = callback;
        }
    }
}
