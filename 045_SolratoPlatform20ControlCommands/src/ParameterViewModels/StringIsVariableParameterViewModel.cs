/*
 * A string parameter with an is-variable flag. It sets the binding trigger to LostFocus, so the
 * text reaches the model only when the field loses focus, not on each keystroke.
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
    /// Constructor variation that initiates UpdateSourceTrigger to .PropertyChanged for
    /// string variables in order to save values as changed by the user
    /// </summary>
    public sealed class StringIsVariableParameterViewModel : ValueIsVariableParameterViewModel
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public StringIsVariableParameterViewModel(ParameterModel model,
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
