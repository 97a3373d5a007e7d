/*
 * Notifies the owner that an initial value has been updated.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IInitialValueCallback
    {
        void InitialValueUpdated();
    }
}
