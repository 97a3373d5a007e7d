/*
 * A double parameter paired with an is-enabled flag model. It passes all its arguments unchanged
 * to ValueIsEnabledParameterViewModel and adds nothing. Unlike the is-variable double types in
 * this folder, it sets no Trigger, so the update trigger is whatever the base sets.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;

using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public sealed class DoubleIsEnabledParameterViewModel : ValueIsEnabledParameterViewModel
    {
        #region Constructors and Destructors

        /// <summary>
        /// The arguments go to the base in the same order: value model, flag model, lock state and
        /// the two automation ids.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification=".NET 3.5 compatibility")]
        public DoubleIsEnabledParameterViewModel(
            ParameterModel model,
            BooleanParameterModel isEnabledModel,
            LockState lockingState,
            [NotNull]
            [ValueRequired]
            string automationId,
            [NotNull]
            [ValueRequired]
            string isEnabledAutomationId)
            : base(
                model,
                isEnabledModel,
                lockingState,
                automationId,
                isEnabledAutomationId)
        {
        }

        #endregion
    }
}
