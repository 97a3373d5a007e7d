/*
 * Immutable header data for one table column: a name, a sub-name, whether it ends a group and
 * whether it is read-only. The constructor rejects null names, but default(TableColumnMetadata)
 * skips the constructor and leaves both names null.
 */
using System;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    public struct TableColumnMetadata
    {
        public TableColumnMetadata(string name, string secondName, bool isGroupEnd, bool isReadOnly)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            SubName = secondName ?? throw new ArgumentNullException(nameof(secondName));
            IsGroupEnd = isGroupEnd;
            IsReadOnly = isReadOnly;
        }

        public string Name { get; }

        public string SubName { get; }

        public bool IsGroupEnd { get; }

        public bool IsReadOnly { get; }

        /// <summary>
        /// Returns a copy that differs only in IsGroupEnd.
        /// </summary>
        public TableColumnMetadata WithGroupEnd(bool groupEnd)
        {
            return new TableColumnMetadata(Name, SubName, groupEnd, IsReadOnly);
        }
    }
}
