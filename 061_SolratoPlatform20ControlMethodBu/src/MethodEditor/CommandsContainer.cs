using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	/// <summary>
	/// Keeps the ordered command list and the TieCommands display list in step, one entry for each
	/// command at the same index.
	/// </summary>
	public class CommandsContainer<T> : ITieCommandsProvider where T : ITieCommandAsProperty
	{
		private readonly List<T> _commands;

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandsContainer&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="commands">The commands.</param>
		public CommandsContainer(List<T> commands)
		{
			// The caller's list is kept as it is, so any change made to it from outside this class
			// will not be reflected in TieCommands.
			_commands = commands;
			// Creates one display entry for each command that exists at construction time, in the
			// same order as the commands.
			TieCommands = new ObservableCollection<TieCommand>(Commands.Select(c => new TieCommand(c.TieCommand)));
		}

		/// <summary>
		/// Gets the <typeparamref name="T" /> at the specified index.
		/// </summary>
		/// <value>The <typeparamref name="T" />.</value>
		/// <param name="index">The index of the requested command.</param>
		public T this[int index] => _commands[index];

		/// <summary>
		/// Gets the commands.
		/// </summary>
		public IReadOnlyList<T> Commands => _commands;

		/// <summary>
		/// Gets the tie commands.
		/// </summary>
		public ObservableCollection<TieCommand> TieCommands { get; }

		/// <summary>
		/// Adds the command.
		/// </summary>
		/// <param name="command">The command.</param>
		public void AddCommand(T command)
		{
			_commands.Add(command);
			TieCommands.Add(new TieCommand(command.TieCommand));
		}

		/// <summary>
		/// Inserts the command at the specified position.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="newAssayStepCommand">The new assay step command.</param>
		public void InsertCommand(int position, T newAssayStepCommand)
		{
			// Both lists are given the same position so that index i refers to the same command in
			// each list.
			_commands.Insert(position, newAssayStepCommand);
			TieCommands.Insert(position, new TieCommand(newAssayStepCommand.TieCommand));
		}

		/// <summary>
		/// Removes the command.
		/// </summary>
		/// <param name="command">The command.</param>
		public void RemoveCommand(T command)
		{
			_commands.Remove(command);
			// Single throws when no entry matches the command's TieCommand or when more than one
			// entry matches it.
			var tieCommand = TieCommands.Single(c => c.Command.Equals(command.TieCommand));
			TieCommands.Remove(tieCommand);
		}

		/// <summary>
		/// Moves the command.
		/// </summary>
		/// <param name="fromIndex">The index of the item to move.</param>
		/// <param name="toIndex">The location to move the item to.</param>
		public void MoveCommand(int fromIndex, int toIndex)
		{
			// Removing the item and then inserting it at toIndex gives the same final order as
			// ObservableCollection.Move, so the two lists stay aligned.
			var command = _commands[fromIndex];
			_commands.RemoveAt(fromIndex);
			_commands.Insert(toIndex, command);

			TieCommands.Move(fromIndex, toIndex);
		}

		/// <summary>
		/// Determines the index of a specific command
		/// </summary>
		/// <param name="command">The command.</param>
		/// <returns></returns>
		public int IndexOfCommand(T command)
		{
			return _commands.IndexOf(command);
		}

		/// <summary>
		/// Determines the index of a specific command
		/// </summary>
		/// <param name="command">The command.</param>
		/// <returns></returns>
		public int IndexOfCommand(ITieCommand command)
		{
			// Returns -1 when no command has a matching TieCommand.
			return _commands.FindIndex(cmd => cmd.TieCommand.Equals(command));
		}

		/// <summary>
		/// Clears the commands.
		/// </summary>
		public void ClearCommands()
		{
			_commands.Clear();
			TieCommands.Clear();
		}

		/// <summary>
		/// Refreshes the tie command names.
		/// </summary>
		public void RefreshTieCommandNames()
		{
			foreach (var tieCommand in TieCommands)
			{
				tieCommand.Command.RefreshCommandName();
			}
		}
	}
}
