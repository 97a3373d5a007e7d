using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using ParameterModel = Solrato.Platform20.Control.CommandsBusiness.ParameterModels.ParameterModel;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    /// <summary>
    /// Defines an integer view with a boolean to indicate if it is enabled.
    /// </summary>
    public sealed class IntegerIsEnabledParameterViewModel : ValueIsEnabledParameterViewModel
    {
        #region Constructor for ValueViewModel

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerIsEnabledParameterViewModel"/> class. 
        /// </summary>
        /// <param name="model">The parameter.</param>
        public IntegerIsEnabledParameterViewModel(ParameterModel model, BooleanParameterModel isEnabledModel, LockState lockingState, string automationId, string isEnabledAutomationId)
            : base(model, isEnabledModel, lockingState, automationId, isEnabledAutomationId)
        {
        }

        #endregion
    }
}
