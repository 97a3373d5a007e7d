/*
 * One tray-count option. Zero means autopopulate and displays as "Autopopulate"; any other count
 * displays as the number formatted for the current culture.
 */
using System.Globalization;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;

public class NumberOfTraysChoiceViewModel : PropertyChangedNotifier
{
    public int NumberOfTrays { get; }

    public bool IsAutoPopulate { get; }

    public string DisplayName { get; }

    public NumberOfTraysChoiceViewModel(int numberOfTrays)
    {
        NumberOfTrays = numberOfTrays;
        // For example, 0 gives "Autopopulate" and 3 gives "3".
        IsAutoPopulate = numberOfTrays == 0;
        DisplayName = IsAutoPopulate ? "Autopopulate" : numberOfTrays.ToString(CultureInfo.CurrentCulture);
    }
}
