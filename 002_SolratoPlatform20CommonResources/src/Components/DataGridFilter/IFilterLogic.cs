/*
 * Contracts for data grid filtering. A filter context holds the applied state, open and apply
 * commands and a reset, and a column exposes its context. Search criteria form a hierarchy through
 * their children, each with selection, id, title and a service-mode requirement.
 */
using System.Collections.Generic;

using Solrato.Platform20.Common.Commands;

namespace Solrato.Platform20.Common.Resources.Components.DataGridFilter
{
    public interface IFilterContext
    {
        bool IsFilterApplied { get; set; }

        DelegateCommand OpenFilterCommand { get; }

        DelegateCommand ApplyFilterCommand { get; }

        void ResetFilter();
    }

    public interface IFilterColumn
    {
        IFilterContext FilterContext { get; }
    }

    public interface ISearchCriteria
    {
        bool IsSelected { get; set; }

        string Id { get; }

        string Title { get; }

        /// <summary>
        /// IsServiceMode required for CustomReport filter.
        /// </summary>
        bool RequireServiceMode { get; }

        List<ISearchCriteria> ChildrenList { get; }
    }
}
