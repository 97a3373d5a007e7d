/*
 * Model for the control-type popup. It holds a fixed list of four entries in the order None,
 * Positive, Negative, Blank, and an IsOpen flag that starts false, so the popup is closed until
 * the owner's command opens it.
 */
using System.Collections.ObjectModel;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public class SelectControlTypeViewModel : PropertyChangedNotifier
    {
        private readonly PropertyChangeProperty<bool> _isOpen;

        /// <summary>
        /// This is an ObservableCollection, but the owner wires only the entries present at
        /// construction, so an entry added later would not report its selection.
        /// </summary>
        public ObservableCollection<ControlTypeViewModel> ControlTypes { get; }

        public bool IsOpen
        {
            get => _isOpen.Value;
            set => _isOpen.Value = value;
        }

        public string AutomationId { get; }

        public SelectControlTypeViewModel(string automationId)
        {
            AutomationId = automationId;
            // The display texts are hard-coded. BlankControl is offered as "Blank", which matches the
            // blank colour in the converter.
            ControlTypes = new ObservableCollection<ControlTypeViewModel>(
                new[]
                    {
                        new ControlTypeViewModel("Not a control", MethodRunInjectionControlType.None),
                        new ControlTypeViewModel("Positive control", MethodRunInjectionControlType.PositiveControl),
                        new ControlTypeViewModel("Negative control", MethodRunInjectionControlType.NegativeControl),
                        new ControlTypeViewModel("Blank", MethodRunInjectionControlType.BlankControl)
                    });
            // Created after the list, starting false; the owner sets it true to open the popup and
            // false after a pick.
            _isOpen = CreateProperty(false, "IsOpen");
          
        }
       
    }
}
