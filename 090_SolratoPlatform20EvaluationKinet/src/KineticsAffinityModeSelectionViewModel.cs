/*
 * Forwards the kinetics/affinity purpose and the fit-models-enabled flag to a callback, and reads
 * lock state from the model's GxP feature. Values can change outside this class, so owners call
 * the refresh methods to make bindings re-read them.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class KineticsAffinityModeSelectionViewModel : NotExpandableSettingItemViewModelBase
    {
        private readonly KineticsAffinityModel _model;
        private readonly IKineticsAffinityModeSelectionViewModelCallback _callback;

        public bool IsLocked
        {
            get { return _model.GxPFeature.IsLocked; }
        }

        public bool IsLockable
        {
            get { return _model.GxPFeature.IsLockable; }
        }

        public bool IsFitModelsEnabled
        {
            get { return _callback.IsFitModelsEnabled; }
        }

        public KineticsAffinityPurpose KineticsAffinityPurpose
        {
            get { return _callback.KineticsAffinityPurpose; }
            // Delegates to the callback; no change notification is raised here.
            set { _callback.KineticsAffinityPurpose = value; }
        }

        public KineticsAffinityModeSelectionViewModel(KineticsAffinityModel model, IKineticsAffinityModeSelectionViewModelCallback callback)
        {
            _model = model;
            _callback = callback;
        }

        public void KineticsAffinityModeRefresh()
        {
            RaisePropertyChanged(()=>KineticsAffinityPurpose);
        }

        public void IsFitModelsEnabledRefresh()
        {
            RaisePropertyChanged(() => IsFitModelsEnabled);
        }

        /// <summary>
        /// Raises both notifications, doing the work of KineticsAffinityModeRefresh and
        /// IsFitModelsEnabledRefresh together.
        /// </summary>
        public void TotalUiRefresh()
        {
            RaisePropertyChanged(() => KineticsAffinityPurpose);
            RaisePropertyChanged(() => IsFitModelsEnabled);
        }
    }
}
