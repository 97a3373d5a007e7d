using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Selection;

namespace Solrato.Platform20.Common.Resources.Components.Selection
{
	/// <summary>
	/// A simple view model containing text options that support being selected from within a ComboBox.
	/// </summary>
	public abstract class ComboBoxTextsChoiceViewModel
	{
		/// <summary>
		/// A series of labels to display within a ComboBox.
		/// </summary>
		public abstract IEnumerable<ComboBoxTextChoiceViewModel> AvailableChoices { get; }

		/// <summary>
		/// The currently selected item.
		/// </summary>
		public abstract ComboBoxTextChoiceViewModel SelectedItem { get; set; }

		/// <summary>
		/// Whether or not the user is able to interact with the ComboBox for this View.
		/// Not responsible for enabling/disabling the view model itself, if such a concept exists.
		/// </summary>
		public abstract bool IsEnabled { get; set; }

		/// <summary>
		/// Whether or not the ComboBox will be visible for this View.
		/// Not responsible for enabling/disabling the view model itself, if such a concept exists.
		/// </summary>
		public abstract bool IsVisible { get; set; }

		/// <summary>
		/// Controls the AutomationId setting on the ComboBox.
		/// </summary>
		public abstract string AutomationId { get; set; }

		/// <summary>
		/// Whether ComboBoxTextsChoiceViewModel allow to change selection. Used to lock selection in mailboxes
		/// </summary>
		public abstract bool IsLocked { get; set; }

		/// <summary>
		/// Defines if ComboBoxTextsChoiceViewModel provide mailbox specific context menu
		/// </summary>
		public abstract bool IsLockable { get; set; }
	}

	/// <summary>
	/// A view model class containing a set of options expressed as strings, each of which maps to a type.
	/// This can be used within option views such as combo boxes or list boxes. 
	/// </summary>
	public sealed class ComboBoxTextsChoiceViewModel<TSelect> :
        ComboBoxTextsChoiceViewModel, IOptionSelectionListener<TSelect>, INotifyPropertyChanged
    {
        [SuppressMessage ("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "We're not in the core library, no 'String' type available.")]
        [SuppressMessage ("Microsoft.Maintainability", "CA1501:AvoidDeepInheritanceHierarchies", Justification = "Required by platform conventions.")]
        [SuppressMessage ("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Solrato.Platform20.Common.ViewModels.ValidatingViewModel.RaisePropertyChanged`1(System.Linq.Expressions.Expression`1<System.Func`1<!!0>>)", Justification = "No subclass.")]
        public ComboBoxTextsChoiceViewModel(IEnumerable<TextOption<TSelect>> selection, IValue<TSelect> value)
        {
            // Only value is null-checked here. ChangeAvailableOptions then requires the current
            // value to be among the options, or the constructor throws.
            Value = value ?? throw new ArgumentNullException("value");
            PropertyChanger = new PropertyChangedModule(this);
            _isEnabled = PropertyChanger.CreateProperty(true, "IsEnabled");
            _isVisible = PropertyChanger.CreateProperty(true, "IsVisible");
            _automationId = PropertyChanger.CreateProperty((string)null, "AutomationId");
            _isLocked = PropertyChanger.CreateProperty(false, "IsLocked");
            _isLockable = PropertyChanger.CreateProperty(false, "IsLockable");

            ChangeAvailableOptions(selection, value.GetValue());
        }

		/// <summary>
		/// <see cref="INotifyPropertyChanged.PropertyChanged"/>
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { PropertyChanger.PropertyChanged += value; }
			remove { PropertyChanger.PropertyChanged -= value; }
		}

		private PropertyChangedModule PropertyChanger { get; }
		private IValue<TSelect> Value { get; }
		private List<ComboBoxTextChoiceViewModel> OptionViewModels { get; set; }
		private TwoWayDictionary<ComboBoxTextChoiceViewModel, TSelect> ViewModelsToSelection { get; set; }

		/// <summary>
		/// <see cref="SelectionChoiceViewModel{TSelect}.ChangeAvailableSelections"/>
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Gauranteed by platform that no sequence item will ever be null.")]
        public void ChangeAvailableOptions(IEnumerable<TextOption<TSelect>> options, TSelect selected)
        {
            var optionsEnum = options.ToList();

            // Compared with Equals on each option item. Passing a null selected value is fine, but
            // an option whose Item is null throws NullReferenceException.
            if (!optionsEnum.Any(item => item.Item.Equals(selected)))
                throw new ArgumentException("The desired selection must exist within the given options", "selected");

            // Item view models are rebuilt on every call, so any previously bound items no longer
            // map to a value.
            OptionViewModels = optionsEnum.Select(opt => new ComboBoxTextChoiceViewModel(opt.Text)).ToList();
            ViewModelsToSelection = new TwoWayDictionary<ComboBoxTextChoiceViewModel, TSelect>();

            for (int i = 0; i < OptionViewModels.Count; i++)
            {
                // Items and options are paired by position: item i maps to optionsEnum[i].Item.
                // Duplicate items or values depend on how TwoWayDictionary handles them.
                ViewModelsToSelection.Add(OptionViewModels[i], optionsEnum[i].Item);
            }

            // The shared value is written even if it is unchanged, so it always matches the newly
            // supplied options.
            Value.SetValue(selected);

            PropertyChanger.RaiseAllPropertiesChanged();
        }

		/// <summary>
		/// Selects a new value within the View Model unless the value is not present.
		/// 
		/// <exception cref="ArgumentException">Value does not exist within available choices.</exception>
		/// </summary>
		public void SetSelectedValue(TSelect newSelected)
        {
            if (!ViewModelsToSelection.Contains(newSelected))
                throw new ArgumentException("Value does not exist within available choices.", "newSelected");

            Value.SetValue(newSelected);
            // Only SelectedItem is raised. SelectedValue is not notified.
            PropertyChanger.RaisePropertyChanged("SelectedItem");
        }

        /// <summary>
        /// Refreshes the selected item.
        /// </summary>
        public void Refresh()
        {
            PropertyChanger.RaisePropertyChanged("SelectedItem");
        }

        /// <summary>
        /// The currently selected value.
        /// </summary>
        public TSelect SelectedValue
        {
            get { return Value.GetValue(); }
        }

        /// <summary>
        /// <see cref="ComboBoxTextsChoiceViewModel.AvailableChoices"/>
        /// </summary>
        public override IEnumerable<ComboBoxTextChoiceViewModel> AvailableChoices
        {
            get
            {
                return OptionViewModels;
            }
        }

        /// <summary>
        /// A series of values that can be used as the current selection.
        /// </summary>
        public IEnumerable<TSelect> AvailableValues
        {
            get { return ViewModelsToSelection.AllB; }
        }

        private readonly PropertyChangeProperty<bool> _isEnabled;

		/// <summary>
		/// <see cref="ComboBoxTextsChoiceViewModel.IsEnabled"/>
		/// </summary>
		public override bool IsEnabled
		{
			get { return _isEnabled.Value; }
			set { _isEnabled.Value = value; }
		}

        private readonly PropertyChangeProperty<bool> _isVisible;

        /// <summary>
        /// <see cref="ComboBoxTextsChoiceViewModel.IsVisible"/>
        /// </summary>
        public override bool IsVisible
        {
            get { return _isVisible.Value; }
            set { _isVisible.Value = value; }
        }

        private readonly PropertyChangeProperty<string> _automationId;

        /// <summary>
        /// <see cref="ComboBoxTextsChoiceViewModel.AutomationId"/>
        /// </summary>
        public override string AutomationId
        {
            get { return _automationId.Value; }
            set { _automationId.Value = value; }
        }

        readonly PropertyChangeProperty<bool> _isLocked;
        /// <summary>
        /// Defines if ComboBoxTextsChoiceViewModel allow to change selection. Used to lock selection in mailboxes
        /// </summary>
        public override bool IsLocked
        {
            get { return _isLocked.Value; }
            set { _isLocked.Value = value; }
        }

        readonly PropertyChangeProperty<bool> _isLockable;
        /// <summary>
        /// Controls if ComboBoxTextsChoiceViewModel have specific context menu 
        /// </summary>
        public override bool IsLockable
        {
            get { return _isLockable.Value; }
            set { _isLockable.Value = value; }
        }

		/// <summary>
		/// <see cref="ComboBoxTextsChoiceViewModel.SelectedItem"/>
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Not accessible from Core - marked internal instead of public.")]
        public override ComboBoxTextChoiceViewModel SelectedItem
        {
            get
            {
                // This relies on the shared value being one of the options. A value set elsewhere
                // to something outside them makes the lookup depend on the TwoWayDictionary
                // indexer.
                return ViewModelsToSelection[Value.GetValue()];
            }
            set
            {
                TSelect newValue;

                // Items not produced by the current options are ignored, so an item from an
                // earlier option list leaves the selection unchanged.
                if (ViewModelsToSelection.TryGetValue(value, out newValue))
                {
                    Value.SetValue(newValue);
                    PropertyChanger.RaisePropertyChanged("SelectedItem");
                }
            }
        }
    }
}
