/*
 * View model contract for one expandable curve filter section. It is a named group of item view
 * models with a combined inclusion status, an include command, lock state and a selection that can
 * be set.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.Components.CurveFilter
{
    [DataContractAwareType]
    [AsyncTimeConsumptionCritical(Chapter.Legacy)]
    public interface ICurveFilterSectionViewModel
    {
        string DisplayName { get; }
        string AutomationId { get; }
        bool IsBlockingAnyCurves { get; }

        bool? IncludedStatus { get; }

        ICommand IncludeCommand { get; }

        ObservableCollection<ICurveFilterSectionItemViewModel> FilterSectionItems { get; }

        bool IsExpanded { get; set; }

        bool IsLocked { get; }

        bool IsLockable { get; }

        ObservableCollection<object> SelectedItems { get; set; }
    }
}
