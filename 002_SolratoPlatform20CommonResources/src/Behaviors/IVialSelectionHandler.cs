using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    using System.Collections.Generic;
    using System.Windows.Input;

    /// <summary>
    /// Encapsulates the manipulation of the vial selection and the associated synchronization between the sample grid and the vial navigator.
    /// </summary>
    [PermissionSetAwareType]
    public interface IVialSelectionHandler
    {
        /// <summary>
        /// Vials are untyped objects; modifiers carry the keyboard state that goes with this
        /// selection request.
        /// </summary>
        void SelectVials(IEnumerable<object> vials, ModifierKeys modifiers);
    }
}
