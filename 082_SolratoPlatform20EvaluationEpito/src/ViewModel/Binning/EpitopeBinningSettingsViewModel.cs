using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Binning
{
    /// <summary>
    /// Binning settings panel that edits the bin settings model directly, with no change
    /// notifications of its own.
    /// </summary>
    public class EpitopeBinningSettingsViewModel : ExpandableSettingItemViewModelBase
    {
        private readonly IGxPFeature _gxpFeature;

        public EpitopeBinningSettingsViewModel(EpitopeBinningBinSettingsModel parameters, IGxPFeature gxpFeature) : base("Binning settings")
        {
            _gxpFeature = gxpFeature;
            Parameters = parameters;
            // The option labels are read once here, so changes to the display names later on are
            // not picked up.
            BlockingCriteriaSeparatelyText = EpitopeBinningTreatUncertainAsOptionDisplayNames.GetDisplayName(EpitopeBinningTreatUncertainAsOption.Separately);
            BlockingCriteriaAsBlockingText = EpitopeBinningTreatUncertainAsOptionDisplayNames.GetDisplayName(EpitopeBinningTreatUncertainAsOption.AsBlocking);
            BlockingCriteriaNonBlockingText = EpitopeBinningTreatUncertainAsOptionDisplayNames.GetDisplayName(EpitopeBinningTreatUncertainAsOption.AsNonblocking);
        }

        public EpitopeBinningBinSettingsModel Parameters { get; }

        /// <summary>
        /// Maps the two-valued bin acceptance onto a checkbox: checked means IncludeUnidirectional,
        /// unchecked means BidirectionalOnly.
        /// </summary>
        public bool IsIncludeUnidirectional
        {
            get => Parameters.BinAcceptance == EpitopeBinningBinAcceptanceCriteria.IncludeUnidirectional;
            set => Parameters.BinAcceptance = value ? EpitopeBinningBinAcceptanceCriteria.IncludeUnidirectional : EpitopeBinningBinAcceptanceCriteria.BidirectionalOnly;
        }

        public EpitopeBinningTreatUncertainAsOption BlockingCriteriaChoice
        {
            get => Parameters.BlockingDefinition;
            set => Parameters.BlockingDefinition = value;
        }

        public string BlockingCriteriaSeparatelyText { get; }

        public string BlockingCriteriaAsBlockingText { get; }

        public string BlockingCriteriaNonBlockingText { get; }

        public bool IsLocked => _gxpFeature.IsLocked;

        public bool IsLockable => _gxpFeature.IsLockable;
    }
}
