/*
 * An is-variable double parameter that also carries a fixed IsSupported flag with its own
 * automation id. Edits are pushed on each property change. Both extra values are set once in the
 * constructor and raise no notices, so changing them requires a new instance.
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
    public sealed class DoubleIsVariableSupportedParameterViewModel : ValueIsVariableParameterViewModel
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DoubleIsVariableSupportedParameterViewModel(ParameterModel model,
                                                           BooleanParameterModel isVariableModel,
                                                           bool isSupported,
                                                           LockState lockingState,
                                                           [NotNull] [ValueRequired] string automationId,
                                                           [NotNull] [ValueRequired] string isVariableAutomationId,
                                                           [NotNull] [ValueRequired] string isSupportedAutomationId)
            : base(model, isVariableModel, lockingState, automationId, isVariableAutomationId)
        {
            // Stored as given with no validation. The flag is get-only, so it stays fixed for the
            // instance's lifetime.
            IsSupported = isSupported;
            IsSupportedAutomationId = isSupportedAutomationId;
            // Same trigger as the other is-variable double types, set once the base constructor
            // has finished.
            Trigger = UpdateSourceTrigger.PropertyChanged;
        }

        /// <summary>
        /// A separate automation id for the support flag, alongside the value and is-variable ids.
        /// </summary>
        public string IsSupportedAutomationId { get; }

        public bool IsSupported { get; }
    }
}
