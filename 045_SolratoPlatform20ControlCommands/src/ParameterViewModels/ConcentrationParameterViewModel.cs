/*
 * A parameter with an is-variable flag that also shows a concentration unit taken from a provider.
 * Edits are pushed to the model on each property change rather than on focus loss. The unit is
 * read from the provider on each access. After the provider's unit changes,
 * UpdateConcentrationUnit must be called so that bindings re-read it.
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
    public sealed class ConcentrationParameterViewModel : ValueIsVariableParameterViewModel
    {
        private readonly IUnitDisplayNameProvider _concentrationUnitProvider;

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ConcentrationParameterViewModel(ParameterModel model,
                                               BooleanParameterModel isVariableModel,
                                               LockState lockingState,
                                               [NotNull] [ValueRequired] string automationId,
                                               [NotNull] [ValueRequired] string isVariableAutomationId,
                                               [NotNull] [ValueRequired] IUnitDisplayNameProvider concentrationUnitProvider)

            : base(model, isVariableModel, lockingState, automationId, isVariableAutomationId)
        {
            // The provider is kept rather than its current text, so later unit changes can be
            // picked up.
            _concentrationUnitProvider = concentrationUnitProvider;
            // Set after the base constructor has run; the base constructor takes no trigger
            // argument.
            Trigger = UpdateSourceTrigger.PropertyChanged;
        }

        /// <summary>
        /// No cache: every read goes to the provider.
        /// </summary>
        public string ConcentrationUnit => _concentrationUnitProvider.UnitDisplayName;

        public void UpdateConcentrationUnit()
        {
            // Raises only the notice, and bindings then fetch the new text through
            // ConcentrationUnit.
            PropertyChanger.RaisePropertyChanged(nameof(ConcentrationUnit));
        }
    }
}
