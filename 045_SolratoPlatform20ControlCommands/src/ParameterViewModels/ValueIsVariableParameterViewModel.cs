/*
 * Base for parameter view models whose value comes with a boolean is-variable model. IsVariable
 * reads and writes that model directly, so the flag state lives in the model and not in the view
 * model. The flag's key and automation id are exposed, and the factory registers the router under
 * IsVariableParameterKey.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using ParameterModel = Solrato.Platform20.Control.CommandsBusiness.ParameterModels.ParameterModel;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    /// <summary>
    /// Defines a value view with an additional boolean to indicate whether it is variable or not
    /// </summary>
    public abstract class ValueIsVariableParameterViewModel : ParameterViewModel
    {
        private readonly BooleanParameterModel _isVariableModel;
    
        public string IsVariableAutomationId { get; }

        public ParameterKey IsVariableParameterKey => _isVariableModel.ParameterKey;

        #region Constructors

        protected ValueIsVariableParameterViewModel(ParameterModel model, BooleanParameterModel isVariableModel, LockState lockingState, string automationId, string isVariableAutomationId)
            : base(model, lockingState, automationId)
        {
            _isVariableModel = isVariableModel;
            IsVariableAutomationId = isVariableAutomationId;
        }
        #endregion
    
        /// <summary>
        /// Keeps no state of its own: a change to the flag model made elsewhere shows up on the
        /// next read but raises no change event here.
        /// </summary>
        public bool IsVariable
        {
            get => _isVariableModel.Value;
            set
            {
                // Unchanged writes are skipped, so setting the same value raises no change event.
                if (_isVariableModel.Value == value)
                {
                    return;
                }

                _isVariableModel.Value = value;
                PropertyChanger.RaisePropertyChanged(nameof(IsVariable));
            }
        }
    }
}
