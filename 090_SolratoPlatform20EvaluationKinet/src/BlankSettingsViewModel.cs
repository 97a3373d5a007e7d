/*
 * Provides the expandable "Blank settings" panel item, which hosts a
 * KineticsAffinityBlankSubtractionViewModel for the last selected series.
 * UpdateBlankSubtractionSettings creates that child on its first call with a selected series, and
 * afterwards only pushes new settings into it. DisposeBlankSubtractionViewModel disposes the child
 * and clears it, so the next update creates a new one. Expansion changes and blank-definition
 * changes are forwarded to the callback. Lock flags come from the model's GxPFeature.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class BlankSettingsViewModel : ExpandableSettingItemViewModelBase, IBlankSubtractionViewModelCallback
    {
        private readonly KineticsAffinityModel _model;

        private KineticsAffinityBlankSubtractionViewModel _kineticsAffinityBlankSubtractionViewModel;
        private readonly IBlankSettingsViewModelCallback _callback;

        public KineticsAffinityBlankSubtractionViewModel KineticsAffinityBlankSubtractionViewModel
        {
            get
            {
                return _kineticsAffinityBlankSubtractionViewModel;
            }
            set
            {
                if (_kineticsAffinityBlankSubtractionViewModel == value)
                {
                    return;
                }

                _kineticsAffinityBlankSubtractionViewModel = value;
                RaisePropertyChanged(() => KineticsAffinityBlankSubtractionViewModel);
            }
        }

        /// <summary>
        /// Read from the callback, so the view learns of changes only when
        /// IsFitModelsEnabledRefresh raises the notification.
        /// </summary>
        public bool IsFitModelsEnabled => _callback.IsFitModelsEnabled;
        public bool IsLocked => _model.GxPFeature.IsLocked;

        public bool IsLockable => _model.GxPFeature.IsLockable;

        private bool _isExpanded;

        public override bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (_isExpanded == value)
                {
                    return;
                }

                // No PropertyChanged is raised for IsExpanded; only the callback is told about the
                // new state.
                _isExpanded = value;

                _callback.IsBlanksExpandedChanged(value);
            }
        }

        public BlankSettingsViewModel(KineticsAffinityModel model, IBlankSettingsViewModelCallback callback) : base("Blank settings")
        {
            _model = model;
            _callback = callback;
        }

        /// <summary>
        /// Requires the child view model to exist, as it does after UpdateBlankSubtractionSettings
        /// has run with a selected series.
        /// </summary>
        public void UpdateSettings(KineticsAffinityBlankSubtractionSettings blankSubtractionSettings)
        {
            KineticsAffinityBlankSubtractionViewModel.UpdateSettings(blankSubtractionSettings);
        }

        public void DisposeBlankSubtractionViewModel()
        {
            KineticsAffinityBlankSubtractionViewModel?.Dispose();
            // Setting null through the property raises PropertyChanged, so the view drops the
            // disposed child.
            KineticsAffinityBlankSubtractionViewModel = null;
        }

        public void IsFitModelsEnabledRefresh()
        {
            RaisePropertyChanged(() => IsFitModelsEnabled);
        }

        internal void UpdateBlankSubtractionSettings()
        {
            // With no selected series, nothing is created or updated and any existing child keeps
            // its settings.
            if (_model.LastSelectedSeriesModel == null)
            {
                return;
            }

            if (KineticsAffinityBlankSubtractionViewModel == null)
            {
                // Passes this as the child's callback, so blank-definition changes in the child
                // reach SelectedBlankDefinitionChanged.
                KineticsAffinityBlankSubtractionViewModel = new KineticsAffinityBlankSubtractionViewModel(
                    _model.BlankSubtractionModel, _model.LastSelectedSeriesModel.BlankSubtractionSettings, this, _model.GxPFeature);
                // A new child is built with the current settings, so no separate update is needed.
                return;
            }

            UpdateSettings(_model.LastSelectedSeriesModel.BlankSubtractionSettings);
        }

        public void SelectedBlankDefinitionChanged()
        {
            _callback.SelectedBlankDefinitionChanged();
        }
    }
}
