/*
 * Plain data for a tree of search criteria, with a selection flag on each node.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Resources.Components.DataGridFilter
{
    public class SearchCriteria : ISearchCriteria
    {
        public bool IsSelected { get; set; }
        public string Id { get; set; }
        public string Title { get; set; }
        public bool RequireServiceMode { get; set; }

        public List<ISearchCriteria> ChildrenList { get; set; }

        public SearchCriteria()
        {
        }

        public SearchCriteria(string title, string id, List<ISearchCriteria> childrenList)
        {
            Title = title;
            Id = id;
            // Derives the selection from the children: true only when all of them are selected,
            // and also true for an empty list; a null list throws.
            IsSelected = childrenList.TrueForAll(child => child.IsSelected);
            ChildrenList = childrenList;
        }

        /// <summary>
        /// Takes the selection as given, without looking at the children.
        /// </summary>
        public SearchCriteria(string title, string id, bool isSelected, List<ISearchCriteria> childrenList)
        {
            Title = title;
            Id = id;
            IsSelected = isSelected;
            ChildrenList = childrenList;
        }
    }
}
