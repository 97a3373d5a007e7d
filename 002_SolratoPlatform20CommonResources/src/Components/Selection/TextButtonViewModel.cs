/*
 * View model for one button in a row of text choices; the selected state itself lives in the
 * ISelection it wraps. Clicking runs OnClick, which only ever sets IsSelected to true. The
 * IsSelected setter writes through to the selection and raises notifications for IsSelected and
 * SelectedState. Notifications come from a PropertyChangedModule, to which the PropertyChanged
 * event forwards subscriptions, and IsEnabled is a notifying property created from it. Refresh
 * re-raises all three notifications so views catch up when the selection changed elsewhere.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Selection;

namespace Solrato.Platform20.Common.Resources.Components.Selection
{
    public sealed class TextButtonViewModel : INotifyPropertyChanged
    {
        private readonly PropertyChangeProperty<bool> _isEnabled;

        public TextButtonViewModel(ISelection selection, string text, bool isFirst, bool isLast)
        {
            Selection = selection ?? throw new ArgumentNullException(nameof(selection));
            Text = text ?? throw new ArgumentNullException(nameof(text));
            IsFirst = isFirst;
            IsLast = isLast;
            // PropertyChanger must exist before _isEnabled is created from it, and the event
            // accessors rely on it too, so this order matters.
            PropertyChanger = new PropertyChangedModule(this);
            OnClick = new DelegateCommand(WhenClicked);
            _isEnabled = PropertyChanger.CreateProperty(true, nameof(IsEnabled));
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChanger.PropertyChanged += value; }
            remove { PropertyChanger.PropertyChanged -= value; }
        }

        private PropertyChangedModule PropertyChanger { get; }
        private ISelection Selection { get; }
        public ICommand OnClick { get; }
        public string Text { get; }
        public bool IsFirst { get; }
        public bool IsLast { get; }

        public bool IsEnabled
        {
            get { return _isEnabled.Value; }
            set { _isEnabled.Value = value; }
        }

        public bool IsSelected
        {
            get { return Selection.IsSelected; }
            set
            {
                // The guard compares against the selection's current value, so clicking an already
                // selected button raises nothing.
                if (IsSelected == value) return;
                Selection.IsSelected = value;
                PropertyChanger.RaisePropertyChanged(nameof(IsSelected));
                PropertyChanger.RaisePropertyChanged(nameof(SelectedState));
            }
        }

        public string SelectedState => !IsSelected ? "<Not Selected>" : "<Selected>";

        public void Refresh()
        {
            _isEnabled.RaisePropertyChange();
            PropertyChanger.RaisePropertyChanged(nameof(IsSelected));
            PropertyChanger.RaisePropertyChanged(nameof(SelectedState));
        }

        private void WhenClicked()
        {
            IsSelected = true;
        }
    }
}
