/*
 * Base view model binding one text-valued parameter model to the view. It caches the model's
 * value, writes edits straight through to the model and raises change events through a
 * PropertyChangedModule, while a DataErrorModule keeps the model's validation messages as errors
 * of Value. Validation runs once at construction and again on each Revalidate or Refresh; Refresh
 * first rereads the value so that model changes made elsewhere show up. Visibility, enabled state
 * and binding trigger are notifying properties defaulting to true, true and the enum default.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Solrato.Platform20.Common.DataError;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using ParameterModel = Solrato.Platform20.Control.CommandsBusiness.ParameterModels.ParameterModel;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    /// <summary>
    /// Defines a viewmodel for a parameter which holds a value.
    /// </summary>
    public abstract class ParameterViewModel : IValidatedParameter, IReadOnlyParameterViewModel, IRefreshable
    {
        private readonly ParameterModel _model;
        private readonly LockState _lockingState;
    
        private readonly PropertyChangeProperty<bool> _isVisible;
        private readonly PropertyChangeProperty<bool> _isEnabled;
        private readonly PropertyChangeProperty<UpdateSourceTrigger> _trigger;

        /// <summary>
        /// Cached text of the model value; null means not yet read, so the getter loads it from the
        /// model.
        /// </summary>
        private string _value;

        public int MaxLength => _model.MaxLength;

        public ParameterKey ParameterKey => _model.ParameterKey;
        
        public string AutomationId { get; }

        #region Constructors

        protected ParameterViewModel(ParameterModel model, LockState lockingState, string automationId)
        {
            _model = model;
            _lockingState = lockingState;
            AutomationId = automationId;

            PropertyChanger = new PropertyChangedModule(this);
            _isVisible = PropertyChanger.CreateProperty(true, nameof(IsVisible));
            _isEnabled = PropertyChanger.CreateProperty(true, nameof(IsEnabled));
            _trigger = PropertyChanger.CreateProperty(default(UpdateSourceTrigger), nameof(Trigger));

            var dataErrorModule = new DataErrorModule(this);
            // Validation messages are filed under the Value property.
            Errors = dataErrorModule.ForProperty(nameof(Value));

            // Fills the errors once so a new view model already carries the model's current
            // validation state.
            Revalidate();
        }

        #endregion
    
        public bool IsVisible
        {
            get => _isVisible.Value;
            set => _isVisible.Value = value;
        }

        public bool IsEnabled
        {
            get => _isEnabled.Value;
            set => _isEnabled.Value = value;
        }

        public UpdateSourceTrigger Trigger
        {
            get => _trigger.Value;
            set => _trigger.Value = value;
        }

        public string Value
        {
            get
            {
                 // If the model itself returns null, the cache stays null and the model is asked
                 // again on the next read.
                 return _value ?? (_value = _model.Value);
            }
            set
            {
                // The cache is set before the model write so that listeners reacting to the change
                // event already read the new text through the getter.
                _value = value;
                SetParameterValue(value);
            }
        }

        /// <summary>
        /// Override point for subclasses; an override that skips this base call also skips the
        /// model write and the change event.
        /// </summary>
        protected virtual void SetParameterValue(string value)
        {
            _model.Value = value;
            PropertyChanger.RaisePropertyChanged(nameof(Value));
        }

        public bool IsLocked => _lockingState.IsLocked;

        public bool IsLockable => _lockingState.IsLockable;

        #region Implementation of INotifyPropertyChanged

        public PropertyChangedModule PropertyChanger { get; }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChanger.PropertyChanged += value; }
            remove { PropertyChanger.PropertyChanged -= value; }
        }

        #endregion

        #region Implementation of INotifyDataErrorInfo

        private PropertyErrorModule Errors { get; }

        public IEnumerable GetErrors(string propertyName)
        {
            return Errors.GetErrors(propertyName);
        }

        public bool HasErrors => Errors.HasErrors;


        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            add { Errors.ErrorsChanged += value;}
            remove { Errors.ErrorsChanged -= value;}
        }

        #endregion

        #region Implementation of IRevalidator
        public void Revalidate()
        {
            var errors = _model.Validate();
            // Duplicate messages are collapsed and the rest sorted, so the error list does not
            // depend on the model's order; e.g. B, A, B becomes A, B.
            var result = errors.Select(x => x.Message).Distinct().OrderBy(x => x);
            // Replaces rather than appends, so messages from earlier runs vanish once the model
            // stops reporting them.
            Errors.ClearAndAddNewErrors(result);
        }

        #endregion

        /// <summary>
        /// Drops the cached text for the model's current value and notifies bindings; it does not
        /// revalidate.
        /// </summary>
        public void UpdateValue()
        {
            _value = _model.Value;
            PropertyChanger.RaisePropertyChanged(nameof(Value));
        }

        #region Implementation of IRefreshable

        public void Refresh()
        {
            // The value is reread before validating so the text and the errors reflect the same
            // model state.
            UpdateValue();
            Revalidate();
        }

        #endregion
    }
}
