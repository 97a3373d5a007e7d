/*
 * Keeps at most one command shown as selected in the command tie view. When a tie command reports
 * that it became selected, every other command from the provider is deselected and the callback
 * receives the matching command. The provider delegate is called on each access, so the command
 * list is read fresh every time.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
  public delegate IEnumerable<T> CommandSelectionSynchronizerCommandsProvider<out T>();

  /// <summary>
  /// Only one command should be visible as selected at a time in the Command Tie view. This 
  /// class assists in synchronizing the selection. 
  /// </summary>
  public sealed class CommandSelectionSynchronizer<T> : ICommandSelectionSynchronizer
  where T : ITieCommandAsProperty
  {
    private readonly CommandSelectionSynchronizerCommandsProvider<T> _commandsProvider;
    private readonly ICommandSelectionSynchronizerCallback<T> _callback;

    public CommandSelectionSynchronizer(CommandSelectionSynchronizerCommandsProvider<T> commandsProvider, ICommandSelectionSynchronizerCallback<T> callback)
    {
      _commandsProvider = commandsProvider;
      _callback = callback;
    }

    private IEnumerable<T> Commands => _commandsProvider();

    public void CommandSelectedChanged(ITieCommand tieCommand)
    {
      // A command whose type name is exactly "Eject tray" gets its row span, corner radius and
      // opacity set on every notification, selected or not.
      if (tieCommand.TypeName == "Eject tray")
        {
            tieCommand.RowSpan = 1;
            tieCommand.CornerRadius = "5";
            tieCommand.Opacity = 0;
        }
      if (!tieCommand.IsSelected)
      {
        return;
      }

      // Compares by reference, so only the exact instance that raised the change stays selected.
      foreach (var command in Commands.Where(c => !ReferenceEquals(c.TieCommand, tieCommand)))
      {
        command.TieCommand.IsSelected = false;
      }

      // First throws if the provider's list no longer contains the command that raised the change.
      _callback.CommandSelectedChanged(Commands.First(c => ReferenceEquals(c.TieCommand, tieCommand)));
    }
  }
}
