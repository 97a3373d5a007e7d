/*
 * Defines a comparer that also tracks the current sort column and optional direction, takes sort
 * requests and signals when the order changes.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
    public interface ICustomSorter: IComparer
    {
        object SortColumn { get; }
        ListSortDirection? SortDirection { get; }
        bool AutoCommitEdit { get; }

        void SortRequested(object column, ListSortDirection? sortDirection);

        event EventHandler<EventArgs> SortOrderChanged;
    }
}
