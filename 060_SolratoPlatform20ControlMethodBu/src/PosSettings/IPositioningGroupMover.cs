namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
  using Solrato.Platform20.Common.Positioning;

  /// <summary>
  /// Provides functions to increase/decrease the position group's priority
  /// </summary>
  public interface IPositioningGroupMover
  {
    /// <summary>
    /// Get values from repositioning service(s) in order for UI to consume.
    /// </summary>
    /// <param name="group">Group to retrieve info for</param>
    /// <returns>The available moves</returns>
    MovesPossible GetAvailableMoves(PositioningGroup group);

    /// <summary>
    /// change priority of position group one up 
    /// </summary>
    /// <param name="group">Group to act on</param>
    /// <returns>New status</returns>
    MovesPossible MoveUp(PositioningGroup group);

    /// <summary>
    /// change priority of position group one down
    /// </summary>
    /// <param name="group">Group to act on</param>
    /// <returns>New status</returns>
    MovesPossible MoveDown(PositioningGroup group);
  }
}
