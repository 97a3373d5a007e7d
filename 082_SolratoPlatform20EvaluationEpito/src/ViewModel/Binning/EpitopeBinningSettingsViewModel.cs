/*
 * Shows the binning settings in an expandable settings panel item titled "Binning settings". Every
 * editable property reads and writes straight through to the `EpitopeBinningBinSettingsModel`
 * passed in, so this view model holds no state of its own for those values. Lock state comes from
 * `IGxPFeature` each time it is read.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Binning
{
    public class EpitopeBinningSettingsViewModel : ExpandableSettingItemViewModelBase
    {
        private readonly IGxPFeature _gxpFeature;

        public EpitopeBinningSettingsViewModel(EpitopeBinningBinSettingsModel parameters, IGxPFeature gxpFeature) : base("Binning settings")
        {
            _gxpFeature = gxpFeature;
            Parameters = parameters;
            // The three option labels are looked up once here and never change afterwards.
            BlockingCriteriaSeparatelyText = EpitopeBinningTreatUncertainAsOptionDisplayNames.GetDisplayName(EpitopeBinningTreatUncertainAsOption.Uncertain);
            BlockingCriteriaAsBlockingText = EpitopeBinningTreatUncertainAsOptionDisplayNames.GetDisplayName(EpitopeBinningTreatUncertainAsOption.Blocking);
            BlockingCriteriaNonBlockingText = EpitopeBinningTreatUncertainAsOptionDisplayNames.GetDisplayName(EpitopeBinningTreatUncertainAsOption.NonBlocking);
        }

        public EpitopeBinningBinSettingsModel Parameters { get; }

        /// <summary>
        /// This maps the acceptance criteria onto a check box. The getter is true only when the
        /// criteria are Unidirectional.
        /// </summary>
        public bool IsIncludeUnidirectional
        {
            get => Parameters.BinAcceptance == EpitopeBinningBinAcceptanceCriteria.Unidirectional;
            // Checked writes Unidirectional and unchecked writes Bidirectional, so any write
            // leaves the model with one of these two values.
            set => Parameters.BinAcceptance = value ? EpitopeBinningBinAcceptanceCriteria.Unidirectional : EpitopeBinningBinAcceptanceCriteria.Bidirectional;
        }

        /// <summary>
        /// The chosen option goes straight into `Parameters.BlockingDefinition` without any check
        /// or mapping.
        /// </summary>
        public EpitopeBinningTreatUncertainAsOption BlockingCriteriaChoice
        {
            get => Parameters.BlockingDefinition;
            set => Parameters.BlockingDefinition = value;
        }

        public string BlockingCriteriaSeparatelyText { get; }

        public string BlockingCriteriaAsBlockingText { get; }

        public string BlockingCriteriaNonBlockingText { get; }

        /// <summary>
        /// `IsLocked` and `IsLockable` are not cached; each read asks the GxP feature again.
        /// </summary>
        public bool IsLocked => _gxpFeature.IsLocked;

        public bool IsLockable => _gxpFeature.IsLockable;
    }
}
