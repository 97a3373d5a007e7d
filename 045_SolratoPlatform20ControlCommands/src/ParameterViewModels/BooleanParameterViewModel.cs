/*
 * Wraps a BooleanParameterModel for binding. Value reads and writes the model directly and raises
 * a change notice. Validation errors for "Value" are kept in an error module that Revalidate fills
 * from the model's own Validate. IsVisible and IsEnabled are notifying properties created on the
 * PropertyChangedModule, while the lock flags are read through from the LockState given at
 * construction. Refresh re-announces Value and then revalidates, so a caller that changed the
 * model from outside gets both the bound value and its errors updated in one call.
 */
using JetBrains.Annotations;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Solrato.Platform20.Common.DataError;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public sealed class BooleanParameterViewModel : IValidatedParameter, INotifyDataErrorInfo, INotifyPropertyChanged, IVisibilityControl, IRevalidator, IRefreshable
    {
        #region Constructors and Destructors

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = ".NET 3.5 compatibility")]
        public BooleanParameterViewModel(BooleanParameterModel model, LockState lockingState, [NotNull] [ValueRequired] string automationId)
        {
            _model = model;
            _lockingState = lockingState;
            AutomationId = automationId;
            // PropertyChanger must exist before IsVisible and IsEnabled, because both are
            // registered on it below.
            PropertyChanger = new PropertyChangedModule(this);
            // The error module is scoped to "Value", which is the only property that Revalidate
            // reports errors for.
            Errors = new DataErrorModule(this).ForProperty("Value");

            // Both flags start true, so a new parameter is shown and editable until a caller turns
            // it off.
            _isVisible = PropertyChanger.CreateProperty(true, "IsVisible");
            _isEnabled = PropertyChanger.CreateProperty(true, "IsEnabled");
            
        }
        #endregion
        

        #region Public Properties
        public string AutomationId { get; }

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

        public ParameterKey ParameterKey => _model.ParameterKey;

        public bool Value
        {
            get
            {
                return _model.Value;
            }

            set
            {
                // The model is written before the notice is raised, so handlers that read Value
                // see the new value. The setter does not revalidate; errors change only when
                // Revalidate or Refresh runs.
                _model.Value = value;
                PropertyChanger.RaisePropertyChanged("Value");
                
            }
        }

        /// <summary>
        /// Read from the LockState on each access, and this class raises no change notice for
        /// either lock flag.
        /// </summary>
        public bool IsLocked => _lockingState.IsLocked;

        public bool IsLockable => _lockingState.IsLockable;

        public string Text { get; set; }

        public string Tooltip { get; set; }

        #endregion

        #region INotifyDataErrorInfo

        public PropertyChangedModule PropertyChanger { get; }

        /// <summary>
        /// Subscriptions are forwarded to the module, so every notice raised through
        /// PropertyChanger reaches these handlers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChanger.PropertyChanged += value; }
            remove { PropertyChanger.PropertyChanged -= value; }
        }
        private PropertyErrorModule Errors { get; }

        public IEnumerable GetErrors(string propertyName)
        {
            return Errors.GetErrors(propertyName);
        }

        public bool HasErrors => Errors.HasErrors;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            add { Errors.ErrorsChanged += value; }
            remove { Errors.ErrorsChanged -= value; }
        }

        #endregion

        #region Methods

        public void Revalidate()
        {
            var validationErrors = _model.Validate();
            // Messages are deduplicated and sorted before being handed over in one call. For
            // example, "B", "A", "B" becomes "A", "B".
            Errors.ClearAndAddNewErrors(validationErrors.Select(x => x.Message).Distinct().OrderBy(x => x));
        }

       
        #endregion

        #region Fields

        private readonly BooleanParameterModel _model;

        private readonly LockState _lockingState;

        public void Refresh()
        {
            // The notice is raised first and revalidation follows, so bindings re-read Value
            // before ErrorsChanged fires.
            PropertyChanger.RaisePropertyChanged("Value");
            Revalidate();
        }

        /// <summary>
        /// These fields back IsVisible and IsEnabled and are assigned once in the constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA2342:CA2342", Justification = "This field is used by the PropertyChangedModule.")]
        private readonly PropertyChangeProperty<bool> _isVisible;
        [SuppressMessage("Microsoft.Performance", "CA2342:CA2342", Justification = "This field is used by the PropertyChangedModule.")]
        private readonly PropertyChangeProperty<bool> _isEnabled;
        #endregion
    }
}
