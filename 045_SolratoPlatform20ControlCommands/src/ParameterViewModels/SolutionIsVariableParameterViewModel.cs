/*
 * A solution parameter with an is-variable flag. It sets the binding trigger to LostFocus, so a
 * typed value reaches the model only when the field loses focus, not on each keystroke.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;

using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    /// <summary>
    /// Implementation of IsVariableParameterViewModel for Solutions
    /// Required as the same implementation will be used for different parameters.
    /// Identified on parameter name.
    /// </summary>
    public sealed class SolutionIsVariableParameterViewModel : ValueIsVariableParameterViewModel
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SolutionIsVariableParameterViewModel(ParameterModel model,
                                                    BooleanParameterModel isVariableModel,
                                                    LockState lockingState,
                                                    [NotNull] [ValueRequired] string automationId,
                                                    [NotNull] [ValueRequired] string isVariableAutomationId)
            : base(model, isVariableModel, lockingState, automationId, isVariableAutomationId)
        {
            // Assigned after the base constructor, which takes no trigger argument.
            Trigger = UpdateSourceTrigger.LostFocus;
        }
    }
}
