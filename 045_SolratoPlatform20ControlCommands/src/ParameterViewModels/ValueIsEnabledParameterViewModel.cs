/*
 * Base for parameter view models whose value comes with a separate boolean enabled model. Here the
 * enabled state lives in that model rather than in the base class's notifying property. The flag's
 * key and automation id are exposed, and the factory registers the router under
 * IsEnabledParameterKey.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using ParameterModel = Solrato.Platform20.Control.CommandsBusiness.ParameterModels.ParameterModel;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public abstract class ValueIsEnabledParameterViewModel : ParameterViewModel
    {
        private readonly BooleanParameterModel _isEnabledModel;

        public string IsEnabledAutomationId { get; }

        public ParameterKey IsEnabledParameterKey => _isEnabledModel.ParameterKey;

        #region Constructors

        protected ValueIsEnabledParameterViewModel(ParameterModel model, 
            BooleanParameterModel isEnabledModel, 
            LockState lockingState,
            string automationId,
            string isEnabledAutomationId)
            : base(model, lockingState, automationId)
        {
            _isEnabledModel = isEnabledModel;
            IsEnabledAutomationId = isEnabledAutomationId;
        }
        #endregion
    
        /// <summary>
        /// Hides the base IsEnabled: code holding the object as ParameterViewModel still reads and
        /// writes the base property, not this model-backed one.
        /// </summary>
        public new bool IsEnabled
        {
            get => _isEnabledModel.Value;
            set
            {
                // An unchanged value neither touches the model nor raises a change event.
                if (_isEnabledModel.Value == value)
                {
                    return;
                }

                _isEnabledModel.Value = value;
                PropertyChanger.RaisePropertyChanged(nameof(IsEnabled));
            }
        }
    }
}
