namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
  using System;

  /// <summary>
  /// enum to handle possible changes ;)
  /// </summary>
  [Flags]
  public enum MovesPossible
  {
    /// <summary>
    /// nothing can be performed
    /// </summary>
    None = 0,

    /// <summary>
    /// Move the group up
    /// </summary>
    Up = 1,

    /// <summary>
    /// Move the group down
    /// </summary>
    Down = 2
  }
}
