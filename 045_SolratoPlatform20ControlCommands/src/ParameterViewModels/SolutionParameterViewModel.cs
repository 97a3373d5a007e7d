/*
 * A plain solution parameter whose binding writes to the model only when the field loses focus.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;

using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public sealed class SolutionParameterViewModel : ParameterViewModel
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = ".NET 3.5 compatibility")]
        public SolutionParameterViewModel(ParameterModel model, LockState lockingState, [NotNull] [ValueRequired] string automationId)
            : base(model, lockingState, automationId)
        {
            // Set after the base constructor, which receives no trigger argument.
            Trigger = UpdateSourceTrigger.LostFocus;
        }
    }
}
