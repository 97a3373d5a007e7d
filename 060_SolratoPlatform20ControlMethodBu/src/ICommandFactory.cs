using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
  /// <summary>
  /// Factory for creating instances of commands
  /// </summary>
  public interface ICommandFactory
  {
    /// <summary>
    /// Factory method for creating an instance of a command of the given command type.
    /// </summary>
    /// <param name="parameters">All needed parameters for creating the command with the appropriate positioning setup</param>
    /// <returns>Instance of the requested command</returns>
    BaseCommand CreateCommand(CommandCreationParameters parameters);

    /// <summary>
    /// Creates a copy of the command done like in UI
    /// </summary>
    /// <param name="commandToCopy">Command to copy</param>
    /// <param name="method">Method data model</param>
    /// <param name="step">Assay Step data model</param>
    /// <returns>Copied command</returns>
    BaseCommand CopyCommand(BaseCommand commandToCopy, Method method, AssayStep step);

    /// <summary>
    /// Acctual setup of the positioning setup for a command
    /// </summary>
    /// <param name="command">Command to evaluate</param>
    /// <param name="method">The current Method</param>
    /// <param name="step">The current Step</param>
    void SetCommandPositioningGroups(BaseCommand command, Method method, AssayStep step);
  }
}
