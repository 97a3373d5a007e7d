/*
 * Immutable item for one flow path choice. It pairs a FlowPathValue with its display text and a
 * single-selection flag, all set once in the constructor.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport {
  public class FlowPathSelectionViewModel : PropertyChangedNotifier
  {
    public FlowPathValue FlowPathValue { get; }
    public string DisplayName { get; }
    public bool IsSingleSelected { get; }
    public FlowPathSelectionViewModel(FlowPathValue flowPathValue, string displayName, bool isSingleSelected)
    {
      FlowPathValue = flowPathValue;
      DisplayName = displayName;
      IsSingleSelected = isSingleSelected;
    }
  }
}
