namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
  /// <summary>
  /// Provides functions to increase/decrease the position group's priority
  /// </summary>
  public interface IPositionGroupPriorityChanger
  {
    /// <summary>
    /// Get values from repositioning service(s) in order for UI to consume.
    /// </summary>
    /// <returns>The MovesPossible</returns>
    MovesPossible GetAvailableMoves();

    /// <summary>
    /// change priority of position group one up 
    /// </summary>
    /// <returns>New status</returns>
    MovesPossible MoveUp();

    /// <summary>
    /// change priority of position group one down
    /// </summary>
    /// <returns>New status</returns>
    MovesPossible MoveDown();
  }
}
