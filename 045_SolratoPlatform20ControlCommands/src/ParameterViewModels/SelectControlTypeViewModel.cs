using System.Collections.ObjectModel;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    /// <summary>
    /// Holds the fixed set of four control-type choices and whether the popup is open.
    /// </summary>
    public class SelectControlTypeViewModel : PropertyChangedNotifier
    {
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
            // The display texts are hard-coded. Unknown is offered as "Blank", which matches the
            // blank colour in the converter.
            ControlTypes = new ObservableCollection<ControlTypeViewModel>(
                new[]
                    {
                        new ControlTypeViewModel("Not a control", MethodRunInjectionControlType.No),
                        new ControlTypeViewModel("Positive control", MethodRunInjectionControlType.Positive),
                        new ControlTypeViewModel("Negative control", MethodRunInjectionControlType.Negative),
                        new ControlTypeViewModel("Blank", MethodRunInjectionControlType.Unknown)
                    });
            // Starts closed. The owning selector opens it through its command and closes it after
            // a pick.
            _isOpen = CreateProperty(false, "IsOpen");
          
        }
       
    }
}
