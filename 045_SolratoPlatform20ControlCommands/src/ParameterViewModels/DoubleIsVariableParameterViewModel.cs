/*
 * A double parameter with an is-variable flag. It sets the binding trigger to PropertyChanged, so
 * each edit reaches the model as the user types rather than when the field loses focus.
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
    /// double variables in order to save values as changed by the user
    /// </summary>
    public sealed class DoubleIsVariableParameterViewModel : ValueIsVariableParameterViewModel
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DoubleIsVariableParameterViewModel(ParameterModel model,
                                                  BooleanParameterModel isVariableModel,
                                                  LockState lockingState,
                                                  [NotNull] [ValueRequired] string automationId,
                                                  [NotNull] [ValueRequired] string isVariableAutomationId)
            : base(model, isVariableModel, lockingState, automationId, isVariableAutomationId)
        {
            // Assigned after the base constructor has run, because the base takes no trigger
            // argument.
            Trigger = UpdateSourceTrigger.PropertyChanged;
        }
    }
}
