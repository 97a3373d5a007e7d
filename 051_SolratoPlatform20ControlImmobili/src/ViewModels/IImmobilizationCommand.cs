/*
 * Declares a command contract that extends ITieCommandAsProperty and adds read-only access to the
 * command's immobilization form.
 */
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    public interface IImmobilizationCommand : ITieCommandAsProperty
    {
        /// <summary>
        /// Gets the <see cref="Immobilization.ViewModels.IImmobilizationCommandForm"/>.
        /// </summary>
        IImmobilizationCommandForm CommandForm { get; }
    }
}
