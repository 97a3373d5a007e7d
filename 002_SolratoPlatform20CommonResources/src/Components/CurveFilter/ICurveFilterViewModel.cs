/*
 * View model contract for filtering the curves of one named curve type. It reports included curves
 * against all curves and holds three collections of filter sections, two of them
 * injection-dependent, with flags telling whether each of those two is used.
 */
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.Components.CurveFilter
{
    [AsyncTimeConsumptionCritical(Chapter.Legacy)]
    public interface ICurveFilterViewModel
    {
        string CurveTypeName { get; }
        int IncludedCurvesCount { get; }
        int AllCurvesCount { get; }
        ObservableCollection<ICurveFilterSectionViewModel> Filters { get; }
        ObservableCollection<ICurveFilterSectionViewModel> InjectionDependentSolutionFilters { get; }
        ObservableCollection<ICurveFilterSectionViewModel> InjectionDependentExceptSolutionFilters { get; }
        bool IsInjectionDependentSolutionFilterSectionsUsed { get; }
        bool IsInjectionDependentExceptSolutionFilterSectionsUsed { get; }
        bool IsExpanded { get; set; }
    }
}
