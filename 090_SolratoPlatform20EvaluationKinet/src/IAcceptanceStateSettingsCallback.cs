/*
 * Lets a view model read and change whether rejected items are shown.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IAcceptanceStateSettingsCallback
    {
        bool ShowRejected { get; set; }
    }
}
