/*
 * Turns an IValue<bool> into a bindable checkbox choice with a label, an enabled flag and an
 * automation id. IsSelected has no field of its own and reads and writes straight through the
 * IValue, while IsEnabled and AutomationId are held in properties created on a
 * PropertyChangedModule. The module also carries the PropertyChanged event, which the class
 * forwards to it, so the notification IsSelected raises and the batch sent by Refresh reach the
 * same subscribers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.Selection
{
	/// <summary>
	/// A simple view model to allow creation of checkbox lists of choices.
	/// </summary>
	public sealed class CheckboxChoiceViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Delegates to the full constructor with a null automation id, which that constructor
        /// accepts without a check.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate", Justification = "Field is also readonly for WPF.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Need to use 'string' here.")]
        public CheckboxChoiceViewModel(string text, IValue<bool> value)
            : this(text, value, null)
        {
        }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">Label text.</param>
		/// <param name="value">Boolean value that this choice represents - must not be null.</param>
		/// <param name="automationId">AutomationId property.</param>
		/// <exception cref="ArgumentNullException"><paramref name="text"/> or <paramref name="value"/> are null.</exception>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate", Justification = "Field is also readonly for WPF.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Need to use 'automationId' here.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.ViewModels.ValidatingViewModel.RaisePropertyChanged`1(System.Linq.Expressions.Expression`1<System.Func`1<!!0>>)", Justification = "No subclass.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.EndEdit", Justification = "Not subclassed.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.BeginEdit", Justification = "Not subclassed.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.ToModel", Justification = "Not subclassed.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.CanCommit", Justification = "Not subclassed.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.IsDirty", Justification = "Not subclassed.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Resources.Components.Selection.CheckboxChoiceViewModel.OnDisposing", Justification = "Not subclassed.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.ViewModels.ValidatingViewModel.Dispose", Justification = "Not subclassed.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.Cancel", Justification = "Not subclassed.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.ViewModel.Swappable`3.Instances.get", Justification = "No subclass.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.ViewModel.Swappable`3.GetOrCreateSwapView(!0)", Justification = "No subclass.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.ViewModel.Swappable`3.GetOrCreateSwapView(!2,!1)", Justification = "No subclass.")]
        public CheckboxChoiceViewModel(string text, IValue<bool> value, string automationId)
        {
            // Text and value are checked in this order, so when both are null the exception names
            // text.
            Text = text ?? throw new ArgumentNullException("text");
            Value = value ?? throw new ArgumentNullException("value");
            // The module must exist before the two CreateProperty calls below, which register
            // their properties on it.
            PropertyChanger = new PropertyChangedModule(this);
            // IsEnabled starts as true; each property is registered under the same name as the
            // public property that wraps it.
            _isEnabled = PropertyChanger.CreateProperty(true, "IsEnabled");
            // The automation id is stored as given, including null from the shorter constructor.
            _automationId = PropertyChanger.CreateProperty(automationId, "AutomationId");
        }

		/// <summary>
		/// <see cref="INotifyPropertyChanged.PropertyChanged"/>
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are stored on the module rather than on this class, so notifications raised
            // through PropertyChanger reach them.
            add { PropertyChanger.PropertyChanged += value; }
            remove { PropertyChanger.PropertyChanged -= value; }
        }

        private PropertyChangedModule PropertyChanger { get; }
        /// <summary>
        /// The only store of the checked state; nothing is cached here, so the IValue's owner and
        /// this view model always read the same value.
        /// </summary>
        private IValue<bool> Value { get; }

        /// <summary>
        /// <see cref="ChoiceViewModel.Text"/>
        /// </summary>
        public string Text { get; }
        /// <summary>
        /// Backing store for AutomationId, created in the constructor.
        /// </summary>
        private PropertyChangeProperty<string> _automationId;

        ///<summary>
        ///IsSelected state.
        ///</summary>
        ///
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Value", Justification = "Required for Interface")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.EndEdit", Justification = "Not subclassed.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.BeginEdit", Justification = "Not subclassed.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.ToModel", Justification = "Not subclassed.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.CanCommit", Justification = "Not subclassed.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.IsDirty", Justification = "Not subclassed.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Resources.Components.Selection.CheckboxChoiceViewModel.OnDisposing", Justification = "Not subclassed.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.ViewModels.ValidatingViewModel.Dispose", Justification = "Not subclassed.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.Store.Editable`1.Cancel", Justification = "Not subclassed.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.ViewModel.Swappable`3.Instances.get", Justification = "No subclass.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.ViewModel.Swappable`3.GetOrCreateSwapView(!0)", Justification = "No subclass.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.ViewModel.Swappable`3.GetOrCreateSwapView(!2,!1)", Justification = "No subclass.")]
        public bool IsSelected
        {
            get
            {
                // Reads through on every get, so a change made directly to the IValue shows on the
                // next read, but nothing here announces it; Refresh covers that case.
                return Value.GetValue();
            }
            set
            {
                // Compares with the current IValue contents through the getter; for example, when
                // the value is already true, setting true returns early, so SetValue is not called
                // and no notification goes out.
                if (value == IsSelected)
                    return;

                // The IValue is written before the notification, so listeners that read IsSelected
                // in their handler get the new value.
                Value.SetValue(value);
                // The name is a literal string, so renaming IsSelected means changing this literal
                // as well.
                PropertyChanger.RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// AutomationId property.
        /// </summary>
        public string AutomationId
        {
            get
            {
                return _automationId.Value;
            }
            set
            {
                // The new id is written to the module-registered property, not to a plain field.
                _automationId.Value = value;
            }
        }

        /// <summary>
        /// Backing store for IsEnabled, registered on the module with a starting value of true.
        /// </summary>
        private PropertyChangeProperty<bool> _isEnabled;

        /// <summary>
        /// <see cref="ChoiceViewModel.IsEnabled"/>
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled.Value;
            }
            set
            {
                // Enabling or disabling writes only this flag and leaves the IValue and IsSelected
                // untouched.
                _isEnabled.Value = value;
            }
        }

		/// <summary>
		/// Causes PropertyChangeds to be sent to all listeners relating to the checkbox itself.
		/// </summary>
		public void Refresh()
		{
			// Useful after the IValue has changed outside IsSelected's setter, because the getter
			// reads through but no notification was raised for that change.
			PropertyChanger.RaiseAllPropertiesChanged();
		}
	}
}
