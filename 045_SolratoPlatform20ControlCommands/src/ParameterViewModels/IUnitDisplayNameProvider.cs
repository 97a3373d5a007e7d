/*
 * Source of a unit's display name, passed to UnitViewModel by the factory.
 */
namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public interface IUnitDisplayNameProvider
    {
        string UnitDisplayName { get; }
    }
}
