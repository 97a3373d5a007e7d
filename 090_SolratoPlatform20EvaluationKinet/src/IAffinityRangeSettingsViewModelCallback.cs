/*
 * Receives the AffinityRangeModel that was applied; the implementer decides what to do with it.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IAffinityRangeSettingsViewModelCallback
    {
        void AffinityRangeApplied(AffinityRangeModel affinityRangeModel);
    }
}
