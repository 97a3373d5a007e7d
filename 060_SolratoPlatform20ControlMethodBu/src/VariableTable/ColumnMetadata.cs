/*
 * Immutable description of one variable table column: its names, its command, and whether it ends
 * a group or is read-only.
 */
using System;

namespace Solrato.Platform20.Control.MethodBuilderModel.VariableTable
{
    public sealed class ColumnMetadata
    {
        /// <summary>
        /// Name and command name throw ArgumentNullException when null, while the second name may
        /// be null.
        /// </summary>
        public ColumnMetadata(string name, string secondName ,  string commandName, bool isGroupEnd, bool isReadOnly)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            SecondName = secondName;

            CommandName = commandName ?? throw new ArgumentNullException(nameof(commandName));
            IsGroupEnd = isGroupEnd;
            IsReadOnly = isReadOnly;
        }

        public string Name { get; }

        public string SecondName { get;  }

        public string CommandName { get; }

        public bool IsGroupEnd { get; }

        public bool IsReadOnly { get; }
    }
}
