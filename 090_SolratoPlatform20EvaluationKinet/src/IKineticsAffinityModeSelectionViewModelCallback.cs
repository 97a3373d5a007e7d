/*
 * Gives mode selection the fit-model availability and read-write access to the current
 * kinetics/affinity purpose.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IKineticsAffinityModeSelectionViewModelCallback
    {
        bool IsFitModelsEnabled { get; }
        KineticsAffinityPurpose KineticsAffinityPurpose { get; set; }
    }
}
