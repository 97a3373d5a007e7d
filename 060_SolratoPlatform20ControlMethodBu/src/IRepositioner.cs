using System;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
  /// <summary>
  /// Centralized access to all relevant positioning data for repositioning on error or positioning change
  /// </summary>
  public interface IRepositioner
  {
    /// <summary>
    /// Try a lock as defined, might be denied by checks currently in implementation
    /// </summary>
    /// <param name="assayStep">Parent of the command</param>
    /// <param name="command">Command to change positioning on</param>
    /// <param name="cycle">Concerned cycle (only variable for Cycles command)</param>
    /// <param name="injectRow">Part of the command (only variable for commands which use multiple injection rows)</param>
    /// <param name="fromPosition">Original position</param>
    /// <param name="toPosition">New position</param>
    /// <returns>Possible error</returns>
    RepositioningError TryLockToPosition(System.Guid assayStep, System.Guid command, int cycle, InjectRowIdentifier injectRow, InjectPosition fromPosition, InjectPosition toPosition);

    /// <summary>
    /// Request an error that is currently defined
    /// </summary>
    /// <param name="assayStep">Parent of the command</param>
    /// <param name="command">Command to change positioning on</param>
    /// <param name="cycle">Concerned cycle (only variable for Cycles command)</param>
    /// <param name="injectRow">Part of the command (only variable for commands which use multiple injection rows)</param>
    /// <returns>Possible error, null if none is defined</returns>
    RepositioningError TryGetPositioningError(System.Guid assayStep, System.Guid command, int cycle, InjectRowIdentifier injectRow);
  }
}
