using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// A view model callback to update a cycle.
    /// </summary>
    public interface IImmobilizationUpdateViewModelCallback
    {
        /// <summary>
        /// Changes the immobilization type.
        /// </summary>
        /// <param name="cycleViewModel">The cycle view model.</param>
        /// <param name="immobilizationStepType">Type of the immobilization step.</param>
        void ChangeImmobilizationStepType(CycleViewModel cycleViewModel, ImmobilizationStepType immobilizationStepType);
    }
}
