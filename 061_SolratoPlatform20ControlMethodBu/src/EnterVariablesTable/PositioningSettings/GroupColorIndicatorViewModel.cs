/*
 * Holds a fixed well colour and mix-position flag for drawing one group colour marker; both are
 * set once at construction.
 */
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;

public sealed class GroupColorIndicatorViewModel
{
    public GroupColorIndicatorViewModel(WellColor color, bool isMixPosition)
    {
        Color = color;
        IsMixPosition = isMixPosition;
    }

    public WellColor Color { get; }

    public bool IsMixPosition { get; }
}
