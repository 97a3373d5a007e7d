using System.Windows.Data;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using ParameterModel = Solrato.Platform20.Control.CommandsBusiness.ParameterModels.ParameterModel;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    /// <summary>
    /// Defines a string view with a boolean to indicate if it is enabled.
    /// </summary>
    public sealed class StringIsEnabledParameterViewModel : ValueIsEnabledParameterViewModel
    {
        #region Constructor for ValueViewModel

        /// <summary>
        /// Initializes a new instance of the <see cref="StringIsEnabledParameterViewModel"/> class. 
        /// </summary>
        /// <param name="model">The parameter.</param>
        public StringIsEnabledParameterViewModel(ParameterModel model, BooleanParameterModel isEnabledModel, LockState lockingState, string automationId, string isEnabledAutomationId)
            : base(model, isEnabledModel, lockingState, automationId, isEnabledAutomationId)
        {
            // Free text is pushed to the model only when the field loses focus, so each keystroke
            // does not write and revalidate.
            Trigger = UpdateSourceTrigger.LostFocus;
        }

        #endregion
    }
}
