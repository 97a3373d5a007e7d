using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
  /// <summary>
  /// This interface should replace "ICommand.PositioningGroups", as it should as cover all standard cases in a generical way.
  /// </summary>
  public interface IPositioningGroups
  {
    /// <summary>
    /// Provides an access point to request the relevant position group.
    /// </summary>
    /// <param name="type">Type of position you need. this can be "GeneralGroup", ect...</param>
    /// <returns>The single position group. Fixed groups are instantiated as singletons, therefore you'll get an instance, but no copy.</returns>
    PositioningGroup GetPositioningGroup(PositionGroupType type);

    /// <summary>
    /// Provides the child-set of PositionGroups for the commands which need them.
    /// </summary>
    /// <param name="index">Which child position do you want?</param>
    /// <returns>The set of position groups for the current index</returns>
    IPositioningGroups ForChildCommand(int index);

  }
}
