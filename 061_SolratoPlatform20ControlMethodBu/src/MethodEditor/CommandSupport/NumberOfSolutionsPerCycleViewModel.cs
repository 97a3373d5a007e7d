/*
 * Combo box item for a count of solutions per cycle, holding the number and its text; for example,
 * 6 gives the display name "6" in the current culture.
 */
using System.Globalization;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport {
  public class NumberOfSolutionsPerCycleViewModel : PropertyChangedNotifier
  {
    public string DisplayName { get; }
    public int NumberOfSolutionsPerCycle { get; }
    public NumberOfSolutionsPerCycleViewModel(int numberOfSolutionsPerCycle)
    {
      NumberOfSolutionsPerCycle = numberOfSolutionsPerCycle;
      DisplayName = numberOfSolutionsPerCycle.ToString(CultureInfo.CurrentCulture);
    }
  }
}
